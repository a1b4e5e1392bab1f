/*
 * A WinForms control that edits one IO pin of a CTxM device: a function combo box plus one of
 * three panels (alarm settings, a switching level with hysteresis, or a four-value input scaling),
 * chosen by the selected function. BindEnumsToComboBoxes fills the lists, AdjustBoundaries sets
 * the model's temperature limits, Fill shows a pin of a configuration and Apply writes the shown
 * settings back through the device. The function field, the functions list that mirrors the combo
 * box items, and minTemp/maxTemp are shared by these calls and by ShowPanel. Fill sets the filling
 * flag so the change handlers raise no events while values are loaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.DeviceTypes.CTxM
{
    /// <summary>
    /// One IO pin of a CTxM device: its function and the settings that function uses, either an
    /// alarm (output), a switching level with hysteresis of the input voltage (valid and hold
    /// inputs) or of the temperature (laser inputs) or the scaling of an analog input voltage onto
    /// a value (emissivity, uncommitted value, radiation temperature inputs).
    /// </summary>
    public class IOPinControl : UserControl
    {
        /// <summary>
        /// Resource section that the localized item names of every combo box on this control are
        /// read from.
        /// </summary>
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
        /// <summary>
        /// Starts as Invalid, so the first Fill reports a change unless the pin's function is also
        /// Invalid.
        /// </summary>
        private IOPinFunction function = IOPinFunction.Invalid;
        /// <summary>
        /// True only inside Fill; the change handlers return early while it is set, so loading a
        /// pin raises neither ValueChanged nor ModeChanged.
        /// </summary>
        private bool filling;
        /// <summary>
        /// Last unit passed to SetFahrenheit; ShowPanel passes it back in so the captions follow a
        /// change of function.
        /// </summary>
        private bool fahrenheit;
        /// <summary>
        /// Model range in the local unit, set by AdjustBoundaries and used by ShowPanel for the
        /// laser level limits; both stay 0 until AdjustBoundaries runs, which would pin the laser
        /// level to 0.
        /// </summary>
        private decimal minTemp, maxTemp;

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
        /// <summary>
        /// Shared by every switching-input function (valid, hold, laser); only its limits and units
        /// change with the function.
        /// </summary>
        private Panel ThresholdPanel;
        private UnitLabel ThresholdUnitLabel;
        private NumericUpDown ThresholdNumericUpDown;
        private UnitLabel HysteresisUnitLabel;
        private NumericUpDown HysteresisNumericUpDown;
        /// <summary>
        /// Shared by every analog input function; the two input voltages come first, then the two
        /// values they map to.
        /// </summary>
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
            // Builds the three panels hidden; nothing is visible below the function row until
            // ShowPanel runs.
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
            AlarmThresholdUnitLabel.Unit = temperature;
            // The hysteresis is a temperature difference, so Celsius shows it in Kelvin.
            AlarmHysteresisUnitLabel.Unit = fahrenheit ? Unit.Fahrenheit : Unit.Kelvin;
            // Only the laser functions switch on a temperature; the other switching inputs switch
            // on a voltage.
            ThresholdUnitLabel.Unit = IsLaser(function) ? temperature : Unit.V;
            HysteresisUnitLabel.Unit = IsLaser(function) ? AlarmHysteresisUnitLabel.Unit : Unit.V;
            // Example: PC with Fahrenheit set gives °F, UncommittedValue gives Arb, EMMS gives no
            // unit.
            Unit valueUnit = ScalesTemperature(function) ? temperature : function == IOPinFunction.UncommittedValue ? Unit.Arb : Unit.None;
            ValueLowUnitLabel.Unit = ValueHighUnitLabel.Unit = valueUnit;
        }

        /// <summary>
        /// Fills the function list (one item per function; models without process charts have no
        /// radiation inputs) and the alarm lists. Must run before Fill.
        /// </summary>
        internal void BindEnumsToComboBoxes(ModelInfo modelInfo)
        {
            // Both lists are cleared together so a repeated call neither duplicates items nor
            // misaligns them.
            functions.Clear();
            FunctionComboBox.Items.Clear();
            bool processCharts = modelInfo != null && modelInfo.HasProcesscharts();
            // Models without process charts get no radiation inputs; the same array is excluded
            // from the names below.
            IOPinFunction[] excluded = processCharts ? new IOPinFunction[0] : new[] { IOPinFunction.PC, IOPinFunction.WC, IOPinFunction.SC };
            // One item per value (an alias such as EMMS for AnalogEmissivity adds none), in the
            // order of the names.
            functions.AddRange(Enum.GetValues(typeof(IOPinFunction)).Cast<IOPinFunction>().Distinct().Where(f => !excluded.Contains(f)));
            // Item i of the combo box must be the name of functions[i]; Fill, the selection
            // handler and EnablecertainIOPinFunctionsonly all rely on that alignment.
            FunctionComboBox.Items.AddRange(State.Get().GetItemNames(EnumSection, excluded));
            // These lists are read back by casting SelectedIndex to the enum, so item order must
            // match the enum values.
            State.Get().FillComboBox<Source>(AlarmSourceComboBox, EnumSection);
            State.Get().FillComboBox<Normally>(AlarmNormallyComboBox, EnumSection);
            State.Get().FillComboBox<DifferenceMode>(AlarmDifferenceModeComboBox, EnumSection);
        }

        /// <summary>
        /// Offers only the given functions (and no function at all).
        /// </summary>
        public void EnablecertainIOPinFunctionsonly(IOPinFunction[] allowed)
        {
            // Runs backwards so RemoveAt does not shift entries not yet visited, and removes at
            // the same index from both lists to keep them aligned. Example: allowed { Alarm }
            // leaves only Invalid and Alarm.
            for (int i = functions.Count - 1; i >= 0; i--)
            {
                // Invalid stays as the "no function" entry whatever is allowed.
                if (functions[i] != IOPinFunction.Invalid && !allowed.Contains(functions[i]))
                {
                    functions.RemoveAt(i);
                    FunctionComboBox.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Temperature limits of the alarm (the two internal sources span -50..250), of the
        /// scaled values and of the laser levels.
        /// </summary>
        internal void AdjustBoundaries(ModelInfo modelInfo, Source alarmSource)
        {
            // Stored for ShowPanel as well as used here; AdjustBoundaries does not call ShowPanel,
            // so it should run before Fill for the laser limits to take effect.
            decimal min = minTemp = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp);
            decimal max = maxTemp = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp);
            // The lower bound is never above 0: a model range of 200..1000 gives 0..1000, one of
            // -20..500 gives -20..500.
            ValueLowNumericUpDown.Minimum = ValueHighNumericUpDown.Minimum = Math.Min(min, 0);
            ValueLowNumericUpDown.Maximum = ValueHighNumericUpDown.Maximum = max;
            // Bolometer and Ratio sources use fixed limits of -50..250 instead of the model range.
            bool internalSource = alarmSource == Source.Bolometer || alarmSource == Source.Ratio;
            AlarmThresholdNumericUpDown.Minimum = internalSource ? -50 : min;
            AlarmThresholdNumericUpDown.Maximum = internalSource ? 250 : max;
            // The hysteresis may span the whole range, e.g. 1000 for a range of 0..1000.
            AlarmHysteresisNumericUpDown.Maximum = max - min;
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
            // Compared before the function field is overwritten below.
            bool changed = pin.Function != function;
            filling = true;
            // The finally block clears filling even if a setter throws, so later edits still raise
            // events.
            try
            {
                function = pin.Function;
                // IndexOf gives -1 for a function no longer offered, which clears the selection;
                // the handler ignores -1.
                FunctionComboBox.SelectedIndex = functions.IndexOf(function);
                // Runs before the values are set, so each box already has the function's limits
                // and decimals; with the default 0..10 a laser temperature would not fit.
                ShowPanel();

                // The alarm settings are loaded whatever the function, so switching to Alarm later
                // shows the pin's stored values.
                AlarmSourceComboBox.SelectedIndex = (int)pin.Alarm.Source;
                FormUtil.SetNumericUpDown(AlarmThresholdNumericUpDown, FormUtil.CelsiusToLocalTempUnit(pin.Alarm.Threshold));
                FormUtil.SetNumericUpDown(AlarmHysteresisNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(pin.Alarm.Hysteresis));
                AlarmNormallyComboBox.SelectedIndex = (int)pin.Alarm.Normally;
                AlarmDifferenceModeComboBox.SelectedIndex = (int)pin.Alarm.DifferenceMode;

                IOPinParameter[] parameters = ParametersOf(function);
                NumericUpDown[] boxes = BoxesOf(parameters);
                // Trace for LaserOnHigh: i = 0 is a scaled temperature (absolute conversion), i =
                // 1 falls to the laser branch (difference conversion). For PC, i = 0 and 1 stay
                // volts, i = 2 and 3 convert as absolute temperatures.
                for (int i = 0; i < parameters.Length; i++)
                {
                    double value = pin.Get(parameters[i]);
                    FormUtil.SetNumericUpDown(boxes[i], IsScaledTemperature(parameters, i) ? (double)FormUtil.CelsiusToLocalTempUnit(value)
                        : IsLaser(function) ? (double)FormUtil.CelsiusDifferenceToLocalTempUnit(value) : value);
                }
            }
            finally
            {
                filling = false;
            }
            // The owner gets no ModeChanged from Fill, so it relies on this result to react to the
            // new function.
            return changed;
        }

        /// <summary>
        /// Writes the function and the settings shown for it to pin index of the device.
        /// </summary>
        internal void Apply(CTxMDevice ctxMDevice, int index, bool force = false)
        {
            // The function is written first so the settings that follow apply to it.
            ctxMDevice.SetIOPinFunction(index, function, syncToDevice: true);
            if (function == IOPinFunction.Alarm)
            {
                // Indices are cast back to the enums, relying on the order set in
                // BindEnumsToComboBoxes; force is passed on to every setter.
                ctxMDevice.SetIOPinAlarmSource(index, (Source)AlarmSourceComboBox.SelectedIndex, force);
                ctxMDevice.SetIOPinAlarmThreshold(index, FormUtil.LocalTempUnitToCelsius(AlarmThresholdNumericUpDown.Value), force);
                ctxMDevice.SetIOPinAlarmHysteresis(index, FormUtil.LocalTempUnitDifferenceToCelsius(AlarmHysteresisNumericUpDown.Value), force);
                ctxMDevice.SetIOPinAlarmNormally(index, (Normally)AlarmNormallyComboBox.SelectedIndex, force);
                ctxMDevice.SetIOPinAlarmDifferenceMode(index, (DifferenceMode)AlarmDifferenceModeComboBox.SelectedIndex, force);
                return;
            }
            // Invalid yields an empty array, so only the function is written.
            IOPinParameter[] parameters = ParametersOf(function);
            NumericUpDown[] boxes = BoxesOf(parameters);
            for (int i = 0; i < parameters.Length; i++)
            {
                // Inverse of the conversion in Fill, for the same parameter positions.
                double value = IsScaledTemperature(parameters, i) ? FormUtil.LocalTempUnitToCelsius(boxes[i].Value)
                    : IsLaser(function) ? FormUtil.LocalTempUnitDifferenceToCelsius(boxes[i].Value) : (double)boxes[i].Value;
                ctxMDevice.SetIOPinParameter(index, parameters[i], value, force);
            }
        }

        /// <summary>
        /// The settings a function uses besides the alarm: a switching input has its level and
        /// hysteresis (in V, the laser's in the temperature unit), an analog input its two input
        /// voltages and the values they stand for.
        /// </summary>
        private static IOPinParameter[] ParametersOf(IOPinFunction function)
        {
            // Switching inputs return two parameters (level, hysteresis), analog inputs four (two
            // voltages, then two values); BoxesOf and ShowPanel pick boxes and panels by that
            // length alone.
            switch (function)
            {
                case IOPinFunction.ValidLow: return new[] { IOPinParameter.ValidLowThreshold, IOPinParameter.ValidLowHysteresis };
                case IOPinFunction.ValidHigh: return new[] { IOPinParameter.ValidHighThreshold, IOPinParameter.ValidHighHysteresis };
                case IOPinFunction.HoldLoHi: return new[] { IOPinParameter.HoldLoHiThreshold, IOPinParameter.HoldLoHiHysteresis };
                case IOPinFunction.HoldHiLo: return new[] { IOPinParameter.HoldHiLoThreshold, IOPinParameter.HoldHiLoHysteresis };
                case IOPinFunction.HoldResetLow: return new[] { IOPinParameter.HoldResetLowThreshold, IOPinParameter.HoldResetLowHysteresis };
                case IOPinFunction.HoldResetHigh: return new[] { IOPinParameter.HoldResetHighThreshold, IOPinParameter.HoldResetHighHysteresis };
                case IOPinFunction.LaserOnLow: return new[] { IOPinParameter.LaserOnLowThreshold, IOPinParameter.LaserOnLowHysteresis };
                case IOPinFunction.LaserOnHigh: return new[] { IOPinParameter.LaserOnHighThreshold, IOPinParameter.LaserOnHighHysteresis };
                case IOPinFunction.EMMS: return new[] { IOPinParameter.AnalogEmissivitymVLow, IOPinParameter.AnalogEmissivitymVHigh, IOPinParameter.AnalogEmissivityLow, IOPinParameter.AnalogEmissivityHigh };
                case IOPinFunction.UncommittedValue: return new[] { IOPinParameter.UncommittedValuemVLow, IOPinParameter.UncommittedValuemVHigh, IOPinParameter.UncommittedValueLow, IOPinParameter.UncommittedValueHigh };
                case IOPinFunction.PC: return new[] { IOPinParameter.ObjectAmbientRadiationmVLow, IOPinParameter.ObjectAmbientRadiationmVHigh, IOPinParameter.ObjectAmbientRadiationLow, IOPinParameter.ObjectAmbientRadiationHigh };
                case IOPinFunction.WC: return new[] { IOPinParameter.WindowAmbientRadiationmVLow, IOPinParameter.WindowAmbientRadiationmVHigh, IOPinParameter.WindowAmbientRadiationLow, IOPinParameter.WindowAmbientRadiationHigh };
                case IOPinFunction.SC: return new[] { IOPinParameter.AnalogBackgroundRadiationmVLow, IOPinParameter.AnalogBackgroundRadiationmVHigh, IOPinParameter.AnalogBackgroundRadiationLow, IOPinParameter.AnalogBackgroundRadiationHigh };
                // Alarm, Invalid and any other function have no parameters here.
                default: return new IOPinParameter[0];
            }
        }

        private NumericUpDown[] BoxesOf(IOPinParameter[] parameters)
        {
            // An empty array gets the four scaling boxes, but callers then loop zero times.
            return parameters.Length == 2
                ? new[] { ThresholdNumericUpDown, HysteresisNumericUpDown }
                : new[] { InputLowNumericUpDown, InputHighNumericUpDown, ValueLowNumericUpDown, ValueHighNumericUpDown };
        }

        /// <summary>
        /// The scaled values (3rd and 4th) of a radiation input and the laser level (1st; its
        /// hysteresis is a temperature difference) are temperatures.
        /// </summary>
        private bool IsScaledTemperature(IOPinParameter[] parameters, int i)
        {
            // && binds tighter than ||, so this reads (four parameters, index 2 or 3, radiation
            // input) or (index 0, laser). EMMS at i = 2 gives false, PC at i = 3 true.
            return parameters.Length == 4 && i >= 2 && ScalesTemperature(function) || i == 0 && IsLaser(function);
        }

        private static bool IsLaser(IOPinFunction function)
        {
            return function == IOPinFunction.LaserOnLow || function == IOPinFunction.LaserOnHigh;
        }

        /// <summary>
        /// The radiation inputs are scaled to temperatures, emissivity and uncommitted value are not.
        /// </summary>
        private static bool ScalesTemperature(IOPinFunction function)
        {
            return function == IOPinFunction.PC || function == IOPinFunction.WC || function == IOPinFunction.SC;
        }

        private void ShowPanel()
        {
            // At most one panel is visible; Alarm has no parameters, so neither of the other two
            // shows with it, and Invalid shows none.
            AlarmPanel.Visible = function == IOPinFunction.Alarm;
            ThresholdPanel.Visible = ParametersOf(function).Length == 2;
            ScalingPanel.Visible = ParametersOf(function).Length == 4;
            // Emissivity needs three decimals, the other values one.
            int places = function == IOPinFunction.EMMS ? 3 : 1;
            // Emissivity needs three decimals, the other values one.
            ValueLowNumericUpDown.DecimalPlaces = ValueHighNumericUpDown.DecimalPlaces = places;
            // The laser levels lie in the model's temperature range, the other levels in 0..10 V.
            ThresholdNumericUpDown.DecimalPlaces = HysteresisNumericUpDown.DecimalPlaces = IsLaser(function) ? 1 : 3;
            // Laser levels take the model range from AdjustBoundaries; the other levels stay in
            // 0..10 V.
            ThresholdNumericUpDown.Minimum = IsLaser(function) ? minTemp : 0;
            ThresholdNumericUpDown.Maximum = IsLaser(function) ? maxTemp : 10;
            // Hysteresis up to the full span for lasers, else up to 10 V.
            HysteresisNumericUpDown.Maximum = IsLaser(function) ? maxTemp - minTemp : 10;
            // The units depend on the new function, so the captions are refreshed.
            SetFahrenheit(fahrenheit);
        }

        private void FunctionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 occurs while items are cleared or the function is not offered.
            if (filling || FunctionComboBox.SelectedIndex < 0)
            {
                return;
            }
            // Valid because the combo box items and functions share their indices.
            function = functions[FunctionComboBox.SelectedIndex];
            ShowPanel();
            // ModeChanged carries this control as sender, ValueChanged the combo box.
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
                // The first character of the culture's separator replaces either key.
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
            }
        }

        /// <summary>
        /// The alarm and value boxes start at -100000..100000 with one decimal until
        /// AdjustBoundaries narrows them; the switching and input voltage boxes start at 0..10 with
        /// three decimals and steps of 0.1.
        /// </summary>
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
            this.FunctionLabel.Size = new Size(110, 20);
            this.FunctionComboBox.Name = "FunctionComboBox";
            this.FunctionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FunctionComboBox.Location = new Point(116, 4);
            this.FunctionComboBox.Size = new Size(130, 21);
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

            this.ThresholdUnitLabel.InternalText = "Switching level";
            this.HysteresisUnitLabel.InternalText = "Hysteresis";
            this.ThresholdUnitLabel.Unit = this.HysteresisUnitLabel.Unit = Unit.V;
            Rows(this.ThresholdPanel, "ThresholdPanel",
                new Control[] { ThresholdUnitLabel, HysteresisUnitLabel },
                new Control[] { ThresholdNumericUpDown, HysteresisNumericUpDown },
                new[] { "ThresholdUnitLabel", "HysteresisUnitLabel" },
                new[] { "ThresholdNumericUpDown", "HysteresisNumericUpDown" });

            this.InputLowLabel.Text = "Input low [V]";
            this.InputHighLabel.Text = "Input high [V]";
            this.ValueLowUnitLabel.InternalText = "Value low";
            this.ValueHighUnitLabel.InternalText = "Value high";
            Rows(this.ScalingPanel, "ScalingPanel",
                new Control[] { InputLowLabel, InputHighLabel, ValueLowUnitLabel, ValueHighUnitLabel },
                new Control[] { InputLowNumericUpDown, InputHighNumericUpDown, ValueLowNumericUpDown, ValueHighNumericUpDown },
                new[] { "InputLowLabel", "InputHighLabel", "ValueLowUnitLabel", "ValueHighUnitLabel" },
                new[] { "InputLowNumericUpDown", "InputHighNumericUpDown", "ValueLowNumericUpDown", "ValueHighNumericUpDown" });

            foreach (NumericUpDown n in new[] { AlarmThresholdNumericUpDown, AlarmHysteresisNumericUpDown, ValueLowNumericUpDown, ValueHighNumericUpDown })
            {
                n.DecimalPlaces = 1;
                n.Minimum = -100000;
                n.Maximum = 100000;
            }
            AlarmHysteresisNumericUpDown.Minimum = 0;
            foreach (NumericUpDown n in new[] { ThresholdNumericUpDown, HysteresisNumericUpDown, InputLowNumericUpDown, InputHighNumericUpDown })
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
            this.Size = new Size(248, 170);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Lays out caption/input rows in a panel below the function row.
        /// </summary>
        private void Rows(Panel panel, string name, Control[] captions, Control[] inputs, string[] captionNames, string[] inputNames)
        {
            panel.Name = name;
            panel.Location = new Point(0, 32);
            // Each row is 26 pixels plus a 4-pixel margin: five alarm rows give 134.
            panel.Size = new Size(248, captions.Length * 26 + 4);
            // Hidden until ShowPanel picks the panel for the function.
            panel.Visible = false;
            for (int i = 0; i < captions.Length; i++)
            {
                captions[i].Name = captionNames[i];
                // Captions sit 3 pixels below their input so the text lines up.
                captions[i].Location = new Point(4, 5 + i * 26);
                captions[i].Size = new Size(110, 20);
                inputs[i].Name = inputNames[i];
                inputs[i].Location = new Point(116, 2 + i * 26);
                inputs[i].Size = new Size(inputs[i] is ComboBox ? 130 : 90, 20);
                var combo = inputs[i] as ComboBox;
                if (combo != null)
                {
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    // Every combo box and numeric box in a panel reports through
                    // Control_ValueChanged, so all edits raise ValueChanged unless filling.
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
