using System;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;

namespace PMIP500
{
	public partial class AboutForm : Form
	{
		public AboutForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The minor part is padded to two digits, so 1 and 5 show as "Ver 1.05".
		/// </summary>
		private void AboutForm_Load(object sender, EventArgs e)
		{
			// FileVersionInfoの取得
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

			// プロダクト名の表示
			NameLabel.Text = string.Format("{0:s}", info.ProductName);

			// バージョンの表示
			VersionLabel.Text = string.Format("Ver {0:d}.{1:d02}", info.FileMajorPart, info.FileMinorPart);

			// 著作権情報の表示
			CopyrightLabel.Text = info.LegalCopyright;
		}

		private void button1_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
