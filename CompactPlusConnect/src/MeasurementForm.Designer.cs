namespace CompactPlusConnect
{
    partial class MeasurementForm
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
            this.CurrentCycleLabel = new System.Windows.Forms.Label();
            this.CurrentCycleValueLabel = new System.Windows.Forms.Label();
            this.CommunicationModeLabel = new System.Windows.Forms.Label();
            this.CommunicationModeComboBox = new System.Windows.Forms.ComboBox();
            this.ResolutionLabel = new System.Windows.Forms.Label();
            this.ResolutionComboBox = new System.Windows.Forms.ComboBox();
            this.MaxDataPointsLabel = new System.Windows.Forms.Label();
            this.MaxDataPointsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.MemoryModeLabel = new System.Windows.Forms.Label();
            this.MemoryModeComboBox = new System.Windows.Forms.ComboBox();
            this.RealTimeDeltaLabel = new System.Windows.Forms.Label();
            this.RealTimeDeltaNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton_ = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.MaxDataPointsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RealTimeDeltaNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // CurrentCycleLabel
            // 
            this.CurrentCycleLabel.Location = new System.Drawing.Point(12, 15);
            this.CurrentCycleLabel.Name = "CurrentCycleLabel";
            this.CurrentCycleLabel.Size = new System.Drawing.Size(150, 20);
            this.CurrentCycleLabel.TabIndex = 0;
            this.CurrentCycleLabel.Text = "Current cycle";
            // 
            // CurrentCycleValueLabel
            // 
            this.CurrentCycleValueLabel.Location = new System.Drawing.Point(170, 15);
            this.CurrentCycleValueLabel.Name = "CurrentCycleValueLabel";
            this.CurrentCycleValueLabel.Tag = "-1";
            this.CurrentCycleValueLabel.Size = new System.Drawing.Size(150, 20);
            this.CurrentCycleValueLabel.TabIndex = 1;
            this.CurrentCycleValueLabel.Text = "-";
            // 
            // CommunicationModeLabel
            // 
            this.CommunicationModeLabel.Location = new System.Drawing.Point(12, 45);
            this.CommunicationModeLabel.Name = "CommunicationModeLabel";
            this.CommunicationModeLabel.Size = new System.Drawing.Size(150, 20);
            this.CommunicationModeLabel.TabIndex = 2;
            this.CommunicationModeLabel.Text = "Communication mode";
            // 
            // CommunicationModeComboBox
            // 
            this.CommunicationModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CommunicationModeComboBox.Location = new System.Drawing.Point(170, 42);
            this.CommunicationModeComboBox.Name = "CommunicationModeComboBox";
            this.CommunicationModeComboBox.Size = new System.Drawing.Size(150, 21);
            this.CommunicationModeComboBox.TabIndex = 3;
            // 
            // ResolutionLabel
            // 
            this.ResolutionLabel.Location = new System.Drawing.Point(12, 75);
            this.ResolutionLabel.Name = "ResolutionLabel";
            this.ResolutionLabel.Size = new System.Drawing.Size(150, 20);
            this.ResolutionLabel.TabIndex = 4;
            this.ResolutionLabel.Text = "Diagram time step";
            // 
            // ResolutionComboBox
            // 
            this.ResolutionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ResolutionComboBox.Location = new System.Drawing.Point(170, 72);
            this.ResolutionComboBox.Name = "ResolutionComboBox";
            this.ResolutionComboBox.Size = new System.Drawing.Size(150, 21);
            this.ResolutionComboBox.TabIndex = 5;
            // 
            // MaxDataPointsLabel
            // 
            this.MaxDataPointsLabel.Location = new System.Drawing.Point(12, 105);
            this.MaxDataPointsLabel.Name = "MaxDataPointsLabel";
            this.MaxDataPointsLabel.Size = new System.Drawing.Size(150, 20);
            this.MaxDataPointsLabel.TabIndex = 6;
            this.MaxDataPointsLabel.Text = "Maximum data points";
            // 
            // MaxDataPointsNumericUpDown
            // 
            this.MaxDataPointsNumericUpDown.Increment = new decimal(new int[] { 10000, 0, 0, 0 });
            this.MaxDataPointsNumericUpDown.Location = new System.Drawing.Point(170, 103);
            this.MaxDataPointsNumericUpDown.Maximum = new decimal(new int[] { 5000000, 0, 0, 0 });
            this.MaxDataPointsNumericUpDown.Minimum = new decimal(new int[] { 4000, 0, 0, 0 });
            this.MaxDataPointsNumericUpDown.Name = "MaxDataPointsNumericUpDown";
            this.MaxDataPointsNumericUpDown.Size = new System.Drawing.Size(150, 20);
            this.MaxDataPointsNumericUpDown.TabIndex = 7;
            this.MaxDataPointsNumericUpDown.ThousandsSeparator = true;
            this.MaxDataPointsNumericUpDown.Value = new decimal(new int[] { 1000000, 0, 0, 0 });
            // 
            // MemoryModeLabel
            // 
            this.MemoryModeLabel.Location = new System.Drawing.Point(12, 135);
            this.MemoryModeLabel.Name = "MemoryModeLabel";
            this.MemoryModeLabel.Size = new System.Drawing.Size(150, 20);
            this.MemoryModeLabel.TabIndex = 8;
            this.MemoryModeLabel.Text = "When the memory is full";
            // 
            // MemoryModeComboBox
            // 
            this.MemoryModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MemoryModeComboBox.Items.AddRange(new object[] { "Stop", "Overwrite the oldest" });
            this.MemoryModeComboBox.Location = new System.Drawing.Point(170, 132);
            this.MemoryModeComboBox.Name = "MemoryModeComboBox";
            this.MemoryModeComboBox.Size = new System.Drawing.Size(150, 21);
            this.MemoryModeComboBox.TabIndex = 9;
            // 
            // RealTimeDeltaLabel
            // 
            this.RealTimeDeltaLabel.Location = new System.Drawing.Point(12, 165);
            this.RealTimeDeltaLabel.Name = "RealTimeDeltaLabel";
            this.RealTimeDeltaLabel.Size = new System.Drawing.Size(150, 20);
            this.RealTimeDeltaLabel.TabIndex = 10;
            this.RealTimeDeltaLabel.Text = "Real-time delta (µs)";
            // 
            // RealTimeDeltaNumericUpDown
            // 
            this.RealTimeDeltaNumericUpDown.Location = new System.Drawing.Point(170, 163);
            this.RealTimeDeltaNumericUpDown.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.RealTimeDeltaNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.RealTimeDeltaNumericUpDown.Name = "RealTimeDeltaNumericUpDown";
            this.RealTimeDeltaNumericUpDown.Size = new System.Drawing.Size(150, 20);
            this.RealTimeDeltaNumericUpDown.TabIndex = 11;
            this.RealTimeDeltaNumericUpDown.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(164, 200);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 12;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton_
            // 
            this.CancelButton_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton_.Location = new System.Drawing.Point(245, 200);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Size = new System.Drawing.Size(75, 23);
            this.CancelButton_.TabIndex = 13;
            this.CancelButton_.Text = "Cancel";
            // 
            // MeasurementForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new System.Drawing.Size(334, 235);
            this.Controls.Add(this.CurrentCycleLabel);
            this.Controls.Add(this.CurrentCycleValueLabel);
            this.Controls.Add(this.CommunicationModeLabel);
            this.Controls.Add(this.CommunicationModeComboBox);
            this.Controls.Add(this.ResolutionLabel);
            this.Controls.Add(this.ResolutionComboBox);
            this.Controls.Add(this.MaxDataPointsLabel);
            this.Controls.Add(this.MaxDataPointsNumericUpDown);
            this.Controls.Add(this.MemoryModeLabel);
            this.Controls.Add(this.MemoryModeComboBox);
            this.Controls.Add(this.RealTimeDeltaLabel);
            this.Controls.Add(this.RealTimeDeltaNumericUpDown);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeasurementForm";
            this.Text = "Measurement settings";
            ((System.ComponentModel.ISupportInitialize)(this.MaxDataPointsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RealTimeDeltaNumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label CurrentCycleLabel;
        private System.Windows.Forms.Label CurrentCycleValueLabel;
        private System.Windows.Forms.Label CommunicationModeLabel;
        private System.Windows.Forms.ComboBox CommunicationModeComboBox;
        private System.Windows.Forms.Label ResolutionLabel;
        private System.Windows.Forms.ComboBox ResolutionComboBox;
        private System.Windows.Forms.Label MaxDataPointsLabel;
        private System.Windows.Forms.NumericUpDown MaxDataPointsNumericUpDown;
        private System.Windows.Forms.Label MemoryModeLabel;
        private System.Windows.Forms.ComboBox MemoryModeComboBox;
        private System.Windows.Forms.Label RealTimeDeltaLabel;
        private System.Windows.Forms.NumericUpDown RealTimeDeltaNumericUpDown;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton_;
    }
}
