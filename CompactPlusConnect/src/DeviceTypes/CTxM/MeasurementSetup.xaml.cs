using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PyrometerCommunication.CTxM;

namespace CompactPlusConnect.DeviceTypes.CTxM
{
    /// <summary>
    /// Measurement setup page of the CTxM parameter form for models with process charts (hosted in
    /// an ElementHost): emissivity, transmission, ambient temperature and transmitted radiation,
    /// and which IO pin feeds an external mV input (EMMS, WC, PC, SC). Pins are claimed through
    /// ExtmVConfigurator; the IO pin tab of the form is kept in step through the events.
    /// </summary>
    public partial class MeasurementSetup : UserControl
    {
        private CTxMDevice ctxMDevice;

        /// <summary>
        /// True while the controls are being filled, so their change events write nothing.
        /// </summary>
        private bool isFilling;

        private bool formLoaded;

        /// <summary>
        /// Zero-based pin that carries each external input, -1 for none (from IOPSetupChanged).
        /// </summary>
        private int pinEMMS = -1, pinWC = -1, pinPC = -1, pinSC = -1;

        /// <summary>
        /// Set while this page itself changes pin functions; IOPSetupChanged then records the pins
        /// without touching the check boxes. The form clears it after each IOPSetupChanged.
        /// </summary>
        public bool NoIOPinctrlSync;

        /// <summary>
        /// Log text sink of the data collector, handed on by the parameter form.
        /// </summary>
        public Action<string> SetText;

        /// <summary>
        /// Raised when pin functions were changed here; the sender is the ExtmVConfigurator when the
        /// change was confirmed there.
        /// </summary>
        public event EventHandler IOPincontrol_syncrequired;

        /// <summary>
        /// Raised when a claimed pin was given back, so the form re-evaluates the pin modes.
        /// </summary>
        public event EventHandler ModeChanged;

        /// <summary>
        /// Raised once, when the page is first loaded: the form then reads and shows the device.
        /// </summary>
        public event EventHandler Formload;

        /// <summary>
        /// Asks the form to show its IO pin tab.
        /// </summary>
        public event EventHandler RequestTabSwitch;

        public MeasurementSetup()
        {
            InitializeComponent();
        }

        public void Init(CTxMDevice device)
        {
            ctxMDevice = device;
        }

        /// <summary>
        /// WPF raises Loaded again whenever the hosting tab is shown anew; only the first one
        /// loads the form.
        /// </summary>
        public void MeasurementSetup_Loaded(object sender, RoutedEventArgs e)
        {
            if (formLoaded)
            {
                return;
            }
            formLoaded = true;
            State.Get().ApplyLanguageWPF(this, GetType().FullName);
            BindEnumsToComboBoxes();
            Formload?.Invoke(this, EventArgs.Empty);
            FillDialog(false);
        }

        private void BindEnumsToComboBoxes()
        {
            // Same items as the classic signal-processing tab, so index and enum value agree.
            AmbientSourceComboBox.ItemsSource = State.Get().GetItemNames<AmbientTemperatureSource>("CompactPlusConnect.CTxM.Enums",
                new[] { AmbientTemperatureSource.FixedAmbientTemperature });
        }

        /// <summary>
        /// Shows the configuration of the device; a factory reset hands over the new device.
        /// </summary>
        public void FillDialog(bool fromFactoryReset, CTxMDevice device = null)
        {
            if (device != null)
            {
                ctxMDevice = device;
            }
            if (ctxMDevice == null)
            {
                return;
            }
            CTxMConfiguration config = ctxMDevice.ctxMConfiguration;
            bool fahrenheit = State.Get().Preferences.Fahrenheit;
            isFilling = true;
            try
            {
                EmissivityInput.Value = config.Emissivity;
                TransmissionInput.Value = config.Transmission;
                ObjectTransmissionInput.Value = config.ObjectTransmission;

                double minTemp = (double)FormUtil.CelsiusToLocalTempUnit(config.ModelInfo.minTemp);
                double maxTemp = (double)FormUtil.CelsiusToLocalTempUnit(config.ModelInfo.maxTemp);
                FixedAmbientInput.Minimum = (double)FormUtil.CelsiusToLocalTempUnit(config.TboxTIntBoundaryLow);
                FixedAmbientInput.Maximum = maxTemp;
                RadiationFixInput.Minimum = minTemp;
                RadiationFixInput.Maximum = maxTemp;
                FixedAmbientInput.Value = (double)FormUtil.CelsiusToLocalTempUnit(config.FixedAmbientTemperature);
                RadiationFixInput.Value = (double)FormUtil.CelsiusToLocalTempUnit(config.TransmissionRadiationFix);
                FixedAmbientLabel.Unit = fahrenheit ? Unit.Fahrenheit : Unit.Celsius;
                RadiationFixLabel.Unit = fahrenheit ? Unit.Fahrenheit : Unit.Celsius;

                int ambientIndex = (int)config.AmbientTemperatureMode;
                AmbientSourceComboBox.SelectedIndex = ambientIndex < AmbientSourceComboBox.Items.Count ? ambientIndex : -1;

                // An active material table supplies emissivity and transmission itself.
                bool tableActive = config.MaterialTable.Active;
                EmissivityInput.IsEnabled = !tableActive && pinEMMS < 0;
                TransmissionInput.IsEnabled = !tableActive;
                MaterialTableActiveText.Visibility = tableActive ? Visibility.Visible : Visibility.Collapsed;

                ShowPins();
            }
            finally
            {
                isFilling = false;
            }
        }

        /// <summary>
        /// Writes the page to the device; only values that differ from the device's are sent.
        /// </summary>
        public void Apply()
        {
            if (ctxMDevice == null || !formLoaded)
            {
                return;
            }
            CTxMConfiguration config = ctxMDevice.ctxMConfiguration;
            if (!config.MaterialTable.Active)
            {
                ctxMDevice.SetEmissivity(EmissivityInput.Value, false);
                ctxMDevice.SetTransmission(TransmissionInput.Value, false);
            }
            if (AmbientSourceComboBox.SelectedIndex >= 0)
            {
                ctxMDevice.SetAmbientTemperatureSource((AmbientTemperatureSource)AmbientSourceComboBox.SelectedIndex, false);
            }
            ctxMDevice.SetAmbientTemperatureFix(FormUtil.LocalTempUnitToCelsius((decimal)FixedAmbientInput.Value), false);
            ctxMDevice.SetObjectTransmission(ObjectTransmissionInput.Value, false);
            ctxMDevice.SetTransmissionRadiationFix(FormUtil.LocalTempUnitToCelsius((decimal)RadiationFixInput.Value), false);
        }

        /// <summary>
        /// The IO pin tab reports which pins carry the external inputs (zero-based, -1 for none).
        /// </summary>
        public void IOPSetupChanged(int PC, int WC, int SC, int EMMS, bool syncRequired)
        {
            pinPC = PC;
            pinWC = WC;
            pinSC = SC;
            pinEMMS = EMMS;
            if (NoIOPinctrlSync)
            {
                return;
            }
            ShowPins();
            EmissivityInput.IsEnabled = pinEMMS < 0 && ctxMDevice != null && !ctxMDevice.ctxMConfiguration.MaterialTable.Active;
        }

        private void ShowPins()
        {
            ShowPin(EmissivityPinCheckBox, EmissivityPinText, pinEMMS);
            ShowPin(AmbientPinCheckBox, AmbientPinText, pinWC);
            ShowPin(RadiationPinCheckBox, RadiationPinText, pinPC);
            ShowPin(SCPinCheckBox, SCPinText, pinSC);
            FixedAmbientInput.IsEnabled = pinWC < 0;
            AmbientSourceComboBox.IsEnabled = pinWC < 0;
            RadiationFixInput.IsEnabled = pinPC < 0;
        }

        private static void ShowPin(CheckBox checkBox, TextBlock text, int pin)
        {
            checkBox.IsChecked = pin >= 0;
            text.Text = pin >= 0 ? "IO " + (pin + 1) : "-";
        }

        private IOPinFunction FunctionOf(object checkBox)
        {
            if (checkBox == EmissivityPinCheckBox) return IOPinFunction.EMMS;
            if (checkBox == AmbientPinCheckBox) return IOPinFunction.WC;
            if (checkBox == RadiationPinCheckBox) return IOPinFunction.PC;
            return IOPinFunction.SC;
        }

        /// <summary>
        /// Checking an input lets the user pick its pin in ExtmVConfigurator; unchecking gives the
        /// pin back (function Invalid).
        /// </summary>
        private void PinCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (ctxMDevice == null)
            {
                return;
            }
            IOPinFunction function = FunctionOf(sender);
            IOPin[] pins = ctxMDevice.ctxMConfiguration.IOPins;
            if (((CheckBox)sender).IsChecked == true)
            {
                IOPinFunction[] before = pins.Select(p => p.Function).ToArray();
                var configurator = new ExtmVConfigurator { Owner = Window.GetWindow(this) };
                configurator.IOPincontrol_syncrequired += (s, args) =>
                {
                    SetText?.Invoke("Measurement setup: " + function + " assigned to an IO pin");
                    IOPincontrol_syncrequired?.Invoke(s, args);
                };
                configurator.UndoSelectionRequired += (s, args) =>
                {
                    // Cancel: every pin that the dialog changed gets its former function back.
                    for (int i = 0; i < pins.Length && i < before.Length; i++)
                    {
                        if (pins[i].Function != before[i])
                        {
                            ctxMDevice.SetIOPinFunction(i, before[i], syncToDevice: true);
                        }
                    }
                    ModeChanged?.Invoke(this, EventArgs.Empty);
                };
                // Filled once its Loaded handler has bound the pin list, so the pin can be selected.
                configurator.Loaded += (s, args) => configurator.Fill(ctxMDevice, function);
                configurator.ShowDialog();
            }
            else
            {
                NoIOPinctrlSync = true;
                foreach (IOPin pin in pins.Where(p => p.Function == function))
                {
                    ctxMDevice.SetIOPinFunction(pin.Index, IOPinFunction.Invalid, syncToDevice: true);
                }
                SetText?.Invoke("Measurement setup: " + function + " released");
                IOPincontrol_syncrequired?.Invoke(this, EventArgs.Empty);
            }
            FillDialog(false);
        }

        private void IOPinSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            RequestTabSwitch?.Invoke(this, EventArgs.Empty);
        }

        private void Input_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!isFilling)
            {
                Apply();
            }
        }

        private void AmbientSourceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFilling)
            {
                Apply();
            }
        }

        /// <summary>
        /// Shows the process values that the burst string delivers for this page.
        /// </summary>
        public void LiveValueDisplay(Dictionary<GraphName, double> currentValues)
        {
            var text = new StringBuilder();
            foreach (GraphName name in new[] { GraphName.TAct, GraphName.TProc, GraphName.AmbTObject, GraphName.AmbTBackgound, GraphName.AmbTWindow, GraphName.Eps, GraphName.Trans })
            {
                double value;
                if (currentValues.TryGetValue(name, out value))
                {
                    text.AppendLine(GraphNameUtil.GetLocalString(name) + ": " + value.ToString("0.00") + " " + GraphNameUtil.Sign(GraphNameUtil.GetUnit(name)));
                }
            }
            LiveValuesText.Text = text.ToString();
        }
    }
}
