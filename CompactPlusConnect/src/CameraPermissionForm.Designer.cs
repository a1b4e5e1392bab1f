namespace CompactPlusConnect
{
    partial class CameraPermissionForm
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
            this.MessageLabel = new System.Windows.Forms.Label();
            this.OpenSettingsButton = new System.Windows.Forms.Button();
            this.ErrorLabel = new System.Windows.Forms.Label();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            this.MessageLabel.Location = new System.Drawing.Point(12, 12);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(360, 60);
            this.MessageLabel.TabIndex = 0;
            this.MessageLabel.Text = "The privacy settings of the system do not allow this program to use the camera. "
                + "Please allow camera access for desktop apps, then switch the video on again.";
            // 
            // OpenSettingsButton
            // 
            this.OpenSettingsButton.Location = new System.Drawing.Point(12, 80);
            this.OpenSettingsButton.Name = "OpenSettingsButton";
            this.OpenSettingsButton.Size = new System.Drawing.Size(180, 23);
            this.OpenSettingsButton.TabIndex = 1;
            this.OpenSettingsButton.Text = "Open privacy settings";
            this.OpenSettingsButton.Click += new System.EventHandler(this.OpenSettingsButton_Click);
            // 
            // ErrorLabel
            // 
            this.ErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.ErrorLabel.Location = new System.Drawing.Point(12, 110);
            this.ErrorLabel.Name = "ErrorLabel";
            this.ErrorLabel.Size = new System.Drawing.Size(360, 20);
            this.ErrorLabel.TabIndex = 2;
            this.ErrorLabel.Text = "The privacy settings could not be opened.";
            this.ErrorLabel.Visible = false;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CloseButton.Location = new System.Drawing.Point(297, 136);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 3;
            this.CloseButton.Text = "Close";
            // 
            // CameraPermissionForm
            // 
            this.AcceptButton = this.CloseButton;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(384, 171);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.OpenSettingsButton);
            this.Controls.Add(this.ErrorLabel);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CameraPermissionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Camera access";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label MessageLabel;
        private System.Windows.Forms.Button OpenSettingsButton;
        private System.Windows.Forms.Label ErrorLabel;
        private System.Windows.Forms.Button CloseButton;
    }
}
