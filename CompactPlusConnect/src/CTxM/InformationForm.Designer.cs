namespace CompactPlusConnect.CTxM
{
	partial class InformationForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InformationForm));
			this.FirmwareLabel = new System.Windows.Forms.Label();
			this.SerialLabel = new System.Windows.Forms.Label();
			this.FirmwareTextbox = new System.Windows.Forms.TextBox();
			this.SerialTextbox = new System.Windows.Forms.TextBox();
			this.TemperatureRangeTextbox = new System.Windows.Forms.TextBox();
			this.DeviceTypeLabel = new System.Windows.Forms.Label();
			this.DeviceTypeTextbox = new System.Windows.Forms.TextBox();
			this.TemperatureRangeLabel = new CompactPlusConnect.UnitLabel();
			this.HeadCodeLabel = new System.Windows.Forms.Label();
			this.HeadCodeTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// FirmwareLabel
			// 
			resources.ApplyResources(this.FirmwareLabel, "FirmwareLabel");
			this.FirmwareLabel.Name = "FirmwareLabel";
			// 
			// SerialLabel
			// 
			resources.ApplyResources(this.SerialLabel, "SerialLabel");
			this.SerialLabel.Name = "SerialLabel";
			// 
			// FirmwareTextbox
			// 
			resources.ApplyResources(this.FirmwareTextbox, "FirmwareTextbox");
			this.FirmwareTextbox.Name = "FirmwareTextbox";
			this.FirmwareTextbox.ReadOnly = true;
			// 
			// SerialTextbox
			// 
			resources.ApplyResources(this.SerialTextbox, "SerialTextbox");
			this.SerialTextbox.Name = "SerialTextbox";
			this.SerialTextbox.ReadOnly = true;
			// 
			// TemperatureRangeTextbox
			// 
			resources.ApplyResources(this.TemperatureRangeTextbox, "TemperatureRangeTextbox");
			this.TemperatureRangeTextbox.Name = "TemperatureRangeTextbox";
			this.TemperatureRangeTextbox.ReadOnly = true;
			// 
			// DeviceTypeLabel
			// 
			resources.ApplyResources(this.DeviceTypeLabel, "DeviceTypeLabel");
			this.DeviceTypeLabel.Name = "DeviceTypeLabel";
			// 
			// DeviceTypeTextbox
			// 
			resources.ApplyResources(this.DeviceTypeTextbox, "DeviceTypeTextbox");
			this.DeviceTypeTextbox.Name = "DeviceTypeTextbox";
			this.DeviceTypeTextbox.ReadOnly = true;
			// 
			// TemperatureRangeLabel
			// 
			resources.ApplyResources(this.TemperatureRangeLabel, "TemperatureRangeLabel");
			this.TemperatureRangeLabel.Name = "TemperatureRangeLabel";
			this.TemperatureRangeLabel.Unit = CompactPlusConnect.Unit.Celsius;
			// 
			// HeadCodeLabel
			// 
			resources.ApplyResources(this.HeadCodeLabel, "HeadCodeLabel");
			this.HeadCodeLabel.Name = "HeadCodeLabel";
			// 
			// HeadCodeTextBox
			// 
			resources.ApplyResources(this.HeadCodeTextBox, "HeadCodeTextBox");
			this.HeadCodeTextBox.Name = "HeadCodeTextBox";
			this.HeadCodeTextBox.ReadOnly = true;
			// 
			// InformationForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.HeadCodeTextBox);
			this.Controls.Add(this.HeadCodeLabel);
			this.Controls.Add(this.DeviceTypeTextbox);
			this.Controls.Add(this.DeviceTypeLabel);
			this.Controls.Add(this.TemperatureRangeTextbox);
			this.Controls.Add(this.TemperatureRangeLabel);
			this.Controls.Add(this.SerialTextbox);
			this.Controls.Add(this.FirmwareTextbox);
			this.Controls.Add(this.SerialLabel);
			this.Controls.Add(this.FirmwareLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InformationForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label FirmwareLabel;
		private System.Windows.Forms.Label SerialLabel;
		private System.Windows.Forms.TextBox FirmwareTextbox;
		private System.Windows.Forms.TextBox SerialTextbox;
		private UnitLabel TemperatureRangeLabel;
		private System.Windows.Forms.TextBox TemperatureRangeTextbox;
		private System.Windows.Forms.Label DeviceTypeLabel;
		private System.Windows.Forms.TextBox DeviceTypeTextbox;
		private System.Windows.Forms.Label HeadCodeLabel;
		private System.Windows.Forms.TextBox HeadCodeTextBox;
		
	}
}
