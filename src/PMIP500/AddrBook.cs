/*
 * Holds one address-book entry as public string fields, with the frame color kept private behind
 * GetFrameColor and SetFrameColor.
 */
using System.Drawing;

namespace PMIP500
{
	/// <summary>
	/// アドレス帳の1件分。新しい項目は個別番号と名称なし、ハンディ機、グループ1、赤枠。
	/// </summary>
	public class AddrBook
	{
		public string strID = "";
		public string strName = "";
		public string strType = "IP500H";
		public string m_strGroup = "1";
		private Color m_FrameColor = Color.Red;

		public Color GetFrameColor() { return m_FrameColor; }
		public void SetFrameColor(Color col) { m_FrameColor = col; }
	}
}
