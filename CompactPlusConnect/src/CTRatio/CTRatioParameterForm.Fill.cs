/*
 * Loads a ratio pyrometer's configuration into this parameter dialog, and writes some of the
 * dialog's groups back to the device. AdjustBoundaries sets control ranges from the model limits,
 * converted from Celsius into the display unit. FillDialog wraps FillDialogValues with the
 * isFillingDialog flag. FillDialogValues converts stored values for display, fills the
 * sub-controls and visual alarm rows, then builds the burst string grid. Grid edits map a display
 * name back to a command byte, update InitialBurstString and rebuild a 22-byte frame with an XOR
 * checksum shown as hex. The Apply methods read the controls back, convert them to Celsius and
 * push them to ratioDevice or to the sub-controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using NLog;
using PyrometerCommunication;
using PyrometerCommunication.CTRatio;
using CompactPlusConnect.CTRatio;
using CompactPlusConnect.UI;
using CompactPlusConnect.Util;
using System.Text;
using System.Drawing;
using PyrometerCommunication.Devices;
using FastDiagram;

namespace CompactPlusConnect.CTRatio
{
    public partial class CTRatioParameterForm : ParameterForm
    {
        #region methods
        /// <summary>
        /// Adjust the boundaries of all controls in the form
        /// according to the device connected currently
        /// </summary>
        private void AdjustBoundaries(RatioModelInfo modelInfo)
        {
            // The flag is saved and restored rather than cleared at the end. A call made during an
            // outer fill therefore leaves the outer fill's flag set, and the range changes below
            // still count as part of filling.
            bool oldFillvalue = this.isFillingDialog;
            this.isFillingDialog = true;
            decimal minTempLocalUnit = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp);
            decimal maxTempLocalUnit = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp);
            // Hysteresis may span at most half the model's temperature range. Example: limits of 0
            // and 1000 shown in Celsius give a hysteresis maximum of 500.
            decimal halfRangeTempLocalUnit = (maxTempLocalUnit - minTempLocalUnit) / 2;

            // Setting Minimum or Maximum on a NumericUpDown clamps its current Value into the new
            // range and can raise ValueChanged, which is why the flag is set before any range is
            // touched.
            this.HoldThresholdNumericUpDown.Minimum = minTempLocalUnit;
            this.HoldThresholdNumericUpDown.Maximum = maxTempLocalUnit;
            this.HoldHysteresisNumericUpDown.Minimum = decimal.Zero;
            this.HoldHysteresisNumericUpDown.Maximum = halfRangeTempLocalUnit;
            this.FixedTRatioValueNumericUpDown.Minimum = minTempLocalUnit;
            this.FixedTRatioValueNumericUpDown.Maximum = maxTempLocalUnit;
            this.FixedMinAttnTRatioValueNumericUpDown.Minimum = minTempLocalUnit;
            this.FixedMinAttnTRatioValueNumericUpDown.Maximum = maxTempLocalUnit;

            /// IMod actual temperature range
            this.ActualTemperatureNumericUpDown.Minimum = minTempLocalUnit;
            this.ActualTemperatureNumericUpDown.Maximum = maxTempLocalUnit;

            // The reference temperature comes from the application preferences, not from the
            // device configuration, and is written only after its range has been set to the model
            // limits.
            FormUtil.SetNumericUpDown(ActualTemperatureNumericUpDown, (decimal)State.Get().Preferences.SmartRatioMeasurement.TRefForDynamicSlope);

            this.SlopeNumericUpDown.Minimum = (decimal)modelInfo.minSlope;
            this.SlopeNumericUpDown.Maximum = (decimal)modelInfo.maxSlope;
            this.EmissivityNumericUpDown.Minimum = (decimal)modelInfo.minEmission;
            this.EmissivityNumericUpDown.Maximum = (decimal)modelInfo.maxEmission;
            // Outputs must hold at least two entries and IOPins at least three. Each sub-control
            // takes the model and that slot's current alarm source to set its own ranges.
            this.outputControl1.AdjustBoundaries(modelInfo, ratioDevice.ratioConfiguration.Outputs[0]);
            this.outputControl2.AdjustBoundaries(modelInfo, ratioDevice.ratioConfiguration.Outputs[1]);
            this.ioPinControl1.AdjustBoundaries(modelInfo, ratioDevice.ratioConfiguration.IOPins[0].Alarm.Source);
            this.ioPinControl2.AdjustBoundaries(modelInfo, ratioDevice.ratioConfiguration.IOPins[1].Alarm.Source);
            this.ioPinControl3.AdjustBoundaries(modelInfo, ratioDevice.ratioConfiguration.IOPins[2].Alarm.Source);

            this.UserP1SetNumericUpDown.Minimum = minTempLocalUnit;
            this.UserP1SetNumericUpDown.Maximum = maxTempLocalUnit;
            this.UserP1ActualRatioNumericUpDown.Minimum = minTempLocalUnit;
            this.UserP1ActualRatioNumericUpDown.Maximum = maxTempLocalUnit;
            this.UserP1ActualT1NumericUpDown.Minimum = minTempLocalUnit;
            this.UserP1ActualT1NumericUpDown.Maximum = maxTempLocalUnit;
            this.UserP1ActualT2NumericUpDown.Minimum = minTempLocalUnit;
            this.UserP1ActualT2NumericUpDown.Maximum = maxTempLocalUnit;

            this.UserP2SetNumericUpDown.Minimum = minTempLocalUnit;
            this.UserP2SetNumericUpDown.Maximum = maxTempLocalUnit;
            this.UserP2ActualRatioNumericUpDown.Minimum = minTempLocalUnit;
            this.UserP2ActualRatioNumericUpDown.Maximum = maxTempLocalUnit;
            this.UserP2ActualT1NumericUpDown.Minimum = minTempLocalUnit;
            this.UserP2ActualT1NumericUpDown.Maximum = maxTempLocalUnit;
            this.UserP2ActualT2NumericUpDown.Minimum = minTempLocalUnit;
            this.UserP2ActualT2NumericUpDown.Maximum = maxTempLocalUnit;

            this.p1SetNumericUpDown.Minimum = minTempLocalUnit;
            this.p1SetNumericUpDown.Maximum = maxTempLocalUnit;
            this.p1ActualRatioNumericUpDown.Minimum = minTempLocalUnit;
            this.p1ActualRatioNumericUpDown.Maximum = maxTempLocalUnit;
            this.p1ActualT1NumericUpDown.Minimum = minTempLocalUnit;
            this.p1ActualT1NumericUpDown.Maximum = maxTempLocalUnit;
            this.p1ActualT2NumericUpDown.Minimum = minTempLocalUnit;
            this.p1ActualT2NumericUpDown.Maximum = maxTempLocalUnit;
            this.p2SetNumericUpDown.Minimum = minTempLocalUnit;
            this.p2SetNumericUpDown.Maximum = maxTempLocalUnit;
            this.DistiP2ActualRatioNumericUpDown.Minimum = minTempLocalUnit;
            this.DistiP2ActualRatioNumericUpDown.Maximum = maxTempLocalUnit;
            this.DistiP2ActualT1NumericUpDown.Minimum = minTempLocalUnit;
            this.DistiP2ActualT1NumericUpDown.Maximum = maxTempLocalUnit;
            this.DistiP2ActualT2NumericUpDown.Minimum = minTempLocalUnit;
            this.DistiP2ActualT2NumericUpDown.Maximum = maxTempLocalUnit;

            // Calibration offset limits are fixed at -2000 to 2000 in the display unit. They are
            // not derived from the model range, so they stay the same for every model and unit.
            decimal minOffsetValueLocalUnit = -2000;
            decimal maxOffsetValueLocalUnit = 2000;

            this.RatioFieldCalibrationOffsetNumericUpDown.Minimum = minOffsetValueLocalUnit;
            this.RatioFieldCalibrationOffsetNumericUpDown.Maximum = maxOffsetValueLocalUnit;

            this.TopFieldCalibrationOffsetNumericUpDown.Minimum = minOffsetValueLocalUnit;
            this.TopFieldCalibrationOffsetNumericUpDown.Maximum = maxOffsetValueLocalUnit;

            this.BottomFieldCalibrationOffsetNumericUpDown.Minimum = minOffsetValueLocalUnit;
            this.BottomFieldCalibrationOffsetNumericUpDown.Maximum = maxOffsetValueLocalUnit;

            this.ratioOffsetDistiNumericUpDown.Minimum = minOffsetValueLocalUnit;
            this.ratioOffsetDistiNumericUpDown.Maximum = maxOffsetValueLocalUnit;

            this.topOffsetDistiNUmericUpDown.Minimum = minOffsetValueLocalUnit;
            this.topOffsetDistiNUmericUpDown.Maximum = maxOffsetValueLocalUnit;

            this.bottomOffsetDistiNumericUpDown.Minimum = minOffsetValueLocalUnit;
            this.bottomOffsetDistiNumericUpDown.Maximum = maxOffsetValueLocalUnit;

            this.isFillingDialog = oldFillvalue;

        }

        /// <summary>
        /// Fill the dialog with the values of the given config
        /// </summary>
        private void FillDialog(RatioConfiguration config)
        {
            // FillDialogValues does not set the flag itself, so this wrapper is what marks a fill
            // that starts from a given configuration.
            bool oldFillvalue = this.isFillingDialog;
            this.isFillingDialog = true;
            
            FillDialogValues(config);
            
            this.isFillingDialog = oldFillvalue;
        }

        protected override void FillDialog(bool fromFactoryrest, Device pyromter)
        {
            // After a factory reset the passed device replaces ratioDevice. Otherwise the argument
            // is ignored and the dialog refills from the configuration ratioDevice already holds.
            if (fromFactoryrest)
            {
                ratioDevice = (RatioDevice)pyromter;
            }
            FillDialog(ratioDevice.ratioConfiguration);
        }

        /// <summary>
        /// Fill the dialog with tthe values of the given RatioConfiguration
        /// </summary>
        private void FillDialogValues(RatioConfiguration ratioConfiguration)
        {
            this.factoryDefaultStatus.Visible = false;

            // Emissivity, slope and attenuation are shown as stored. The two fixed attenuation
            // values go through SetTempValue with the TRatio source.
            FormUtil.SetNumericUpDown(this.EmissivityNumericUpDown, ratioConfiguration.Emissivity);
            FormUtil.SetNumericUpDown(this.SlopeNumericUpDown, ratioConfiguration.Slope);
            FormUtil.SetNumericUpDown(this.MaxAttenuationNumericUpDown, ratioConfiguration.MaxAttenuation);
            this.MaxAttenuationComboBox.Set(ratioConfiguration.MaxAttenuationMode);
            FormUtil.SetNumericUpDown(this.MinAttenuationNumericUpDown, ratioConfiguration.MinAttenuation);
            this.FixedMinAttnTRatioValueNumericUpDown.SetTempValue(ratioConfiguration.MinAttenuationFixedValue, Source.TRatio);
            this.MinAttenuationComboBox.Set(ratioConfiguration.MinAttenuationMode);
            this.FixedTRatioValueNumericUpDown.SetTempValue(ratioConfiguration.MaxAttenuationFixedValue, Source.TRatio);

            this.interfaceControl1.Fill(ratioConfiguration);

            // The CS video check reads the model info of the configuration held by ratioDevice,
            // not the argument's. For those models the user interface group is hidden and the
            // panel lock button is not updated.
            if (this.ratioDevice.ratioConfiguration.RatioModelInfo.IsCSVideoRatio)
            {
                this.UserInterfaceGroupBox.Visible = false;
            } 
            else 
            {                
                if (ratioConfiguration.PanelLock)
                {   
                    // Image index 1 with the locked text marks a locked panel, and index 0 with
                    // the unlocked text an unlocked one.
                    this.PanelLockButton.ImageIndex = 1;
                    this.PanelLockButton.Text = Strings.PANEL_LOCKED.Get();
                }
                else
                {   
                    this.PanelLockButton.ImageIndex = 0;
                    this.PanelLockButton.Text = Strings.PANEL_UNLOCKED.Get();
                }
            }

            this.HoldModeCombobox.Set(ratioConfiguration.HoldMode);
            // The optical set number is stored counting from zero and shown counting from one, so
            // a stored 0 appears as 1.
            FormUtil.SetNumericUpDown(this.opticalSetNumericUpDown, (decimal)ratioConfiguration.OpticalSetNumber + 1);
            FormUtil.SetNumericUpDown(this.holdtimeNumericUpDown, ratioConfiguration.HoldTime);
            // Infinite hold is a separate checkbox. The numeric hold time is still filled with the
            // stored value either way.
            this.holdInfiniteTimeCheckBox.Checked = ratioConfiguration.HoldTimeIsInfinite;
            // Absolute temperatures use the temperature conversion. Hysteresis and the calibration
            // offsets below use the difference conversion, so a difference does not take on a
            // unit's zero-point shift.
            FormUtil.SetNumericUpDown(this.HoldThresholdNumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioConfiguration.HoldThreshold));
            FormUtil.SetNumericUpDown(this.HoldHysteresisNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(ratioConfiguration.HoldHysteresis));
            FormUtil.SetNumericUpDown(this.AveragingTimeNumericUpDown, ratioConfiguration.AveragingTime);
            FormUtil.SetNumericUpDown(this.SmartAveragingThresholdNumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioConfiguration.SmartAveragingThreshold));
            this.AveragingModeComboBox.Set(ratioConfiguration.AveragingMode);
            CheckSumCheckBox.Checked = ratioConfiguration.CheckSum;

            // DirtyWindowActive decides which of the two measurement radio buttons is checked, and
            // SmartRatioMeasurementActive is set to match.
            if (ratioConfiguration.DirtyWindowActive)
            {
                SmartRatioRadioButton.Checked = true;
                SmartRatioMeasurementActive = true;
            }
            else
            {
                standardRatioRadioButton.Checked = true;
                SmartRatioMeasurementActive = false;
            }

            this.ProcessSourceComboBox.Set(ratioConfiguration.ProcessSource);
            this.MainDisplaySourceComboBox.Set(ratioConfiguration.MainDisplaySource);
            // The index passed to each sub-control selects output 0 or 1 and I/O pin 0, 1 or 2
            // within the configuration.
            this.outputControl1.Fill(ratioConfiguration, 0);
            this.outputControl2.Fill(ratioConfiguration, 1);
            this.ioPinControl1.Fill(ratioConfiguration, 0);
            this.ioPinControl2.Fill(ratioConfiguration, 1);
            this.ioPinControl3.Fill(ratioConfiguration, 2);
            FillVisualAlarm(ratioConfiguration.VisualAlarm);

            // Both calibration mode selectors go back to their first entry on every fill. Each
            // calibration set shows its offsets through the difference conversion and its gains
            // unconverted.
            this.UserFieldCalModeComboBox.SelectedIndex = 0;
            FormUtil.SetNumericUpDown(this.RatioFieldCalibrationOffsetNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(ratioConfiguration.UserFieldCalibration.RatioOffset));
            FormUtil.SetNumericUpDown(this.RatioFieldCalibrationGainNumericUpDown, ratioConfiguration.UserFieldCalibration.RatioGain);
            FormUtil.SetNumericUpDown(this.BottomFieldCalibrationOffsetNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(ratioConfiguration.UserFieldCalibration.BottomOffset));
            FormUtil.SetNumericUpDown(this.BottomFieldCalibrationGainNumericUpDown, ratioConfiguration.UserFieldCalibration.BottomGain);
            FormUtil.SetNumericUpDown(this.TopFieldCalibrationOffsetNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(ratioConfiguration.UserFieldCalibration.TopOffset));
            FormUtil.SetNumericUpDown(this.TopFieldCalibrationGainNumericUpDown, ratioConfiguration.UserFieldCalibration.TopGain);

            this.fieldCalibrationModeComboBox.SelectedIndex = 0;
            FormUtil.SetNumericUpDown(this.ratioOffsetDistiNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(ratioConfiguration.DistiFieldCalibration.RatioOffset));
            FormUtil.SetNumericUpDown(this.ratioGainDistiNumericUpDown, ratioConfiguration.DistiFieldCalibration.RatioGain);
            FormUtil.SetNumericUpDown(this.bottomOffsetDistiNumericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(ratioConfiguration.DistiFieldCalibration.BottomOffset));
            FormUtil.SetNumericUpDown(this.bottomGainDistiNumericUpDown, ratioConfiguration.DistiFieldCalibration.BottomGain);
            FormUtil.SetNumericUpDown(this.topOffsetDistiNUmericUpDown, FormUtil.CelsiusDifferenceToLocalTempUnit(ratioConfiguration.DistiFieldCalibration.TopOffset));
            FormUtil.SetNumericUpDown(this.topGainDistiNumericUpDown, ratioConfiguration.DistiFieldCalibration.TopGain);

            // The preference reference temperature is written again here, after the calibration
            // fields. A refill therefore replaces anything typed into that box.
            FormUtil.SetNumericUpDown(ActualTemperatureNumericUpDown, State.Get().Preferences.SmartRatioMeasurement.TRefForDynamicSlope);

            // Relays are filled only when supported. In that case the configuration needs at least
            // two relay entries, whose alarm sources are passed along.
            if (relaysSupported)
            {
                relaysControl.Fill(this.ratioDevice, ratioConfiguration.Relays[0].AlarmSource, ratioConfiguration.Relays[1].AlarmSource, false);
            }
            InitBurstStringConfigPage(ratioConfiguration);
        }

        /// <summary>
        /// Rebuilds the burst string grid with four columns: position, identifier drop-down,
        /// command byte and a value column left empty here. It also composes the command frame from
        /// the configuration's initial burst string.
        /// </summary>
        private void InitBurstStringConfigPage(RatioConfiguration ratioConfiguration)
        {
            int i = 0; 
            var Index = new DataGridViewColumn();
            var Value = new DataGridViewComboBoxColumn();
            var Command = new DataGridViewColumn();
            var CalculatedValues = new DataGridViewColumn();

            var textCell = new DataGridViewTextBoxCell();
            var cb1 = new DataGridViewComboBoxCell();

            // Both maps are recreated on each call and keyed by localized display text. This lets
            // the text stored in a combo cell be turned back into a command byte and a graph name.
            // Dictionary.Add throws if two graph names share a display text or one of them reads
            // "0x00".
            currentLocalStringtoCommand = new Dictionary<string, byte>();
            currentLocalStringtoGraphname = new Dictionary<string, GraphName>();

            foreach (var burstMap in burstToGraphName)
            {
                cb1.Items.Add(GraphNameUtil.GetLocalString(burstMap.Value));
                currentLocalStringtoCommand.Add(GraphNameUtil.GetLocalString(burstMap.Value), burstMap.Key);
                currentLocalStringtoGraphname.Add(GraphNameUtil.GetLocalString(burstMap.Value), burstMap.Value);
            }

            // "0x00" is added last as the entry for an empty slot. It maps to command 0 and
            // GraphName.None.
            cb1.Items.Add("0x00");
            currentLocalStringtoCommand.Add("0x00", 0);
            currentLocalStringtoGraphname.Add("0x00", GraphName.None);

            BurstStringdataGridView.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            BurstStringdataGridView.Columns.Clear();

            // The dirty-state handler makes a combo selection reach CellValueChanged at once, and
            // CellEnter opens the drop-down as soon as a cell is entered.
            BurstStringdataGridView.CellValueChanged += new DataGridViewCellEventHandler(BurstString_CellValueChange);
            BurstStringdataGridView.CurrentCellDirtyStateChanged += new EventHandler(BurstString_CellDirtyStateChanged);
            BurstStringdataGridView.DataError += new DataGridViewDataErrorEventHandler(this.OnDataError);
            BurstStringdataGridView.CellEnter += new DataGridViewCellEventHandler(BurstStringdataGridView_CellEnter);

            bool newwdsburstactive = false;

            // Only CS video models can enable the longer burst display. For all other models,
            // positions above 15 are left out of the grid.
            if (ratioConfiguration.RatioModelInfo.IsCSVideoRatio)
            {
                if (ratioConfiguration.FirmwareRevision > 18)
                    newwdsburstactive = true;
                else if (ratioConfiguration.FirmwareRevision > 10022)
                    newwdsburstactive = true;

            }

            Index.CellTemplate = textCell;
            Index.HeaderText = State.Get().LanguageIni.GetString("CompactPlusConnect.General", "BurstStringDataGridViewColumn_Index", "Index");
            Index.Name = "Index";
            Index.Visible = true;
            Index.Width = 40;

            Index.ReadOnly = true;

            // The template cell's value is the fourth list entry, so the list needs at least four
            // entries. Rows added below supply their own values.
            cb1.Value = cb1.Items[3];
            Value.CellTemplate = cb1;

            Value.HeaderText = State.Get().LanguageIni.GetString("CompactPlusConnect.General", "BurstStringDataGridViewColumn_Identifier", "Identifier");
            Value.Name = "Value";
            Value.Visible = true;

            Command.CellTemplate = textCell;
            Command.HeaderText = State.Get().LanguageIni.GetString("CompactPlusConnect.General", "BurstStringDataGridViewColumn_Command", "Command");
            Command.Name = "Command";
            Command.Visible = true;
            Command.ReadOnly = true;
            Command.Width = 80;

            CalculatedValues.CellTemplate = textCell;
            CalculatedValues.HeaderText = State.Get().LanguageIni.GetString("CompactPlusConnect.General", "BurstStringDataGridViewColumn_Value", "Value");
            CalculatedValues.Name = "Value";
            CalculatedValues.Visible = true;

            CalculatedValues.ReadOnly = true;
            

            BurstStringdataGridView.Columns.Add(Index);
            BurstStringdataGridView.Columns.Add(Value);
            BurstStringdataGridView.Columns.Add(Command);
            BurstStringdataGridView.Columns.Add(CalculatedValues);

           // Frame layout: byte 0 is 0x51, bytes 1 to 20 carry the burst string and byte 21 the
           // checksum, which leaves room for up to 20 burst bytes. Example: twenty zero bytes give
           // checksum 0x51 and the text "51", then forty zeros, then "51".
           byte[] checkData = new byte[22];
            checkData[0] = 0x51;

            if (ratioConfiguration.InitialBurstString != null)
            {
                for (i = 0; i < ratioConfiguration.InitialBurstString.Length; i++)
                {
                    // Each byte is copied into the frame before the display filter below.
                    // Positions hidden from the grid therefore still count toward the checksum.
                    checkData[i + 1] = ratioConfiguration.InitialBurstString[i];

                    if (newwdsburstactive == false && i > 15)
                        continue;
                    // A nonzero byte must be a key of burstToGraphName or the lookup throws, while
                    // a zero byte shows as "0x00". The command column uses uppercase hex, so 0x0A
                    // shows as "0x0A".
                    if (ratioConfiguration.InitialBurstString[i] != 0x00)
                        BurstStringdataGridView.Rows.Add(
                        new object[] { i.ToString(), GraphNameUtil.GetLocalString(burstToGraphName[ratioConfiguration.InitialBurstString[i]]),  "0x" + ratioConfiguration.InitialBurstString[i].ToString("X2"), ""});
                    else
                        BurstStringdataGridView.Rows.Add(
                        new object[] { i.ToString(), "0x00", "0x" + ratioConfiguration.InitialBurstString[i].ToString("X2"), "" });
                }
            }
            checkData[21] = CalculateCheckSum(checkData, 21);

            ComposedCommadtextBox.Text = ByteArrayToHexString(checkData);

            // Later grid edits write into InitialBurstString, and the change handler returns at
            // once while it is null.
            InitialBurstString = ratioConfiguration.InitialBurstString;
            BursStringComposerReady = true;
        }

        /// <summary>
        /// XORs the first lenght bytes together; the 0xFF mask leaves a byte value unchanged.
        /// Example: 0x51, 0x01, 0x02 gives 0x51^0x01 = 0x50, then 0x50^0x02 = 0x52. A length of
        /// zero returns 0.
        /// </summary>
        private byte CalculateCheckSum(byte[] bytes, int lenght)
        {
            int i;
            byte checksum = 0x00;
            byte tmpbyte = 0x00;
            byte checksumresult = 0x00;
            for (i = 0; i < lenght; i++)
            {
                tmpbyte = bytes[i];
                checksumresult = (byte)(checksum ^ tmpbyte);
                checksum = (byte)(0xFF & checksumresult);
            }

            return checksum;
        }

        /// <summary>
        /// Writes each byte as two lowercase hex digits with no separator, so { 0x51, 0x0A }
        /// becomes "510a" and an empty array gives an empty string.
        /// </summary>
        public static string ByteArrayToHexString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }


        /// <summary>
        /// Committing while the cell is dirty makes a combo selection raise CellValueChanged
        /// immediately, instead of only when the cell loses focus.
        /// </summary>
        private void BurstString_CellDirtyStateChanged(object sender, EventArgs e)
        {
            if (BurstStringdataGridView.IsCurrentCellDirty)
            {
                BurstStringdataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Event when a burststring value is updated to update burst command
        /// </summary>
   
        private void BurstString_CellValueChange(object sender, DataGridViewCellEventArgs e)
        {
            // Only edits in column 1, the identifier drop-down, are handled, and nothing happens
            // while no burst string is loaded.
            if (InitialBurstString == null)
                return;
            if (e.ColumnIndex != 1)
                return;

            // The position written is parsed from the row's Index text, not taken from the row
            // number. If the parse fails, the handler stops without changing anything.
            var rowValue = (DataGridViewTextBoxCell)BurstStringdataGridView.Rows[e.RowIndex].Cells[0];
            var cell = (DataGridViewComboBoxCell)BurstStringdataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

  
            // Extract the selected value from the current cell
            var commandValue = (DataGridViewTextBoxCell)BurstStringdataGridView.Rows[e.RowIndex].Cells[2];

            int index = 0;

            try
            {
                index = Convert.ToInt32((string)rowValue.Value);
            }
            catch (Exception) { return;  }

            // The command column is updated before the array write. If that write throws, for
            // example for a position past the array's end, the handler stops before the warning
            // and the frame are refreshed.
            commandValue.Value = "0x" + currentLocalStringtoCommand[(string)cell.Value].ToString("X2");
            try
            {
                InitialBurstString[index] = currentLocalStringtoCommand[(string)cell.Value];
            }
            catch (Exception) { return ;  }

            /* Display Warning if detect zero in middle of commands */
            bool firstzero = false;
            bool secondzero = false;
            // A warning is shown when any real identifier follows a "0x00" row. Example: rows A,
            // 0x00, B show the warning, while A, B, 0x00, 0x00 do not, because later zero rows
            // only continue the scan.
            foreach (DataGridViewRow row in BurstStringdataGridView.Rows)
            {

                if (((string)row.Cells[1].Value).Equals("0x00")) { 

                    firstzero = true;
                    continue;
                }
                if (firstzero == true)
                {
                    secondzero = true;
                    break;
                }
            }

            if (firstzero && secondzero)
            {
                warninglabel_embeddedZeros.Visible = true;
            }
            else
            {
                warninglabel_embeddedZeros.Visible = false;
            }

            // Pin checksum calculation

            byte[] checkData = new byte[22];
            // Rebuilds the frame with the same layout as InitBurstStringConfigPage, so the shown
            // text follows every accepted edit.
            checkData[0] = 0x51;

                for (int i = 0; i < InitialBurstString.Length; i++)
                {
                    checkData[i + 1] = InitialBurstString[i];
                }

                checkData[21] = CalculateCheckSum(checkData, 21);

                ComposedCommadtextBox.Text = ByteArrayToHexString(checkData);

        }

        /// <summary>
        /// Attaching any DataError handler keeps the grid from showing its default error dialog.
        /// This one reads the failing row's cells and takes no further action.
        /// </summary>
        public void OnDataError(object sender, DataGridViewDataErrorEventArgs args)
        {
            var badCell = BurstStringdataGridView.Rows[args.RowIndex].Cells[args.ColumnIndex];
            foreach (DataGridViewCell c in BurstStringdataGridView.Rows[args.RowIndex].Cells)
            {
                var cell = (DataGridViewCell)c;
            }
        }

        /// <summary>
        /// Event when a comboBox is expanded to retreive all available burst command
        /// </summary>
        private void BurstStringdataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Every entered cell starts an edit, but only the identifier column yields a combo
            // editing control. In that column a single click opens the list, and read-only columns
            // give no editing control.
            BurstStringdataGridView.BeginEdit(false);
            DataGridViewComboBoxEditingControl editingControl = BurstStringdataGridView.EditingControl as DataGridViewComboBoxEditingControl;
            if (editingControl != null)
            {
                editingControl.DroppedDown = true;
            }
        }
        /// <summary>
        /// Refills from the configuration ratioDevice currently holds, without setting
        /// isFillingDialog itself.
        /// </summary>
        private void FillDialogValues()
        {
            this.FillDialogValues(ratioDevice.ratioConfiguration);
        }

        private void FillVisualAlarm(VisualAlarm visualAlarm)
        {
            // The alarm's own source selects the combo entry and decides which set of entries is
            // shown.
            Source source = visualAlarm.Source;
            VisualAlarmRangesSourceComboBox.Set(source);
            FillAlarmEntries(visualAlarm, source);
        }

        private void FillAlarmEntries(VisualAlarm visualAlarm, Source source)
        {
            Unit sourceUnit = FormUtil.GetUnit(source);
            // Every unit label gets the source's unit sign in brackets, so a sign s is shown as
            // "[s]".
            string unitSign = "[" + sourceUnit.Sign() + "]";
            
            foreach(System.Windows.Forms.Label itemLabel in this.visualAlarmUnitLabels)
            {
                // label to show correct unit
                itemLabel.Text = unitSign;
            }

            VisualAlarmEntry visualAlarmEntry;

            // Entries[source] must hold at least eight entries. Each row converts its min and max
            // for the source, and each LED flag checks its own box, so an entry with blue and red
            // checks both. These values are assigned to Value directly, which throws
            // ArgumentOutOfRangeException when they fall outside the control's range.
            visualAlarmEntry = visualAlarm.Entries[source][0];
            MinRangeNumericUpdown1.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MinRange, source);
            MaxRangeNumericUpDown1.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MaxRange, source);
            blueCheckBox1.Checked = visualAlarmEntry.LED.HasFlag(LED.blue);
            greenCheckBox1.Checked = visualAlarmEntry.LED.HasFlag(LED.green);
            redCheckBox1.Checked = visualAlarmEntry.LED.HasFlag(LED.red);

            visualAlarmEntry = visualAlarm.Entries[source][1];
            MinRangeNumericUpdown2.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MinRange, source);
            MaxRangeNumericUpDown2.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MaxRange, source);
            blueCheckBox2.Checked = visualAlarmEntry.LED.HasFlag(LED.blue);
            greenCheckBox2.Checked = visualAlarmEntry.LED.HasFlag(LED.green);
            redCheckBox2.Checked = visualAlarmEntry.LED.HasFlag(LED.red);

            visualAlarmEntry = visualAlarm.Entries[source][2];
            MinRangeNumericUpdown3.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MinRange, source);
            MaxRangeNumericUpDown3.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MaxRange, source);
            blueCheckBox3.Checked = visualAlarmEntry.LED.HasFlag(LED.blue);
            greenCheckBox3.Checked = visualAlarmEntry.LED.HasFlag(LED.green);
            redCheckBox3.Checked = visualAlarmEntry.LED.HasFlag(LED.red);

            visualAlarmEntry = visualAlarm.Entries[source][3];
            MinRangeNumericUpdown4.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MinRange, source);
            MaxRangeNumericUpDown4.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MaxRange, source);
            blueCheckBox4.Checked = visualAlarmEntry.LED.HasFlag(LED.blue);
            greenCheckBox4.Checked = visualAlarmEntry.LED.HasFlag(LED.green);
            redCheckBox4.Checked = visualAlarmEntry.LED.HasFlag(LED.red);

            visualAlarmEntry = visualAlarm.Entries[source][4];
            MinRangeNumericUpdown5.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MinRange, source);
            MaxRangeNumericUpDown5.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MaxRange, source);
            blueCheckBox5.Checked = visualAlarmEntry.LED.HasFlag(LED.blue);
            greenCheckBox5.Checked = visualAlarmEntry.LED.HasFlag(LED.green);
            redCheckBox5.Checked = visualAlarmEntry.LED.HasFlag(LED.red);

            visualAlarmEntry = visualAlarm.Entries[source][5];
            MinRangeNumericUpdown6.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MinRange, source);
            MaxRangeNumericUpDown6.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MaxRange, source);
            blueCheckBox6.Checked = visualAlarmEntry.LED.HasFlag(LED.blue);
            greenCheckBox6.Checked = visualAlarmEntry.LED.HasFlag(LED.green);
            redCheckBox6.Checked = visualAlarmEntry.LED.HasFlag(LED.red);

            visualAlarmEntry = visualAlarm.Entries[source][6];
            MinRangeNumericUpdown7.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MinRange, source);
            MaxRangeNumericUpDown7.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MaxRange, source);
            blueCheckBox7.Checked = visualAlarmEntry.LED.HasFlag(LED.blue);
            greenCheckBox7.Checked = visualAlarmEntry.LED.HasFlag(LED.green);
            redCheckBox7.Checked = visualAlarmEntry.LED.HasFlag(LED.red);

            visualAlarmEntry = visualAlarm.Entries[source][7];
            MinRangeNumericUpdown8.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MinRange, source);
            MaxRangeNumericUpDown8.Value = FormUtil.CelsiusToLocalTempUnit(visualAlarmEntry.MaxRange, source);
            blueCheckBox8.Checked = visualAlarmEntry.LED.HasFlag(LED.blue);
            greenCheckBox8.Checked = visualAlarmEntry.LED.HasFlag(LED.green);
            redCheckBox8.Checked = visualAlarmEntry.LED.HasFlag(LED.red);
        }

        private void ApplyPostProcessing(bool force = false)
        {
            // Reverses the fill: each control is converted back to Celsius (differences by the
            // difference conversion) and passed to ratioDevice with false as the second argument.
            // When the infinite checkbox is ticked, INFINITE_HOLD_TIME is sent in place of the
            // numeric hold time.
            ratioDevice.SetHoldMode(HoldModeCombobox.Get<HoldMode>(), false);
            double holdTime = holdInfiniteTimeCheckBox.Checked
                                    ? RatioConfiguration.INFINITE_HOLD_TIME
                                    : (double)holdtimeNumericUpDown.Value;
            ratioDevice.SetHoldTime(holdTime, false);
            ratioDevice.SetHoldThreshold(FormUtil.LocalTempUnitToCelsius(HoldThresholdNumericUpDown.Value), false);
            ratioDevice.SetHoldHysteresis(FormUtil.LocalTempUnitDifferenceToCelsius(HoldHysteresisNumericUpDown.Value), false);
            ratioDevice.SetAverageTime((double)AveragingTimeNumericUpDown.Value, false);
            ratioDevice.SetAverageMode(this.AveragingModeComboBox.Get<AverageMode>(), false);
            ratioDevice.SetSmartAveragingThreshold(FormUtil.LocalTempUnitToCelsius(SmartAveragingThresholdNumericUpDown.Value), false);
        }

        private void ApplyOutput(bool force = false)
        {
            // Outputs 0 and 1 are applied with the given force flag, and relays only when they are
            // supported.
            outputControl1.Apply(ratioDevice, 0, force);
            outputControl2.Apply(ratioDevice, 1, force);
            if (relaysSupported)
            {
                relaysControl.Apply(force);
            }
        }
        public void ApplyIOPins(bool force = false)
        {
            // The uncommitted-value channel is reset to 0 before any pin is applied. Only pins
            // whose group box is visible are written by this method.
            State.Get().Preferences.UncommittedValueParameter.ActiveChannel = 0;

            // Pin1
            if (IOPin1GroupBox.Visible)
            {
                ioPinControl1.Apply(ratioDevice, 0, force);
            }

            // Pin2
            if (IOPin2GroupBox.Visible)
            {
                ioPinControl2.Apply(ratioDevice, 1, force);
            }

            // Pin3
            if (IOPin3GroupBox.Visible)
            {
                ioPinControl3.Apply(ratioDevice, 2, force);
            }
        }
        #endregion
    }
    
}
