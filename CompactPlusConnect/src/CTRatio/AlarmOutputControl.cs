/*
 * Edits one alarm output of a ratio device. Fill loads that output's alarm settings from a
 * RatioConfiguration into combo boxes and numeric fields, turning Celsius temperatures into the
 * local unit. Apply writes them back to a RatioDevice, turning them into Celsius again. Changing
 * the source resets the threshold limits and the unit labels, but only once Fill has stored the
 * model info. Every edit is passed on through ValueChanged. BindEnumsToComboBoxes fills the combo
 * boxes whose selected indices Fill and Apply cast to and from enums, so it has to run first.
 */
using CompactPlusConnect.CTRatio;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.Devices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace CompactPlusConnect.CTRatio
{
    public partial class AlarmOutputControl : UserControl
    {
        /// <summary>
        /// Labels whose unit follows the selected source; the constructor registers the threshold
        /// and hysteresis labels.
        /// </summary>
        private List<UnitLabel> unitLabels = new List<UnitLabel>();

        /// <summary>
        /// Null until Fill runs; while it is null, a source change only raises ValueChanged and
        /// leaves limits and units alone.
        /// </summary>
        private RatioModelInfo modelInfo;
        public event EventHandler ValueChanged;

        public AlarmOutputControl()
        {
            InitializeComponent();
            unitLabels.Add(ThresholdUnitLabel);
            unitLabels.Add(HysteresisUnitLabel);
        }

        /// <summary>
        /// Passes each inner edit on to subscribers, with the inner control as sender.
        /// </summary>
        private void Control_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(sender, e);
        }

        /// <summary>
        /// The source is read first because the threshold and hysteresis are converted to Celsius
        /// according to it. On and off values are sent as they are. The force flag goes to every
        /// setter unchanged.
        /// </summary>
        internal void Apply(RatioDevice ratioDevice, int outputIndex, bool force = false)
        {
            Source source = (Source)SourceComboBox.SelectedIndex;
            ratioDevice.SetAlarmSource(outputIndex, source, force);
            ratioDevice.SetAlarmThreshold(outputIndex, FormUtil.LocalTempUnitToCelsius(ThresholdNumericUpDown.Value, source), force);
            ratioDevice.SetAlarmHysteresis(outputIndex, FormUtil.LocalTempUnitDifferenceToCelsius(HysteresisNumericUpDown.Value, source), force);
            ratioDevice.SetAlarmOffValue(outputIndex, (double)AlarmOffNumericUpDown.Value, force);
            ratioDevice.SetAlarmOnValue(outputIndex, (double)AlarmOnNumericUpDown.Value, force);
            ratioDevice.SetAlarmNormally(outputIndex, (Normally)NormallyComboBox.SelectedIndex, force);
            ratioDevice.SetAlarmDifferenceMode(outputIndex, (DifferenceMode)DifferenceModeComboBox.SelectedIndex, force);
        }

        internal void BindEnumsToComboBoxes()
        {
            State.Get().FillComboBox<Source>(SourceComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<Normally>(NormallyComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<DifferenceMode>(DifferenceModeComboBox, "CompactPlusConnect.CTRatio.Enums");
        }

        internal void Fill(RatioConfiguration ratioConfiguration, int outputindex)
        {
            // Set before the source, whose change handler adjusts limits and units only once the
            // model is known; an unchanged source raises no change, hence the explicit calls.
            this.modelInfo = ratioConfiguration.RatioModelInfo;

            var alarm = ratioConfiguration.Outputs[outputindex].Alarm;
            Source source = alarm.Source;
            SourceComboBox.SelectedIndex = (int)source;
            // Limits and unit are set before the values are written, so the values are placed
            // against the range of the current source.
            AdjustBoundaries(modelInfo, source);
            AdjustUnit(source);
            FormUtil.SetNumericUpDown(ThresholdNumericUpDown, FormUtil.CelsiusToLocalTempUnit(alarm.Threshold, source));
            FormUtil.SetNumericUpDown(HysteresisNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(alarm.Hysteresis, source));
            FormUtil.SetNumericUpDown(AlarmOnNumericUpDown, alarm.OnValue);
            FormUtil.SetNumericUpDown(AlarmOffNumericUpDown, alarm.OffValue);
            NormallyComboBox.SelectedIndex = (int)alarm.Normally;
            DifferenceModeComboBox.SelectedIndex = (int)(ratioConfiguration.Outputs[outputindex].Alarm.DifferenceMode);
        }

        /// <summary>
        /// The threshold range depends on the source. For PercentAnalogInput,
        /// PercentAnalogInputDiff and Custom it is 0 to 100. For other sources it is the model's
        /// temperature range, converted to the local unit. Hysteresis is always bounded 0 to 10000,
        /// and the alarm on and off values 0 to 65.
        /// </summary>
        internal void AdjustBoundaries(RatioModelInfo modelInfo, Source source)
        {
            //Threshhold
            if (source == Source.PercentAnalogInput || source == Source.Custom || source == Source.PercentAnalogInputDiff)
            {
                ThresholdNumericUpDown.Minimum = 0;
                ThresholdNumericUpDown.Maximum = 100;
            }
            else
            {
                ThresholdNumericUpDown.Minimum = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp, source);
                ThresholdNumericUpDown.Maximum = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp, source);
            }
            //Hysteresis
            HysteresisNumericUpDown.Minimum = 0;
            HysteresisNumericUpDown.Maximum = 10000;
            //AlarmOff & On
            AlarmOffNumericUpDown.Minimum = 0;
            AlarmOffNumericUpDown.Maximum = 65;
            AlarmOnNumericUpDown.Minimum = 0;
            AlarmOnNumericUpDown.Maximum = 65;
        }

        private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // NumericUpDown doesn't accept empty text, which makes it hard to edit. Therefore only replace
            // the typed separator with the current culture's decimal separator.
            if (e.KeyChar.Equals('.') || e.KeyChar.Equals(','))
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
        }

        /// <summary>
        /// ValueChanged is raised even before Fill has run, when modelInfo is still null.
        /// </summary>
        private void SourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (modelInfo != null)
            {
                Source source = (Source)SourceComboBox.SelectedIndex;
                AdjustBoundaries(modelInfo, source);
                AdjustUnit(source);
            }
            Control_ValueChanged(sender, e);
        }

        /// <summary>
        /// Looks up the unit for the source once and applies it to every registered unit label.
        /// </summary>
        private void AdjustUnit(Source source)
        {
            var unit = FormUtil.GetUnit(source);
            foreach (var item in unitLabels)
            {
                item.Unit = unit;
            }
        }
    }
}
