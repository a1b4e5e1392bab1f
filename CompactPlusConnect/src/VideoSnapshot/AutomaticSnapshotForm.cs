/*
 * Edits the automatic video snapshot trigger settings held in
 * State.Get().Preferences.VideoSnapshotSetting. The constructor fills the source and assignment
 * lists from the burst-to-graph dictionary, appends "Timer" and "No Source" entries to the source
 * list only, and restores the saved values, accepting each number only if it fits the control's
 * range. Choosing a source switches between the timer controls and the level-trigger controls,
 * rescales the trigger value range and unit labels, and lines up the assignment. OK writes every
 * control back to the preferences and then calls the two optional callbacks before closing.
 */
using PyrometerCommunication.CTRatio;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompactPlusConnect.Util;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.VideoSnapshot
{
    public partial class AutomaticSnapshotForm : Form
    {
        /// <summary>
        /// Optional callback that OK invokes with the selected source graph, which is
        /// GraphName.None when Timer or No Source is selected.
        /// </summary>
        public delegate void DelegateUpdateDiagramTriggerLine(GraphName triggersourceGraphname);
        public DelegateUpdateDiagramTriggerLine UpdateDiagramTriggerLine;

        /// <summary>
        /// Optional parameterless callback that OK invokes after all preferences are written,
        /// whichever source is selected.
        /// </summary>
        public delegate void DelegateOpearteInternalTimerTriggerSource();
        public DelegateOpearteInternalTimerTriggerSource OperateInternalTimerTriggerSource;

        private RatioDevice currentRatiodevice;
        private RatioModelInfo currentRatioModelInfo;
        protected List<UnitLabel> localUnitLabels = new List<UnitLabel>();

        private String NameofComboxItem_Timer;
        private String NameofComboxItem_NoSource;
        /// <summary>
        /// Combo box positions map onto this dictionary's values in enumeration order. Both lookup
        /// methods rely on that order being the same as when the lists were filled, which holds as
        /// long as the dictionary is not modified.
        /// </summary>
        private Dictionary<byte, GraphName> BursttoGraphName;

        /// <summary>
        /// Position of GraphName.TProc in the graph lists, or 0 if TProc is absent. The assignment
        /// falls back to it when Timer or No Source is chosen, because those entries have no
        /// matching assignment row.
        /// </summary>
        private int DefaultSourceComboBoxIndex;

        public AutomaticSnapshotForm(RatioDevice loc_device , Dictionary<byte, GraphName> locBursttoGraphName)
        {
            InitializeComponent();
            ApplyLanguage();
            MaximizeBox = false;

            // The timer label and input take the trigger edge row's position because
            // FormSettingforTimer shows them only while the edge controls are hidden.
            labelTimer.Location = labelTriggerEdge.Location;
            numericUpDownTimerinSec.Location = TriggerEdge_comboBox.Location;
            labelTimer.Visible = false;
            numericUpDownTimerinSec.Visible = false;

            currentRatiodevice = loc_device;
            currentRatioModelInfo = currentRatiodevice.ratioConfiguration.RatioModelInfo;
            BursttoGraphName = locBursttoGraphName;

            GraphName oldTriggerSource = State.Get().Preferences.VideoSnapshotSetting.Triggersource;
            GraphName oldTriggerAssignment = State.Get().Preferences.VideoSnapshotSetting.TriggerAssignment;

            int OldtriggerSourceComboboxIndex = 0;
            int OldTriggerAssignmentComboboxIndex = 0;
            int item = 0;

            // Both lists get the same graph entries in the same order, so a graph's index is the
            // same in each. Unmatched saved values leave their index at 0.
            foreach(GraphName gname in locBursttoGraphName.Values)
            {
                SourceComboBox.Items.Add(gname.GetLocalString());
                AssignmentComboBox.Items.Add(gname.GetLocalString());

                if (gname == oldTriggerSource)
                    OldtriggerSourceComboboxIndex = item;
                if(gname == oldTriggerAssignment)
                    OldTriggerAssignmentComboboxIndex = item;
                if (gname == GraphName.TProc)
                    DefaultSourceComboBoxIndex = item;
                item++;
            }

            NameofComboxItem_Timer = "Timer";
            SourceComboBox.Items.Add(NameofComboxItem_Timer);

            if (oldTriggerSource == GraphName.None)
            {
                // Each selection fires SourceComboBox_SelectedIndexChanged. "No Source" is not yet
                // named at this point, so the handler takes its normal branch and copies the
                // source index to the assignment.
                SourceComboBox.SelectedItem = NameofComboxItem_Timer;
                FormSettingforTimer(true);
            }
            else
            {
                SourceComboBox.SelectedIndex = OldtriggerSourceComboboxIndex;
                FormSettingforTimer(false);
            }


            NameofComboxItem_NoSource = "No Source";
            // "No Source" is added after the restore above, so it sits at index Count + 1. It is
            // chosen only when the trigger source is disabled or the video settings report a
            // user-disabled state.
            SourceComboBox.Items.Add(NameofComboxItem_NoSource);

            if(State.Get().Preferences.VideoSnapshotSetting.TriggersourceEnabled == false || State.Get().Preferences.VideoSettings.UserDisabledState == true)
            {
                SourceComboBox.SelectedItem = NameofComboxItem_NoSource;
            }

            // Runs after the source selections, so it replaces whatever assignment the selection
            // handler set with the saved one.
            AssignmentComboBox.SelectedIndex = OldTriggerAssignmentComboboxIndex;

            TriggerEdge_comboBox.DataSource = Enum.GetValues(typeof(TriggerEdge));
            // The saved value is the enum position, so the order of the TriggerEdge members
            // defines what the stored integers mean.
            TriggerEdge_comboBox.SelectedIndex = State.Get().Preferences.VideoSnapshotSetting.TriggerEdgeenum;

            double oldTriggerLevel = State.Get().Preferences.VideoSnapshotSetting.TriggerLevel;
            // Sets the value range for the saved source. For GraphName.None (Timer) the default
            // branch applies the model's general temperature range. The saved level is then kept
            // only if it lies inside that range.
            AdjustBoundaries(currentRatioModelInfo, State.Get().Preferences.VideoSnapshotSetting.Triggersource);
            if (CheckNummricUpDownRange(nummericUpDownTriggerValue, (int)oldTriggerLevel))
                nummericUpDownTriggerValue.Value = (int)oldTriggerLevel;


            int oldTimehysteresis = (int)State.Get().Preferences.VideoSnapshotSetting.Timehysteresis;
            if(CheckNummricUpDownRange(nummericUpDownTimehysteresis, oldTimehysteresis))
                nummericUpDownTimehysteresis.Value = oldTimehysteresis;

            int oldValuehysteresis = (int)State.Get().Preferences.VideoSnapshotSetting.Valuehysteresis;
            if (CheckNummricUpDownRange(nummericUpDownValuehysteresis, oldValuehysteresis))
                nummericUpDownValuehysteresis.Value = oldValuehysteresis;
            ShowTriggerline.Checked = State.Get().Preferences.VideoSnapshotSetting.ShowTriggerline;

            int oldTimerinSec = State.Get().Preferences.VideoSnapshotSetting.InternalTimerSourceIntervallinSeconds;
            if (CheckNummricUpDownRange(numericUpDownTimerinSec, oldTimerinSec))
                numericUpDownTimerinSec.Value = oldTimerinSec;

            localUnitLabels.Add(unitLabelTriggerValue);
            localUnitLabels.Add(unitLabelTriggerTempHysteresis);


            SetUnitLabels(State.Get().Preferences.Fahrenheit, oldTriggerSource);

        }

        /// <summary>
        /// Shows either the timer interval input (true) or the edge, level, hysteresis and
        /// trigger-line controls (false). The two sets are never visible together.
        /// </summary>
        private void FormSettingforTimer(bool enable)
        {
            if(enable == true)
            {
                labelTriggerEdge.Visible = false;
                TriggerEdge_comboBox.Visible = false;
                unitLabelTriggerValue.Visible = false;
                nummericUpDownTriggerValue.Visible = false;
                labelTriggerTimeHysteresis.Visible = false;
                nummericUpDownTimehysteresis.Visible = false;
                unitLabelTriggerTempHysteresis.Visible = false;
                nummericUpDownValuehysteresis.Visible = false;
                labelCheckBoxShowTriggerline.Visible = false;
                ShowTriggerline.Visible = false;
                labelTimer.Visible = true;
                numericUpDownTimerinSec.Visible = true;
            }
            else
            {
                labelTriggerEdge.Visible = true;
                TriggerEdge_comboBox.Visible = true;
                unitLabelTriggerValue.Visible = true;
                nummericUpDownTriggerValue.Visible = true;
                labelTriggerTimeHysteresis.Visible = true;
                nummericUpDownTimehysteresis.Visible = true;
                unitLabelTriggerTempHysteresis.Visible = true;
                nummericUpDownValuehysteresis.Visible = true;
                labelCheckBoxShowTriggerline.Visible = true;
                ShowTriggerline.Visible = true;
                labelTimer.Visible = false;
                numericUpDownTimerinSec.Visible = false;
            }
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(AutomaticSnapshotForm).FullName);
        }

        /// <summary>
        /// Temperature graphs follow the Fahrenheit preference, attenuation uses percent, and the
        /// uncommitted value uses Unit.Arb. Emissivity and any unlisted graph, including None, get
        /// Unit.None. The result is written to every label in localUnitLabels.
        /// </summary>
        private void SetUnitLabels(bool fahrenheit, GraphName selectedGraphName)
        {
            Unit resultUnit = Unit.None;
            switch (selectedGraphName)
            {
                case GraphName.TProc:
                case GraphName.TRatio:
                case GraphName.TWB:
                case GraphName.TNB:
                case GraphName.TActRatio:
                case GraphName.TActWB:
                case GraphName.TActNB:
                case GraphName.THead:
                case GraphName.TBox:
                case GraphName.TActProc:
                case GraphName.TRawProc:
                    resultUnit = fahrenheit ? Unit.Fahrenheit : Unit.Celsius;
                    break;
                case GraphName.Attenuation:
                case GraphName.ActAttenuation:
                    resultUnit = Unit.Percent;
                    break;
                case GraphName.EpsT1:
                case GraphName.EpsT2:
                case GraphName.Eps:
                    resultUnit = Unit.None;
                    break;
                case GraphName.UncommittedValue:
                    resultUnit = Unit.Arb;
                    break;
                default:
                    resultUnit = Unit.None;
                    break;
            }

            foreach(UnitLabel unitLabel in localUnitLabels)
            {
                unitLabel.Unit = resultUnit;
            }
        }

        /// <summary>
        /// Returns true only when value lies within Minimum..Maximum inclusive. For example, with
        /// 1..1000 a saved 0 is rejected and the control keeps its current value.
        /// </summary>
        private bool CheckNummricUpDownRange(NumericUpDown currentNumericUpDown, int value)
        {
            bool bVerifieResult = true;
            if(currentNumericUpDown.Minimum > value)
            {
                bVerifieResult = false;
                return bVerifieResult;
            }

            if(currentNumericUpDown.Maximum < value)
            {
                bVerifieResult = false;
                return bVerifieResult;
            }
            return bVerifieResult;
        }

        /// <summary>
        /// Sets the trigger value's Minimum and Maximum for the given graph, taking temperatures
        /// from the model info and converting them with CelsiusToLocalTempUnit. Most branches then
        /// pass half the span to SetNumericUpDown: a range of 600..3000 gives 1200. The default
        /// branch sets Value to Minimum instead.
        /// </summary>
        private void AdjustBoundaries(RatioModelInfo modelInfo, GraphName name)
        {
            switch (name)
            {
                case GraphName.TProc:
                case GraphName.TRatio:
                case GraphName.TWB:
                case GraphName.TActRatio:
                case GraphName.TActWB:
                    nummericUpDownTriggerValue.Minimum = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTopTemp);
                    nummericUpDownTriggerValue.Maximum = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTopTemp);
                    FormUtil.SetNumericUpDown(nummericUpDownTriggerValue, (nummericUpDownTriggerValue.Maximum - nummericUpDownTriggerValue.Minimum) / (decimal)2);
                    break;

                case GraphName.TNB:
                case GraphName.TActNB:
                    nummericUpDownTriggerValue.Maximum = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxBottomTemp);
                    nummericUpDownTriggerValue.Minimum = FormUtil.CelsiusToLocalTempUnit(modelInfo.minBottomTemp);
                    FormUtil.SetNumericUpDown(nummericUpDownTriggerValue, (nummericUpDownTriggerValue.Maximum - nummericUpDownTriggerValue.Minimum) / (decimal)2);
                    break;

                case GraphName.Attenuation:
                case GraphName.THead:
                case GraphName.TBox:
                    nummericUpDownTriggerValue.Minimum = (decimal)0;
                    nummericUpDownTriggerValue.Maximum = (decimal)100;
                    FormUtil.SetNumericUpDown(nummericUpDownTriggerValue, (nummericUpDownTriggerValue.Maximum - nummericUpDownTriggerValue.Minimum) / (decimal)2);
                    break;

                case GraphName.EpsT1:
                case GraphName.EpsT2:
                case GraphName.TActProc:
                case GraphName.TRawProc:
                case GraphName.Eps:
                    nummericUpDownTriggerValue.Minimum = FormUtil.CelsiusToLocalTempUnit(((ModelInfo)modelInfo).minTemp);
                    nummericUpDownTriggerValue.Maximum = FormUtil.CelsiusToLocalTempUnit(((ModelInfo)modelInfo).maxTemp);
                    FormUtil.SetNumericUpDown(nummericUpDownTriggerValue, (nummericUpDownTriggerValue.Maximum - nummericUpDownTriggerValue.Minimum) / (decimal)2);
                    break;

                case GraphName.UncommittedValue:
                    // Starts from inverted extremes, so the first folded pair sets both ends.
                    // Pairs whose ends are equal are skipped.
                    DoublePair tempMinMax = new DoublePair(double.MaxValue, double.MinValue);
                    foreach (IOPin iop in currentRatiodevice.ratioConfiguration.IOPins)
                    {
                        DoublePair minMax = getMinMaxForArbitraryValueOfIOPin(iop);
                        if (minMax.x != minMax.y)
                        {
                            tempMinMax = tempMinMax.MinMax(minMax);
                        }
                    }

                    // If no pin contributed a proper range, the fallback 0..1000 is used. The int
                    // casts truncate, so -20.7 becomes -20.
                    if (tempMinMax.x < tempMinMax.y)
                    {
                        nummericUpDownTriggerValue.Minimum = (decimal)(int)tempMinMax.x;
                        nummericUpDownTriggerValue.Maximum = (decimal)(int)tempMinMax.y;
                    }
                    else
                    {
                        nummericUpDownTriggerValue.Minimum = (decimal)0;
                        nummericUpDownTriggerValue.Maximum = (decimal)1000;
                    }
                    FormUtil.SetNumericUpDown(nummericUpDownTriggerValue, (nummericUpDownTriggerValue.Maximum - nummericUpDownTriggerValue.Minimum) / (decimal)2);
                    break;
                case GraphName.mVIO1:
                    DoublePair tempMinMaxVoltage = new DoublePair(double.MaxValue, double.MinValue);
                    foreach (IOPin iop in currentRatiodevice.ratioConfiguration.IOPins)
                    {
                        DoublePair minMax = getMinMaxOfIOPinforVoltage(iop);
                        if (minMax.x != minMax.y)
                        {
                            tempMinMax = tempMinMaxVoltage.MinMax(minMax);
                        }
                    }

                    if (tempMinMaxVoltage.x < tempMinMaxVoltage.y)
                    {
                        nummericUpDownTriggerValue.Minimum = (decimal)(int)tempMinMaxVoltage.x;
                        nummericUpDownTriggerValue.Maximum = (decimal)(int)tempMinMaxVoltage.y;
                    }
                    else
                    {
                        nummericUpDownTriggerValue.Minimum = (decimal)0;
                        nummericUpDownTriggerValue.Maximum = (decimal)10;
                    }
                    FormUtil.SetNumericUpDown(nummericUpDownTriggerValue, (nummericUpDownTriggerValue.Maximum - nummericUpDownTriggerValue.Minimum) / (decimal)2);
                    break;

                default:
                    nummericUpDownTriggerValue.Minimum = FormUtil.CelsiusToLocalTempUnit(((ModelInfo)modelInfo).minTemp);
                    nummericUpDownTriggerValue.Maximum = FormUtil.CelsiusToLocalTempUnit(((ModelInfo)modelInfo).maxTemp);
                    nummericUpDownTriggerValue.Value = nummericUpDownTriggerValue.Minimum;
                    break;
            }

            nummericUpDownTriggerValue.Update();
        }

        /// <summary>
        /// Pins not configured as UncommittedValue give DoublePair.EMPTY. Otherwise the line
        /// through the two configured points is extended to the ends 0 and 10. For example, low 2
        /// maps to 0 and high 8 maps to 60: the slope is 10, which gives -20 and 80.
        /// </summary>
        private DoublePair getMinMaxForArbitraryValueOfIOPin(IOPin pin)
        {
            if (pin.Function != IOPinFunction.UncommittedValue)
            {
                return DoublePair.EMPTY;
            }

            double valueLowmV = pin.UncommittedValuemVLow;
            double valueHighmV = pin.UncommittedValuemVHigh;

            double uncommittedValueLow = pin.UncommittedValueLow;
            double uncommittedValueHigh = pin.UncommittedValueHigh;

            // When the configured points already are 0 and 10, the configured values are returned
            // directly.
            if (valueLowmV == 0 && valueHighmV == 10)
            {
                return new DoublePair(uncommittedValueLow, uncommittedValueHigh);
            }

            double steigung =
                (uncommittedValueHigh - uncommittedValueLow) / (valueHighmV - valueLowmV);
            double minVal = steigung * (0 - valueLowmV) + uncommittedValueLow;
            double maxVal = steigung * (10 - valueHighmV) + uncommittedValueHigh;

            return new DoublePair(minVal, maxVal);
        }

        /// <summary>
        /// Returns 0..10 for every pin; the pin argument is not read.
        /// </summary>
        private DoublePair getMinMaxOfIOPinforVoltage(IOPin pin)
        {           
            double valueLowmV = 0;
            double valueHighmV = 10;            
            return new DoublePair(valueLowmV, valueHighmV);
        }

        /// <summary>
        /// Walks the dictionary values and returns the one whose position equals the source list's
        /// selected index. Positions past the graph entries (Timer, No Source) return
        /// GraphName.None.
        /// </summary>
        private GraphName GetGraphNamefromSourceComboboxIndex(int SourceComboboxIndex)
        {
            int item = 0;
            foreach(GraphName gname in BursttoGraphName.Values)
            {
                if(item == SourceComboBox.SelectedIndex)
                {
                    return gname;
                }
                item++;
            }
            return GraphName.None;
        }

        /// <summary>
        /// Same walk as above, keyed on the assignment list's selected index.
        /// </summary>
        private GraphName GetGraphNamefromAssignmentComboBoxIndex(int SourceComboboxIndex)
        {
            int item = 0;
            foreach (GraphName gname in BursttoGraphName.Values)
            {
                if (item == AssignmentComboBox.SelectedIndex)
                {
                    return gname;
                }
                item++;
            }
            return GraphName.None;
        }

        private void SourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Equals is called on the stored name, so a null SelectedItem does not throw here.
            if (NameofComboxItem_Timer.Equals(SourceComboBox.SelectedItem))
            {
                AssignmentComboBox.SelectedIndex = DefaultSourceComboBoxIndex;
                FormSettingforTimer(true);
                return;
            }
            else
            {
                FormSettingforTimer(false);
                GraphName selectedGraphName = GetGraphNamefromSourceComboboxIndex(SourceComboBox.SelectedIndex);
                AdjustBoundaries(currentRatioModelInfo, GetGraphNamefromSourceComboboxIndex(SourceComboBox.SelectedIndex));
                SetUnitLabels(State.Get().Preferences.Fahrenheit, selectedGraphName);
                // Copying the source index is valid only because both lists share the graph
                // entries in the same order. "No Source" sits past the end of the assignment list,
                // so it uses the TProc default instead.
                if (SourceComboBox.SelectedItem.Equals(NameofComboxItem_NoSource))
                    AssignmentComboBox.SelectedIndex = DefaultSourceComboBoxIndex;
                else
                    AssignmentComboBox.SelectedIndex = SourceComboBox.SelectedIndex;
            }

        }

        /// <summary>
        /// Writes every control back to the preferences, including values from controls that are
        /// currently hidden. Timer and No Source both store Triggersource as GraphName.None; only
        /// TriggersourceEnabled tells them apart, which is the same test the constructor uses to
        /// restore the choice.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if(NameofComboxItem_NoSource.Equals(SourceComboBox.SelectedItem))
            {
                State.Get().Preferences.VideoSnapshotSetting.TriggersourceEnabled = false;
            }
            else
            {
                State.Get().Preferences.VideoSnapshotSetting.TriggersourceEnabled = true;
            }

            State.Get().Preferences.VideoSnapshotSetting.TriggerLevel = (double)nummericUpDownTriggerValue.Value;
            State.Get().Preferences.VideoSnapshotSetting.Timehysteresis = (double)nummericUpDownTimehysteresis.Value;
            State.Get().Preferences.VideoSnapshotSetting.Valuehysteresis = (double)nummericUpDownValuehysteresis.Value;
            State.Get().Preferences.VideoSnapshotSetting.TriggerEdgeenum = TriggerEdge_comboBox.SelectedIndex;
            State.Get().Preferences.VideoSnapshotSetting.ShowTriggerline = ShowTriggerline.Checked;
            State.Get().Preferences.VideoSnapshotSetting.InternalTimerSourceIntervallinSeconds = (int)numericUpDownTimerinSec.Value;

            GraphName loc_Triggersource = GetGraphNamefromSourceComboboxIndex(SourceComboBox.SelectedIndex);
            State.Get().Preferences.VideoSnapshotSetting.Triggersource = loc_Triggersource;

            loc_Triggersource = GetGraphNamefromAssignmentComboBoxIndex(AssignmentComboBox.SelectedIndex);
            State.Get().Preferences.VideoSnapshotSetting.TriggerAssignment = loc_Triggersource;

            // Both callbacks run only after every preference is written, so any handler that reads
            // the preferences sees the new values.
            if (OperateInternalTimerTriggerSource != null)
                OperateInternalTimerTriggerSource();

            if (UpdateDiagramTriggerLine != null)
                UpdateDiagramTriggerLine(GetGraphNamefromSourceComboboxIndex(SourceComboBox.SelectedIndex));

            Close();

        }

        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Bound as the DataSource of the edge list, so each member's position is the integer
        /// stored in TriggerEdgeenum: Rising is 0 and Falling is 1.
        /// </summary>
        enum TriggerEdge
        { 
           Rising,
           Falling
        }
    }
}
