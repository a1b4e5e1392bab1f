/*
 * Fills a fixed-size, read-only dialog with CTxM device details. The device constructor applies
 * localized text, then copies the serial number, firmware revision, Celsius temperature range
 * converted to the local unit, and corporate name into the text boxes. The head code is shown in
 * groups of three digits, or hidden when it is zero.
 */
using System.Windows.Forms;
using PyrometerCommunication.Devices;
using PyrometerCommunication.CTxM;

namespace CompactPlusConnect.CTxM
{
	public partial class InformationForm : Form
	{
		public InformationForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Chaining to this() creates the controls before ApplyDeviceInfo writes into them.
		/// </summary>
		public InformationForm(CTxMDevice ctxMDevice)
			: this()
		{
			ApplyLanguage();
			ApplyDeviceInfo(ctxMDevice);
		}

		private void ApplyLanguage()
		{
			State.Get().ApplyLanguage(this, typeof(InformationForm).FullName);
		}

		private void ApplyDeviceInfo(CTxMDevice ctxMDevice)
		{
			this.SerialTextbox.Text = ((PyroConfig)ctxMDevice.ctxMConfiguration).SerialNumber.ToString();
			this.FirmwareTextbox.Text = ((PyroConfig)ctxMDevice.ctxMConfiguration).FirmwareRevision.ToString();
			ModelInfo modelInfo = ((PyroConfig)ctxMDevice.ctxMConfiguration).ModelInfo;
			// The {0:0} format drops decimals after the unit conversion.
			TemperatureRangeTextbox.Text = string.Format("{0:0} - {1:0}", FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp), FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp));
			this.DeviceTypeTextbox.Text = ctxMDevice.Info.CorporateName;

			TemperatureRangeLabel.Unit = FormUtil.GetUnit(Source.Manual);

			// A zero head code hides both the box and its label.
			if (ctxMDevice.ctxMConfiguration.HeadCode != 0)
			{
				this.HeadCodeTextBox.Text = ToStringwithspaces(ctxMDevice.ctxMConfiguration.HeadCode);
			}
			else
			{
				this.HeadCodeTextBox.Visible = false;
				this.HeadCodeLabel.Visible = false;
			}
		}
		/// <summary>
		/// Builds the string right to left, adding "-" before every third digit from the end, so
		/// 1234567 becomes "1-234-567".
		/// </summary>
		private string ToStringwithspaces(int number)
		{
            string numStr = number.ToString();
            int numDigits = numStr.Length;
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            for (int i = 0; i < numDigits; i++)
            {
                if (i > 0 && i % 3 == 0)
                {
                    result.Insert(0, "-");
                }
                result.Insert(0, numStr[numDigits - 1 - i]);
            }
			return result.ToString();
        }
	}
}
