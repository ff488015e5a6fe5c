namespace PMIP500
{
	partial class AboutForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.NameLabel = new System.Windows.Forms.Label();
			this.CopyrightLabel = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.VersionLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::PMIP500.Properties.Resources.m_AppIcon;
			this.pictureBox1.Location = new System.Drawing.Point(12, 25);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(36, 36);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// NameLabel
			// 
			this.NameLabel.Location = new System.Drawing.Point(78, 26);
			this.NameLabel.Name = "NameLabel";
			this.NameLabel.Size = new System.Drawing.Size(196, 12);
			this.NameLabel.TabIndex = 0;
			// 
			// CopyrightLabel
			// 
			this.CopyrightLabel.Location = new System.Drawing.Point(78, 62);
			this.CopyrightLabel.Name = "CopyrightLabel";
			this.CopyrightLabel.Size = new System.Drawing.Size(196, 12);
			this.CopyrightLabel.TabIndex = 2;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(199, 97);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 3;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// VersionLabel
			// 
			this.VersionLabel.Location = new System.Drawing.Point(78, 44);
			this.VersionLabel.Name = "VersionLabel";
			this.VersionLabel.Size = new System.Drawing.Size(196, 12);
			this.VersionLabel.TabIndex = 1;
			// 
			// AboutForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(294, 132);
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.CopyrightLabel);
			this.Controls.Add(this.NameLabel);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "バージョン情報";
			this.Load += new System.EventHandler(this.AboutForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label NameLabel;
		private System.Windows.Forms.Label CopyrightLabel;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label VersionLabel;
	}
}
