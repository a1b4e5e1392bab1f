/*
 * Edits the alarm settings of a device's two relays. Fill loads the alarm stored for each relay's
 * chosen source from the device config into the controls. AdjustBoundaries sets the numeric
 * ranges, and Apply builds a RelayAlarm per relay and writes the source and alarm back. Changing a
 * source combo box writes that source to the device at once, resets the ranges and refills both
 * relays. Edits to the other controls only raise ValueChanged. The isLoading flag makes Apply a
 * no-op while Fill or AdjustBoundaries is pushing values into the controls.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using PyrometerCommunication.Devices;
using CompactPlusConnect.Util;

namespace CompactPlusConnect.UI
{
    public partial class RelaysControl : UserControl
    {
        /// <summary>
        /// Re-raised with the original sender by the Active, Threshold, Hysteresis, Normally and
        /// DifferenceMode controls of both relays; the source combo boxes do not raise it.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Set only by Fill; AdjustBoundaries, AdjustUnits and both source handlers use it without
        /// a null check, so Fill must run before any of them.
        /// </summary>
        Device pyrometer;
        /// <summary>
        /// Kept so the source handlers can pass the same visibility back into Fill.
        /// </summary>
        bool showDifferenceMode;
        bool isLoading;

        #region Constructor

        public RelaysControl()
        {
            InitializeComponent();
            this.isLoading = false;
        }

        #endregion

        #region Public Methods 

        //weil in jeder LCD Relaiss anders verwendet werden, wird hier auf die jeweilige Methode zurückgegriffen 
        internal void BindEnumsToComboBoxes<AlarmSourceType>()
        {
            // CTRatio.Source takes its texts from the "CTRatio" resource namespace and any other
            // source type from "CTxM". Normally and DifferenceMode below always come from the CTxM
            // namespace, whatever the type argument is.
            var namespacePart = typeof(AlarmSourceType) == typeof(PyrometerCommunication.CTRatio.Source) ? "CTRatio" : "CTxM";
            State.Get().FillComboBox<AlarmSourceType>(Relay1SourceComboBox, "CompactPlusConnect." + namespacePart + ".Enums");
            State.Get().FillComboBox<YesNo>(Relay1ActiveComboBox, "Common.Enums");
            State.Get().FillComboBox<Normally>(Relay1NormallyComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<DifferenceMode>(Relay1DifferenceModeComboBox, "CompactPlusConnect.CTxM.Enums");

            State.Get().FillComboBox<AlarmSourceType>(Relay2SourceComboBox, "CompactPlusConnect." + namespacePart + ".Enums");
            State.Get().FillComboBox<YesNo>(Relay2ActiveComboBox, "Common.Enums");
            State.Get().FillComboBox<Normally>(Relay2NormallyComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<DifferenceMode>(Relay2DifferenceModeComboBox, "CompactPlusConnect.CTxM.Enums");
        }

        /// <summary>
        /// Set the Range of the Numericupdowns
        /// </summary>
        public void AdjustBoundaries()
        {
            // Changing Minimum or Maximum can clamp a NumericUpDown value and raise ValueChanged,
            // so Apply is kept from running while the ranges change.
            isLoading = true;
            var c = pyrometer.GetConfig();
            var mi = c.ModelInfo;
            // Each relay's stored integer source is converted to its enum so the range setters can
            // pick the right unit.
            var relayAlarmType1 = c.IntToAlarmSource(c.Relays[0].AlarmSource);
            var relayAlarmType2 = c.IntToAlarmSource(c.Relays[1].AlarmSource);
            // The box-temperature range is applied first as the default for every source.
            Relay1ThresholdNumericUpDown.SetTempBoundaries(c.TboxTIntBoundaryLow, c.TboxTIntBoundaryHigh, relayAlarmType1); //the default values are set
            Relay1HysteresisNumericUpDown.SetTempDiffBoundaries(c.TboxTIntBoundaryLow, c.TboxTIntBoundaryHigh, relayAlarmType1); //the default values are set
            Relay2ThresholdNumericUpDown.SetTempBoundaries(c.TboxTIntBoundaryLow, c.TboxTIntBoundaryHigh, relayAlarmType2); //the default values are set
            Relay2HysteresisNumericUpDown.SetTempDiffBoundaries(c.TboxTIntBoundaryLow, c.TboxTIntBoundaryHigh, relayAlarmType2); //the default values are set
            // Source 0 replaces that default with the model's measuring range. For example, with
            // relay 1 on source 0 and relay 2 on source 1, relay 1 gets minTemp..maxTemp and relay
            // 2 keeps the box range.
            if (c.Relays[0].AlarmSource == 0)
            {
                Relay1ThresholdNumericUpDown.SetTempBoundaries(mi.minTemp, mi.maxTemp, relayAlarmType1);
                Relay1HysteresisNumericUpDown.SetTempDiffBoundaries(mi.minTemp, mi.maxTemp, relayAlarmType1);
            }
            if (c.Relays[1].AlarmSource == 0)
            {
                Relay2ThresholdNumericUpDown.SetTempBoundaries(mi.minTemp, mi.maxTemp, relayAlarmType2);
                Relay2HysteresisNumericUpDown.SetTempDiffBoundaries(mi.minTemp, mi.maxTemp, relayAlarmType2);
            }
            isLoading = false;
        }

        /// <summary>
        /// Fills the Controls with Values and Numeric Ranges
        /// </summary>
        public void Fill(Device pyrometer, int relay0Source, int relay1Source, bool showDifferenceMode)
        {
            isLoading = true;
            this.pyrometer = pyrometer;
            this.showDifferenceMode = showDifferenceMode;
            //change the label Units
            AdjustUnits(0, relay0Source);
            AdjustUnits(1, relay1Source);
            //set the combo box Values
            var c = pyrometer.GetConfig();

            // If this changes the index, the source handler runs, writes the source, resets the
            // ranges and re-enters Fill. The nested call sets the same index and so does not
            // recurse again.
            Relay1SourceComboBox.SelectedIndex = relay0Source;
            // Alarms are stored per source, so relay0Source 2 shows Relays[0].Alarms[2], and
            // switching the source shows that source's own saved settings.
            var a = c.Relays[0].Alarms[relay0Source];
            var previousValues = c.IntToAlarmSource(relay0Source);
            Relay1ActiveComboBox.SetBool(a.Active);
            Relay1ThresholdNumericUpDown.SetTempValue(a.Threshold, previousValues);
            Relay1HysteresisNumericUpDown.SetTempDiffValue(a.Hysteresis, previousValues);
            Relay1NormallyComboBox.Set(a.Normally);
            Relay1DifferenceModeComboBox.Set(a.DifferenceMode);

            Relay2SourceComboBox.SelectedIndex = relay1Source;
            var b = c.Relays[1].Alarms[relay1Source];
            var previousValues2 = c.IntToAlarmSource(relay1Source);
            Relay2ActiveComboBox.SetBool(b.Active);
            Relay2ThresholdNumericUpDown.SetTempValue(b.Threshold, previousValues2);
            Relay2HysteresisNumericUpDown.SetTempDiffValue(b.Hysteresis, previousValues2);
            Relay2NormallyComboBox.Set(b.Normally);
            Relay2DifferenceModeComboBox.Set(b.DifferenceMode);
            //If False the ComboBoxes are not shown
            Relay1DifferenceModeLabel.Visible = Relay1DifferenceModeComboBox.Visible = Relay2DifferenceModeLabel.Visible = Relay2DifferenceModeComboBox.Visible = showDifferenceMode;

            isLoading = false;
        }

        /// <summary>
        /// Apply the changes to the controls
        /// </summary>
        /// <param name="force"></param>
        public void Apply(bool force = false)
        {
            if (isLoading)
                return;
            // Returns early when Fill has never run.
            if (pyrometer == null) return;
            var c = pyrometer.GetConfig();

            //Relay1
            var relay0Source = Relay1SourceComboBox.SelectedIndex;
            // The source enum tells GetTempValue and GetTempDiffValue how to convert the displayed
            // values back.
            var relayAlarmType0 = c.IntToAlarmSource(relay0Source);
            var r1 = new RelayAlarm
            {
                Active = Relay1ActiveComboBox.GetBool(),
                Threshold = Relay1ThresholdNumericUpDown.GetTempValue(relayAlarmType0),
                Hysteresis = Relay1HysteresisNumericUpDown.GetTempDiffValue(relayAlarmType0),
                Normally = Relay1NormallyComboBox.Get<Normally>(),
                DifferenceMode = Relay1DifferenceModeComboBox.Get<DifferenceMode>()
            };
            // The source is written before the alarm that is stored under it; force is passed
            // through to both calls.
            pyrometer.SetRelaySource(0, relay0Source, force);
            pyrometer.SetRelayAlarm(0, relay0Source, r1, force);

            //Relay2
            var relay1Source = Relay2SourceComboBox.SelectedIndex;
            var relayAlarmType1 = c.IntToAlarmSource(relay1Source);
            var r2 = new RelayAlarm
            {
                Active = Relay2ActiveComboBox.GetBool(),
                Threshold = Relay2ThresholdNumericUpDown.GetTempValue(relayAlarmType1),
                Hysteresis = Relay2HysteresisNumericUpDown.GetTempDiffValue(relayAlarmType1),
                Normally = Relay2NormallyComboBox.Get<Normally>(),
                DifferenceMode = Relay2DifferenceModeComboBox.Get<DifferenceMode>()
            };
            pyrometer.SetRelaySource(1, relay1Source, force);
            pyrometer.SetRelayAlarm(1, relay1Source, r2, force);
        }
        #endregion

        #region ValueChanged Events

        private void Relay1SourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var relaySource1 = Relay1SourceComboBox.SelectedIndex;
            // The new source is written with force before AdjustBoundaries, which reads each
            // relay's source from the config. The other relay keeps its stored source when Fill
            // runs.
            pyrometer.SetRelaySource(0, relaySource1, true);
            AdjustBoundaries();
            Fill(pyrometer, relaySource1, pyrometer.GetConfig().Relays[1].AlarmSource, showDifferenceMode);
        }

        private void Relay2SourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var relaySource2 = Relay2SourceComboBox.SelectedIndex;
            pyrometer.SetRelaySource(1, relaySource2, true);
            AdjustBoundaries();
            Fill(pyrometer, pyrometer.GetConfig().Relays[0].AlarmSource, relaySource2, showDifferenceMode);
        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            ValueChanged?.Invoke(sender, e);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Relay number 0 updates the first relay's labels, and any other number updates the second
        /// relay's labels.
        /// </summary>
        private void AdjustUnits(int relayNum, int alarmSource)
        {
            var c = pyrometer.GetConfig();
            Enum val = c.IntToAlarmSource(alarmSource);
            if (relayNum == 0)
            {
                Relay1ThresholdLabel.UpdateUnit(val);
                Relay1HysteresisLabel.UpdateUnit(val);
            }
            else
            {
                Relay2ThresholdLabel.UpdateUnit(val);
                Relay2HysteresisLabel.UpdateUnit(val);
            }
        }

        /// <summary>
        /// Both '.' and ',' become the first character of the current culture's decimal separator,
        /// so under a culture that uses ',' a typed '.' is entered as ','.
        /// </summary>
        private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Sprache anpassen
            if (e.KeyChar.Equals('.') || e.KeyChar.Equals(','))
            {
                e.KeyChar = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.ToCharArray()[0];
            }
        }

        #endregion
    }
}
