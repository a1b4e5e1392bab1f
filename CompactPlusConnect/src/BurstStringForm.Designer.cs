namespace CompactPlusConnect
{
    partial class BurstStringForm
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
            this.GraphNamesLabel = new System.Windows.Forms.Label();
            this.GraphNamesCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.ErrorLabel = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton_ = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // GraphNamesLabel
            // 
            this.GraphNamesLabel.Location = new System.Drawing.Point(12, 12);
            this.GraphNamesLabel.Name = "GraphNamesLabel";
            this.GraphNamesLabel.Size = new System.Drawing.Size(240, 20);
            this.GraphNamesLabel.TabIndex = 0;
            this.GraphNamesLabel.Text = "Values in the burst string";
            // 
            // GraphNamesCheckedListBox
            // 
            this.GraphNamesCheckedListBox.CheckOnClick = true;
            this.GraphNamesCheckedListBox.IntegralHeight = false;
            this.GraphNamesCheckedListBox.Location = new System.Drawing.Point(12, 35);
            this.GraphNamesCheckedListBox.Name = "GraphNamesCheckedListBox";
            this.GraphNamesCheckedListBox.Size = new System.Drawing.Size(240, 240);
            this.GraphNamesCheckedListBox.TabIndex = 1;
            // 
            // ErrorLabel
            // 
            this.ErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.ErrorLabel.Location = new System.Drawing.Point(12, 280);
            this.ErrorLabel.Name = "ErrorLabel";
            this.ErrorLabel.Size = new System.Drawing.Size(240, 20);
            this.ErrorLabel.TabIndex = 2;
            this.ErrorLabel.Text = "Please choose at least one value.";
            this.ErrorLabel.Visible = false;
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(96, 306);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 3;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton_
            // 
            this.CancelButton_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton_.Location = new System.Drawing.Point(177, 306);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Size = new System.Drawing.Size(75, 23);
            this.CancelButton_.TabIndex = 4;
            this.CancelButton_.Text = "Cancel";
            // 
            // BurstStringForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new System.Drawing.Size(264, 341);
            this.Controls.Add(this.GraphNamesLabel);
            this.Controls.Add(this.GraphNamesCheckedListBox);
            this.Controls.Add(this.ErrorLabel);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BurstStringForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Burst string";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label GraphNamesLabel;
        private System.Windows.Forms.CheckedListBox GraphNamesCheckedListBox;
        private System.Windows.Forms.Label ErrorLabel;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton_;
    }
}
