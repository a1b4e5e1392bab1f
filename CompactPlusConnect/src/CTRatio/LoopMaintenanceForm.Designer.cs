namespace CompactPlusConnect.CTRatio
{
    partial class LoopMaintenanceForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoopMaintenanceForm));
            this.Output1Label = new System.Windows.Forms.Label();
            this.Output2Label = new System.Windows.Forms.Label();
            this.cancel_Button = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.ApplyButton = new System.Windows.Forms.Button();
            this.Output1NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Output2NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.OutputModeLabel = new KeyValueLabel();
            ((System.ComponentModel.ISupportInitialize)(this.Output1NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Output2NumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Output1Label
            // 
            resources.ApplyResources(this.Output1Label, "Output1Label");
            this.Output1Label.Name = "Output1Label";
            // 
            // Output2Label
            // 
            resources.ApplyResources(this.Output2Label, "Output2Label");
            this.Output2Label.Name = "Output2Label";
            // 
            // cancel_Button
            // 
            resources.ApplyResources(this.cancel_Button, "cancel_Button");
            this.cancel_Button.Name = "cancel_Button";
            this.cancel_Button.UseVisualStyleBackColor = true;
            this.cancel_Button.Click += new System.EventHandler(this.cancel_Button_Click);
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // ApplyButton
            // 
            resources.ApplyResources(this.ApplyButton, "ApplyButton");
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.UseVisualStyleBackColor = true;
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // Output1NumericUpDown
            // 
            this.Output1NumericUpDown.DecimalPlaces = 1;
            this.Output1NumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            resources.ApplyResources(this.Output1NumericUpDown, "Output1NumericUpDown");
            this.Output1NumericUpDown.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.Output1NumericUpDown.Name = "Output1NumericUpDown";
            this.Output1NumericUpDown.Tag = "-1";
            // 
            // Output2NumericUpDown
            // 
            this.Output2NumericUpDown.DecimalPlaces = 1;
            this.Output2NumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            resources.ApplyResources(this.Output2NumericUpDown, "Output2NumericUpDown");
            this.Output2NumericUpDown.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.Output2NumericUpDown.Name = "Output2NumericUpDown";
            this.Output2NumericUpDown.Tag = "-1";
            // 
            // OutputModeLabel
            // 
            resources.ApplyResources(this.OutputModeLabel, "OutputModeLabel");
            this.OutputModeLabel.Key = "Outputmode: ";
            this.OutputModeLabel.Name = "OutputModeLabel";
            this.OutputModeLabel.Value = null;
            // 
            // LoopMaintenanceForm
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.OutputModeLabel);
            this.Controls.Add(this.Output2NumericUpDown);
            this.Controls.Add(this.Output1NumericUpDown);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.cancel_Button);
            this.Controls.Add(this.Output2Label);
            this.Controls.Add(this.Output1Label);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "LoopMaintenanceForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoopMaintenanceForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.Output1NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Output2NumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label Output1Label;
        private System.Windows.Forms.Label Output2Label;
        private System.Windows.Forms.Button cancel_Button;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.NumericUpDown Output1NumericUpDown;
        private System.Windows.Forms.NumericUpDown Output2NumericUpDown;
        private KeyValueLabel OutputModeLabel;
    }
}
