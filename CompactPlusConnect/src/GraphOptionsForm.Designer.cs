namespace CompactPlusConnect
{
    partial class GraphOptionsForm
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
            this.GraphsListBox = new System.Windows.Forms.ListBox();
            this.SettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.ColorLabel = new System.Windows.Forms.Label();
            this.ColorComboBox = new CompactPlusConnect.UI.ColorCombobox();
            this.LineWidthLabel = new System.Windows.Forms.Label();
            this.LineWidthNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.AxisLabel = new System.Windows.Forms.Label();
            this.AxisComboBox = new System.Windows.Forms.ComboBox();
            this.ShowInGraphCheckBox = new System.Windows.Forms.CheckBox();
            this.ShowInDisplayCheckBox = new System.Windows.Forms.CheckBox();
            this.AutoRangeCheckBox = new System.Windows.Forms.CheckBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton_ = new System.Windows.Forms.Button();
            this.SettingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LineWidthNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // GraphsListBox
            // 
            this.GraphsListBox.IntegralHeight = false;
            this.GraphsListBox.Location = new System.Drawing.Point(12, 12);
            this.GraphsListBox.Name = "GraphsListBox";
            this.GraphsListBox.Size = new System.Drawing.Size(150, 200);
            this.GraphsListBox.TabIndex = 0;
            this.GraphsListBox.SelectedIndexChanged += new System.EventHandler(this.GraphsListBox_SelectedIndexChanged);
            // 
            // SettingsGroupBox
            // 
            this.SettingsGroupBox.Controls.Add(this.ColorLabel);
            this.SettingsGroupBox.Controls.Add(this.ColorComboBox);
            this.SettingsGroupBox.Controls.Add(this.LineWidthLabel);
            this.SettingsGroupBox.Controls.Add(this.LineWidthNumericUpDown);
            this.SettingsGroupBox.Controls.Add(this.AxisLabel);
            this.SettingsGroupBox.Controls.Add(this.AxisComboBox);
            this.SettingsGroupBox.Controls.Add(this.ShowInGraphCheckBox);
            this.SettingsGroupBox.Controls.Add(this.ShowInDisplayCheckBox);
            this.SettingsGroupBox.Controls.Add(this.AutoRangeCheckBox);
            this.SettingsGroupBox.Location = new System.Drawing.Point(172, 6);
            this.SettingsGroupBox.Name = "SettingsGroupBox";
            this.SettingsGroupBox.Size = new System.Drawing.Size(260, 206);
            this.SettingsGroupBox.TabIndex = 1;
            this.SettingsGroupBox.TabStop = false;
            this.SettingsGroupBox.Text = "Graph";
            // 
            // ColorLabel
            // 
            this.ColorLabel.Location = new System.Drawing.Point(10, 25);
            this.ColorLabel.Name = "ColorLabel";
            this.ColorLabel.Size = new System.Drawing.Size(100, 20);
            this.ColorLabel.TabIndex = 0;
            this.ColorLabel.Text = "Colour";
            // 
            // ColorComboBox
            // 
            this.ColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ColorComboBox.Location = new System.Drawing.Point(115, 22);
            this.ColorComboBox.Name = "ColorComboBox";
            this.ColorComboBox.Size = new System.Drawing.Size(135, 21);
            this.ColorComboBox.TabIndex = 1;
            this.ColorComboBox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // LineWidthLabel
            // 
            this.LineWidthLabel.Location = new System.Drawing.Point(10, 55);
            this.LineWidthLabel.Name = "LineWidthLabel";
            this.LineWidthLabel.Size = new System.Drawing.Size(100, 20);
            this.LineWidthLabel.TabIndex = 2;
            this.LineWidthLabel.Text = "Line width";
            // 
            // LineWidthNumericUpDown
            // 
            this.LineWidthNumericUpDown.Location = new System.Drawing.Point(115, 53);
            this.LineWidthNumericUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.LineWidthNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.LineWidthNumericUpDown.Name = "LineWidthNumericUpDown";
            this.LineWidthNumericUpDown.Size = new System.Drawing.Size(135, 20);
            this.LineWidthNumericUpDown.TabIndex = 3;
            this.LineWidthNumericUpDown.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.LineWidthNumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // AxisLabel
            // 
            this.AxisLabel.Location = new System.Drawing.Point(10, 85);
            this.AxisLabel.Name = "AxisLabel";
            this.AxisLabel.Size = new System.Drawing.Size(100, 20);
            this.AxisLabel.TabIndex = 4;
            this.AxisLabel.Text = "Y axis";
            // 
            // AxisComboBox
            // 
            this.AxisComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AxisComboBox.Location = new System.Drawing.Point(115, 82);
            this.AxisComboBox.Name = "AxisComboBox";
            this.AxisComboBox.Size = new System.Drawing.Size(135, 21);
            this.AxisComboBox.TabIndex = 5;
            this.AxisComboBox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // ShowInGraphCheckBox
            // 
            this.ShowInGraphCheckBox.Location = new System.Drawing.Point(10, 115);
            this.ShowInGraphCheckBox.Name = "ShowInGraphCheckBox";
            this.ShowInGraphCheckBox.Size = new System.Drawing.Size(240, 20);
            this.ShowInGraphCheckBox.TabIndex = 6;
            this.ShowInGraphCheckBox.Text = "Show in the diagram";
            this.ShowInGraphCheckBox.CheckedChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // ShowInDisplayCheckBox
            // 
            this.ShowInDisplayCheckBox.Location = new System.Drawing.Point(10, 140);
            this.ShowInDisplayCheckBox.Name = "ShowInDisplayCheckBox";
            this.ShowInDisplayCheckBox.Size = new System.Drawing.Size(240, 20);
            this.ShowInDisplayCheckBox.TabIndex = 7;
            this.ShowInDisplayCheckBox.Text = "Show in the value display";
            this.ShowInDisplayCheckBox.CheckedChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // AutoRangeCheckBox
            // 
            this.AutoRangeCheckBox.Location = new System.Drawing.Point(10, 165);
            this.AutoRangeCheckBox.Name = "AutoRangeCheckBox";
            this.AutoRangeCheckBox.Size = new System.Drawing.Size(240, 20);
            this.AutoRangeCheckBox.TabIndex = 8;
            this.AutoRangeCheckBox.Text = "Autorange";
            this.AutoRangeCheckBox.CheckedChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(276, 224);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton_
            // 
            this.CancelButton_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton_.Location = new System.Drawing.Point(357, 224);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Size = new System.Drawing.Size(75, 23);
            this.CancelButton_.TabIndex = 3;
            this.CancelButton_.Text = "Cancel";
            // 
            // GraphOptionsForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new System.Drawing.Size(444, 259);
            this.Controls.Add(this.GraphsListBox);
            this.Controls.Add(this.SettingsGroupBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphOptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Graph settings";
            this.SettingsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LineWidthNumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox GraphsListBox;
        private System.Windows.Forms.GroupBox SettingsGroupBox;
        private System.Windows.Forms.Label ColorLabel;
        private CompactPlusConnect.UI.ColorCombobox ColorComboBox;
        private System.Windows.Forms.Label LineWidthLabel;
        private System.Windows.Forms.NumericUpDown LineWidthNumericUpDown;
        private System.Windows.Forms.Label AxisLabel;
        private System.Windows.Forms.ComboBox AxisComboBox;
        private System.Windows.Forms.CheckBox ShowInGraphCheckBox;
        private System.Windows.Forms.CheckBox ShowInDisplayCheckBox;
        private System.Windows.Forms.CheckBox AutoRangeCheckBox;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton_;
    }
}
