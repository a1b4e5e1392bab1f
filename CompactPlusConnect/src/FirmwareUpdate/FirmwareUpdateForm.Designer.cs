namespace CompactPlusConnect
{
    partial class FirmwareUpdateForm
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
            this.DeviceLabel = new System.Windows.Forms.Label();
            this.DeviceValueLabel = new System.Windows.Forms.Label();
            this.CurrentRevisionLabel = new System.Windows.Forms.Label();
            this.CurrentRevisionValueLabel = new System.Windows.Forms.Label();
            this.LatestRevisionLabel = new System.Windows.Forms.Label();
            this.LatestRevisionValueLabel = new System.Windows.Forms.Label();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.ResultLabel = new System.Windows.Forms.Label();
            this.UpdateButton = new System.Windows.Forms.Button();
            this.FromFileButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DeviceLabel
            // 
            this.DeviceLabel.AutoSize = true;
            this.DeviceLabel.Location = new System.Drawing.Point(12, 15);
            this.DeviceLabel.Name = "DeviceLabel";
            this.DeviceLabel.Size = new System.Drawing.Size(44, 13);
            this.DeviceLabel.TabIndex = 0;
            this.DeviceLabel.Text = "Device:";
            // 
            // DeviceValueLabel
            // 
            this.DeviceValueLabel.AutoSize = true;
            this.DeviceValueLabel.Location = new System.Drawing.Point(150, 15);
            this.DeviceValueLabel.Name = "DeviceValueLabel";
            this.DeviceValueLabel.Size = new System.Drawing.Size(10, 13);
            this.DeviceValueLabel.TabIndex = 1;
            this.DeviceValueLabel.Text = "-";
            // 
            // CurrentRevisionLabel
            // 
            this.CurrentRevisionLabel.AutoSize = true;
            this.CurrentRevisionLabel.Location = new System.Drawing.Point(12, 38);
            this.CurrentRevisionLabel.Name = "CurrentRevisionLabel";
            this.CurrentRevisionLabel.Size = new System.Drawing.Size(88, 13);
            this.CurrentRevisionLabel.TabIndex = 2;
            this.CurrentRevisionLabel.Text = "Current firmware:";
            // 
            // CurrentRevisionValueLabel
            // 
            this.CurrentRevisionValueLabel.AutoSize = true;
            this.CurrentRevisionValueLabel.Location = new System.Drawing.Point(150, 38);
            this.CurrentRevisionValueLabel.Name = "CurrentRevisionValueLabel";
            this.CurrentRevisionValueLabel.Size = new System.Drawing.Size(10, 13);
            this.CurrentRevisionValueLabel.TabIndex = 3;
            this.CurrentRevisionValueLabel.Text = "-";
            // 
            // LatestRevisionLabel
            // 
            this.LatestRevisionLabel.AutoSize = true;
            this.LatestRevisionLabel.Location = new System.Drawing.Point(12, 61);
            this.LatestRevisionLabel.Name = "LatestRevisionLabel";
            this.LatestRevisionLabel.Size = new System.Drawing.Size(82, 13);
            this.LatestRevisionLabel.TabIndex = 4;
            this.LatestRevisionLabel.Text = "Latest firmware:";
            // 
            // LatestRevisionValueLabel
            // 
            this.LatestRevisionValueLabel.AutoSize = true;
            this.LatestRevisionValueLabel.Location = new System.Drawing.Point(150, 61);
            this.LatestRevisionValueLabel.Name = "LatestRevisionValueLabel";
            this.LatestRevisionValueLabel.Size = new System.Drawing.Size(10, 13);
            this.LatestRevisionValueLabel.TabIndex = 5;
            this.LatestRevisionValueLabel.Text = "-";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Location = new System.Drawing.Point(12, 88);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(376, 30);
            this.StatusLabel.TabIndex = 6;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 122);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(376, 20);
            this.progressBar.TabIndex = 7;
            // 
            // ResultLabel
            // 
            this.ResultLabel.Location = new System.Drawing.Point(12, 150);
            this.ResultLabel.Name = "ResultLabel";
            this.ResultLabel.Size = new System.Drawing.Size(376, 20);
            this.ResultLabel.TabIndex = 8;
            // 
            // UpdateButton
            // 
            this.UpdateButton.Enabled = false;
            this.UpdateButton.Location = new System.Drawing.Point(12, 180);
            this.UpdateButton.Name = "UpdateButton";
            this.UpdateButton.Size = new System.Drawing.Size(120, 23);
            this.UpdateButton.TabIndex = 9;
            this.UpdateButton.Text = "Update";
            this.UpdateButton.UseVisualStyleBackColor = true;
            this.UpdateButton.Click += new System.EventHandler(this.UpdateButton_Click);
            // 
            // FromFileButton
            // 
            this.FromFileButton.Enabled = false;
            this.FromFileButton.Location = new System.Drawing.Point(140, 180);
            this.FromFileButton.Name = "FromFileButton";
            this.FromFileButton.Size = new System.Drawing.Size(120, 23);
            this.FromFileButton.TabIndex = 10;
            this.FromFileButton.Text = "From file...";
            this.FromFileButton.UseVisualStyleBackColor = true;
            this.FromFileButton.Click += new System.EventHandler(this.FromFileButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(313, 180);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 11;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // FirmwareUpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 215);
            this.Controls.Add(this.DeviceLabel);
            this.Controls.Add(this.DeviceValueLabel);
            this.Controls.Add(this.CurrentRevisionLabel);
            this.Controls.Add(this.CurrentRevisionValueLabel);
            this.Controls.Add(this.LatestRevisionLabel);
            this.Controls.Add(this.LatestRevisionValueLabel);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.ResultLabel);
            this.Controls.Add(this.UpdateButton);
            this.Controls.Add(this.FromFileButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirmwareUpdateForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Firmware update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FirmwareUpdateForm_FormClosing);
            this.Shown += new System.EventHandler(this.FirmwareUpdateForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label DeviceLabel;
        private System.Windows.Forms.Label DeviceValueLabel;
        private System.Windows.Forms.Label CurrentRevisionLabel;
        private System.Windows.Forms.Label CurrentRevisionValueLabel;
        private System.Windows.Forms.Label LatestRevisionLabel;
        private System.Windows.Forms.Label LatestRevisionValueLabel;
        private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label ResultLabel;
        private System.Windows.Forms.Button UpdateButton;
        private System.Windows.Forms.Button FromFileButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
