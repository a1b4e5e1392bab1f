/*
 * A WinForms panel that edits the alarm settings of one output of a CTxM device. Fill loads an
 * output's alarm settings from a configuration into the controls, and Apply writes every control's
 * value back to the device for a given output index. Changing the source re-derives the allowed
 * threshold range and the unit shown on both unit labels, but only after Fill has stored the model
 * info. Every value or selection change, source changes included, is passed on through the public
 * ValueChanged event. SetOutputUnit_mA and SetOutputUnit_mV show one pair of on/off value fields
 * and restack the controls below them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.CTxM
{
    public partial class AlarmOutputControl : UserControl
    {
        /// <summary>
        /// Set by Fill and null until then, so SourceComboBox_SelectedIndexChanged skips the range
        /// and unit update before the first Fill.
        /// </summary>
        ModelInfo modelInfo;

        public event EventHandler ValueChanged;

        /// <summary>
        /// The labels that AdjustUnit relabels together; filled after InitializeComponent has
        /// created them.
        /// </summary>
        private List<UnitLabel> unitLabels = new List<UnitLabel>();

        public AlarmOutputControl()
        {
            InitializeComponent();
            unitLabels.Add(ThresholdUnitLabel);
            unitLabels.Add(HysteresisUnitLabel);
        }

        public void SetOutputUnit_mA()
        {
            ValueMinLabel_mA.Visible = true;
            ValueMaxLabel_mA.Visible = true;
            AlarmOffNumericUpDown_mA.Visible = true;
            AlarmOnNumericUpDown_mA.Visible = true;
            ValueMinLabel_mV.Visible = false;
            ValueMaxLabel_mV.Visible = false;
            AlarmOffNumericUpDown_mV.Visible = false;
            AlarmOnNumericUpDown_mV.Visible = false;

            // Stacks the controls downward: each combo sits 5 px below the one above it, each
            // label 2 px below the top of its combo, and the group box ends 10 px below the last
            // combo.
            NormallyComboBox.Top = AlarmOnNumericUpDown_mA.Bounds.Bottom + 5;
            DifferenceModeComboBox.Top = NormallyComboBox.Bounds.Bottom + 5;
            ModeLabel.Top = NormallyComboBox.Top + 2;
            DifferenceLabel.Top = DifferenceModeComboBox.Top + 2;
            AlarmGroupBox.Height = DifferenceModeComboBox.Bounds.Bottom + 10;
        }

        public void SetOutputUnit_mV()
        {
            ValueMinLabel_mV.Visible = true;
            ValueMaxLabel_mV.Visible = true;
            AlarmOffNumericUpDown_mV.Visible = true;
            AlarmOnNumericUpDown_mV.Visible = true;
            ValueMinLabel_mA.Visible = false;
            ValueMaxLabel_mA.Visible = false;
            AlarmOffNumericUpDown_mA.Visible = false;
            AlarmOnNumericUpDown_mA.Visible = false;

            // The mV fields take the mA fields' positions. The following lines can keep measuring
            // from the hidden mA field because hiding a control does not change its Bounds.
            ValueMinLabel_mV.Top = ValueMinLabel_mA.Top;
            ValueMaxLabel_mV.Top = ValueMaxLabel_mA.Top;
            AlarmOffNumericUpDown_mV.Top = AlarmOffNumericUpDown_mA.Top;
            AlarmOnNumericUpDown_mV.Top = AlarmOnNumericUpDown_mA.Top;
            NormallyComboBox.Top = AlarmOnNumericUpDown_mA.Bounds.Bottom + 5;
            DifferenceModeComboBox.Top = NormallyComboBox.Bounds.Bottom + 5;
            ModeLabel.Top = NormallyComboBox.Top + 2;
            DifferenceLabel.Top = DifferenceModeComboBox.Top + 2;
            AlarmGroupBox.Height = DifferenceModeComboBox.Bounds.Bottom + 10;
        }

        /// <summary>
        /// Forwards the inner control as sender, so subscribers see which field changed rather than
        /// this panel.
        /// </summary>
        private void Control_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Combo indexes are cast straight to enum values, so each combo's item order has to follow
        /// its enum. Temperatures go from the display unit back to Celsius. Hysteresis is a span,
        /// so it uses the difference conversion. Both the mA and the mV pairs are written whatever
        /// unit is visible, and force is passed unchanged to every setter.
        /// </summary>
        internal void Apply(CTxMDevice Device, int outputIndex, bool force = false)
        {
            Source source = (Source)SourceComboBox.SelectedIndex;
            Device.SetAlarmSource(outputIndex, source, force);
            Device.SetAlarmThreshold(outputIndex, FormUtil.LocalTempUnitToCelsius(ThresholdNumericUpDown.Value), force);
            Device.SetAlarmHysteresis(outputIndex, FormUtil.LocalTempUnitDifferenceToCelsius(HysteresisNumericUpDown.Value), force);
            Device.SetAlarmOffValue_mA(outputIndex, (double)AlarmOffNumericUpDown_mA.Value, force);
            Device.SetAlarmOnValue_mA(outputIndex, (double)AlarmOnNumericUpDown_mA.Value, force);
            Device.SetAlarmOffValue_mV(outputIndex, (double)AlarmOffNumericUpDown_mV.Value, force);
            Device.SetAlarmOnValue_mV(outputIndex, (double)AlarmOnNumericUpDown_mV.Value, force);
            Device.SetAlarmNormally(outputIndex, (Normally)NormallyComboBox.SelectedIndex, force);
            Device.SetAlarmDifferenceMode(outputIndex, (DifferenceMode)DifferenceModeComboBox.SelectedIndex, force);
        }

        /// <summary>
        /// Fill sets SelectedIndex on these combos, so their items have to be loaded before Fill
        /// runs.
        /// </summary>
        internal void BindEnumsToComboBoxes()
        {
            State.Get().FillComboBox<DifferenceMode>(DifferenceModeComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<Source>(SourceComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<Normally>(NormallyComboBox, "CompactPlusConnect.CTxM.Enums");
        }

        internal void Fill(CTxMConfiguration config, int outputindex)
        {
            // The configuration has to be a PyroConfig here; any other CTxMConfiguration makes the
            // cast throw.
            modelInfo = ((PyroConfig)config).ModelInfo;
            Source source = config.Outputs[outputindex].Alarm.Source;
            
            // Select the source before loading the numbers, so its change handler sets the
            // threshold limits and units first; an unchanged source raises no change, hence the
            // explicit calls.
            SourceComboBox.SelectedIndex = (int)source;
            AdjustBoundaries(modelInfo, source);
            AdjustUnit(source);
            
            FormUtil.SetNumericUpDown(ThresholdNumericUpDown, FormUtil.CelsiusToLocalTempUnit(config.Outputs[outputindex].Alarm.Threshold));
            FormUtil.SetNumericUpDown(HysteresisNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(config.Outputs[outputindex].Alarm.Hysteresis));
            FormUtil.SetNumericUpDown(AlarmOnNumericUpDown_mA, config.Outputs[outputindex].Alarm.OnValue_mA);
            FormUtil.SetNumericUpDown(AlarmOffNumericUpDown_mA, config.Outputs[outputindex].Alarm.OffValue_mA);
            FormUtil.SetNumericUpDown(AlarmOnNumericUpDown_mV, config.Outputs[outputindex].Alarm.OnValue_mV);
            FormUtil.SetNumericUpDown(AlarmOffNumericUpDown_mV, config.Outputs[outputindex].Alarm.OffValue_mV);
            NormallyComboBox.SelectedIndex = (int)config.Outputs[outputindex].Alarm.Normally;
            DifferenceModeComboBox.SelectedIndex = (int)config.Outputs[outputindex].Alarm.DifferenceMode;
        }

        internal void AdjustBoundaries(ModelInfo modelInfo, Source source)
        {
            // Bolometer and Ratio sources get a fixed threshold range of -50 to 250. Every other
            // source uses the model's Celsius limits converted to the display unit. The mV limits
            // are not touched here and keep the designer's values.
            if(source == Source.Bolometer || source == Source.Ratio)
            {
                ThresholdNumericUpDown.Minimum = -50;
                ThresholdNumericUpDown.Maximum = 250;
            }
            else
            {
                ThresholdNumericUpDown.Minimum = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp);
                ThresholdNumericUpDown.Maximum = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp);
            }

            HysteresisNumericUpDown.Minimum = 0;
            HysteresisNumericUpDown.Maximum = 10000;
            AlarmOffNumericUpDown_mA.Minimum = 0;
            AlarmOffNumericUpDown_mA.Maximum = 65;
            AlarmOnNumericUpDown_mA.Minimum = 0;
            AlarmOnNumericUpDown_mA.Maximum = 65;
        }

        /// <summary>
        /// Typing either '.' or ',' enters the current culture's decimal separator, so both keys
        /// work as the decimal point whatever the culture.
        /// </summary>
        private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.Equals('.') || e.KeyChar.Equals(','))
            {
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
            }
        }

        /// <summary>
        /// Still raises ValueChanged when modelInfo is null, so subscribers hear about source
        /// changes made before Fill.
        /// </summary>
        private void SourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(this.modelInfo != null)
            {
                Source source = (Source)SourceComboBox.SelectedIndex;
                AdjustBoundaries(this.modelInfo, source);
                AdjustUnit(source);
            }
            
            Control_ValueChanged(sender, e);
        }

        /// <summary>
        /// Both unit labels always get the same unit derived from the source.
        /// </summary>
        private void AdjustUnit(Source source)
        {
            Unit unit = FormUtil.GetUnit(source);
            foreach (var item in unitLabels)
            {
                item.Unit = unit;
            }
        }
    }
}
