/*
 * Edits how one output maps a source onto current: a source chosen from a combo box and two limits
 * in the source's unit, each mapped to an mA value. BindEnumsToComboBoxes must fill the combo
 * before Fill selects the stored source. Fill then sets the limits and units for that source
 * before writing the values. Changing the source later rescales the limits and unit labels, and
 * every edit is passed on through ValueChanged. Apply converts the temperatures back to Celsius
 * for the chosen source.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PyrometerCommunication.CTRatio;

namespace CompactPlusConnect.CTRatio
{
    /// <summary>
    /// The analog part of an output of a ratio device: the source and the scaling of the output
    /// current, TMin..TMax (in the source's unit) onto ValueMin..ValueMax (mA). The counterpart of
    /// <see cref="AlarmOutputControl"/>; <see cref="OutputControl"/> shows the one its mode needs.
    /// </summary>
    public class AnalogOutputControl : UserControl
    {
        /// <summary>
        /// Raised with the original sender for every value or source change, including changes made
        /// by Fill.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Labels whose unit follows the source; TMin and TMax always share one unit.
        /// </summary>
        private readonly List<UnitLabel> unitLabels = new List<UnitLabel>();
        /// <summary>
        /// Null until Fill, so source changes before then only forward the event.
        /// </summary>
        private RatioModelInfo modelInfo;

        private GroupBox AnalogGroupBox;
        private Label SourceLabel;
        private ComboBox SourceComboBox;
        private UnitLabel TMinUnitLabel;
        private NumericUpDown TMinNumericUpDown;
        private UnitLabel TMaxUnitLabel;
        private NumericUpDown TMaxNumericUpDown;
        private Label ValueMinLabel;
        private NumericUpDown ValueMinNumericUpDown;
        private Label ValueMaxLabel;
        private NumericUpDown ValueMaxNumericUpDown;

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

        /// <summary>
        /// Sends the source first, so the temperatures are converted for the source they belong to.
        /// </summary>
        internal void Apply(RatioDevice ratioDevice, int outputIndex, bool force = false)
        {
            Source source = (Source)SourceComboBox.SelectedIndex;
            ratioDevice.SetAnalogSource(outputIndex, source, force);
            ratioDevice.SetAnalogTMin(outputIndex, FormUtil.LocalTempUnitToCelsius(TMinNumericUpDown.Value, source), force);
            ratioDevice.SetAnalogTMax(outputIndex, FormUtil.LocalTempUnitToCelsius(TMaxNumericUpDown.Value, source), force);
            // The mA values are sent unconverted, as double.
            ratioDevice.SetAnalogValueMin(outputIndex, (double)ValueMinNumericUpDown.Value, force);
            ratioDevice.SetAnalogValueMax(outputIndex, (double)ValueMaxNumericUpDown.Value, force);
        }

        /// <summary>
        /// Must run before Fill: the source index is cast to the enum, so the items keep its order.
        /// </summary>
        internal void BindEnumsToComboBoxes()
        {
            State.Get().FillComboBox<Source>(SourceComboBox, "CompactPlusConnect.CTRatio.Enums");
        }

        internal void Fill(RatioConfiguration ratioConfiguration, int outputindex)
        {
            // Set before the source, whose change handler adjusts limits and units only once the
            // model is known.
            this.modelInfo = ratioConfiguration.RatioModelInfo;
            AnalogOutput analog = ratioConfiguration.Outputs[outputindex].Analog;
            Source source = analog.Source;
            // Raises the change handler only if the index actually changes, so the two calls below
            // are still needed when the stored source was already selected.
            SourceComboBox.SelectedIndex = (int)source;
            AdjustBoundaries(modelInfo, source);
            AdjustUnit(source);
            // The limits are set before the values are written, so the values meet the range of
            // this source and not the previous one.
            FormUtil.SetNumericUpDown(TMinNumericUpDown, FormUtil.CelsiusToLocalTempUnit(analog.TMin, source));
            FormUtil.SetNumericUpDown(TMaxNumericUpDown, FormUtil.CelsiusToLocalTempUnit(analog.TMax, source));
            FormUtil.SetNumericUpDown(ValueMinNumericUpDown, analog.ValueMin);
            FormUtil.SetNumericUpDown(ValueMaxNumericUpDown, analog.ValueMax);
        }

        /// <summary>
        /// Temperature sources span the model's range; attenuation spans 0..100 %.
        /// </summary>
        internal void AdjustBoundaries(RatioModelInfo modelInfo, Source source)
        {
            // Both bounds come from the model's Celsius range converted for the source;
            // attenuation ignores the model.
            decimal min = FormUtil.IsAttenuation(source) ? 0 : FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp, source);
            decimal max = FormUtil.IsAttenuation(source) ? 100 : FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp, source);
            foreach (NumericUpDown n in new[] { TMinNumericUpDown, TMaxNumericUpDown })
            {
                n.Minimum = min;
                n.Maximum = max;
            }
            // The mA rows span 0 to 20, replacing the maximum of 10000 set at construction.
            ValueMinNumericUpDown.Minimum = ValueMaxNumericUpDown.Minimum = 0;
            ValueMinNumericUpDown.Maximum = ValueMaxNumericUpDown.Maximum = 20;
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
            // Before the first Fill there is no model, so limits and units stay as they are.
            if (modelInfo != null)
            {
                Source source = (Source)SourceComboBox.SelectedIndex;
                AdjustBoundaries(modelInfo, source);
                AdjustUnit(source);
            }
            Control_ValueChanged(sender, e);
        }

        private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Either separator key becomes the culture's own separator, e.g. '.' typed under a
            // culture that uses ',' inserts ','.
            if (e.KeyChar == '.' || e.KeyChar == ',')
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
        }

        /// <summary>
        /// Labels sit at y = 23 + i·26 and inputs three pixels higher, so row 3 (ValueMin) has its
        /// label at 101 and its input at 98. Each number box starts with one decimal place, steps
        /// of 0.1 and a maximum of 10000 until AdjustBoundaries narrows the range.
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
            this.ValueMinLabel = new Label();
            this.ValueMinNumericUpDown = new NumericUpDown();
            this.ValueMaxLabel = new Label();
            this.ValueMaxNumericUpDown = new NumericUpDown();
            this.AnalogGroupBox.SuspendLayout();
            this.SuspendLayout();
            Control[] labels = { SourceLabel, TMinUnitLabel, TMaxUnitLabel, ValueMinLabel, ValueMaxLabel };
            Control[] inputs = { SourceComboBox, TMinNumericUpDown, TMaxNumericUpDown, ValueMinNumericUpDown, ValueMaxNumericUpDown };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].AutoSize = true;
                labels[i].Location = new Point(8, 23 + i * 26);
                inputs[i].Location = new Point(130, 20 + i * 26);
                inputs[i].Size = new Size(130, 21);
                this.AnalogGroupBox.Controls.Add(labels[i]);
                this.AnalogGroupBox.Controls.Add(inputs[i]);
            }
            this.SourceLabel.Name = "SourceLabel";
            this.SourceLabel.Text = "Source";
            this.SourceComboBox.Name = "SourceComboBox";
            this.SourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SourceComboBox.SelectedIndexChanged += new EventHandler(this.SourceComboBox_SelectedIndexChanged);
            this.TMinUnitLabel.Name = "TMinUnitLabel";
            this.TMinUnitLabel.InternalText = "TMin";
            this.TMaxUnitLabel.Name = "TMaxUnitLabel";
            this.TMaxUnitLabel.InternalText = "TMax";
            this.ValueMinLabel.Name = "ValueMinLabel";
            this.ValueMinLabel.Text = "Output at TMin [mA]";
            this.ValueMaxLabel.Name = "ValueMaxLabel";
            this.ValueMaxLabel.Text = "Output at TMax [mA]";
            this.TMinNumericUpDown.Name = "TMinNumericUpDown";
            this.TMaxNumericUpDown.Name = "TMaxNumericUpDown";
            this.ValueMinNumericUpDown.Name = "ValueMinNumericUpDown";
            this.ValueMaxNumericUpDown.Name = "ValueMaxNumericUpDown";
            foreach (NumericUpDown n in new[] { TMinNumericUpDown, TMaxNumericUpDown, ValueMinNumericUpDown, ValueMaxNumericUpDown })
            {
                n.DecimalPlaces = 1;
                n.Increment = 0.1m;
                n.Maximum = 10000;
                n.ValueChanged += new EventHandler(this.Control_ValueChanged);
                n.KeyPress += new KeyPressEventHandler(this.numericUpDown_KeyPress);
            }
            this.AnalogGroupBox.Name = "AnalogGroupBox";
            this.AnalogGroupBox.Text = "Analog";
            this.AnalogGroupBox.Location = new Point(0, 0);
            this.AnalogGroupBox.Size = new Size(268, 207);
            this.AnalogGroupBox.Dock = DockStyle.Fill;
            this.Controls.Add(this.AnalogGroupBox);
            this.Name = "AnalogOutputControl";
            this.Size = new Size(268, 207);
            this.AnalogGroupBox.ResumeLayout(false);
            this.AnalogGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
