namespace CompactPlusConnect.UI
{
    partial class CPCplusACKForm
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
            this.QuestionLabel = new System.Windows.Forms.Label();
            this.InstanceNameLabel = new System.Windows.Forms.Label();
            this.InstanceNameTextBox = new System.Windows.Forms.TextBox();
            this.AutoStartCheckBox = new System.Windows.Forms.CheckBox();
            this.ErrorLabel = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton_ = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // QuestionLabel
            // 
            this.QuestionLabel.Location = new System.Drawing.Point(12, 12);
            this.QuestionLabel.Name = "QuestionLabel";
            this.QuestionLabel.Size = new System.Drawing.Size(340, 20);
            this.QuestionLabel.TabIndex = 0;
            this.QuestionLabel.Text = "Start another instance of the program for a further device?";
            // 
            // InstanceNameLabel
            // 
            this.InstanceNameLabel.Location = new System.Drawing.Point(12, 42);
            this.InstanceNameLabel.Name = "InstanceNameLabel";
            this.InstanceNameLabel.Size = new System.Drawing.Size(110, 20);
            this.InstanceNameLabel.TabIndex = 1;
            this.InstanceNameLabel.Text = "Instance name";
            // 
            // InstanceNameTextBox
            // 
            this.InstanceNameTextBox.Location = new System.Drawing.Point(130, 39);
            this.InstanceNameTextBox.Name = "InstanceNameTextBox";
            this.InstanceNameTextBox.Size = new System.Drawing.Size(222, 20);
            this.InstanceNameTextBox.TabIndex = 2;
            // 
            // AutoStartCheckBox
            // 
            this.AutoStartCheckBox.Location = new System.Drawing.Point(12, 70);
            this.AutoStartCheckBox.Name = "AutoStartCheckBox";
            this.AutoStartCheckBox.Size = new System.Drawing.Size(340, 20);
            this.AutoStartCheckBox.TabIndex = 3;
            this.AutoStartCheckBox.Text = "Start this instance automatically after connecting";
            // 
            // ErrorLabel
            // 
            this.ErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.ErrorLabel.Location = new System.Drawing.Point(12, 96);
            this.ErrorLabel.Name = "ErrorLabel";
            this.ErrorLabel.Size = new System.Drawing.Size(340, 20);
            this.ErrorLabel.TabIndex = 4;
            this.ErrorLabel.Text = "Please enter a name without blanks or special characters.";
            this.ErrorLabel.Visible = false;
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(196, 124);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 5;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton_
            // 
            this.CancelButton_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton_.Location = new System.Drawing.Point(277, 124);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Size = new System.Drawing.Size(75, 23);
            this.CancelButton_.TabIndex = 6;
            this.CancelButton_.Text = "Cancel";
            this.CancelButton_.Click += new System.EventHandler(this.CancelButton__Click);
            // 
            // CPCplusACKForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new System.Drawing.Size(364, 159);
            this.Controls.Add(this.QuestionLabel);
            this.Controls.Add(this.InstanceNameLabel);
            this.Controls.Add(this.InstanceNameTextBox);
            this.Controls.Add(this.AutoStartCheckBox);
            this.Controls.Add(this.ErrorLabel);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CPCplusACKForm";
            this.Text = "Next instance";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label QuestionLabel;
        private System.Windows.Forms.Label InstanceNameLabel;
        private System.Windows.Forms.TextBox InstanceNameTextBox;
        private System.Windows.Forms.CheckBox AutoStartCheckBox;
        private System.Windows.Forms.Label ErrorLabel;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton_;
    }
}
