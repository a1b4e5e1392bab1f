using CompactPlusConnect.Util;

namespace CompactPlusConnect.UI
{
    partial class RelaysControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.Relay1GroupBox = new System.Windows.Forms.GroupBox();
            this.Relay1ActiveLabel = new System.Windows.Forms.Label();
            this.Relay1ActiveComboBox = new System.Windows.Forms.ComboBox();
            this.Relay1HysteresisLabel = new UnitLabel();
            this.Relay1HysteresisNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Relay1DifferenceModeComboBox = new System.Windows.Forms.ComboBox();
            this.Relay1DifferenceModeLabel = new System.Windows.Forms.Label();
            this.Relay1ThresholdLabel = new UnitLabel();
            this.Relay1NormallyComboBox = new System.Windows.Forms.ComboBox();
            this.Relay1ThresholdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Relay1NormallyLabel = new System.Windows.Forms.Label();
            this.Relay1SourceLabel = new System.Windows.Forms.Label();
            this.Relay1SourceComboBox = new System.Windows.Forms.ComboBox();
            this.Relay2GroupBox = new System.Windows.Forms.GroupBox();
            this.Relay2ActiveLabel = new System.Windows.Forms.Label();
            this.Relay2ActiveComboBox = new System.Windows.Forms.ComboBox();
            this.Relay2HysteresisLabel = new UnitLabel();
            this.Relay2HysteresisNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Relay2DifferenceModeComboBox = new System.Windows.Forms.ComboBox();
            this.Relay2DifferenceModeLabel = new System.Windows.Forms.Label();
            this.Relay2ThresholdLabel = new UnitLabel();
            this.Relay2NormallyComboBox = new System.Windows.Forms.ComboBox();
            this.Relay2ThresholdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Relay2NormallyLabel = new System.Windows.Forms.Label();
            this.Relay2SourceLabel = new System.Windows.Forms.Label();
            this.Relay2SourceComboBox = new System.Windows.Forms.ComboBox();
            this.Relay1GroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Relay1HysteresisNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Relay1ThresholdNumericUpDown)).BeginInit();
            this.Relay2GroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Relay2HysteresisNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Relay2ThresholdNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Relay1GroupBox
            // 
            this.Relay1GroupBox.Controls.Add(this.Relay1ActiveLabel);
            this.Relay1GroupBox.Controls.Add(this.Relay1ActiveComboBox);
            this.Relay1GroupBox.Controls.Add(this.Relay1HysteresisLabel);
            this.Relay1GroupBox.Controls.Add(this.Relay1HysteresisNumericUpDown);
            this.Relay1GroupBox.Controls.Add(this.Relay1DifferenceModeComboBox);
            this.Relay1GroupBox.Controls.Add(this.Relay1DifferenceModeLabel);
            this.Relay1GroupBox.Controls.Add(this.Relay1ThresholdLabel);
            this.Relay1GroupBox.Controls.Add(this.Relay1NormallyComboBox);
            this.Relay1GroupBox.Controls.Add(this.Relay1ThresholdNumericUpDown);
            this.Relay1GroupBox.Controls.Add(this.Relay1NormallyLabel);
            this.Relay1GroupBox.Controls.Add(this.Relay1SourceLabel);
            this.Relay1GroupBox.Controls.Add(this.Relay1SourceComboBox);
            this.Relay1GroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.Relay1GroupBox.Location = new System.Drawing.Point(0, 0);
            this.Relay1GroupBox.Name = "Relay1GroupBox";
            this.Relay1GroupBox.Size = new System.Drawing.Size(250, 143);
            this.Relay1GroupBox.TabIndex = 47;
            this.Relay1GroupBox.TabStop = false;
            this.Relay1GroupBox.Text = "Relay 1 ";
            // 
            // Relay1ActiveLabel
            // 
            this.Relay1ActiveLabel.AutoSize = true;
            this.Relay1ActiveLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay1ActiveLabel.Location = new System.Drawing.Point(7, 34);
            this.Relay1ActiveLabel.Name = "Relay1ActiveLabel";
            this.Relay1ActiveLabel.Size = new System.Drawing.Size(37, 13);
            this.Relay1ActiveLabel.TabIndex = 18;
            this.Relay1ActiveLabel.Text = "Active";
            // 
            // Relay1ActiveComboBox
            // 
            this.Relay1ActiveComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay1ActiveComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Relay1ActiveComboBox.FormattingEnabled = true;
            this.Relay1ActiveComboBox.Location = new System.Drawing.Point(137, 31);
            this.Relay1ActiveComboBox.Name = "Relay1ActiveComboBox";
            this.Relay1ActiveComboBox.Size = new System.Drawing.Size(110, 21);
            this.Relay1ActiveComboBox.TabIndex = 17;
            this.Relay1ActiveComboBox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // Relay1HysteresisLabel
            // 
            this.Relay1HysteresisLabel.AutoSize = true;
            this.Relay1HysteresisLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay1HysteresisLabel.InternalText = "Hysteresis";
            this.Relay1HysteresisLabel.Location = new System.Drawing.Point(7, 76);
            this.Relay1HysteresisLabel.Margin = new System.Windows.Forms.Padding(4);
            this.Relay1HysteresisLabel.Name = "Relay1HysteresisLabel";
            this.Relay1HysteresisLabel.Size = new System.Drawing.Size(75, 13);
            this.Relay1HysteresisLabel.TabIndex = 16;
            this.Relay1HysteresisLabel.Text = "Hysteresis [°C]";
            this.Relay1HysteresisLabel.Unit = Unit.Celsius;
            // 
            // Relay1HysteresisNumericUpDown
            // 
            this.Relay1HysteresisNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay1HysteresisNumericUpDown.DecimalPlaces = 1;
            this.Relay1HysteresisNumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.Relay1HysteresisNumericUpDown.Location = new System.Drawing.Point(137, 74);
            this.Relay1HysteresisNumericUpDown.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Relay1HysteresisNumericUpDown.Name = "Relay1HysteresisNumericUpDown";
            this.Relay1HysteresisNumericUpDown.Size = new System.Drawing.Size(110, 20);
            this.Relay1HysteresisNumericUpDown.TabIndex = 15;
            this.Relay1HysteresisNumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            this.Relay1HysteresisNumericUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDown_KeyPress);
            // 
            // Relay1DifferenceModeComboBox
            // 
            this.Relay1DifferenceModeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay1DifferenceModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Relay1DifferenceModeComboBox.FormattingEnabled = true;
            this.Relay1DifferenceModeComboBox.Location = new System.Drawing.Point(137, 118);
            this.Relay1DifferenceModeComboBox.Name = "Relay1DifferenceModeComboBox";
            this.Relay1DifferenceModeComboBox.Size = new System.Drawing.Size(110, 21);
            this.Relay1DifferenceModeComboBox.TabIndex = 14;
            this.Relay1DifferenceModeComboBox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // Relay1DifferenceModeLabel
            // 
            this.Relay1DifferenceModeLabel.AutoSize = true;
            this.Relay1DifferenceModeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay1DifferenceModeLabel.Location = new System.Drawing.Point(6, 121);
            this.Relay1DifferenceModeLabel.Name = "Relay1DifferenceModeLabel";
            this.Relay1DifferenceModeLabel.Size = new System.Drawing.Size(89, 13);
            this.Relay1DifferenceModeLabel.TabIndex = 13;
            this.Relay1DifferenceModeLabel.Text = "Difference Mode:";
            // 
            // Relay1ThresholdLabel
            // 
            this.Relay1ThresholdLabel.AutoSize = true;
            this.Relay1ThresholdLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay1ThresholdLabel.InternalText = "Threshold";
            this.Relay1ThresholdLabel.Location = new System.Drawing.Point(6, 55);
            this.Relay1ThresholdLabel.Name = "Relay1ThresholdLabel";
            this.Relay1ThresholdLabel.Size = new System.Drawing.Size(74, 13);
            this.Relay1ThresholdLabel.TabIndex = 7;
            this.Relay1ThresholdLabel.Text = "Threshold [°C]";
            this.Relay1ThresholdLabel.Unit = Unit.Celsius;
            // 
            // Relay1NormallyComboBox
            // 
            this.Relay1NormallyComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay1NormallyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Relay1NormallyComboBox.FormattingEnabled = true;
            this.Relay1NormallyComboBox.Location = new System.Drawing.Point(137, 95);
            this.Relay1NormallyComboBox.Name = "Relay1NormallyComboBox";
            this.Relay1NormallyComboBox.Size = new System.Drawing.Size(110, 21);
            this.Relay1NormallyComboBox.TabIndex = 5;
            this.Relay1NormallyComboBox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // Relay1ThresholdNumericUpDown
            // 
            this.Relay1ThresholdNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay1ThresholdNumericUpDown.DecimalPlaces = 1;
            this.Relay1ThresholdNumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.Relay1ThresholdNumericUpDown.Location = new System.Drawing.Point(137, 53);
            this.Relay1ThresholdNumericUpDown.Name = "Relay1ThresholdNumericUpDown";
            this.Relay1ThresholdNumericUpDown.Size = new System.Drawing.Size(110, 20);
            this.Relay1ThresholdNumericUpDown.TabIndex = 4;
            this.Relay1ThresholdNumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            this.Relay1ThresholdNumericUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDown_KeyPress);
            // 
            // Relay1NormallyLabel
            // 
            this.Relay1NormallyLabel.AutoSize = true;
            this.Relay1NormallyLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay1NormallyLabel.Location = new System.Drawing.Point(7, 98);
            this.Relay1NormallyLabel.Name = "Relay1NormallyLabel";
            this.Relay1NormallyLabel.Size = new System.Drawing.Size(50, 13);
            this.Relay1NormallyLabel.TabIndex = 3;
            this.Relay1NormallyLabel.Text = "Normally:";
            // 
            // Relay1SourceLabel
            // 
            this.Relay1SourceLabel.AutoSize = true;
            this.Relay1SourceLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay1SourceLabel.Location = new System.Drawing.Point(7, 12);
            this.Relay1SourceLabel.Name = "Relay1SourceLabel";
            this.Relay1SourceLabel.Size = new System.Drawing.Size(44, 13);
            this.Relay1SourceLabel.TabIndex = 1;
            this.Relay1SourceLabel.Text = "Source:";
            // 
            // Relay1SourceComboBox
            // 
            this.Relay1SourceComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay1SourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Relay1SourceComboBox.FormattingEnabled = true;
            this.Relay1SourceComboBox.Location = new System.Drawing.Point(137, 8);
            this.Relay1SourceComboBox.Name = "Relay1SourceComboBox";
            this.Relay1SourceComboBox.Size = new System.Drawing.Size(110, 21);
            this.Relay1SourceComboBox.TabIndex = 0;
            this.Relay1SourceComboBox.SelectedIndexChanged += new System.EventHandler(this.Relay1SourceComboBox_SelectedIndexChanged);
            // 
            // Relay2GroupBox
            // 
            this.Relay2GroupBox.Controls.Add(this.Relay2ActiveLabel);
            this.Relay2GroupBox.Controls.Add(this.Relay2ActiveComboBox);
            this.Relay2GroupBox.Controls.Add(this.Relay2HysteresisLabel);
            this.Relay2GroupBox.Controls.Add(this.Relay2HysteresisNumericUpDown);
            this.Relay2GroupBox.Controls.Add(this.Relay2DifferenceModeComboBox);
            this.Relay2GroupBox.Controls.Add(this.Relay2DifferenceModeLabel);
            this.Relay2GroupBox.Controls.Add(this.Relay2ThresholdLabel);
            this.Relay2GroupBox.Controls.Add(this.Relay2NormallyComboBox);
            this.Relay2GroupBox.Controls.Add(this.Relay2ThresholdNumericUpDown);
            this.Relay2GroupBox.Controls.Add(this.Relay2NormallyLabel);
            this.Relay2GroupBox.Controls.Add(this.Relay2SourceLabel);
            this.Relay2GroupBox.Controls.Add(this.Relay2SourceComboBox);
            this.Relay2GroupBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Relay2GroupBox.Location = new System.Drawing.Point(0, 142);
            this.Relay2GroupBox.Name = "Relay2GroupBox";
            this.Relay2GroupBox.Size = new System.Drawing.Size(250, 143);
            this.Relay2GroupBox.TabIndex = 48;
            this.Relay2GroupBox.TabStop = false;
            this.Relay2GroupBox.Text = "Relay 2";
            // 
            // Relay2ActiveLabel
            // 
            this.Relay2ActiveLabel.AutoSize = true;
            this.Relay2ActiveLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay2ActiveLabel.Location = new System.Drawing.Point(7, 35);
            this.Relay2ActiveLabel.Name = "Relay2ActiveLabel";
            this.Relay2ActiveLabel.Size = new System.Drawing.Size(37, 13);
            this.Relay2ActiveLabel.TabIndex = 22;
            this.Relay2ActiveLabel.Text = "Active";
            // 
            // Relay2ActiveComboBox
            // 
            this.Relay2ActiveComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay2ActiveComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Relay2ActiveComboBox.FormattingEnabled = true;
            this.Relay2ActiveComboBox.Location = new System.Drawing.Point(137, 32);
            this.Relay2ActiveComboBox.Name = "Relay2ActiveComboBox";
            this.Relay2ActiveComboBox.Size = new System.Drawing.Size(110, 21);
            this.Relay2ActiveComboBox.TabIndex = 21;
            this.Relay2ActiveComboBox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // Relay2HysteresisLabel
            // 
            this.Relay2HysteresisLabel.AutoSize = true;
            this.Relay2HysteresisLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay2HysteresisLabel.InternalText = "Hysteresis";
            this.Relay2HysteresisLabel.Location = new System.Drawing.Point(7, 77);
            this.Relay2HysteresisLabel.Margin = new System.Windows.Forms.Padding(4);
            this.Relay2HysteresisLabel.Name = "Relay2HysteresisLabel";
            this.Relay2HysteresisLabel.Size = new System.Drawing.Size(75, 13);
            this.Relay2HysteresisLabel.TabIndex = 20;
            this.Relay2HysteresisLabel.Text = "Hysteresis [°C]";
            this.Relay2HysteresisLabel.Unit = Unit.Celsius;
            // 
            // Relay2HysteresisNumericUpDown
            // 
            this.Relay2HysteresisNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay2HysteresisNumericUpDown.DecimalPlaces = 1;
            this.Relay2HysteresisNumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.Relay2HysteresisNumericUpDown.Location = new System.Drawing.Point(137, 75);
            this.Relay2HysteresisNumericUpDown.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Relay2HysteresisNumericUpDown.Name = "Relay2HysteresisNumericUpDown";
            this.Relay2HysteresisNumericUpDown.Size = new System.Drawing.Size(110, 20);
            this.Relay2HysteresisNumericUpDown.TabIndex = 19;
            this.Relay2HysteresisNumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            this.Relay2HysteresisNumericUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDown_KeyPress);
            // 
            // Relay2DifferenceModeComboBox
            // 
            this.Relay2DifferenceModeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay2DifferenceModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Relay2DifferenceModeComboBox.FormattingEnabled = true;
            this.Relay2DifferenceModeComboBox.Location = new System.Drawing.Point(137, 119);
            this.Relay2DifferenceModeComboBox.Name = "Relay2DifferenceModeComboBox";
            this.Relay2DifferenceModeComboBox.Size = new System.Drawing.Size(110, 21);
            this.Relay2DifferenceModeComboBox.TabIndex = 18;
            this.Relay2DifferenceModeComboBox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // Relay2DifferenceModeLabel
            // 
            this.Relay2DifferenceModeLabel.AutoSize = true;
            this.Relay2DifferenceModeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay2DifferenceModeLabel.Location = new System.Drawing.Point(7, 122);
            this.Relay2DifferenceModeLabel.Name = "Relay2DifferenceModeLabel";
            this.Relay2DifferenceModeLabel.Size = new System.Drawing.Size(89, 13);
            this.Relay2DifferenceModeLabel.TabIndex = 17;
            this.Relay2DifferenceModeLabel.Text = "Difference Mode:";
            // 
            // Relay2ThresholdLabel
            // 
            this.Relay2ThresholdLabel.AutoSize = true;
            this.Relay2ThresholdLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay2ThresholdLabel.InternalText = "Threshold";
            this.Relay2ThresholdLabel.Location = new System.Drawing.Point(6, 56);
            this.Relay2ThresholdLabel.Name = "Relay2ThresholdLabel";
            this.Relay2ThresholdLabel.Size = new System.Drawing.Size(74, 13);
            this.Relay2ThresholdLabel.TabIndex = 7;
            this.Relay2ThresholdLabel.Text = "Threshold [°C]";
            this.Relay2ThresholdLabel.Unit = Unit.Celsius;
            // 
            // Relay2NormallyComboBox
            // 
            this.Relay2NormallyComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay2NormallyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Relay2NormallyComboBox.FormattingEnabled = true;
            this.Relay2NormallyComboBox.Location = new System.Drawing.Point(137, 96);
            this.Relay2NormallyComboBox.Name = "Relay2NormallyComboBox";
            this.Relay2NormallyComboBox.Size = new System.Drawing.Size(110, 21);
            this.Relay2NormallyComboBox.TabIndex = 5;
            this.Relay2NormallyComboBox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // Relay2ThresholdNumericUpDown
            // 
            this.Relay2ThresholdNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay2ThresholdNumericUpDown.DecimalPlaces = 1;
            this.Relay2ThresholdNumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.Relay2ThresholdNumericUpDown.Location = new System.Drawing.Point(137, 54);
            this.Relay2ThresholdNumericUpDown.Name = "Relay2ThresholdNumericUpDown";
            this.Relay2ThresholdNumericUpDown.Size = new System.Drawing.Size(110, 20);
            this.Relay2ThresholdNumericUpDown.TabIndex = 4;
            this.Relay2ThresholdNumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            this.Relay2ThresholdNumericUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDown_KeyPress);
            // 
            // Relay2NormallyLabel
            // 
            this.Relay2NormallyLabel.AutoSize = true;
            this.Relay2NormallyLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay2NormallyLabel.Location = new System.Drawing.Point(7, 99);
            this.Relay2NormallyLabel.Name = "Relay2NormallyLabel";
            this.Relay2NormallyLabel.Size = new System.Drawing.Size(50, 13);
            this.Relay2NormallyLabel.TabIndex = 3;
            this.Relay2NormallyLabel.Text = "Normally:";
            // 
            // Relay2SourceLabel
            // 
            this.Relay2SourceLabel.AutoSize = true;
            this.Relay2SourceLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Relay2SourceLabel.Location = new System.Drawing.Point(6, 13);
            this.Relay2SourceLabel.Name = "Relay2SourceLabel";
            this.Relay2SourceLabel.Size = new System.Drawing.Size(44, 13);
            this.Relay2SourceLabel.TabIndex = 1;
            this.Relay2SourceLabel.Text = "Source:";
            // 
            // Relay2SourceComboBox
            // 
            this.Relay2SourceComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Relay2SourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Relay2SourceComboBox.FormattingEnabled = true;
            this.Relay2SourceComboBox.Location = new System.Drawing.Point(137, 10);
            this.Relay2SourceComboBox.Name = "Relay2SourceComboBox";
            this.Relay2SourceComboBox.Size = new System.Drawing.Size(110, 21);
            this.Relay2SourceComboBox.TabIndex = 0;
            this.Relay2SourceComboBox.SelectedIndexChanged += new System.EventHandler(this.Relay2SourceComboBox_SelectedIndexChanged);
            // 
            // RelaysControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Relay2GroupBox);
            this.Controls.Add(this.Relay1GroupBox);
            this.Name = "RelaysControl";
            this.Size = new System.Drawing.Size(250, 285);
            this.Relay1GroupBox.ResumeLayout(false);
            this.Relay1GroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Relay1HysteresisNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Relay1ThresholdNumericUpDown)).EndInit();
            this.Relay2GroupBox.ResumeLayout(false);
            this.Relay2GroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Relay2HysteresisNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Relay2ThresholdNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox Relay1GroupBox;
        private UnitLabel Relay1HysteresisLabel;
        private System.Windows.Forms.NumericUpDown Relay1HysteresisNumericUpDown;
        private System.Windows.Forms.ComboBox Relay1DifferenceModeComboBox;
        private System.Windows.Forms.Label Relay1DifferenceModeLabel;
        private UnitLabel Relay1ThresholdLabel;
        private System.Windows.Forms.ComboBox Relay1NormallyComboBox;
        private System.Windows.Forms.NumericUpDown Relay1ThresholdNumericUpDown;
        private System.Windows.Forms.Label Relay1NormallyLabel;
        private System.Windows.Forms.Label Relay1SourceLabel;
        private System.Windows.Forms.ComboBox Relay1SourceComboBox;
        private System.Windows.Forms.GroupBox Relay2GroupBox;
        private UnitLabel Relay2HysteresisLabel;
        private System.Windows.Forms.NumericUpDown Relay2HysteresisNumericUpDown;
        private System.Windows.Forms.ComboBox Relay2DifferenceModeComboBox;
        private System.Windows.Forms.Label Relay2DifferenceModeLabel;
        private UnitLabel Relay2ThresholdLabel;
        private System.Windows.Forms.ComboBox Relay2NormallyComboBox;
        private System.Windows.Forms.NumericUpDown Relay2ThresholdNumericUpDown;
        private System.Windows.Forms.Label Relay2NormallyLabel;
        private System.Windows.Forms.Label Relay2SourceLabel;
        private System.Windows.Forms.ComboBox Relay2SourceComboBox;
        private System.Windows.Forms.ComboBox Relay1ActiveComboBox;
        private System.Windows.Forms.Label Relay1ActiveLabel;
        private System.Windows.Forms.Label Relay2ActiveLabel;
        private System.Windows.Forms.ComboBox Relay2ActiveComboBox;
    }
}
