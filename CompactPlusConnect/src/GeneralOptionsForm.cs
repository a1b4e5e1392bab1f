using System;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    /// <summary>
    /// Program options kept in the preferences: the temperature unit and the start-up behaviour.
    /// OK writes them; TemperatureUnitChanged then tells the caller to set the device's unit too.
    /// </summary>
    public partial class GeneralOptionsForm : Form
    {
        /// <summary>
        /// True after OK when the unit differs from the one the dialog opened with.
        /// </summary>
        public bool TemperatureUnitChanged { get; private set; }

        public GeneralOptionsForm()
        {
            InitializeComponent();
            ApplyLanguage();

            Preferences preferences = State.Get().Preferences;
            FahrenheitRadioButton.Checked = preferences.Fahrenheit;
            CelsiusRadioButton.Checked = !preferences.Fahrenheit;
            AutoStartCheckBox.Checked = preferences.AutoStart;
            OmitEthernetCheckBox.Checked = preferences.Omit_ethernet_while_startup;
            AutoStartNextInstanceCheckBox.Checked = preferences.AutoStartnextInstance;
            ManualFirmwareUpdateCheckBox.Checked = preferences.ManualFirmwareUpdate;
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(GeneralOptionsForm).FullName);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Preferences preferences = State.Get().Preferences;
            TemperatureUnitChanged = preferences.Fahrenheit != FahrenheitRadioButton.Checked;
            preferences.Fahrenheit = FahrenheitRadioButton.Checked;
            preferences.AutoStart = AutoStartCheckBox.Checked;
            preferences.Omit_ethernet_while_startup = OmitEthernetCheckBox.Checked;
            preferences.AutoStartnextInstance = AutoStartNextInstanceCheckBox.Checked;
            preferences.ManualFirmwareUpdate = ManualFirmwareUpdateCheckBox.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
