/*
 * Edits and writes the analog scaling of one device output: a source, a temperature range and the
 * output values at its two ends. The owner calls BindEnumsToComboBoxes, then Fill with the
 * configuration, and later Apply with the device. In between, a source change resets the
 * temperature limits and units, and every edit is passed on through ValueChanged. mA and mV value
 * pairs exist side by side; SetOutputUnit_mA and SetOutputUnit_mV only choose which pair is
 * visible, and Apply writes both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.CTxM
{
    /// <summary>
    /// The analog part of an output of a CTxM device: the source and the scaling TMin..TMax onto
    /// ValueMin..ValueMax, in mA or in mV as the output mode says. The counterpart of
    /// <see cref="AlarmOutputControl"/>; <see cref="OutputControl"/> shows the one its mode needs.
    /// </summary>
    public class AnalogOutputControl : UserControl
    {
        /// <summary>
        /// Raised for every numeric edit and every source change, with the inner control as sender.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// The two temperature captions, whose unit follows the selected source.
        /// </summary>
        private readonly List<UnitLabel> unitLabels = new List<UnitLabel>();
        /// <summary>
        /// Null until Fill, which keeps the source handler from adjusting limits before a model is
        /// known.
        /// </summary>
        private ModelInfo modelInfo;

        private GroupBox AnalogGroupBox;
        private Label SourceLabel;
        private ComboBox SourceComboBox;
        private UnitLabel TMinUnitLabel;
        private NumericUpDown TMinNumericUpDown;
        private UnitLabel TMaxUnitLabel;
        private NumericUpDown TMaxNumericUpDown;
        private Label ValueMinLabel_mA;
        private NumericUpDown ValueMinNumericUpDown_mA;
        private Label ValueMaxLabel_mA;
        private NumericUpDown ValueMaxNumericUpDown_mA;
        private Label ValueMinLabel_mV;
        private NumericUpDown ValueMinNumericUpDown_mV;
        private Label ValueMaxLabel_mV;
        private NumericUpDown ValueMaxNumericUpDown_mV;

        public AnalogOutputControl()
        {
            InitializeComponent();
            unitLabels.Add(TMinUnitLabel);
            unitLabels.Add(TMaxUnitLabel);
        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            ValueChanged?.Invoke(sender, e);
        }

        public void SetOutputUnit_mA()
        {
            SetOutputUnit(true);
        }

        public void SetOutputUnit_mV()
        {
            SetOutputUnit(false);
        }

        /// <summary>
        /// Both pairs sit in the same place; only the one of the output mode is shown.
        /// </summary>
        private void SetOutputUnit(bool mA)
        {
            ValueMinLabel_mA.Visible = ValueMaxLabel_mA.Visible = mA;
            ValueMinNumericUpDown_mA.Visible = ValueMaxNumericUpDown_mA.Visible = mA;
            ValueMinLabel_mV.Visible = ValueMaxLabel_mV.Visible = !mA;
            ValueMinNumericUpDown_mV.Visible = ValueMaxNumericUpDown_mV.Visible = !mA;
        }

        /// <summary>
        /// Selects a source from outside (the thermocouple panel shares the analog source); the
        /// change is reported through ValueChanged like a user's choice.
        /// </summary>
        public void SetSource(Source source)
        {
            // Setting the index raises SelectedIndexChanged only when it differs from the current
            // one.
            SourceComboBox.SelectedIndex = (int)source;
        }

        /// <summary>
        /// Sends the source first, then the scaling of both the mA and the mV range.
        /// </summary>
        internal void Apply(CTxMDevice ctxMDevice, int outputIndex, bool force = false)
        {
            Source source = (Source)SourceComboBox.SelectedIndex;
            ctxMDevice.SetAnalogSource(outputIndex, source, force);
            ctxMDevice.SetAnalogTMin(outputIndex, FormUtil.LocalTempUnitToCelsius(TMinNumericUpDown.Value), force);
            ctxMDevice.SetAnalogTMax(outputIndex, FormUtil.LocalTempUnitToCelsius(TMaxNumericUpDown.Value), force);
            // The pair of the hidden unit is written too, so it goes back with the values Fill
            // loaded for it.
            ctxMDevice.SetAnalogValueMin_mA(outputIndex, (double)ValueMinNumericUpDown_mA.Value, force);
            ctxMDevice.SetAnalogValueMax_mA(outputIndex, (double)ValueMaxNumericUpDown_mA.Value, force);
            ctxMDevice.SetAnalogValueMin_mV(outputIndex, (double)ValueMinNumericUpDown_mV.Value, force);
            ctxMDevice.SetAnalogValueMax_mV(outputIndex, (double)ValueMaxNumericUpDown_mV.Value, force);
        }

        /// <summary>
        /// Must run before Fill: the source index is cast to the enum, so the items keep its order.
        /// </summary>
        internal void BindEnumsToComboBoxes()
        {
            State.Get().FillComboBox<Source>(SourceComboBox, "CompactPlusConnect.CTxM.Enums");
        }

        internal void Fill(CTxMConfiguration config, int outputindex)
        {
            // Set before the source, whose change handler adjusts limits and units only once the
            // model is known.
            modelInfo = ((PyroConfig)config).ModelInfo;
            AnalogOutput analog = config.Outputs[outputindex].Analog;
            // If the source index is unchanged no event fires, so limits and units are set again
            // explicitly below.
            SourceComboBox.SelectedIndex = (int)analog.Source;
            AdjustBoundaries(modelInfo, analog.Source);
            AdjustUnit(analog.Source);
            // Values are set only after the limits, so they are checked against the range of the
            // current source.
            FormUtil.SetNumericUpDown(TMinNumericUpDown, FormUtil.CelsiusToLocalTempUnit(analog.TMin));
            FormUtil.SetNumericUpDown(TMaxNumericUpDown, FormUtil.CelsiusToLocalTempUnit(analog.TMax));
            FormUtil.SetNumericUpDown(ValueMinNumericUpDown_mA, analog.ValueMin_mA);
            FormUtil.SetNumericUpDown(ValueMaxNumericUpDown_mA, analog.ValueMax_mA);
            FormUtil.SetNumericUpDown(ValueMinNumericUpDown_mV, analog.ValueMin_mV);
            FormUtil.SetNumericUpDown(ValueMaxNumericUpDown_mV, analog.ValueMax_mV);
        }

        /// <summary>
        /// The same ranges as the alarm of an output: the two internal sources span -50..250,
        /// the others the model's range in the local unit.
        /// </summary>
        internal void AdjustBoundaries(ModelInfo modelInfo, Source source)
        {
            // Example: Bolometer or Ratio keeps -50..250 as given, with no unit conversion; any
            // other source gets the model's minTemp..maxTemp converted to the local unit.
            decimal min = -50, max = 250;
            if (source != Source.Bolometer && source != Source.Ratio)
            {
                min = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp);
                max = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp);
            }
            foreach (NumericUpDown n in new[] { TMinNumericUpDown, TMaxNumericUpDown })
            {
                n.Minimum = min;
                n.Maximum = max;
            }
            // The value limits do not depend on the source: 0..20 for mA and 0..10000 for mV.
            ValueMinNumericUpDown_mA.Minimum = ValueMaxNumericUpDown_mA.Minimum = 0;
            ValueMinNumericUpDown_mA.Maximum = ValueMaxNumericUpDown_mA.Maximum = 20;
            ValueMinNumericUpDown_mV.Minimum = ValueMaxNumericUpDown_mV.Minimum = 0;
            ValueMinNumericUpDown_mV.Maximum = ValueMaxNumericUpDown_mV.Maximum = 10000;
        }

        private void AdjustUnit(Source source)
        {
            Unit unit = FormUtil.GetUnit(source);
            foreach (UnitLabel label in unitLabels)
            {
                label.Unit = unit;
            }
        }

        private void SourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (modelInfo != null)
            {
                Source source = (Source)SourceComboBox.SelectedIndex;
                AdjustBoundaries(modelInfo, source);
                AdjustUnit(source);
            }
            // Forwarded even before Fill, when modelInfo is still null and no limits or units were
            // changed.
            Control_ValueChanged(sender, e);
        }

        private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Either key becomes the culture's decimal separator.
            if (e.KeyChar.Equals('.') || e.KeyChar.Equals(','))
            {
                // Only the first character of the culture's separator is used, so a typed 3.5 and
                // 3,5 both enter three and a half.
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
            }
        }

        /// <summary>
        /// Lays out five caption and input rows 26 pixels apart, stacks the mV rows on the mA rows,
        /// and gives every number box one decimal, a 0.1 step and wide ±100000 limits until
        /// AdjustBoundaries narrows them; the mV rows start hidden, so mA shows by default.
        /// </summary>
        private void InitializeComponent()
        {
            this.AnalogGroupBox = new GroupBox();
            this.SourceLabel = new Label();
            this.SourceComboBox = new ComboBox();
            this.TMinUnitLabel = new UnitLabel();
            this.TMinNumericUpDown = new NumericUpDown();
            this.TMaxUnitLabel = new UnitLabel();
            this.TMaxNumericUpDown = new NumericUpDown();
            this.ValueMinLabel_mA = new Label();
            this.ValueMinNumericUpDown_mA = new NumericUpDown();
            this.ValueMaxLabel_mA = new Label();
            this.ValueMaxNumericUpDown_mA = new NumericUpDown();
            this.ValueMinLabel_mV = new Label();
            this.ValueMinNumericUpDown_mV = new NumericUpDown();
            this.ValueMaxLabel_mV = new Label();
            this.ValueMaxNumericUpDown_mV = new NumericUpDown();
            this.AnalogGroupBox.SuspendLayout();
            this.SuspendLayout();

            this.SourceLabel.Name = "SourceLabel";
            this.SourceLabel.Text = "Source";
            this.SourceComboBox.Name = "SourceComboBox";
            this.SourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SourceComboBox.SelectedIndexChanged += new EventHandler(this.SourceComboBox_SelectedIndexChanged);
            this.TMinUnitLabel.Name = "TMinUnitLabel";
            this.TMinUnitLabel.InternalText = "TMin";
            this.TMaxUnitLabel.Name = "TMaxUnitLabel";
            this.TMaxUnitLabel.InternalText = "TMax";
            this.ValueMinLabel_mA.Name = "ValueMinLabel_mA";
            this.ValueMinLabel_mA.Text = "Value at TMin [mA]";
            this.ValueMaxLabel_mA.Name = "ValueMaxLabel_mA";
            this.ValueMaxLabel_mA.Text = "Value at TMax [mA]";
            this.ValueMinLabel_mV.Name = "ValueMinLabel_mV";
            this.ValueMinLabel_mV.Text = "Value at TMin [mV]";
            this.ValueMaxLabel_mV.Name = "ValueMaxLabel_mV";
            this.ValueMaxLabel_mV.Text = "Value at TMax [mV]";
            this.TMinNumericUpDown.Name = "TMinNumericUpDown";
            this.TMaxNumericUpDown.Name = "TMaxNumericUpDown";
            this.ValueMinNumericUpDown_mA.Name = "ValueMinNumericUpDown_mA";
            this.ValueMaxNumericUpDown_mA.Name = "ValueMaxNumericUpDown_mA";
            this.ValueMinNumericUpDown_mV.Name = "ValueMinNumericUpDown_mV";
            this.ValueMaxNumericUpDown_mV.Name = "ValueMaxNumericUpDown_mV";

            // Caption column at 10, input column at 150; the mV rows share the places of the mA
            // rows.
            Control[] captions = { SourceLabel, TMinUnitLabel, TMaxUnitLabel, ValueMinLabel_mA, ValueMaxLabel_mA };
            Control[] inputs = { SourceComboBox, TMinNumericUpDown, TMaxNumericUpDown, ValueMinNumericUpDown_mA, ValueMaxNumericUpDown_mA };
            for (int i = 0; i < captions.Length; i++)
            {
                captions[i].Location = new Point(10, 24 + i * 26);
                captions[i].Size = new Size(138, 20);
                inputs[i].Location = new Point(150, 20 + i * 26);
                inputs[i].Size = new Size(i == 0 ? 120 : 80, 20);
                this.AnalogGroupBox.Controls.Add(captions[i]);
                this.AnalogGroupBox.Controls.Add(inputs[i]);
            }
            this.ValueMinLabel_mV.Location = this.ValueMinLabel_mA.Location;
            this.ValueMinLabel_mV.Size = this.ValueMinLabel_mA.Size;
            this.ValueMaxLabel_mV.Location = this.ValueMaxLabel_mA.Location;
            this.ValueMaxLabel_mV.Size = this.ValueMaxLabel_mA.Size;
            this.ValueMinNumericUpDown_mV.Location = this.ValueMinNumericUpDown_mA.Location;
            this.ValueMinNumericUpDown_mV.Size = this.ValueMinNumericUpDown_mA.Size;
            this.ValueMaxNumericUpDown_mV.Location = this.ValueMaxNumericUpDown_mA.Location;
            this.ValueMaxNumericUpDown_mV.Size = this.ValueMaxNumericUpDown_mA.Size;
            this.AnalogGroupBox.Controls.Add(this.ValueMinLabel_mV);
            this.AnalogGroupBox.Controls.Add(this.ValueMinNumericUpDown_mV);
            this.AnalogGroupBox.Controls.Add(this.ValueMaxLabel_mV);
            this.AnalogGroupBox.Controls.Add(this.ValueMaxNumericUpDown_mV);

            foreach (NumericUpDown n in new[] { TMinNumericUpDown, TMaxNumericUpDown, ValueMinNumericUpDown_mA, ValueMaxNumericUpDown_mA, ValueMinNumericUpDown_mV, ValueMaxNumericUpDown_mV })
            {
                n.DecimalPlaces = 1;
                n.Increment = 0.1m;
                n.Minimum = -100000;
                n.Maximum = 100000;
                n.ValueChanged += new EventHandler(this.Control_ValueChanged);
                n.KeyPress += new KeyPressEventHandler(this.numericUpDown_KeyPress);
            }
            this.ValueMinLabel_mV.Visible = this.ValueMaxLabel_mV.Visible = false;
            this.ValueMinNumericUpDown_mV.Visible = this.ValueMaxNumericUpDown_mV.Visible = false;

            this.AnalogGroupBox.Name = "AnalogGroupBox";
            this.AnalogGroupBox.Text = "Analog output";
            this.AnalogGroupBox.Location = new Point(0, 0);
            this.AnalogGroupBox.Size = new Size(280, 160);
            this.Controls.Add(this.AnalogGroupBox);
            this.Name = "AnalogOutputControl";
            this.Size = new Size(282, 226);
            this.AnalogGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
