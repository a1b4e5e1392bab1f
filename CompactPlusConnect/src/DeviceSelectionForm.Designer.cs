namespace CompactPlusConnect
{
    partial class DeviceSelectionForm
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
            this.DevicesLabel = new System.Windows.Forms.Label();
            this.DevicesListBox = new System.Windows.Forms.ListBox();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.AllSerialPortsCheckBox = new System.Windows.Forms.CheckBox();
            this.ScanButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton_ = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DevicesLabel
            // 
            this.DevicesLabel.Location = new System.Drawing.Point(12, 12);
            this.DevicesLabel.Name = "DevicesLabel";
            this.DevicesLabel.Size = new System.Drawing.Size(360, 20);
            this.DevicesLabel.TabIndex = 0;
            this.DevicesLabel.Text = "Devices found";
            // 
            // DevicesListBox
            // 
            this.DevicesListBox.IntegralHeight = false;
            this.DevicesListBox.Location = new System.Drawing.Point(12, 35);
            this.DevicesListBox.Name = "DevicesListBox";
            this.DevicesListBox.Size = new System.Drawing.Size(360, 150);
            this.DevicesListBox.TabIndex = 1;
            this.DevicesListBox.DoubleClick += new System.EventHandler(this.DevicesListBox_DoubleClick);
            // 
            // StatusLabel
            // 
            this.StatusLabel.Location = new System.Drawing.Point(12, 190);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Tag = "-1";
            this.StatusLabel.Size = new System.Drawing.Size(360, 34);
            this.StatusLabel.TabIndex = 2;
            // 
            // AllSerialPortsCheckBox
            // 
            this.AllSerialPortsCheckBox.Location = new System.Drawing.Point(12, 228);
            this.AllSerialPortsCheckBox.Name = "AllSerialPortsCheckBox";
            this.AllSerialPortsCheckBox.Size = new System.Drawing.Size(360, 20);
            this.AllSerialPortsCheckBox.TabIndex = 3;
            this.AllSerialPortsCheckBox.Text = "Search all serial ports (also those of unknown adapters)";
            // 
            // ScanButton
            // 
            this.ScanButton.Location = new System.Drawing.Point(12, 258);
            this.ScanButton.Name = "ScanButton";
            this.ScanButton.Size = new System.Drawing.Size(100, 23);
            this.ScanButton.TabIndex = 4;
            this.ScanButton.Text = "Search";
            this.ScanButton.Click += new System.EventHandler(this.ScanButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Enabled = false;
            this.OKButton.Location = new System.Drawing.Point(216, 258);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 5;
            this.OKButton.Text = "Connect";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton_
            // 
            this.CancelButton_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton_.Location = new System.Drawing.Point(297, 258);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Size = new System.Drawing.Size(75, 23);
            this.CancelButton_.TabIndex = 6;
            this.CancelButton_.Text = "Cancel";
            // 
            // DeviceSelectionForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new System.Drawing.Size(384, 293);
            this.Controls.Add(this.DevicesLabel);
            this.Controls.Add(this.DevicesListBox);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.AllSerialPortsCheckBox);
            this.Controls.Add(this.ScanButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceSelectionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select device";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DeviceSelectionForm_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label DevicesLabel;
        private System.Windows.Forms.ListBox DevicesListBox;
        private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.CheckBox AllSerialPortsCheckBox;
        private System.Windows.Forms.Button ScanButton;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton_;
    }
}
