namespace PMIP500
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemAddrBook = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.mpgMap1 = new MpgMap.MpgMap();
            this.listView1 = new PMIP500.Listview2();
            this.ColumnNo = new System.Windows.Forms.ColumnHeader();
            this.ColumnID = new System.Windows.Forms.ColumnHeader();
            this.ColumnPresence = new System.Windows.Forms.ColumnHeader();
            this.ColumnReg = new System.Windows.Forms.ColumnHeader();
            this.ColumnSignal = new System.Windows.Forms.ColumnHeader();
            this.ColumnLastRcvDate = new System.Windows.Forms.ColumnHeader();
            this.ColumnGpsType = new System.Windows.Forms.ColumnHeader();
            this.ColumnGPS = new System.Windows.Forms.ColumnHeader();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemFile,
            this.MenuItemHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItemFile
            // 
            this.MenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemAddrBook,
            this.MenuItemExit});
            this.MenuItemFile.Name = "MenuItemFile";
            this.MenuItemFile.Size = new System.Drawing.Size(66, 20);
            this.MenuItemFile.Text = "ファイル(&F)";
            // 
            // MenuItemAddrBook
            // 
            this.MenuItemAddrBook.Name = "MenuItemAddrBook";
            this.MenuItemAddrBook.Size = new System.Drawing.Size(150, 22);
            this.MenuItemAddrBook.Text = "アドレス帳(&A)...";
            this.MenuItemAddrBook.Click += new System.EventHandler(this.MenuItemAddrBook_Click);
            // 
            // MenuItemExit
            // 
            this.MenuItemExit.Name = "MenuItemExit";
            this.MenuItemExit.Size = new System.Drawing.Size(150, 22);
            this.MenuItemExit.Text = "終了(&X)";
            this.MenuItemExit.Click += new System.EventHandler(this.MenuItemExit_Click);
            // 
            // MenuItemHelp
            // 
            this.MenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemAbout});
            this.MenuItemHelp.Name = "MenuItemHelp";
            this.MenuItemHelp.Size = new System.Drawing.Size(66, 20);
            this.MenuItemHelp.Text = "ヘルプ(&H)";
            // 
            // MenuItemAbout
            // 
            this.MenuItemAbout.Name = "MenuItemAbout";
            this.MenuItemAbout.Size = new System.Drawing.Size(150, 22);
            this.MenuItemAbout.Text = "バージョン情報(&A)...";
            this.MenuItemAbout.Click += new System.EventHandler(this.MenuItemAbout_Click);
            // 
            // mpgMap1
            // 
            this.mpgMap1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mpgMap1.Name = "mpgMap1";
            this.mpgMap1.TabIndex = 1;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnNo,
            this.ColumnID,
            this.ColumnPresence,
            this.ColumnReg,
            this.ColumnSignal,
            this.ColumnLastRcvDate,
            this.ColumnGpsType,
            this.ColumnGPS});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listView1.FullRowSelect = true;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(800, 150);
            this.listView1.TabIndex = 2;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // ColumnNo
            // 
            this.ColumnNo.Text = global::PMIP500.Properties.Resources.StringListColumnNo;
            this.ColumnNo.Width = 40;
            // 
            // ColumnID
            // 
            this.ColumnID.Text = global::PMIP500.Properties.Resources.StringListColumnID;
            this.ColumnID.Width = 60;
            // 
            // ColumnPresence
            // 
            this.ColumnPresence.Text = global::PMIP500.Properties.Resources.StringListColumnPresence;
            this.ColumnPresence.Width = 80;
            // 
            // ColumnReg
            // 
            this.ColumnReg.Text = global::PMIP500.Properties.Resources.StringListColumnReg;
            this.ColumnReg.Width = 70;
            // 
            // ColumnSignal
            // 
            this.ColumnSignal.Text = global::PMIP500.Properties.Resources.StringListColumnSignal;
            this.ColumnSignal.Width = 60;
            // 
            // ColumnLastRcvDate
            // 
            this.ColumnLastRcvDate.Text = global::PMIP500.Properties.Resources.StringListColumnGPSTime;
            this.ColumnLastRcvDate.Width = 140;
            // 
            // ColumnGpsType
            // 
            this.ColumnGpsType.Text = global::PMIP500.Properties.Resources.StringListColumnGpsType;
            this.ColumnGpsType.Width = 70;
            // 
            // ColumnGPS
            // 
            this.ColumnGPS.Text = global::PMIP500.Properties.Resources.StringListColumnGPS;
            this.ColumnGPS.Width = 260;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(800, 22);
            this.statusStrip1.TabIndex = 3;
            // 
            // StatusLabel
            // 
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Text = global::PMIP500.Properties.Resources.StringDisconnect;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.mpgMap1);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = global::PMIP500.Properties.Resources.StringTitle;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem MenuItemAddrBook;
        private System.Windows.Forms.ToolStripMenuItem MenuItemExit;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem MenuItemAbout;
        private MpgMap.MpgMap mpgMap1;
        private PMIP500.Listview2 listView1;
        private System.Windows.Forms.ColumnHeader ColumnNo;
        private System.Windows.Forms.ColumnHeader ColumnID;
        private System.Windows.Forms.ColumnHeader ColumnPresence;
        private System.Windows.Forms.ColumnHeader ColumnReg;
        private System.Windows.Forms.ColumnHeader ColumnSignal;
        private System.Windows.Forms.ColumnHeader ColumnLastRcvDate;
        private System.Windows.Forms.ColumnHeader ColumnGpsType;
        private System.Windows.Forms.ColumnHeader ColumnGPS;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel;
        private System.Windows.Forms.Timer timer1;
    }
}
