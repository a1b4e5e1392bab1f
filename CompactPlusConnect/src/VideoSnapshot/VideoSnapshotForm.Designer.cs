namespace CompactPlusConnect.VideoSnapshot
{
    partial class VideoSnapshotForm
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
            this.groupBoxLayout = new System.Windows.Forms.GroupBox();
            this.LayoutTextBox = new System.Windows.Forms.TextBox();
            this.labelCommand = new System.Windows.Forms.Label();
            this.CommandComboBox = new System.Windows.Forms.ComboBox();
            this.GraphComboBox = new System.Windows.Forms.ComboBox();
            this.InsertButton = new System.Windows.Forms.Button();
            this.groupBoxPreview = new System.Windows.Forms.GroupBox();
            this.PreviewLabel = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxLayout.SuspendLayout();
            this.groupBoxPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLayout
            // 
            this.groupBoxLayout.Controls.Add(this.LayoutTextBox);
            this.groupBoxLayout.Controls.Add(this.labelCommand);
            this.groupBoxLayout.Controls.Add(this.CommandComboBox);
            this.groupBoxLayout.Controls.Add(this.GraphComboBox);
            this.groupBoxLayout.Controls.Add(this.InsertButton);
            this.groupBoxLayout.Location = new System.Drawing.Point(8, 12);
            this.groupBoxLayout.Name = "groupBoxLayout";
            this.groupBoxLayout.Size = new System.Drawing.Size(400, 170);
            this.groupBoxLayout.TabIndex = 0;
            this.groupBoxLayout.TabStop = false;
            this.groupBoxLayout.Text = "Snapshot text :";
            // 
            // LayoutTextBox
            // 
            this.LayoutTextBox.AcceptsReturn = true;
            this.LayoutTextBox.AcceptsTab = true;
            this.LayoutTextBox.Location = new System.Drawing.Point(8, 20);
            this.LayoutTextBox.Multiline = true;
            this.LayoutTextBox.Name = "LayoutTextBox";
            this.LayoutTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.LayoutTextBox.Size = new System.Drawing.Size(384, 100);
            this.LayoutTextBox.TabIndex = 0;
            this.LayoutTextBox.TextChanged += new System.EventHandler(this.LayoutTextBox_TextChanged);
            // 
            // labelCommand
            // 
            this.labelCommand.AutoSize = true;
            this.labelCommand.Location = new System.Drawing.Point(8, 135);
            this.labelCommand.Name = "labelCommand";
            this.labelCommand.Size = new System.Drawing.Size(54, 13);
            this.labelCommand.TabIndex = 1;
            this.labelCommand.Text = "Command";
            // 
            // CommandComboBox
            // 
            this.CommandComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CommandComboBox.Location = new System.Drawing.Point(80, 131);
            this.CommandComboBox.Name = "CommandComboBox";
            this.CommandComboBox.Size = new System.Drawing.Size(100, 21);
            this.CommandComboBox.TabIndex = 2;
            // 
            // GraphComboBox
            // 
            this.GraphComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.GraphComboBox.Location = new System.Drawing.Point(190, 131);
            this.GraphComboBox.Name = "GraphComboBox";
            this.GraphComboBox.Size = new System.Drawing.Size(110, 21);
            this.GraphComboBox.TabIndex = 3;
            // 
            // InsertButton
            // 
            this.InsertButton.Location = new System.Drawing.Point(310, 130);
            this.InsertButton.Name = "InsertButton";
            this.InsertButton.Size = new System.Drawing.Size(82, 23);
            this.InsertButton.TabIndex = 4;
            this.InsertButton.Text = "Insert";
            this.InsertButton.UseVisualStyleBackColor = true;
            this.InsertButton.Click += new System.EventHandler(this.InsertButton_Click);
            // 
            // groupBoxPreview
            // 
            this.groupBoxPreview.Controls.Add(this.PreviewLabel);
            this.groupBoxPreview.Location = new System.Drawing.Point(8, 188);
            this.groupBoxPreview.Name = "groupBoxPreview";
            this.groupBoxPreview.Size = new System.Drawing.Size(400, 110);
            this.groupBoxPreview.TabIndex = 1;
            this.groupBoxPreview.TabStop = false;
            this.groupBoxPreview.Text = "Preview :";
            // 
            // PreviewLabel
            // 
            this.PreviewLabel.BackColor = System.Drawing.Color.Black;
            this.PreviewLabel.ForeColor = System.Drawing.Color.White;
            this.PreviewLabel.Location = new System.Drawing.Point(8, 20);
            this.PreviewLabel.Name = "PreviewLabel";
            this.PreviewLabel.Size = new System.Drawing.Size(384, 82);
            this.PreviewLabel.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(252, 306);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(333, 306);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // VideoSnapshotForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(416, 337);
            this.Controls.Add(this.groupBoxLayout);
            this.Controls.Add(this.groupBoxPreview);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "VideoSnapshotForm";
            this.Text = "Video snapshot setup";
            this.Shown += new System.EventHandler(this.VideoSnapshotForm_Shown);
            this.groupBoxLayout.ResumeLayout(false);
            this.groupBoxLayout.PerformLayout();
            this.groupBoxPreview.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBoxLayout;
        private System.Windows.Forms.TextBox LayoutTextBox;
        private System.Windows.Forms.Label labelCommand;
        private System.Windows.Forms.ComboBox CommandComboBox;
        private System.Windows.Forms.ComboBox GraphComboBox;
        private System.Windows.Forms.Button InsertButton;
        private System.Windows.Forms.GroupBox groupBoxPreview;
        private System.Windows.Forms.Label PreviewLabel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
