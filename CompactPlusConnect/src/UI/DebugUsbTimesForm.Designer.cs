namespace CompactPlusConnect.UI
{
    partial class DebugUsbTimesForm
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
            this.components = new System.ComponentModel.Container();
            this.PortLabel = new System.Windows.Forms.Label();
            this.PortValueLabel = new System.Windows.Forms.Label();
            this.ReadingLabel = new System.Windows.Forms.Label();
            this.ReadingValueLabel = new System.Windows.Forms.Label();
            this.CycleLabel = new System.Windows.Forms.Label();
            this.CycleValueLabel = new System.Windows.Forms.Label();
            this.BufferLabel = new System.Windows.Forms.Label();
            this.BufferValueLabel = new System.Windows.Forms.Label();
            this.RefreshTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // PortLabel
            // 
            this.PortLabel.Location = new System.Drawing.Point(12, 12);
            this.PortLabel.Name = "PortLabel";
            this.PortLabel.Size = new System.Drawing.Size(110, 20);
            this.PortLabel.TabIndex = 0;
            this.PortLabel.Text = "Port";
            // 
            // PortValueLabel
            // 
            this.PortValueLabel.Location = new System.Drawing.Point(130, 12);
            this.PortValueLabel.Name = "PortValueLabel";
            this.PortValueLabel.Tag = "-1";
            this.PortValueLabel.Size = new System.Drawing.Size(180, 20);
            this.PortValueLabel.TabIndex = 1;
            // 
            // ReadingLabel
            // 
            this.ReadingLabel.Location = new System.Drawing.Point(12, 36);
            this.ReadingLabel.Name = "ReadingLabel";
            this.ReadingLabel.Size = new System.Drawing.Size(110, 20);
            this.ReadingLabel.TabIndex = 2;
            this.ReadingLabel.Text = "Reading";
            // 
            // ReadingValueLabel
            // 
            this.ReadingValueLabel.Location = new System.Drawing.Point(130, 36);
            this.ReadingValueLabel.Name = "ReadingValueLabel";
            this.ReadingValueLabel.Tag = "-1";
            this.ReadingValueLabel.Size = new System.Drawing.Size(180, 20);
            this.ReadingValueLabel.TabIndex = 3;
            // 
            // CycleLabel
            // 
            this.CycleLabel.Location = new System.Drawing.Point(12, 60);
            this.CycleLabel.Name = "CycleLabel";
            this.CycleLabel.Size = new System.Drawing.Size(110, 20);
            this.CycleLabel.TabIndex = 4;
            this.CycleLabel.Text = "Cycle time";
            // 
            // CycleValueLabel
            // 
            this.CycleValueLabel.Location = new System.Drawing.Point(130, 60);
            this.CycleValueLabel.Name = "CycleValueLabel";
            this.CycleValueLabel.Tag = "-1";
            this.CycleValueLabel.Size = new System.Drawing.Size(180, 20);
            this.CycleValueLabel.TabIndex = 5;
            // 
            // BufferLabel
            // 
            this.BufferLabel.Location = new System.Drawing.Point(12, 84);
            this.BufferLabel.Name = "BufferLabel";
            this.BufferLabel.Size = new System.Drawing.Size(110, 20);
            this.BufferLabel.TabIndex = 6;
            this.BufferLabel.Text = "Buffer position";
            // 
            // BufferValueLabel
            // 
            this.BufferValueLabel.Location = new System.Drawing.Point(130, 84);
            this.BufferValueLabel.Name = "BufferValueLabel";
            this.BufferValueLabel.Tag = "-1";
            this.BufferValueLabel.Size = new System.Drawing.Size(180, 20);
            this.BufferValueLabel.TabIndex = 7;
            // 
            // RefreshTimer
            // 
            this.RefreshTimer.Interval = 500;
            this.RefreshTimer.Tick += new System.EventHandler(this.RefreshTimer_Tick);
            // 
            // DebugUsbTimesForm
            // 
            this.ClientSize = new System.Drawing.Size(324, 116);
            this.Controls.Add(this.PortLabel);
            this.Controls.Add(this.PortValueLabel);
            this.Controls.Add(this.ReadingLabel);
            this.Controls.Add(this.ReadingValueLabel);
            this.Controls.Add(this.CycleLabel);
            this.Controls.Add(this.CycleValueLabel);
            this.Controls.Add(this.BufferLabel);
            this.Controls.Add(this.BufferValueLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DebugUsbTimesForm";
            this.Text = "Debug times";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DebugUsbTimesForm_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label PortLabel;
        private System.Windows.Forms.Label PortValueLabel;
        private System.Windows.Forms.Label ReadingLabel;
        private System.Windows.Forms.Label ReadingValueLabel;
        private System.Windows.Forms.Label CycleLabel;
        private System.Windows.Forms.Label CycleValueLabel;
        private System.Windows.Forms.Label BufferLabel;
        private System.Windows.Forms.Label BufferValueLabel;
        private System.Windows.Forms.Timer RefreshTimer;
    }
}
