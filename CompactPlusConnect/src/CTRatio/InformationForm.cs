/*
 * Fills a read-only dialog with a ratio device's type, serial number, firmware revision and three
 * temperature ranges. Both constructors build the controls and apply language text, but only the
 * device constructor then copies device values in. Ranges are held in Celsius, converted to the
 * local unit and shown as whole numbers.
 */
using PyrometerCommunication.CTRatio;
using System.Windows.Forms;

namespace CompactPlusConnect.CTRatio
{
    public partial class InformationForm : Form
    {
        public InformationForm()
        {
            InitializeComponent();
            ApplyLanguage();
        }
        public InformationForm(RatioDevice ratioDevice)
        {
            InitializeComponent();
            ApplyLanguage();
            ApplyDeviceInfo(ratioDevice);
        }
        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(InformationForm).FullName);
        }
        private void ApplyDeviceInfo(RatioDevice ratioDevice)
        {
            DeviceTypeTextbox.Text = ratioDevice.Info.CorporateName;
            SerialTextbox.Text = ratioDevice.ratioConfiguration.SerialNumber.ToString();
            FirmwareTextbox.Text = ratioDevice.ratioConfiguration.FirmwareRevision.ToString();

            RatioModelInfo modelInfo = ratioDevice.ratioConfiguration.RatioModelInfo;
            // The ":0" format drops decimals, so converted bounds of 600.4 and 3000.6 show as "600
            // - 3001".
            TemperatureRangeTextbox.Text = $"{FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp):0} - {FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp):0}";
            TopTemperatureRangeTextBox.Text = $"{FormUtil.CelsiusToLocalTempUnit(modelInfo.minTopTemp):0} - {FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTopTemp):0}";
            BottomTemperatureRangeTextBox.Text = $"{FormUtil.CelsiusToLocalTempUnit(modelInfo.minBottomTemp):0} - {FormUtil.CelsiusToLocalTempUnit(modelInfo.maxBottomTemp):0}";
            // Replaces the designer's Celsius default on all three labels, so each label's unit
            // matches the converted range text.
            Unit unit = FormUtil.GetUnit(Source.T2);
            BottomTemperatureRangeLabel.Unit = unit;
            TopTemperatureRangeLabel.Unit = unit;
            TemperatureRangeLabel.Unit = unit;
        }
    }
}
