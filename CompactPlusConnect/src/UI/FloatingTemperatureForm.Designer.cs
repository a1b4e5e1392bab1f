namespace CompactPlusConnect.UI
{
    partial class FloatingTemperatureForm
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
            this.NameLabel = new System.Windows.Forms.Label();
            this.ValueLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // NameLabel
            // 
            this.NameLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.NameLabel.Location = new System.Drawing.Point(0, 0);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Tag = "-1";
            this.NameLabel.Size = new System.Drawing.Size(244, 20);
            this.NameLabel.TabIndex = 0;
            this.NameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ValueLabel
            // 
            this.ValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ValueLabel.Location = new System.Drawing.Point(0, 20);
            this.ValueLabel.Name = "ValueLabel";
            this.ValueLabel.Tag = "-1";
            this.ValueLabel.Size = new System.Drawing.Size(244, 71);
            this.ValueLabel.TabIndex = 1;
            this.ValueLabel.Text = "---";
            this.ValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FloatingTemperatureForm
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(244, 91);
            this.Controls.Add(this.ValueLabel);
            this.Controls.Add(this.NameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FloatingTemperatureForm";
            this.Tag = "-1";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Resize += new System.EventHandler(this.FloatingTemperatureForm_Resize);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.Label ValueLabel;
    }
}
