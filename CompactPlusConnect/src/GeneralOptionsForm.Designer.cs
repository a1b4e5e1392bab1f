namespace CompactPlusConnect
{
    partial class GeneralOptionsForm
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
            this.TemperatureUnitGroupBox = new System.Windows.Forms.GroupBox();
            this.CelsiusRadioButton = new System.Windows.Forms.RadioButton();
            this.FahrenheitRadioButton = new System.Windows.Forms.RadioButton();
            this.StartupGroupBox = new System.Windows.Forms.GroupBox();
            this.AutoStartCheckBox = new System.Windows.Forms.CheckBox();
            this.OmitEthernetCheckBox = new System.Windows.Forms.CheckBox();
            this.AutoStartNextInstanceCheckBox = new System.Windows.Forms.CheckBox();
            this.ManualFirmwareUpdateCheckBox = new System.Windows.Forms.CheckBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton_ = new System.Windows.Forms.Button();
            this.TemperatureUnitGroupBox.SuspendLayout();
            this.StartupGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // TemperatureUnitGroupBox
            // 
            this.TemperatureUnitGroupBox.Controls.Add(this.CelsiusRadioButton);
            this.TemperatureUnitGroupBox.Controls.Add(this.FahrenheitRadioButton);
            this.TemperatureUnitGroupBox.Location = new System.Drawing.Point(12, 12);
            this.TemperatureUnitGroupBox.Name = "TemperatureUnitGroupBox";
            this.TemperatureUnitGroupBox.Size = new System.Drawing.Size(320, 50);
            this.TemperatureUnitGroupBox.TabIndex = 0;
            this.TemperatureUnitGroupBox.TabStop = false;
            this.TemperatureUnitGroupBox.Text = "Temperature unit";
            // 
            // CelsiusRadioButton
            // 
            this.CelsiusRadioButton.Location = new System.Drawing.Point(12, 20);
            this.CelsiusRadioButton.Name = "CelsiusRadioButton";
            this.CelsiusRadioButton.Size = new System.Drawing.Size(140, 20);
            this.CelsiusRadioButton.TabIndex = 0;
            this.CelsiusRadioButton.Text = "Celsius (°C)";
            // 
            // FahrenheitRadioButton
            // 
            this.FahrenheitRadioButton.Location = new System.Drawing.Point(160, 20);
            this.FahrenheitRadioButton.Name = "FahrenheitRadioButton";
            this.FahrenheitRadioButton.Size = new System.Drawing.Size(140, 20);
            this.FahrenheitRadioButton.TabIndex = 1;
            this.FahrenheitRadioButton.Text = "Fahrenheit (°F)";
            // 
            // StartupGroupBox
            // 
            this.StartupGroupBox.Controls.Add(this.AutoStartCheckBox);
            this.StartupGroupBox.Controls.Add(this.OmitEthernetCheckBox);
            this.StartupGroupBox.Controls.Add(this.AutoStartNextInstanceCheckBox);
            this.StartupGroupBox.Controls.Add(this.ManualFirmwareUpdateCheckBox);
            this.StartupGroupBox.Location = new System.Drawing.Point(12, 70);
            this.StartupGroupBox.Name = "StartupGroupBox";
            this.StartupGroupBox.Size = new System.Drawing.Size(320, 124);
            this.StartupGroupBox.TabIndex = 1;
            this.StartupGroupBox.TabStop = false;
            this.StartupGroupBox.Text = "Program";
            // 
            // AutoStartCheckBox
            // 
            this.AutoStartCheckBox.Location = new System.Drawing.Point(12, 20);
            this.AutoStartCheckBox.Name = "AutoStartCheckBox";
            this.AutoStartCheckBox.Size = new System.Drawing.Size(300, 20);
            this.AutoStartCheckBox.TabIndex = 0;
            this.AutoStartCheckBox.Text = "Start the diagram when a device is connected";
            // 
            // OmitEthernetCheckBox
            // 
            this.OmitEthernetCheckBox.Location = new System.Drawing.Point(12, 44);
            this.OmitEthernetCheckBox.Name = "OmitEthernetCheckBox";
            this.OmitEthernetCheckBox.Size = new System.Drawing.Size(300, 20);
            this.OmitEthernetCheckBox.TabIndex = 1;
            this.OmitEthernetCheckBox.Text = "Skip Ethernet devices at start-up";
            // 
            // AutoStartNextInstanceCheckBox
            // 
            this.AutoStartNextInstanceCheckBox.Location = new System.Drawing.Point(12, 68);
            this.AutoStartNextInstanceCheckBox.Name = "AutoStartNextInstanceCheckBox";
            this.AutoStartNextInstanceCheckBox.Size = new System.Drawing.Size(300, 20);
            this.AutoStartNextInstanceCheckBox.TabIndex = 2;
            this.AutoStartNextInstanceCheckBox.Text = "Start the next instance automatically";
            // 
            // ManualFirmwareUpdateCheckBox
            // 
            this.ManualFirmwareUpdateCheckBox.Location = new System.Drawing.Point(12, 92);
            this.ManualFirmwareUpdateCheckBox.Name = "ManualFirmwareUpdateCheckBox";
            this.ManualFirmwareUpdateCheckBox.Size = new System.Drawing.Size(300, 20);
            this.ManualFirmwareUpdateCheckBox.TabIndex = 3;
            this.ManualFirmwareUpdateCheckBox.Text = "Manual firmware update";
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(176, 204);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton_
            // 
            this.CancelButton_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton_.Location = new System.Drawing.Point(257, 204);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Size = new System.Drawing.Size(75, 23);
            this.CancelButton_.TabIndex = 3;
            this.CancelButton_.Text = "Cancel";
            // 
            // GeneralOptionsForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new System.Drawing.Size(344, 239);
            this.Controls.Add(this.TemperatureUnitGroupBox);
            this.Controls.Add(this.StartupGroupBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GeneralOptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.TemperatureUnitGroupBox.ResumeLayout(false);
            this.StartupGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox TemperatureUnitGroupBox;
        private System.Windows.Forms.RadioButton CelsiusRadioButton;
        private System.Windows.Forms.RadioButton FahrenheitRadioButton;
        private System.Windows.Forms.GroupBox StartupGroupBox;
        private System.Windows.Forms.CheckBox AutoStartCheckBox;
        private System.Windows.Forms.CheckBox OmitEthernetCheckBox;
        private System.Windows.Forms.CheckBox AutoStartNextInstanceCheckBox;
        private System.Windows.Forms.CheckBox ManualFirmwareUpdateCheckBox;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton_;
    }
}
