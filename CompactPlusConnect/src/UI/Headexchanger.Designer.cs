namespace CompactPlusConnect.UI
{
    partial class Headexchanger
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
            this.HeadCodeLabel = new System.Windows.Forms.Label();
            this.HeadCodeValueLabel = new System.Windows.Forms.Label();
            this.DeviceCalibrationLabel = new System.Windows.Forms.Label();
            this.DeviceCalibrationValueLabel = new System.Windows.Forms.Label();
            this.CalibrationLabel = new System.Windows.Forms.Label();
            this.CalibrationValueLabel = new System.Windows.Forms.Label();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.ReadHeadButton = new System.Windows.Forms.Button();
            this.LoadFileButton = new System.Windows.Forms.Button();
            this.WriteButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DeviceLabel
            // 
            this.DeviceLabel.AutoSize = true;
            this.DeviceLabel.Location = new System.Drawing.Point(12, 15);
            this.DeviceLabel.Name = "DeviceLabel";
            this.DeviceLabel.Size = new System.Drawing.Size(150, 13);
            this.DeviceLabel.TabIndex = 0;
            this.DeviceLabel.Text = "Device:";
            // 
            // DeviceValueLabel
            // 
            this.DeviceValueLabel.AutoSize = true;
            this.DeviceValueLabel.Location = new System.Drawing.Point(170, 15);
            this.DeviceValueLabel.Name = "DeviceValueLabel";
            this.DeviceValueLabel.Size = new System.Drawing.Size(250, 13);
            this.DeviceValueLabel.TabIndex = 1;
            this.DeviceValueLabel.Text = "-";
            // 
            // HeadCodeLabel
            // 
            this.HeadCodeLabel.AutoSize = true;
            this.HeadCodeLabel.Location = new System.Drawing.Point(12, 38);
            this.HeadCodeLabel.Name = "HeadCodeLabel";
            this.HeadCodeLabel.Size = new System.Drawing.Size(150, 13);
            this.HeadCodeLabel.TabIndex = 2;
            this.HeadCodeLabel.Text = "Connected head:";
            // 
            // HeadCodeValueLabel
            // 
            this.HeadCodeValueLabel.AutoSize = true;
            this.HeadCodeValueLabel.Location = new System.Drawing.Point(170, 38);
            this.HeadCodeValueLabel.Name = "HeadCodeValueLabel";
            this.HeadCodeValueLabel.Size = new System.Drawing.Size(250, 13);
            this.HeadCodeValueLabel.TabIndex = 3;
            this.HeadCodeValueLabel.Text = "-";
            // 
            // DeviceCalibrationLabel
            // 
            this.DeviceCalibrationLabel.AutoSize = true;
            this.DeviceCalibrationLabel.Location = new System.Drawing.Point(12, 61);
            this.DeviceCalibrationLabel.Name = "DeviceCalibrationLabel";
            this.DeviceCalibrationLabel.Size = new System.Drawing.Size(150, 13);
            this.DeviceCalibrationLabel.TabIndex = 4;
            this.DeviceCalibrationLabel.Text = "Calibration in the device:";
            // 
            // DeviceCalibrationValueLabel
            // 
            this.DeviceCalibrationValueLabel.AutoSize = true;
            this.DeviceCalibrationValueLabel.Location = new System.Drawing.Point(170, 61);
            this.DeviceCalibrationValueLabel.Name = "DeviceCalibrationValueLabel";
            this.DeviceCalibrationValueLabel.Size = new System.Drawing.Size(250, 13);
            this.DeviceCalibrationValueLabel.TabIndex = 5;
            this.DeviceCalibrationValueLabel.Text = "-";
            // 
            // CalibrationLabel
            // 
            this.CalibrationLabel.AutoSize = true;
            this.CalibrationLabel.Location = new System.Drawing.Point(12, 84);
            this.CalibrationLabel.Name = "CalibrationLabel";
            this.CalibrationLabel.Size = new System.Drawing.Size(150, 13);
            this.CalibrationLabel.TabIndex = 6;
            this.CalibrationLabel.Text = "New calibration:";
            // 
            // CalibrationValueLabel
            // 
            this.CalibrationValueLabel.AutoSize = true;
            this.CalibrationValueLabel.Location = new System.Drawing.Point(170, 84);
            this.CalibrationValueLabel.Name = "CalibrationValueLabel";
            this.CalibrationValueLabel.Size = new System.Drawing.Size(250, 13);
            this.CalibrationValueLabel.TabIndex = 7;
            this.CalibrationValueLabel.Text = "-";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Location = new System.Drawing.Point(12, 110);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(416, 40);
            this.StatusLabel.TabIndex = 8;
            // 
            // ReadHeadButton
            // 
            this.ReadHeadButton.Enabled = true;
            this.ReadHeadButton.Location = new System.Drawing.Point(12, 160);
            this.ReadHeadButton.Name = "ReadHeadButton";
            this.ReadHeadButton.Size = new System.Drawing.Size(100, 23);
            this.ReadHeadButton.TabIndex = 9;
            this.ReadHeadButton.Text = "Read head";
            this.ReadHeadButton.UseVisualStyleBackColor = true;
            this.ReadHeadButton.Click += new System.EventHandler(this.ReadHeadButton_Click);
            // 
            // LoadFileButton
            // 
            this.LoadFileButton.Enabled = true;
            this.LoadFileButton.Location = new System.Drawing.Point(118, 160);
            this.LoadFileButton.Name = "LoadFileButton";
            this.LoadFileButton.Size = new System.Drawing.Size(100, 23);
            this.LoadFileButton.TabIndex = 10;
            this.LoadFileButton.Text = "Load file...";
            this.LoadFileButton.UseVisualStyleBackColor = true;
            this.LoadFileButton.Click += new System.EventHandler(this.LoadFileButton_Click);
            // 
            // WriteButton
            // 
            this.WriteButton.Enabled = false;
            this.WriteButton.Location = new System.Drawing.Point(224, 160);
            this.WriteButton.Name = "WriteButton";
            this.WriteButton.Size = new System.Drawing.Size(100, 23);
            this.WriteButton.TabIndex = 11;
            this.WriteButton.Text = "Write calibration";
            this.WriteButton.UseVisualStyleBackColor = true;
            this.WriteButton.Click += new System.EventHandler(this.WriteButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Enabled = true;
            this.CloseButton.Location = new System.Drawing.Point(330, 160);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(100, 23);
            this.CloseButton.TabIndex = 12;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // Headexchanger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 195);
            this.Controls.Add(this.DeviceLabel);
            this.Controls.Add(this.DeviceValueLabel);
            this.Controls.Add(this.HeadCodeLabel);
            this.Controls.Add(this.HeadCodeValueLabel);
            this.Controls.Add(this.DeviceCalibrationLabel);
            this.Controls.Add(this.DeviceCalibrationValueLabel);
            this.Controls.Add(this.CalibrationLabel);
            this.Controls.Add(this.CalibrationValueLabel);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.ReadHeadButton);
            this.Controls.Add(this.LoadFileButton);
            this.Controls.Add(this.WriteButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Headexchanger";
            this.Text = "Head exchange";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Headexchanger_FormClosed);
            this.Shown += new System.EventHandler(this.Headexchanger_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label DeviceLabel;
        private System.Windows.Forms.Label DeviceValueLabel;
        private System.Windows.Forms.Label HeadCodeLabel;
        private System.Windows.Forms.Label HeadCodeValueLabel;
        private System.Windows.Forms.Label DeviceCalibrationLabel;
        private System.Windows.Forms.Label DeviceCalibrationValueLabel;
        private System.Windows.Forms.Label CalibrationLabel;
        private System.Windows.Forms.Label CalibrationValueLabel;
        private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.Button ReadHeadButton;
        private System.Windows.Forms.Button LoadFileButton;
        private System.Windows.Forms.Button WriteButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
