/*
 * Edits one IO pin of a ratio device through a function combo box and up to four value rows.
 * BindEnumsToComboBoxes builds the list of functions the model offers, fills all three combo boxes
 * and stores the model, so it must run before Fill. ShowFunction gets the selected function's rows
 * from ValuesOf, sets their captions, units and limits, and hides the rest. The Alarm function is
 * handled apart: its values come from the pin's alarm settings and are converted with the chosen
 * source. Every other function reads and writes its rows as pin parameters, with each conversion
 * chosen by the row's kind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.Devices;
using CompactPlusConnect.Util;

namespace CompactPlusConnect.CTRatio
{
    /// <summary>
    /// One IO pin of a ratio device: its function and the values that function uses. An alarm
    /// pin has a source, threshold, hysteresis and normally state; the input functions have a
    /// threshold and hysteresis on the pin voltage; the analog functions map two pin voltages onto
    /// two values.
    /// </summary>
    public class IOPinControl : UserControl
    {
        /// <summary>
        /// Forwarded with the original sender from every combo box and value box, including changes
        /// made by Fill.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Zero based number of the pin this control shows.
        /// </summary>
        public int IOPinNumber { get; set; }

        /// <summary>
        /// Kind of a pin value, for its unit and limits.
        /// </summary>
        private enum ValueKind { Temperature, TemperatureDifference, Millivolt, Factor, Free }

        /// <summary>
        /// The values each function uses, in the order of the value rows, with their captions.
        /// </summary>
        private static readonly Dictionary<IOPinFunction, (IOPinParameter Parameter, string Caption, ValueKind Kind)[]> FunctionValues =
            new Dictionary<IOPinFunction, (IOPinParameter, string, ValueKind)[]>
            {
                { IOPinFunction.ValidLow, Pair(IOPinParameter.ValidLowThreshold, IOPinParameter.ValidLowHysteresis, ValueKind.Millivolt) },
                { IOPinFunction.ValidHigh, Pair(IOPinParameter.ValidHighThreshold, IOPinParameter.ValidHighHysteresis, ValueKind.Millivolt) },
                { IOPinFunction.HoldLoHi, Pair(IOPinParameter.HoldLoHiThreshold, IOPinParameter.HoldLoHiHysteresis, ValueKind.Millivolt) },
                { IOPinFunction.HoldHiLo, Pair(IOPinParameter.HoldHiLoThreshold, IOPinParameter.HoldHiLoHysteresis, ValueKind.Millivolt) },
                { IOPinFunction.HoldResetLow, Pair(IOPinParameter.HoldResetLowThreshold, IOPinParameter.HoldResetLowHysteresis, ValueKind.Millivolt) },
                { IOPinFunction.HoldResetHigh, Pair(IOPinParameter.HoldResetHighThreshold, IOPinParameter.HoldResetHighHysteresis, ValueKind.Millivolt) },
                { IOPinFunction.LaserOnLow, Pair(IOPinParameter.LaserOnLowThreshold, IOPinParameter.LaserOnLowHysteresis, ValueKind.Temperature) },
                { IOPinFunction.LaserOnHigh, Pair(IOPinParameter.LaserOnHighThreshold, IOPinParameter.LaserOnHighHysteresis, ValueKind.Temperature) },
                { IOPinFunction.AnalogSlope, Scale(IOPinParameter.AnalogSlopemVLow, IOPinParameter.AnalogSlopeLow, IOPinParameter.AnalogSlopemVHigh, IOPinParameter.AnalogSlopeHigh, "Slope", ValueKind.Factor) },
                { IOPinFunction.AnalogEmissivity, Scale(IOPinParameter.AnalogEmissivitymVLow, IOPinParameter.AnalogEmissivityLow, IOPinParameter.AnalogEmissivitymVHigh, IOPinParameter.AnalogEmissivityHigh, "Emissivity", ValueKind.Factor) },
                { IOPinFunction.UncommittedValue, Scale(IOPinParameter.UncommittedValuemVLow, IOPinParameter.UncommittedValueLow, IOPinParameter.UncommittedValuemVHigh, IOPinParameter.UncommittedValueHigh, "Value", ValueKind.Free) },
            };

        /// <summary>
        /// Maps combo item indexes to functions, so functions[i] is the function shown as item i;
        /// it is rebuilt by each BindEnumsToComboBoxes.
        /// </summary>
        private readonly List<IOPinFunction> functions = new List<IOPinFunction>();
        /// <summary>
        /// Null until BindEnumsToComboBoxes or AdjustBoundaries runs; ShowFunction leaves the
        /// limits alone until then.
        /// </summary>
        private RatioModelInfo modelInfo;

        private Label FunctionLabel;
        private ComboBox FunctionComboBox;
        private Label SourceLabel;
        private ComboBox SourceComboBox;
        private Label NormallyLabel;
        private ComboBox NormallyComboBox;
        /// <summary>
        /// Four rows, the most any function needs; Scale functions use all four, Pair functions and
        /// Alarm use two.
        /// </summary>
        private UnitLabel[] valueLabels;
        private NumericUpDown[] valueNumericUpDowns;

        public IOPinControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A hysteresis is a width, not a point, so a temperature threshold gets a
        /// TemperatureDifference hysteresis. For example, LaserOnLow gives a Temperature row and a
        /// TemperatureDifference row, while ValidLow gives two Millivolt rows.
        /// </summary>
        private static (IOPinParameter, string, ValueKind)[] Pair(IOPinParameter threshold, IOPinParameter hysteresis, ValueKind kind)
        {
            return new[]
            {
                (threshold, "Threshold", kind),
                (hysteresis, "Hysteresis", kind == ValueKind.Temperature ? ValueKind.TemperatureDifference : kind)
            };
        }

        /// <summary>
        /// Rows alternate input voltage and value, e.g. AnalogSlope gives "Low input", "Slope at
        /// low input", "High input", "Slope at high input", and Fill and Apply use that order.
        /// </summary>
        private static (IOPinParameter, string, ValueKind)[] Scale(IOPinParameter mVLow, IOPinParameter low, IOPinParameter mVHigh, IOPinParameter high, string name, ValueKind kind)
        {
            return new[]
            {
                (mVLow, "Low input", ValueKind.Millivolt),
                (low, name + " at low input", kind),
                (mVHigh, "High input", ValueKind.Millivolt),
                (high, name + " at high input", kind)
            };
        }

        private IOPinFunction SelectedFunction
        {
            // Goes through the functions list because items left out for this model shift the
            // indexes. No selection (-1) counts as None.
            get { return FunctionComboBox.SelectedIndex < 0 ? IOPinFunction.None : functions[FunctionComboBox.SelectedIndex]; }
        }

        private Source SelectedSource
        {
            // No selection (-1) is read as the first source, so the cast always yields a defined
            // index.
            get { return (Source)Math.Max(0, SourceComboBox.SelectedIndex); }
        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            ValueChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Offers the functions the model has: the uncommitted value, the laser and the smart ratio
        /// error outputs only where the model reports them.
        /// </summary>
        internal void BindEnumsToComboBoxes(RatioModelInfo modelInfo)
        {
            this.modelInfo = modelInfo;
            functions.Clear();
            // Functions every model has; optional ones are appended below only when the model
            // reports them.
            functions.AddRange(new[]
            {
                IOPinFunction.None, IOPinFunction.Alarm, IOPinFunction.ValidLow, IOPinFunction.ValidHigh, IOPinFunction.HoldLoHi,
                IOPinFunction.HoldHiLo, IOPinFunction.HoldResetLow, IOPinFunction.HoldResetHigh, IOPinFunction.AnalogSlope,
                IOPinFunction.AnalogEmissivity
            });
            if (modelInfo.HasUncommittedValue())
                functions.Add(IOPinFunction.UncommittedValue);
            if (modelInfo.HasIOLaser())
                functions.AddRange(new[] { IOPinFunction.LaserOnLow, IOPinFunction.LaserOnHigh });
            if (modelInfo.HasSRMError())
                functions.AddRange(new[] { IOPinFunction.SRMerror_no, IOPinFunction.SRMerror_nc });
            // The items keep the enum's order, which the list above follows.
            State.Get().FillComboBox(FunctionComboBox, "CompactPlusConnect.CTRatio.Enums",
                Enum.GetValues(typeof(IOPinFunction)).Cast<IOPinFunction>().Where(f => !functions.Contains(f)).ToArray());
            // Source and Normally are cast straight from SelectedIndex, so these items must keep
            // their enum's order.
            State.Get().FillComboBox<Source>(SourceComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<Normally>(NormallyComboBox, "CompactPlusConnect.CTRatio.Enums");
        }

        /// <summary>
        /// Sets the limits of the value rows for the selected function; temperatures follow the
        /// model's range for the given alarm source.
        /// </summary>
        internal void AdjustBoundaries(RatioModelInfo modelInfo, Source source)
        {
            // Stores the model so that later ShowFunction calls can reapply the limits.
            this.modelInfo = modelInfo;
            (IOPinParameter, string, ValueKind)[] values = ValuesOf(SelectedFunction);
            for (int i = 0; i < valueNumericUpDowns.Length; i++)
            {
                // Rows beyond the function's values are hidden but still get the wide Free limits.
                ValueKind kind = i < values.Length ? values[i].Item3 : ValueKind.Free;
                NumericUpDown n = valueNumericUpDowns[i];
                switch (kind)
                {
                    case ValueKind.Temperature:
                        n.Minimum = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp, source);
                        n.Maximum = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp, source);
                        break;
                    case ValueKind.TemperatureDifference:
                        n.Minimum = 0;
                        // The span maxTemp − minTemp is converted as a difference, e.g. a model
                        // range of 600 to 3000 gives a span of 2400 before conversion.
                        n.Maximum = FormUtil.CelsiusDifferenceToLocalTempUnit(modelInfo.maxTemp - modelInfo.minTemp, source);
                        break;
                    case ValueKind.Millivolt:
                        n.Minimum = 0;
                        // Input voltages span 0 to 10000 mV.
                        n.Maximum = 10000;
                        break;
                    case ValueKind.Factor:
                        n.Minimum = 0;
                        n.Maximum = 2;
                        break;
                    default:
                        n.Minimum = -100000;
                        n.Maximum = 100000;
                        break;
                }
                // Factors get three decimals and steps of 0.001, e.g. an emissivity of 0.955;
                // every other kind gets one decimal and steps of 0.1.
                n.DecimalPlaces = kind == ValueKind.Factor ? 3 : 1;
                n.Increment = kind == ValueKind.Factor ? 0.001m : 0.1m;
            }
        }

        internal void Fill(RatioConfiguration ratioConfiguration, int index)
        {
            IOPin pin = ratioConfiguration.IOPins[index];
            int functionIndex = functions.IndexOf(pin.Function);
            // A function this model does not offer is not in the list (-1), so the pin shows item
            // 0, None.
            FunctionComboBox.SelectedIndex = functionIndex < 0 ? 0 : functionIndex;
            // Source and Normally are filled even for other functions, so switching to Alarm shows
            // the stored alarm settings.
            SourceComboBox.SelectedIndex = (int)pin.Alarm.Source;
            NormallyComboBox.SelectedIndex = (int)pin.Alarm.Normally;
            // Setting the indexes above raises ShowFunction only when they change, so it runs here
            // for the case where nothing changed.
            ShowFunction();
            if (pin.Function == IOPinFunction.Alarm)
            {
                // Alarm values come from the pin's alarm settings and are converted with the pin's
                // own alarm source.
                FormUtil.SetNumericUpDown(valueNumericUpDowns[0], FormUtil.CelsiusToLocalTempUnit(pin.Alarm.Threshold, pin.Alarm.Source));
                FormUtil.SetNumericUpDown(valueNumericUpDowns[1], FormUtil.CelsiusDifferenceToLocalTempUnit(pin.Alarm.Hysteresis, pin.Alarm.Source));
            }
            else
            {
                (IOPinParameter, string, ValueKind)[] values = ValuesOf(pin.Function);
                for (int i = 0; i < values.Length; i++)
                {
                    // Row i receives parameter i of the function, converted by its kind without a
                    // source.
                    FormUtil.SetNumericUpDown(valueNumericUpDowns[i], ToLocal(pin.Get(values[i].Item1), values[i].Item3));
                }
            }
        }

        /// <summary>
        /// Sends the function first, then the values the function uses.
        /// </summary>
        internal void Apply(RatioDevice ratioDevice, int index, bool force = false)
        {
            IOPinFunction function = SelectedFunction;
            ratioDevice.SetIOPinFunction(index, function, force);
            // Alarm sends its source before the threshold and hysteresis, which are converted for
            // that source. It then returns, because its rows have no pin parameters.
            if (function == IOPinFunction.Alarm)
            {
                Source source = SelectedSource;
                ratioDevice.SetIOPinAlarmSource(index, source, force);
                ratioDevice.SetIOPinAlarmThreshold(index, FormUtil.LocalTempUnitToCelsius(valueNumericUpDowns[0].Value, source), force);
                ratioDevice.SetIOPinAlarmHysteresis(index, FormUtil.LocalTempUnitDifferenceToCelsius(valueNumericUpDowns[1].Value, source), force);
                ratioDevice.SetIOPinAlarmNormally(index, (Normally)NormallyComboBox.SelectedIndex, force);
                return;
            }
            (IOPinParameter, string, ValueKind)[] values = ValuesOf(function);
            for (int i = 0; i < values.Length; i++)
            {
                // For None and for functions without rows, ValuesOf is empty, so only the function
                // itself is sent.
                ratioDevice.SetIOPinParameter(index, values[i].Item1, FromLocal(valueNumericUpDowns[i].Value, values[i].Item3), force);
            }
        }

        private static (IOPinParameter, string, ValueKind)[] ValuesOf(IOPinFunction function)
        {
            if (function == IOPinFunction.Alarm)
            {
                // Default parameters fill the tuple slots only; Fill and Apply handle Alarm before
                // they would read them.
                return new[] { (default(IOPinParameter), "Threshold", ValueKind.Temperature), (default(IOPinParameter), "Hysteresis", ValueKind.TemperatureDifference) };
            }
            (IOPinParameter, string, ValueKind)[] values;
            // Functions with no entry, such as None or the smart ratio error outputs, get no rows.
            return FunctionValues.TryGetValue(function, out values) ? values : new (IOPinParameter, string, ValueKind)[0];
        }

        /// <summary>
        /// The inverse of FromLocal. Temperatures use the conversion without a source; the other
        /// kinds pass the number through unchanged.
        /// </summary>
        private static decimal ToLocal(double value, ValueKind kind)
        {
            switch (kind)
            {
                case ValueKind.Temperature: return FormUtil.CelsiusToLocalTempUnit(value);
                case ValueKind.TemperatureDifference: return FormUtil.CelsiusDifferenceToLocalTempUnit(value);
                default: return (decimal)value;
            }
        }

        private static double FromLocal(decimal value, ValueKind kind)
        {
            switch (kind)
            {
                case ValueKind.Temperature: return FormUtil.LocalTempUnitToCelsius(value);
                case ValueKind.TemperatureDifference: return FormUtil.LocalTempUnitDifferenceToCelsius(value);
                default: return (double)value;
            }
        }

        /// <summary>
        /// Shows the rows the selected function uses, with their captions, units and limits.
        /// </summary>
        private void ShowFunction()
        {
            IOPinFunction function = SelectedFunction;
            bool alarm = function == IOPinFunction.Alarm;
            // Source and Normally appear only for Alarm.
            SourceLabel.Visible = SourceComboBox.Visible = NormallyLabel.Visible = NormallyComboBox.Visible = alarm;
            (IOPinParameter, string, ValueKind)[] values = ValuesOf(function);
            for (int i = 0; i < valueNumericUpDowns.Length; i++)
            {
                bool used = i < values.Length;
                valueLabels[i].Visible = valueNumericUpDowns[i].Visible = used;
                if (!used)
                    continue;
                valueLabels[i].InternalText = values[i].Item2;
                switch (values[i].Item3)
                {
                    case ValueKind.Temperature:
                    case ValueKind.TemperatureDifference:
                        // Alarm temperatures use the unit of the chosen source; every other
                        // temperature row uses the TRatio unit.
                        valueLabels[i].Unit = FormUtil.GetUnit(alarm ? (Enum)SelectedSource : Source.TRatio);
                        break;
                    case ValueKind.Millivolt:
                        valueLabels[i].Unit = Unit.mV;
                        break;
                    default:
                        valueLabels[i].Unit = Unit.None;
                        break;
                }
            }
            // The limits follow the same source as the units, so a source change rescales the
            // alarm rows.
            if (modelInfo != null)
                AdjustBoundaries(modelInfo, alarm ? SelectedSource : Source.TRatio);
        }

        /// <summary>
        /// A source change can alter alarm units and limits, so both combo boxes rerun
        /// ShowFunction.
        /// </summary>
        private void FunctionOrSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowFunction();
            Control_ValueChanged(sender, e);
        }

        /// <summary>
        /// Either separator key becomes the culture's own separator, e.g. '.' typed under a culture
        /// that uses ',' inserts ','.
        /// </summary>
        private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.' || e.KeyChar == ',')
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
        }

        /// <summary>
        /// Combo rows sit at y = 3, 29 and 55, and value rows start at 81, so the fourth value box
        /// is at 81 + 3·26 = 159. Normally only forwards ValueChanged, because it does not change
        /// which rows are shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.FunctionLabel = new Label();
            this.FunctionComboBox = new ComboBox();
            this.SourceLabel = new Label();
            this.SourceComboBox = new ComboBox();
            this.NormallyLabel = new Label();
            this.NormallyComboBox = new ComboBox();
            this.valueLabels = new UnitLabel[4];
            this.valueNumericUpDowns = new NumericUpDown[4];
            this.SuspendLayout();
            Label[] labels = { FunctionLabel, SourceLabel, NormallyLabel };
            ComboBox[] boxes = { FunctionComboBox, SourceComboBox, NormallyComboBox };
            string[] names = { "Function", "Source", "Normally" };
            for (int i = 0; i < boxes.Length; i++)
            {
                labels[i].Name = names[i] + "Label";
                labels[i].Text = names[i];
                labels[i].AutoSize = true;
                labels[i].Location = new Point(3, 6 + i * 26);
                boxes[i].Name = names[i] + "ComboBox";
                boxes[i].DropDownStyle = ComboBoxStyle.DropDownList;
                boxes[i].Location = new Point(140, 3 + i * 26);
                boxes[i].Size = new Size(155, 21);
                this.Controls.Add(labels[i]);
                this.Controls.Add(boxes[i]);
            }
            this.FunctionComboBox.SelectedIndexChanged += new EventHandler(this.FunctionOrSource_SelectedIndexChanged);
            this.SourceComboBox.SelectedIndexChanged += new EventHandler(this.FunctionOrSource_SelectedIndexChanged);
            this.NormallyComboBox.SelectedIndexChanged += new EventHandler(this.Control_ValueChanged);
            for (int i = 0; i < 4; i++)
            {
                this.valueLabels[i] = new UnitLabel { Name = "Value" + (i + 1) + "Label", AutoSize = true, Location = new Point(3, 84 + i * 26) };
                this.valueNumericUpDowns[i] = new NumericUpDown { Name = "Value" + (i + 1) + "NumericUpDown", Location = new Point(140, 81 + i * 26), Size = new Size(100, 20) };
                this.valueNumericUpDowns[i].ValueChanged += new EventHandler(this.Control_ValueChanged);
                this.valueNumericUpDowns[i].KeyPress += new KeyPressEventHandler(this.numericUpDown_KeyPress);
                this.Controls.Add(this.valueLabels[i]);
                this.Controls.Add(this.valueNumericUpDowns[i]);
            }
            this.Name = "IOPinControl";
            this.Size = new Size(300, 190);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
