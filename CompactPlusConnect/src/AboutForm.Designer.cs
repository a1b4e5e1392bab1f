namespace CompactPlusConnect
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
            this.ApplicationNameLabel = new System.Windows.Forms.Label();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.VersionValueLabel = new System.Windows.Forms.Label();
            this.DownloadLabel = new System.Windows.Forms.Label();
            this.DownloadLinkLabel = new System.Windows.Forms.LinkLabel();
            this.CheckButton = new System.Windows.Forms.Button();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.UpdateLinkLabel = new System.Windows.Forms.LinkLabel();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ApplicationNameLabel
            // 
            this.ApplicationNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.ApplicationNameLabel.Location = new System.Drawing.Point(12, 12);
            this.ApplicationNameLabel.Name = "ApplicationNameLabel";
            this.ApplicationNameLabel.Tag = "-1";
            this.ApplicationNameLabel.Size = new System.Drawing.Size(360, 24);
            this.ApplicationNameLabel.TabIndex = 0;
            // 
            // VersionLabel
            // 
            this.VersionLabel.Location = new System.Drawing.Point(12, 45);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(100, 20);
            this.VersionLabel.TabIndex = 1;
            this.VersionLabel.Text = "Version";
            // 
            // VersionValueLabel
            // 
            this.VersionValueLabel.Location = new System.Drawing.Point(120, 45);
            this.VersionValueLabel.Name = "VersionValueLabel";
            this.VersionValueLabel.Tag = "-1";
            this.VersionValueLabel.Size = new System.Drawing.Size(252, 20);
            this.VersionValueLabel.TabIndex = 2;
            // 
            // DownloadLabel
            // 
            this.DownloadLabel.Location = new System.Drawing.Point(12, 70);
            this.DownloadLabel.Name = "DownloadLabel";
            this.DownloadLabel.Size = new System.Drawing.Size(100, 20);
            this.DownloadLabel.TabIndex = 3;
            this.DownloadLabel.Text = "Download";
            // 
            // DownloadLinkLabel
            // 
            this.DownloadLinkLabel.Location = new System.Drawing.Point(120, 70);
            this.DownloadLinkLabel.Name = "DownloadLinkLabel";
            this.DownloadLinkLabel.Tag = "-1";
            this.DownloadLinkLabel.Size = new System.Drawing.Size(252, 20);
            this.DownloadLinkLabel.TabIndex = 4;
            this.DownloadLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.DownloadLinkLabel_LinkClicked);
            // 
            // CheckButton
            // 
            this.CheckButton.Location = new System.Drawing.Point(12, 100);
            this.CheckButton.Name = "CheckButton";
            this.CheckButton.Size = new System.Drawing.Size(140, 23);
            this.CheckButton.TabIndex = 5;
            this.CheckButton.Text = "Check for updates";
            this.CheckButton.Click += new System.EventHandler(this.CheckButton_Click);
            // 
            // StatusLabel
            // 
            this.StatusLabel.Location = new System.Drawing.Point(160, 104);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Tag = "-1";
            this.StatusLabel.Size = new System.Drawing.Size(212, 20);
            this.StatusLabel.TabIndex = 6;
            // 
            // UpdateLinkLabel
            // 
            this.UpdateLinkLabel.Location = new System.Drawing.Point(160, 126);
            this.UpdateLinkLabel.Name = "UpdateLinkLabel";
            this.UpdateLinkLabel.Size = new System.Drawing.Size(212, 20);
            this.UpdateLinkLabel.TabIndex = 7;
            this.UpdateLinkLabel.TabStop = true;
            this.UpdateLinkLabel.Text = "Get the update";
            this.UpdateLinkLabel.Visible = false;
            this.UpdateLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.UpdateLinkLabel_LinkClicked);
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(297, 156);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 8;
            this.OKButton.Text = "OK";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.OKButton;
            this.ClientSize = new System.Drawing.Size(384, 191);
            this.Controls.Add(this.ApplicationNameLabel);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.VersionValueLabel);
            this.Controls.Add(this.DownloadLabel);
            this.Controls.Add(this.DownloadLinkLabel);
            this.Controls.Add(this.CheckButton);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.UpdateLinkLabel);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label ApplicationNameLabel;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.Label VersionValueLabel;
        private System.Windows.Forms.Label DownloadLabel;
        private System.Windows.Forms.LinkLabel DownloadLinkLabel;
        private System.Windows.Forms.Button CheckButton;
        private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.LinkLabel UpdateLinkLabel;
        private System.Windows.Forms.Button OKButton;
    }
}
