namespace CompactPlusConnect.CTxM
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class AlarmOutputControl 
    {
        private System.ComponentModel.IContainer components = null;

        private GroupBox AlarmGroupBox;

        private ComboBox DifferenceModeComboBox;
        private ComboBox NormallyComboBox;
        private Label DifferenceLabel;
        private Label ModeLabel;
        private Label ValueMaxLabel_mA;
        private Label ValueMinLabel_mA;
        private NumericUpDown AlarmOffNumericUpDown_mA;
        private NumericUpDown AlarmOnNumericUpDown_mA;
        private NumericUpDown HysteresisNumericUpDown;
        private NumericUpDown ThresholdNumericUpDown;
        private ComboBox SourceComboBox;
        private Label SourceLabel;
        private Label ValueMaxLabel_mV;
        private Label ValueMinLabel_mV;
        private NumericUpDown AlarmOffNumericUpDown_mV;
        private NumericUpDown AlarmOnNumericUpDown_mV;
        private UnitLabel ThresholdUnitLabel;
        private UnitLabel HysteresisUnitLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Die erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary> 
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AlarmOutputControl));
            this.AlarmGroupBox = new GroupBox();
            this.HysteresisUnitLabel = new UnitLabel();
            this.ThresholdUnitLabel = new UnitLabel();
            this.ValueMaxLabel_mV = new Label();
            this.ValueMinLabel_mV = new Label();
            this.AlarmOffNumericUpDown_mV = new NumericUpDown();
            this.AlarmOnNumericUpDown_mV = new NumericUpDown();
            this.DifferenceModeComboBox = new ComboBox();
            this.NormallyComboBox = new ComboBox();
            this.DifferenceLabel = new Label();
            this.ModeLabel = new Label();
            this.ValueMaxLabel_mA = new Label();
            this.ValueMinLabel_mA = new Label();
            this.AlarmOffNumericUpDown_mA = new NumericUpDown();
            this.AlarmOnNumericUpDown_mA = new NumericUpDown();
            this.HysteresisNumericUpDown = new NumericUpDown();
            this.ThresholdNumericUpDown = new NumericUpDown();
            this.SourceComboBox = new ComboBox();
            this.SourceLabel = new Label();
            this.AlarmGroupBox.SuspendLayout();
            ((ISupportInitialize)(this.AlarmOffNumericUpDown_mV)).BeginInit();
            ((ISupportInitialize)(this.AlarmOnNumericUpDown_mV)).BeginInit();
            ((ISupportInitialize)(this.AlarmOffNumericUpDown_mA)).BeginInit();
            ((ISupportInitialize)(this.AlarmOnNumericUpDown_mA)).BeginInit();
            ((ISupportInitialize)(this.HysteresisNumericUpDown)).BeginInit();
            ((ISupportInitialize)(this.ThresholdNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // AlarmGroupBox
            // 
            this.AlarmGroupBox.Controls.Add(this.HysteresisUnitLabel);
            this.AlarmGroupBox.Controls.Add(this.ThresholdUnitLabel);
            this.AlarmGroupBox.Controls.Add(this.ValueMaxLabel_mV);
            this.AlarmGroupBox.Controls.Add(this.ValueMinLabel_mV);
            this.AlarmGroupBox.Controls.Add(this.AlarmOffNumericUpDown_mV);
            this.AlarmGroupBox.Controls.Add(this.AlarmOnNumericUpDown_mV);
            this.AlarmGroupBox.Controls.Add(this.DifferenceModeComboBox);
            this.AlarmGroupBox.Controls.Add(this.NormallyComboBox);
            this.AlarmGroupBox.Controls.Add(this.DifferenceLabel);
            this.AlarmGroupBox.Controls.Add(this.ModeLabel);
            this.AlarmGroupBox.Controls.Add(this.ValueMaxLabel_mA);
            this.AlarmGroupBox.Controls.Add(this.ValueMinLabel_mA);
            this.AlarmGroupBox.Controls.Add(this.AlarmOffNumericUpDown_mA);
            this.AlarmGroupBox.Controls.Add(this.AlarmOnNumericUpDown_mA);
            this.AlarmGroupBox.Controls.Add(this.HysteresisNumericUpDown);
            this.AlarmGroupBox.Controls.Add(this.ThresholdNumericUpDown);
            this.AlarmGroupBox.Controls.Add(this.SourceComboBox);
            this.AlarmGroupBox.Controls.Add(this.SourceLabel);
            resources.ApplyResources(this.AlarmGroupBox, "AlarmGroupBox");
            this.AlarmGroupBox.Name = "AlarmGroupBox";
            this.AlarmGroupBox.TabStop = false;
            // 
            // HysteresisUnitLabel
            // 
            resources.ApplyResources(this.HysteresisUnitLabel, "HysteresisUnitLabel");
            this.HysteresisUnitLabel.Name = "HysteresisUnitLabel";
            this.HysteresisUnitLabel.Unit = Unit.Celsius;
            // 
            // ThresholdUnitLabel
            // 
            resources.ApplyResources(this.ThresholdUnitLabel, "ThresholdUnitLabel");
            this.ThresholdUnitLabel.Name = "ThresholdUnitLabel";
            this.ThresholdUnitLabel.Unit = Unit.Celsius;
            // 
            // ValueMaxLabel_mV
            // 
            resources.ApplyResources(this.ValueMaxLabel_mV, "ValueMaxLabel_mV");
            this.ValueMaxLabel_mV.Name = "ValueMaxLabel_mV";
            // 
            // ValueMinLabel_mV
            // 
            resources.ApplyResources(this.ValueMinLabel_mV, "ValueMinLabel_mV");
            this.ValueMinLabel_mV.Name = "ValueMinLabel_mV";
            // 
            // AlarmOffNumericUpDown_mV
            // 
            this.AlarmOffNumericUpDown_mV.DecimalPlaces = 1;
            this.AlarmOffNumericUpDown_mV.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.AlarmOffNumericUpDown_mV, "AlarmOffNumericUpDown_mV");
            this.AlarmOffNumericUpDown_mV.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.AlarmOffNumericUpDown_mV.Name = "AlarmOffNumericUpDown_mV";
            this.AlarmOffNumericUpDown_mV.ValueChanged += this.Control_ValueChanged;
            this.AlarmOffNumericUpDown_mV.KeyPress += numericUpDown_KeyPress;
            // 
            // AlarmOnNumericUpDown_mV
            // 
            this.AlarmOnNumericUpDown_mV.DecimalPlaces = 1;
            this.AlarmOnNumericUpDown_mV.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.AlarmOnNumericUpDown_mV, "AlarmOnNumericUpDown_mV");
            this.AlarmOnNumericUpDown_mV.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.AlarmOnNumericUpDown_mV.Name = "AlarmOnNumericUpDown_mV";
            this.AlarmOnNumericUpDown_mV.ValueChanged += this.Control_ValueChanged;
            this.AlarmOnNumericUpDown_mV.KeyPress += numericUpDown_KeyPress;
            // 
            // DifferenceModeComboBox
            // 
            this.DifferenceModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DifferenceModeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.DifferenceModeComboBox, "DifferenceModeComboBox");
            this.DifferenceModeComboBox.Name = "DifferenceModeComboBox";
            this.DifferenceModeComboBox.SelectedIndexChanged += this.Control_ValueChanged;
            // 
            // NormallyComboBox
            // 
            this.NormallyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.NormallyComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.NormallyComboBox, "NormallyComboBox");
            this.NormallyComboBox.Name = "NormallyComboBox";
            this.NormallyComboBox.SelectedIndexChanged += this.Control_ValueChanged;
            // 
            // DifferenceLabel
            // 
            resources.ApplyResources(this.DifferenceLabel, "DifferenceLabel");
            this.DifferenceLabel.Name = "DifferenceLabel";
            // 
            // ModeLabel
            // 
            resources.ApplyResources(this.ModeLabel, "ModeLabel");
            this.ModeLabel.Name = "ModeLabel";
            // 
            // ValueMaxLabel_mA
            // 
            resources.ApplyResources(this.ValueMaxLabel_mA, "ValueMaxLabel_mA");
            this.ValueMaxLabel_mA.Name = "ValueMaxLabel_mA";
            // 
            // ValueMinLabel_mA
            // 
            resources.ApplyResources(this.ValueMinLabel_mA, "ValueMinLabel_mA");
            this.ValueMinLabel_mA.Name = "ValueMinLabel_mA";
            // 
            // AlarmOffNumericUpDown_mA
            // 
            this.AlarmOffNumericUpDown_mA.DecimalPlaces = 1;
            this.AlarmOffNumericUpDown_mA.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.AlarmOffNumericUpDown_mA, "AlarmOffNumericUpDown_mA");
            this.AlarmOffNumericUpDown_mA.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.AlarmOffNumericUpDown_mA.Name = "AlarmOffNumericUpDown_mA";
            this.AlarmOffNumericUpDown_mA.ValueChanged += this.Control_ValueChanged;
            this.AlarmOffNumericUpDown_mA.KeyPress += numericUpDown_KeyPress;
            // 
            // AlarmOnNumericUpDown_mA
            // 
            this.AlarmOnNumericUpDown_mA.DecimalPlaces = 1;
            this.AlarmOnNumericUpDown_mA.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.AlarmOnNumericUpDown_mA, "AlarmOnNumericUpDown_mA");
            this.AlarmOnNumericUpDown_mA.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.AlarmOnNumericUpDown_mA.Name = "AlarmOnNumericUpDown_mA";
            this.AlarmOnNumericUpDown_mA.ValueChanged += this.Control_ValueChanged;
            this.AlarmOnNumericUpDown_mA.KeyPress += numericUpDown_KeyPress;
            // 
            // HysteresisNumericUpDown
            // 
            this.HysteresisNumericUpDown.DecimalPlaces = 1;
            this.HysteresisNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.HysteresisNumericUpDown, "HysteresisNumericUpDown");
            this.HysteresisNumericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.HysteresisNumericUpDown.Name = "HysteresisNumericUpDown";
            this.HysteresisNumericUpDown.ValueChanged += this.Control_ValueChanged;
            this.HysteresisNumericUpDown.KeyPress += numericUpDown_KeyPress;
            // 
            // ThresholdNumericUpDown
            // 
            this.ThresholdNumericUpDown.DecimalPlaces = 1;
            this.ThresholdNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.ThresholdNumericUpDown, "ThresholdNumericUpDown");
            this.ThresholdNumericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.ThresholdNumericUpDown.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.ThresholdNumericUpDown.Name = "ThresholdNumericUpDown";
            this.ThresholdNumericUpDown.ValueChanged += this.Control_ValueChanged;
            this.ThresholdNumericUpDown.KeyPress += numericUpDown_KeyPress;
            // 
            // SourceComboBox
            // 
            this.SourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SourceComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.SourceComboBox, "SourceComboBox");
            this.SourceComboBox.Name = "SourceComboBox";
            this.SourceComboBox.SelectedIndexChanged += this.SourceComboBox_SelectedIndexChanged;
            // 
            // SourceLabel
            // 
            resources.ApplyResources(this.SourceLabel, "SourceLabel");
            this.SourceLabel.Name = "SourceLabel";
            // 
            // AlarmOutputControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.AlarmGroupBox);
            this.Name = "AlarmOutputControl";
            this.AlarmGroupBox.ResumeLayout(false);
            this.AlarmGroupBox.PerformLayout();
            ((ISupportInitialize)(this.AlarmOffNumericUpDown_mV)).EndInit();
            ((ISupportInitialize)(this.AlarmOnNumericUpDown_mV)).EndInit();
            ((ISupportInitialize)(this.AlarmOffNumericUpDown_mA)).EndInit();
            ((ISupportInitialize)(this.AlarmOnNumericUpDown_mA)).EndInit();
            ((ISupportInitialize)(this.HysteresisNumericUpDown)).EndInit();
            ((ISupportInitialize)(this.ThresholdNumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
