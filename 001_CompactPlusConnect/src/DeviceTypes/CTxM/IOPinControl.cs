using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.DeviceTypes.CTxM
{
    /// <summary>
    /// One IO pin of a CTxM device: its function and the settings that function uses, either an
    /// alarm, a threshold with hysteresis (valid, hold, laser functions) or the scaling of an
    /// external voltage input (emissivity, uncommitted value, ambient radiation inputs).
    /// </summary>
    public class IOPinControl : UserControl
    {
        private const string EnumSection = "CompactPlusConnect.CTxM.Enums";

        /// <summary>
        /// Raised with the changed control as sender on every edit.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raised when the user picks another function.
        /// </summary>
        public event EventHandler ModeChanged;

        /// <summary>
        /// Zero-based number of the pin the control stands for.
        /// </summary>
        public int IOPinNumber { get; set; }

        /// <summary>
        /// The functions in the order of the function combo box's items.
        /// </summary>
        private readonly List<IOPinFunction> functions = new List<IOPinFunction>();
        private IOPinFunction function = IOPinFunction.Invalid;
        private bool filling;
        private bool fahrenheit;

        private Label FunctionLabel;
        private ComboBox FunctionComboBox;
        private Panel AlarmPanel;
        private Label AlarmSourceLabel;
        private ComboBox AlarmSourceComboBox;
        private UnitLabel AlarmThresholdUnitLabel;
        private NumericUpDown AlarmThresholdNumericUpDown;
        private UnitLabel AlarmHysteresisUnitLabel;
        private NumericUpDown AlarmHysteresisNumericUpDown;
        private Label AlarmNormallyLabel;
        private ComboBox AlarmNormallyComboBox;
        private Label AlarmDifferenceModeLabel;
        private ComboBox AlarmDifferenceModeComboBox;
        private Panel ThresholdPanel;
        private UnitLabel ThresholdUnitLabel;
        private NumericUpDown ThresholdNumericUpDown;
        private UnitLabel HysteresisUnitLabel;
        private NumericUpDown HysteresisNumericUpDown;
        private Panel ScalingPanel;
        private Label InputLowLabel;
        private NumericUpDown InputLowNumericUpDown;
        private Label InputHighLabel;
        private NumericUpDown InputHighNumericUpDown;
        private UnitLabel ValueLowUnitLabel;
        private NumericUpDown ValueLowNumericUpDown;
        private UnitLabel ValueHighUnitLabel;
        private NumericUpDown ValueHighNumericUpDown;

        public IOPinControl()
        {
            InitializeComponent();
        }

        public void ApplyLanguages()
        {
            State.Get().ApplyLanguage(this, typeof(IOPinControl).FullName);
        }

        /// <summary>
        /// Brings the unit of every caption in line with the temperature unit preference and the
        /// selected function.
        /// </summary>
        public void CheckStrings()
        {
            SetFahrenheit(State.Get().Preferences.Fahrenheit);
        }

        public void SetFahrenheit(bool fahrenheit)
        {
            this.fahrenheit = fahrenheit;
            Unit temperature = fahrenheit ? Unit.Fahrenheit : Unit.Celsius;
            AlarmThresholdUnitLabel.Unit = ThresholdUnitLabel.Unit = temperature;
            AlarmHysteresisUnitLabel.Unit = HysteresisUnitLabel.Unit = fahrenheit ? Unit.Fahrenheit : Unit.Kelvin;
            Unit valueUnit = ScalesTemperature(function) ? temperature : function == IOPinFunction.UncommittedValue ? Unit.Arb : Unit.None;
            ValueLowUnitLabel.Unit = ValueHighUnitLabel.Unit = valueUnit;
        }

        /// <summary>
        /// Fills the function list (one item per function; models without process charts have no
        /// radiation inputs) and the alarm lists. Must run before Fill.
        /// </summary>
        internal void BindEnumsToComboBoxes(ModelInfo modelInfo)
        {
            functions.Clear();
            FunctionComboBox.Items.Clear();
            bool processCharts = modelInfo != null && modelInfo.HasProcesscharts();
            // Enum members in declaration order; an alias (EMMS for AnalogEmissivity...) adds no
            // second item.
            foreach (FieldInfo field in typeof(IOPinFunction).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var value = (IOPinFunction)field.GetValue(null);
                if (functions.Contains(value) || (!processCharts && IsRadiationInput(value)))
                {
                    continue;
                }
                functions.Add(value);
                FunctionComboBox.Items.Add(State.Get().LocalizedString(EnumSection, "IOPinFunction_" + field.Name, field.Name));
            }
            State.Get().FillComboBox<Source>(AlarmSourceComboBox, EnumSection);
            State.Get().FillComboBox<Normally>(AlarmNormallyComboBox, EnumSection);
            State.Get().FillComboBox<DifferenceMode>(AlarmDifferenceModeComboBox, EnumSection);
        }

        /// <summary>
        /// Offers only the given functions (and no function at all).
        /// </summary>
        public void EnablecertainIOPinFunctionsonly(IOPinFunction[] allowed)
        {
            for (int i = functions.Count - 1; i >= 0; i--)
            {
                if (functions[i] != IOPinFunction.Invalid && !allowed.Contains(functions[i]))
                {
                    functions.RemoveAt(i);
                    FunctionComboBox.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Temperature limits of the threshold settings; alarms on the two internal sources span
        /// -50..250.
        /// </summary>
        internal void AdjustBoundaries(ModelInfo modelInfo, Source alarmSource)
        {
            decimal min = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp);
            decimal max = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp);
            ThresholdNumericUpDown.Minimum = ValueLowNumericUpDown.Minimum = ValueHighNumericUpDown.Minimum = Math.Min(min, 0);
            ThresholdNumericUpDown.Maximum = ValueLowNumericUpDown.Maximum = ValueHighNumericUpDown.Maximum = max;
            bool internalSource = alarmSource == Source.Bolometer || alarmSource == Source.Ratio;
            AlarmThresholdNumericUpDown.Minimum = internalSource ? -50 : min;
            AlarmThresholdNumericUpDown.Maximum = internalSource ? 250 : max;
            decimal span = max - min;
            AlarmHysteresisNumericUpDown.Maximum = HysteresisNumericUpDown.Maximum = span;
        }

        public IOPinFunction GetIOMode()
        {
            return function;
        }

        /// <summary>
        /// Shows pin index of the configuration without raising events; true when the shown
        /// function changed, so the owner follows it up.
        /// </summary>
        internal bool Fill(CTxMConfiguration config, int index)
        {
            IOPin pin = config.IOPins[index];
            bool changed = pin.Function != function;
            filling = true;
            try
            {
                function = pin.Function;
                FunctionComboBox.SelectedIndex = functions.IndexOf(function);
                ShowPanel();

                AlarmSourceComboBox.SelectedIndex = (int)pin.Alarm.Source;
                FormUtil.SetNumericUpDown(AlarmThresholdNumericUpDown, FormUtil.CelsiusToLocalTempUnit(pin.Alarm.Threshold));
                FormUtil.SetNumericUpDown(AlarmHysteresisNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(pin.Alarm.Hysteresis));
                AlarmNormallyComboBox.SelectedIndex = (int)pin.Alarm.Normally;
                AlarmDifferenceModeComboBox.SelectedIndex = (int)pin.Alarm.DifferenceMode;

                double threshold, hysteresis;
                if (GetThreshold(pin, function, out threshold, out hysteresis))
                {
                    FormUtil.SetNumericUpDown(ThresholdNumericUpDown, FormUtil.CelsiusToLocalTempUnit(threshold));
                    FormUtil.SetNumericUpDown(HysteresisNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(hysteresis));
                }
                double[] scaling = GetScaling(pin, function);
                if (scaling != null)
                {
                    FormUtil.SetNumericUpDown(InputLowNumericUpDown, scaling[0]);
                    FormUtil.SetNumericUpDown(InputHighNumericUpDown, scaling[1]);
                    bool temperature = ScalesTemperature(function);
                    FormUtil.SetNumericUpDown(ValueLowNumericUpDown, temperature ? (double)FormUtil.CelsiusToLocalTempUnit(scaling[2]) : scaling[2]);
                    FormUtil.SetNumericUpDown(ValueHighNumericUpDown, temperature ? (double)FormUtil.CelsiusToLocalTempUnit(scaling[3]) : scaling[3]);
                }
            }
            finally
            {
                filling = false;
            }
            return changed;
        }

        /// <summary>
        /// Writes the function and the settings shown for it to pin index of the device.
        /// </summary>
        internal void Apply(CTxMDevice ctxMDevice, int index, bool force = false)
        {
            IOPin stored = ctxMDevice.ctxMConfiguration.IOPins[index];
            ctxMDevice.SetIOPinFunction(index, function, syncToDevice: true);

            switch (function)
            {
                case IOPinFunction.Alarm:
                    Source source = (Source)AlarmSourceComboBox.SelectedIndex;
                    ctxMDevice.SetIOPinAlarmSource(index, source, force);
                    ctxMDevice.SetIOPinAlarmThreshold(index, FormUtil.LocalTempUnitToCelsius(AlarmThresholdNumericUpDown.Value), force);
                    ctxMDevice.SetIOPinAlarmHysteresis(index, FormUtil.LocalTempUnitDifferenceToCelsius(AlarmHysteresisNumericUpDown.Value), force);
                    ctxMDevice.SetIOPinAlarmNormally(index, (Normally)AlarmNormallyComboBox.SelectedIndex, force);
                    ctxMDevice.SetIOPinAlarmDifferenceMode(index, (DifferenceMode)AlarmDifferenceModeComboBox.SelectedIndex, force);
                    break;
                default:
                    double threshold, hysteresis;
                    if (GetThreshold(stored, function, out threshold, out hysteresis))
                    {
                        ctxMDevice.SetIOPinThreshold(index, function, FormUtil.LocalTempUnitToCelsius(ThresholdNumericUpDown.Value), force);
                        ctxMDevice.SetIOPinHysteresis(index, function, FormUtil.LocalTempUnitDifferenceToCelsius(HysteresisNumericUpDown.Value), force);
                    }
                    else if (GetScaling(stored, function) != null)
                    {
                        bool temperature = ScalesTemperature(function);
                        ctxMDevice.SetIOPinInputLow(index, function, (double)InputLowNumericUpDown.Value, force);
                        ctxMDevice.SetIOPinInputHigh(index, function, (double)InputHighNumericUpDown.Value, force);
                        ctxMDevice.SetIOPinValueLow(index, function, temperature ? FormUtil.LocalTempUnitToCelsius(ValueLowNumericUpDown.Value) : (double)ValueLowNumericUpDown.Value, force);
                        ctxMDevice.SetIOPinValueHigh(index, function, temperature ? FormUtil.LocalTempUnitToCelsius(ValueHighNumericUpDown.Value) : (double)ValueHighNumericUpDown.Value, force);
                    }
                    break;
            }
        }

        /// <summary>
        /// The threshold and hysteresis that a switching function uses; false for the others.
        /// </summary>
        private static bool GetThreshold(IOPin pin, IOPinFunction function, out double threshold, out double hysteresis)
        {
            switch (function)
            {
                case IOPinFunction.ValidLow: threshold = pin.ValidLowThreshold; hysteresis = pin.ValidLowHysteresis; return true;
                case IOPinFunction.ValidHigh: threshold = pin.ValidHighThreshold; hysteresis = pin.ValidHighHysteresis; return true;
                case IOPinFunction.HoldLoHi: threshold = pin.HoldLoHiThreshold; hysteresis = pin.HoldLoHiHysteresis; return true;
                case IOPinFunction.HoldHiLo: threshold = pin.HoldHiLoThreshold; hysteresis = pin.HoldHiLoHysteresis; return true;
                case IOPinFunction.HoldResetLow: threshold = pin.HoldResetLowThreshold; hysteresis = pin.HoldResetLowHysteresis; return true;
                case IOPinFunction.HoldResetHigh: threshold = pin.HoldResetHighThreshold; hysteresis = pin.HoldResetHighHysteresis; return true;
                case IOPinFunction.LaserOnLow: threshold = pin.LaserOnLowThreshold; hysteresis = pin.LaserOnLowHysteresis; return true;
                case IOPinFunction.LaserOnHigh: threshold = pin.LaserOnHighThreshold; hysteresis = pin.LaserOnHighHysteresis; return true;
                default: threshold = hysteresis = 0; return false;
            }
        }

        /// <summary>
        /// Input low, input high, value low and value high of an external input; null for the
        /// other functions.
        /// </summary>
        private static double[] GetScaling(IOPin pin, IOPinFunction function)
        {
            switch (function)
            {
                case IOPinFunction.EMMS: return new[] { pin.AnalogEmissivitymVLow, pin.AnalogEmissivitymVHigh, pin.AnalogEmissivityLow, pin.AnalogEmissivityHigh };
                case IOPinFunction.UncommittedValue: return new[] { pin.UncommittedValuemVLow, pin.UncommittedValuemVHigh, pin.UncommittedValueLow, pin.UncommittedValueHigh };
                case IOPinFunction.PC: return new[] { pin.ObjectAmbientRadiationmVLow, pin.ObjectAmbientRadiationmVHigh, pin.ObjectAmbientRadiationLow, pin.ObjectAmbientRadiationHigh };
                case IOPinFunction.WC: return new[] { pin.WindowAmbientRadiationmVLow, pin.WindowAmbientRadiationmVHigh, pin.WindowAmbientRadiationLow, pin.WindowAmbientRadiationHigh };
                case IOPinFunction.SC: return new[] { pin.AnalogBackgroundRadiationmVLow, pin.AnalogBackgroundRadiationmVHigh, pin.AnalogBackgroundRadiationLow, pin.AnalogBackgroundRadiationHigh };
                default: return null;
            }
        }

        private static bool IsRadiationInput(IOPinFunction function)
        {
            return function == IOPinFunction.PC || function == IOPinFunction.WC || function == IOPinFunction.SC;
        }

        /// <summary>
        /// The radiation inputs are scaled to temperatures, emissivity and uncommitted value are not.
        /// </summary>
        private static bool ScalesTemperature(IOPinFunction function)
        {
            return IsRadiationInput(function);
        }

        private void ShowPanel()
        {
            double threshold, hysteresis;
            AlarmPanel.Visible = function == IOPinFunction.Alarm;
            ThresholdPanel.Visible = GetThreshold(new IOPin(), function, out threshold, out hysteresis);
            ScalingPanel.Visible = GetScaling(new IOPin(), function) != null;
            // Emissivity needs three decimals, the other values one.
            int places = function == IOPinFunction.EMMS ? 3 : 1;
            ValueLowNumericUpDown.DecimalPlaces = ValueHighNumericUpDown.DecimalPlaces = places;
            SetFahrenheit(fahrenheit);
        }

        private void FunctionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (filling || FunctionComboBox.SelectedIndex < 0)
            {
                return;
            }
            function = functions[FunctionComboBox.SelectedIndex];
            ShowPanel();
            ModeChanged?.Invoke(this, e);
            ValueChanged?.Invoke(sender, e);
        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            if (!filling)
            {
                ValueChanged?.Invoke(sender, e);
            }
        }

        private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Either key becomes the culture's decimal separator.
            if (e.KeyChar.Equals('.') || e.KeyChar.Equals(','))
            {
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
            }
        }

        private void InitializeComponent()
        {
            this.FunctionLabel = new Label();
            this.FunctionComboBox = new ComboBox();
            this.AlarmPanel = new Panel();
            this.AlarmSourceLabel = new Label();
            this.AlarmSourceComboBox = new ComboBox();
            this.AlarmThresholdUnitLabel = new UnitLabel();
            this.AlarmThresholdNumericUpDown = new NumericUpDown();
            this.AlarmHysteresisUnitLabel = new UnitLabel();
            this.AlarmHysteresisNumericUpDown = new NumericUpDown();
            this.AlarmNormallyLabel = new Label();
            this.AlarmNormallyComboBox = new ComboBox();
            this.AlarmDifferenceModeLabel = new Label();
            this.AlarmDifferenceModeComboBox = new ComboBox();
            this.ThresholdPanel = new Panel();
            this.ThresholdUnitLabel = new UnitLabel();
            this.ThresholdNumericUpDown = new NumericUpDown();
            this.HysteresisUnitLabel = new UnitLabel();
            this.HysteresisNumericUpDown = new NumericUpDown();
            this.ScalingPanel = new Panel();
            this.InputLowLabel = new Label();
            this.InputLowNumericUpDown = new NumericUpDown();
            this.InputHighLabel = new Label();
            this.InputHighNumericUpDown = new NumericUpDown();
            this.ValueLowUnitLabel = new UnitLabel();
            this.ValueLowNumericUpDown = new NumericUpDown();
            this.ValueHighUnitLabel = new UnitLabel();
            this.ValueHighNumericUpDown = new NumericUpDown();
            this.SuspendLayout();

            this.FunctionLabel.Name = "FunctionLabel";
            this.FunctionLabel.Text = "Function";
            this.FunctionLabel.Location = new Point(4, 7);
            this.FunctionLabel.Size = new Size(100, 20);
            this.FunctionComboBox.Name = "FunctionComboBox";
            this.FunctionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FunctionComboBox.Location = new Point(106, 4);
            this.FunctionComboBox.Size = new Size(128, 21);
            this.FunctionComboBox.SelectedIndexChanged += new EventHandler(this.FunctionComboBox_SelectedIndexChanged);

            this.AlarmSourceLabel.Text = "Source";
            this.AlarmThresholdUnitLabel.InternalText = "Threshold";
            this.AlarmHysteresisUnitLabel.InternalText = "Hysteresis";
            this.AlarmNormallyLabel.Text = "Normally";
            this.AlarmDifferenceModeLabel.Text = "Difference mode";
            Rows(this.AlarmPanel, "AlarmPanel",
                new Control[] { AlarmSourceLabel, AlarmThresholdUnitLabel, AlarmHysteresisUnitLabel, AlarmNormallyLabel, AlarmDifferenceModeLabel },
                new Control[] { AlarmSourceComboBox, AlarmThresholdNumericUpDown, AlarmHysteresisNumericUpDown, AlarmNormallyComboBox, AlarmDifferenceModeComboBox },
                new[] { "AlarmSourceLabel", "AlarmThresholdUnitLabel", "AlarmHysteresisUnitLabel", "AlarmNormallyLabel", "AlarmDifferenceModeLabel" },
                new[] { "AlarmSourceComboBox", "AlarmThresholdNumericUpDown", "AlarmHysteresisNumericUpDown", "AlarmNormallyComboBox", "AlarmDifferenceModeComboBox" });

            this.ThresholdUnitLabel.InternalText = "Threshold";
            this.HysteresisUnitLabel.InternalText = "Hysteresis";
            Rows(this.ThresholdPanel, "ThresholdPanel",
                new Control[] { ThresholdUnitLabel, HysteresisUnitLabel },
                new Control[] { ThresholdNumericUpDown, HysteresisNumericUpDown },
                new[] { "ThresholdUnitLabel", "HysteresisUnitLabel" },
                new[] { "ThresholdNumericUpDown", "HysteresisNumericUpDown" });

            this.InputLowLabel.Text = "Input low [V]";
            this.InputHighLabel.Text = "Input high [V]";
            this.ValueLowUnitLabel.InternalText = "Value at input low";
            this.ValueHighUnitLabel.InternalText = "Value at input high";
            Rows(this.ScalingPanel, "ScalingPanel",
                new Control[] { InputLowLabel, InputHighLabel, ValueLowUnitLabel, ValueHighUnitLabel },
                new Control[] { InputLowNumericUpDown, InputHighNumericUpDown, ValueLowNumericUpDown, ValueHighNumericUpDown },
                new[] { "InputLowLabel", "InputHighLabel", "ValueLowUnitLabel", "ValueHighUnitLabel" },
                new[] { "InputLowNumericUpDown", "InputHighNumericUpDown", "ValueLowNumericUpDown", "ValueHighNumericUpDown" });

            foreach (NumericUpDown n in new[] { AlarmThresholdNumericUpDown, AlarmHysteresisNumericUpDown, ThresholdNumericUpDown, HysteresisNumericUpDown, ValueLowNumericUpDown, ValueHighNumericUpDown })
            {
                n.DecimalPlaces = 1;
                n.Minimum = -100000;
                n.Maximum = 100000;
            }
            AlarmHysteresisNumericUpDown.Minimum = HysteresisNumericUpDown.Minimum = 0;
            foreach (NumericUpDown n in new[] { InputLowNumericUpDown, InputHighNumericUpDown })
            {
                n.DecimalPlaces = 3;
                n.Increment = 0.1m;
                n.Minimum = 0;
                n.Maximum = 10;
            }

            this.Controls.Add(this.FunctionLabel);
            this.Controls.Add(this.FunctionComboBox);
            this.Controls.Add(this.AlarmPanel);
            this.Controls.Add(this.ThresholdPanel);
            this.Controls.Add(this.ScalingPanel);
            this.Name = "IOPinControl";
            this.Size = new Size(240, 180);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Lays out caption/input rows in a panel below the function row.
        /// </summary>
        private void Rows(Panel panel, string name, Control[] captions, Control[] inputs, string[] captionNames, string[] inputNames)
        {
            panel.Name = name;
            panel.Location = new Point(0, 32);
            panel.Size = new Size(240, captions.Length * 26 + 4);
            panel.Visible = false;
            for (int i = 0; i < captions.Length; i++)
            {
                captions[i].Name = captionNames[i];
                captions[i].Location = new Point(4, 5 + i * 26);
                captions[i].Size = new Size(100, 20);
                inputs[i].Name = inputNames[i];
                inputs[i].Location = new Point(106, 2 + i * 26);
                inputs[i].Size = new Size(inputs[i] is ComboBox ? 128 : 90, 20);
                var combo = inputs[i] as ComboBox;
                if (combo != null)
                {
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    combo.SelectedIndexChanged += new EventHandler(this.Control_ValueChanged);
                }
                var number = inputs[i] as NumericUpDown;
                if (number != null)
                {
                    number.ValueChanged += new EventHandler(this.Control_ValueChanged);
                    number.KeyPress += new KeyPressEventHandler(this.numericUpDown_KeyPress);
                }
                panel.Controls.Add(captions[i]);
                panel.Controls.Add(inputs[i]);
            }
        }
    }
}
