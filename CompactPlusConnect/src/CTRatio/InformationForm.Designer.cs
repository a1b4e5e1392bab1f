using System.ComponentModel;
using System.Windows.Forms;

namespace CompactPlusConnect.CTRatio
{
    partial class InformationForm
    {
        private IContainer components;
        private Label DeviceTypeLabel;
        private TextBox DeviceTypeTextbox;
        private Label FirmwareLabel;
        private TextBox FirmwareTextbox;
        private Label SerialLabel;
        private TextBox SerialTextbox;
        private UnitLabel TemperatureRangeLabel;
        private TextBox TemperatureRangeTextbox;
        private UnitLabel BottomTemperatureRangeLabel;
        private TextBox BottomTemperatureRangeTextBox;
        private UnitLabel TopTemperatureRangeLabel;
        private TextBox TopTemperatureRangeTextBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InformationForm));
            FirmwareLabel = new Label();
            SerialLabel = new Label();
            FirmwareTextbox = new TextBox();
            SerialTextbox = new TextBox();
            TemperatureRangeTextbox = new TextBox();
            DeviceTypeLabel = new Label();
            DeviceTypeTextbox = new TextBox();
            BottomTemperatureRangeTextBox = new TextBox();
            TopTemperatureRangeTextBox = new TextBox();
            TopTemperatureRangeLabel = new UnitLabel();
            BottomTemperatureRangeLabel = new UnitLabel();
            TemperatureRangeLabel = new UnitLabel();
            SuspendLayout();
            // 
            // FirmwareLabel
            // 
            resources.ApplyResources(FirmwareLabel, "FirmwareLabel");
            FirmwareLabel.Name = "FirmwareLabel";
            // 
            // SerialLabel
            // 
            resources.ApplyResources(SerialLabel, "SerialLabel");
            SerialLabel.Name = "SerialLabel";
            // 
            // FirmwareTextbox
            // 
            resources.ApplyResources(FirmwareTextbox, "FirmwareTextbox");
            FirmwareTextbox.Name = "FirmwareTextbox";
            FirmwareTextbox.ReadOnly = true;
            // 
            // SerialTextbox
            // 
            resources.ApplyResources(SerialTextbox, "SerialTextbox");
            SerialTextbox.Name = "SerialTextbox";
            SerialTextbox.ReadOnly = true;
            // 
            // TemperatureRangeTextbox
            // 
            resources.ApplyResources(TemperatureRangeTextbox, "TemperatureRangeTextbox");
            TemperatureRangeTextbox.Name = "TemperatureRangeTextbox";
            TemperatureRangeTextbox.ReadOnly = true;
            // 
            // DeviceTypeLabel
            // 
            resources.ApplyResources(DeviceTypeLabel, "DeviceTypeLabel");
            DeviceTypeLabel.Name = "DeviceTypeLabel";
            // 
            // DeviceTypeTextbox
            // 
            resources.ApplyResources(DeviceTypeTextbox, "DeviceTypeTextbox");
            DeviceTypeTextbox.Name = "DeviceTypeTextbox";
            DeviceTypeTextbox.ReadOnly = true;
            // 
            // BottomTemperatureRangeTextBox
            // 
            resources.ApplyResources(BottomTemperatureRangeTextBox, "BottomTemperatureRangeTextBox");
            BottomTemperatureRangeTextBox.Name = "BottomTemperatureRangeTextBox";
            BottomTemperatureRangeTextBox.ReadOnly = true;
            // 
            // TopTemperatureRangeTextBox
            // 
            resources.ApplyResources(TopTemperatureRangeTextBox, "TopTemperatureRangeTextBox");
            TopTemperatureRangeTextBox.Name = "TopTemperatureRangeTextBox";
            TopTemperatureRangeTextBox.ReadOnly = true;
            // 
            // TopTemperatureRangeLabel
            // 
            resources.ApplyResources(TopTemperatureRangeLabel, "TopTemperatureRangeLabel");
            TopTemperatureRangeLabel.Name = "TopTemperatureRangeLabel";
            TopTemperatureRangeLabel.Unit = Unit.Celsius;
            // 
            // BottomTemperatureRangeLabel
            // 
            resources.ApplyResources(BottomTemperatureRangeLabel, "BottomTemperatureRangeLabel");
            BottomTemperatureRangeLabel.Name = "BottomTemperatureRangeLabel";
            BottomTemperatureRangeLabel.Unit = Unit.Celsius;
            // 
            // TemperatureRangeLabel
            // 
            resources.ApplyResources(TemperatureRangeLabel, "TemperatureRangeLabel");
            TemperatureRangeLabel.Name = "TemperatureRangeLabel";
            TemperatureRangeLabel.Unit = Unit.Celsius;
            // 
            // InformationForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(TopTemperatureRangeLabel);
            Controls.Add(BottomTemperatureRangeLabel);
            Controls.Add(TopTemperatureRangeTextBox);
            Controls.Add(BottomTemperatureRangeTextBox);
            Controls.Add(DeviceTypeTextbox);
            Controls.Add(DeviceTypeLabel);
            Controls.Add(TemperatureRangeTextbox);
            Controls.Add(TemperatureRangeLabel);
            Controls.Add(SerialTextbox);
            Controls.Add(FirmwareTextbox);
            Controls.Add(SerialLabel);
            Controls.Add(FirmwareLabel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InformationForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
