namespace CompactPlusConnect
{
    partial class PeaksPerSecondsForm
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
            this.SourceLabel = new System.Windows.Forms.Label();
            this.SourceComboBox = new System.Windows.Forms.ComboBox();
            this.ThresholdUnitLabel = new CompactPlusConnect.UnitLabel();
            this.ThresholdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.HysteresisUnitLabel = new CompactPlusConnect.UnitLabel();
            this.HysteresisNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ShowTriggerlineCheckBox = new System.Windows.Forms.CheckBox();
            this.DisplayGroupBox = new System.Windows.Forms.GroupBox();
            this.NameLabel = new System.Windows.Forms.Label();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.FactorLabel = new System.Windows.Forms.Label();
            this.FactorNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.UnitLabel_ = new System.Windows.Forms.Label();
            this.UnitTextBox = new System.Windows.Forms.TextBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton_ = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ThresholdNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HysteresisNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FactorNumericUpDown)).BeginInit();
            this.DisplayGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // SourceLabel
            // 
            this.SourceLabel.Location = new System.Drawing.Point(12, 15);
            this.SourceLabel.Name = "SourceLabel";
            this.SourceLabel.Size = new System.Drawing.Size(130, 20);
            this.SourceLabel.TabIndex = 0;
            this.SourceLabel.Text = "Source";
            // 
            // SourceComboBox
            // 
            this.SourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SourceComboBox.Location = new System.Drawing.Point(150, 12);
            this.SourceComboBox.Name = "SourceComboBox";
            this.SourceComboBox.Size = new System.Drawing.Size(150, 21);
            this.SourceComboBox.TabIndex = 1;
            this.SourceComboBox.SelectedIndexChanged += new System.EventHandler(this.SourceComboBox_SelectedIndexChanged);
            // 
            // ThresholdUnitLabel
            // 
            this.ThresholdUnitLabel.InternalText = "Threshold";
            this.ThresholdUnitLabel.Location = new System.Drawing.Point(12, 45);
            this.ThresholdUnitLabel.Name = "ThresholdUnitLabel";
            this.ThresholdUnitLabel.Size = new System.Drawing.Size(130, 20);
            this.ThresholdUnitLabel.TabIndex = 2;
            // 
            // ThresholdNumericUpDown
            // 
            this.ThresholdNumericUpDown.DecimalPlaces = 1;
            this.ThresholdNumericUpDown.Location = new System.Drawing.Point(150, 43);
            this.ThresholdNumericUpDown.Name = "ThresholdNumericUpDown";
            this.ThresholdNumericUpDown.Size = new System.Drawing.Size(150, 20);
            this.ThresholdNumericUpDown.TabIndex = 3;
            this.ThresholdNumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // HysteresisUnitLabel
            // 
            this.HysteresisUnitLabel.InternalText = "Hysteresis";
            this.HysteresisUnitLabel.Location = new System.Drawing.Point(12, 75);
            this.HysteresisUnitLabel.Name = "HysteresisUnitLabel";
            this.HysteresisUnitLabel.Size = new System.Drawing.Size(130, 20);
            this.HysteresisUnitLabel.TabIndex = 4;
            // 
            // HysteresisNumericUpDown
            // 
            this.HysteresisNumericUpDown.DecimalPlaces = 1;
            this.HysteresisNumericUpDown.Location = new System.Drawing.Point(150, 73);
            this.HysteresisNumericUpDown.Name = "HysteresisNumericUpDown";
            this.HysteresisNumericUpDown.Size = new System.Drawing.Size(150, 20);
            this.HysteresisNumericUpDown.TabIndex = 5;
            this.HysteresisNumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // ShowTriggerlineCheckBox
            // 
            this.ShowTriggerlineCheckBox.Location = new System.Drawing.Point(12, 103);
            this.ShowTriggerlineCheckBox.Name = "ShowTriggerlineCheckBox";
            this.ShowTriggerlineCheckBox.Size = new System.Drawing.Size(288, 20);
            this.ShowTriggerlineCheckBox.TabIndex = 6;
            this.ShowTriggerlineCheckBox.Text = "Show the threshold in the diagram";
            this.ShowTriggerlineCheckBox.CheckedChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // DisplayGroupBox
            // 
            this.DisplayGroupBox.Controls.Add(this.NameLabel);
            this.DisplayGroupBox.Controls.Add(this.NameTextBox);
            this.DisplayGroupBox.Controls.Add(this.FactorLabel);
            this.DisplayGroupBox.Controls.Add(this.FactorNumericUpDown);
            this.DisplayGroupBox.Controls.Add(this.UnitLabel_);
            this.DisplayGroupBox.Controls.Add(this.UnitTextBox);
            this.DisplayGroupBox.Location = new System.Drawing.Point(12, 130);
            this.DisplayGroupBox.Name = "DisplayGroupBox";
            this.DisplayGroupBox.Size = new System.Drawing.Size(288, 110);
            this.DisplayGroupBox.TabIndex = 7;
            this.DisplayGroupBox.TabStop = false;
            this.DisplayGroupBox.Text = "Status bar display";
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(8, 23);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(120, 20);
            this.NameLabel.TabIndex = 0;
            this.NameLabel.Text = "Name";
            // 
            // NameTextBox
            // 
            this.NameTextBox.Location = new System.Drawing.Point(138, 20);
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.Size = new System.Drawing.Size(140, 20);
            this.NameTextBox.TabIndex = 1;
            this.NameTextBox.TextChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // FactorLabel
            // 
            this.FactorLabel.Location = new System.Drawing.Point(8, 51);
            this.FactorLabel.Name = "FactorLabel";
            this.FactorLabel.Size = new System.Drawing.Size(120, 20);
            this.FactorLabel.TabIndex = 2;
            this.FactorLabel.Text = "Factor (per second)";
            // 
            // FactorNumericUpDown
            // 
            this.FactorNumericUpDown.DecimalPlaces = 3;
            this.FactorNumericUpDown.Location = new System.Drawing.Point(138, 49);
            this.FactorNumericUpDown.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.FactorNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.FactorNumericUpDown.Name = "FactorNumericUpDown";
            this.FactorNumericUpDown.Size = new System.Drawing.Size(140, 20);
            this.FactorNumericUpDown.TabIndex = 3;
            this.FactorNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.FactorNumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // UnitLabel_
            // 
            this.UnitLabel_.Location = new System.Drawing.Point(8, 79);
            this.UnitLabel_.Name = "UnitLabel_";
            this.UnitLabel_.Size = new System.Drawing.Size(120, 20);
            this.UnitLabel_.TabIndex = 4;
            this.UnitLabel_.Text = "Unit";
            // 
            // UnitTextBox
            // 
            this.UnitTextBox.Location = new System.Drawing.Point(138, 77);
            this.UnitTextBox.Name = "UnitTextBox";
            this.UnitTextBox.Size = new System.Drawing.Size(140, 20);
            this.UnitTextBox.TabIndex = 5;
            this.UnitTextBox.TextChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(144, 252);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 8;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton_
            // 
            this.CancelButton_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton_.Location = new System.Drawing.Point(225, 252);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Size = new System.Drawing.Size(75, 23);
            this.CancelButton_.TabIndex = 9;
            this.CancelButton_.Text = "Cancel";
            // 
            // PeaksPerSecondsForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new System.Drawing.Size(312, 287);
            this.Controls.Add(this.SourceLabel);
            this.Controls.Add(this.SourceComboBox);
            this.Controls.Add(this.ThresholdUnitLabel);
            this.Controls.Add(this.ThresholdNumericUpDown);
            this.Controls.Add(this.HysteresisUnitLabel);
            this.Controls.Add(this.HysteresisNumericUpDown);
            this.Controls.Add(this.ShowTriggerlineCheckBox);
            this.Controls.Add(this.DisplayGroupBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PeaksPerSecondsForm";
            this.Text = "Peaks per second";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PeaksPerSecondsForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.ThresholdNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HysteresisNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FactorNumericUpDown)).EndInit();
            this.DisplayGroupBox.ResumeLayout(false);
            this.DisplayGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label SourceLabel;
        private System.Windows.Forms.ComboBox SourceComboBox;
        private CompactPlusConnect.UnitLabel ThresholdUnitLabel;
        private System.Windows.Forms.NumericUpDown ThresholdNumericUpDown;
        private CompactPlusConnect.UnitLabel HysteresisUnitLabel;
        private System.Windows.Forms.NumericUpDown HysteresisNumericUpDown;
        private System.Windows.Forms.CheckBox ShowTriggerlineCheckBox;
        private System.Windows.Forms.GroupBox DisplayGroupBox;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.TextBox NameTextBox;
        private System.Windows.Forms.Label FactorLabel;
        private System.Windows.Forms.NumericUpDown FactorNumericUpDown;
        private System.Windows.Forms.Label UnitLabel_;
        private System.Windows.Forms.TextBox UnitTextBox;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton_;
    }
}
