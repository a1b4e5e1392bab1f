/*
 * Copies the values shown in the CT ratio parameter form onto the ratio device and handles the
 * form's buttons and control events. Apply walks the tab pages in tab order and calls one Apply
 * method per known page, and each of these hands the values to ratioDevice setters with the shared
 * force flag. The remaining handlers keep dependent controls enabled or visible and report edits
 * through Control_ValueChanged. They also save and load configuration files, restore the earlier
 * configuration on close unless OK was pressed, and compute distributor field calibration gains
 * and offsets from one or two reference points, drawing them on a chart.
 */
using System.Globalization;
using System.IO;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CompactPlusConnect.UI;
using PyrometerCommunication.CTRatio;
using static CompactPlusConnect.Util.FormExtensions;

namespace CompactPlusConnect.CTRatio
{
    public partial class CTRatioParameterForm : ParameterForm
    {
        /// <summary>
        /// Sends the main display source, then the visual alarm source, then eight alarm ranges
        /// with indices 0 to 7, each built from that row's three colour check boxes and its min and
        /// max fields.
        /// </summary>
        private void ApplyDisplay(bool force = false)
        {
            ratioDevice.SetMainDisplaySource(MainDisplaySourceComboBox.Get<Source>(), force);

            // Visual Alarm Ranges
            Source source = VisualAlarmRangesSourceComboBox.Get<Source>();
            // The alarm source is sent before the entries, and the same source is used for every
            // entry and for converting its limits.
            ratioDevice.SetVisualAlarmSource(source, force);

            // Range 1
            VisualAlarmEntry entry = new VisualAlarmEntry(source, 0);
            {
                // Checked colours are ORed onto the entry's LED flags, so blue and red checked
                // gives LED.Blue | LED.Red and the device can light several colours for one range.
                if (blueCheckBox1.Checked)
                {
                    entry.LED = entry.LED | LED.Blue;
                }
                if (greenCheckBox1.Checked)
                {
                    entry.LED = entry.LED | LED.Green;
                }
                if (redCheckBox1.Checked)
                {
                    entry.LED = entry.LED | LED.Red;
                }

                // The limits are typed in the user's temperature unit for this source and are
                // converted to Celsius before they reach the device.
                entry.MinRange = MinRangeNumericUpdown1.Value.LocalTempUnitToCelsius(source);
                entry.MaxRange = MaxRangeNumericUpDown1.Value.LocalTempUnitToCelsius(source);

                // The index passed here must match the index given to the entry's constructor;
                // each block repeats this pattern with the next index.
                ratioDevice.SetVisualAlarmEntry(source, 0, entry, force);
            }

            // Range 2
            entry = new VisualAlarmEntry(source, 1);
            {
                entry.Index = 1;
                if (blueCheckBox2.Checked)
                {
                    entry.LED = entry.LED | LED.Blue;
                }
                if (greenCheckBox2.Checked)
                {
                    entry.LED = entry.LED | LED.Green;
                }
                if (redCheckBox2.Checked)
                {
                    entry.LED = entry.LED | LED.Red;
                }

                entry.MinRange = MinRangeNumericUpdown2.Value.LocalTempUnitToCelsius(source);
                entry.MaxRange = MaxRangeNumericUpDown2.Value.LocalTempUnitToCelsius(source);

                ratioDevice.SetVisualAlarmEntry(source, 1, entry, force);
            }

            // Range 3
            entry = new VisualAlarmEntry(source, 2);
            {
                if (blueCheckBox3.Checked)
                {
                    entry.LED = entry.LED | LED.Blue;
                }
                if (greenCheckBox3.Checked)
                {
                    entry.LED = entry.LED | LED.Green;
                }
                if (redCheckBox3.Checked)
                {
                    entry.LED = entry.LED | LED.Red;
                }

                entry.MinRange = MinRangeNumericUpdown3.Value.LocalTempUnitToCelsius(source);
                entry.MaxRange = MaxRangeNumericUpDown3.Value.LocalTempUnitToCelsius(source);

                ratioDevice.SetVisualAlarmEntry(source, 2, entry, force);
            }

            // Range 4
            entry = new VisualAlarmEntry(source, 3);
            {
                if (blueCheckBox4.Checked)
                {
                    entry.LED = entry.LED | LED.Blue;
                }
                if (greenCheckBox4.Checked)
                {
                    entry.LED = entry.LED | LED.Green;
                }
                if (redCheckBox4.Checked)
                {
                    entry.LED = entry.LED | LED.Red;
                }

                entry.MinRange = MinRangeNumericUpdown4.Value.LocalTempUnitToCelsius(source);
                entry.MaxRange = MaxRangeNumericUpDown4.Value.LocalTempUnitToCelsius(source);

                ratioDevice.SetVisualAlarmEntry(source, 3, entry, force);
            }

            // Range 5
            entry = new VisualAlarmEntry(source, 4);
            {
                if (blueCheckBox5.Checked)
                {
                    entry.LED = entry.LED | LED.Blue;
                }
                if (greenCheckBox5.Checked)
                {
                    entry.LED = entry.LED | LED.Green;
                }
                if (redCheckBox5.Checked)
                {
                    entry.LED = entry.LED | LED.Red;
                }

                entry.MinRange = MinRangeNumericUpdown5.Value.LocalTempUnitToCelsius(source);
                entry.MaxRange = MaxRangeNumericUpDown5.Value.LocalTempUnitToCelsius(source);

                ratioDevice.SetVisualAlarmEntry(source, 4, entry, force);
            }

            // Range 6
            entry = new VisualAlarmEntry(source, 5);
            {
                if (blueCheckBox6.Checked)
                {
                    entry.LED = entry.LED | LED.Blue;
                }
                if (greenCheckBox6.Checked)
                {
                    entry.LED = entry.LED | LED.Green;
                }
                if (redCheckBox6.Checked)
                {
                    entry.LED = entry.LED | LED.Red;
                }

                entry.MinRange = MinRangeNumericUpdown6.Value.LocalTempUnitToCelsius(source);
                entry.MaxRange = MaxRangeNumericUpDown6.Value.LocalTempUnitToCelsius(source);

                ratioDevice.SetVisualAlarmEntry(source, 5, entry, force);
            }

            // Range 7
            entry = new VisualAlarmEntry(source, 6);
            {
                if (blueCheckBox7.Checked)
                {
                    entry.LED = entry.LED | LED.Blue;
                }
                if (greenCheckBox7.Checked)
                {
                    entry.LED = entry.LED | LED.Green;
                }
                if (redCheckBox7.Checked)
                {
                    entry.LED = entry.LED | LED.Red;
                }

                entry.MinRange = MinRangeNumericUpdown7.Value.LocalTempUnitToCelsius(source);
                entry.MaxRange = MaxRangeNumericUpDown7.Value.LocalTempUnitToCelsius(source);

                ratioDevice.SetVisualAlarmEntry(source, 6, entry, force);
            }

            // Range 8
            entry = new VisualAlarmEntry(source, 7);
            {
                if (blueCheckBox8.Checked)
                {
                    entry.LED = entry.LED | LED.Blue;
                }
                if (greenCheckBox8.Checked)
                {
                    entry.LED = entry.LED | LED.Green;
                }
                if (redCheckBox8.Checked)
                {
                    entry.LED = entry.LED | LED.Red;
                }

                entry.MinRange = MinRangeNumericUpdown8.Value.LocalTempUnitToCelsius(source);
                entry.MaxRange = MaxRangeNumericUpDown8.Value.LocalTempUnitToCelsius(source);

                ratioDevice.SetVisualAlarmEntry(source, 7, entry, force);
            }
        }


        /// <summary>
        /// Sends the user field calibration, an offset and a gain for each of ratio, T1 and T2,
        /// then lets the interface control apply the bus parameters.
        /// </summary>
        public void ApplyFieldCalibrationandBusParameter(bool force = false)
        {
            // Offsets are converted as temperature differences rather than absolute temperatures;
            // gains have no unit and are passed on as plain doubles.
            ratioDevice.SetUserFieldCalibrationRatioOffset(RatioFieldCalibrationOffsetNumericUpDown.Value.LocalTempUnitDifferenceToCelsius(), force);
            ratioDevice.SetUserFieldCalibrationRatioGain((double)RatioFieldCalibrationGainNumericUpDown.Value, force);

            ratioDevice.SetUserFieldCalibrationT1Offset(TopFieldCalibrationOffsetNumericUpDown.Value.LocalTempUnitDifferenceToCelsius(), force);
            ratioDevice.SetUserFieldCalibrationT1Gain((double)TopFieldCalibrationGainNumericUpDown.Value, force);

            ratioDevice.SetUserFieldCalibrationT2Offset(BottomFieldCalibrationOffsetNumericUpDown.Value.LocalTempUnitDifferenceToCelsius(), force);
            ratioDevice.SetUserFieldCalibrationT2Gain((double)BottomFieldCalibrationGainNumericUpDown.Value, force);

            interfaceControl1.Apply(ratioDevice, force);
        }

        /// <summary>
        /// The general settings are sent before the post-processing settings.
        /// </summary>
        private void ApplySignalProcessing(bool force = false)
        {
            ApplyGeneral(force);
            ApplyPostProcessing(force);
        }

        /// <summary>
        /// Also sends the main display source, so it is written whenever this tab is applied, even
        /// if the display tab is not.
        /// </summary>
        private void ApplyGeneral(bool force = false)
        {
            ratioDevice.SetEmissivity((double)EmissivityNumericUpDown.Value, force);
            ratioDevice.SetSlope((double)SlopeNumericUpDown.Value, force);
            ratioDevice.SetPanelLock(this.PanelLockButton.ImageIndex == 1, force);
            ratioDevice.SetProcessSource(ProcessSourceComboBox.Get<ProcessSource>(), force);
            ratioDevice.SetMainDisplaySource(MainDisplaySourceComboBox.Get<Source>(), force);

            ratioDevice.SetMaxAttenuation((double)MaxAttenuationNumericUpDown.Value, force);
            ratioDevice.SetMaxAttenuationMode(MaxAttenuationComboBox.Get<MaxAttenuationMode>(), force);
            // The fixed attenuation value is read as a temperature of the TRatio source, so the
            // unit conversion follows that source.
            ratioDevice.SetMaxAttenuationFixedValue(FixedTRatioValueNumericUpDown.GetTempValue(Source.TRatio), force);

            // Min attenuation, optical sets and the dirty window are sent only when the model info
            // reports the feature, so their controls are ignored on other models.
            if (ratioDevice.ratioConfiguration.RatioModelInfo.HasMinAttenuation())
            {
                ratioDevice.SetMinAttenuation((double)MinAttenuationNumericUpDown.Value, force);
                ratioDevice.SetMinAttenuationMode(MinAttenuationComboBox.Get<MaxAttenuationMode>(), force);
                ratioDevice.SetMinAttenuationFixedValue(FixedMinAttnTRatioValueNumericUpDown.GetTempValue(Source.TRatio), force);
            }

            if (ratioDevice.ratioConfiguration.RatioModelInfo.HasOpticalSets())
            {
                // The control counts optical sets from 1 and the device counts from 0, so a shown
                // value of 1 is sent as byte 0.
                ratioDevice.SetOpticalSet((byte)(opticalSetNumericUpDown.Value - 1), force);
            }

            if (ratioDevice.ratioConfiguration.RatioModelInfo.HasDirtyWindow())
            {
                ratioDevice.SetDirtyWindowActive(SmartRatioMeasurementActive, force);
            }

            // This reference temperature goes to the application preferences, not to the device,
            // and is stored on every call whatever force says.
            State.Get().Preferences.SmartRatioMeasurement.TRefForDynamicSlope = (double)ActualTemperatureNumericUpDown.Value;
        }

        /// <summary>
        /// Maps tab page names to their Apply methods and runs only the pages that are still in the
        /// tab control, in their on-screen order. The keys must be distinct, because Dictionary.Add
        /// throws on a duplicate name.
        /// </summary>
        protected override void Apply(bool force = false)
        {
            Dictionary<string, Action<bool>> tabPages = new Dictionary<string, Action<bool>>();
            tabPages.Add(SignalProcessingTabPage.Name, ApplySignalProcessing);
            tabPages.Add(OutputTabPage.Name, ApplyOutput);
            tabPages.Add(IOPinTabPage.Name, ApplyIOPins);
            tabPages.Add(DisplayTabPage.Name, ApplyDisplay);
            tabPages.Add(AdvancedSettingsTabPage.Name, ApplyFieldCalibrationandBusParameter);
            tabPages.Add(fieldCalibrationTabPage.Name, ApplyFieldCalibrationDisti);
            tabPages.Add(BurstStringConfiguration.Name, ApplyBurstStringConfiguration);

            try
            {
                // Pages with no entry in the map are skipped without error.
                foreach (TabPage tabPage in ParameterTabControl.TabPages)
                {
                    if (tabPages.ContainsKey(tabPage.Name))
                    {
                        tabPages[tabPage.Name](force);
                    }
                }
            }
            catch (IOException ex)
            {
                // Only IOException is caught and shown; once it is thrown, the pages after the
                // failing one are not applied, and other exceptions reach the caller.
                State.Get().ShowError(ex);
            }
        }

        /// <summary>
        /// Sends the distributor field calibration and recalculates it on the device once if any
        /// value differs from the stored configuration.
        /// </summary>
        private void ApplyFieldCalibrationDisti(bool force = false)
        {
            // Each comparison ORs 1 into this flag, so one differing value of the six is enough.
            // For example, only the top gain moving from 1.00 to 1.02 still triggers a single
            // UpdateDistiCalibration.
            int changed = 0;
            double val;
            var d = ratioDevice.ratioConfiguration.DistiFieldCalibration;

            val = ratioOffsetDistiNumericUpDown.Value.LocalTempUnitDifferenceToCelsius();
            // Compares against the stored value before the setter runs, with exact double equality
            // and no tolerance.
            changed |= (val != d.RatioOffset) ? 1 : 0;
            ratioDevice.SetDistiFieldCalibrationRatioOffset(val, force);

            val = (double)ratioGainDistiNumericUpDown.Value;
            changed |= (val != d.RatioGain) ? 1 : 0;
            ratioDevice.SetDistiFieldCalibrationRatioGain(val, false);

            val = topOffsetDistiNUmericUpDown.Value.LocalTempUnitDifferenceToCelsius();
            changed |= (val != d.TopOffset) ? 1 : 0;
            ratioDevice.SetDistiFieldCalibrationT1Offset(val, force);

            val = (double)topGainDistiNumericUpDown.Value;
            changed |= (val != d.TopGain) ? 1 : 0;
            ratioDevice.SetDistiFieldCalibrationT1Gain(val, force);

            val = bottomOffsetDistiNumericUpDown.Value.LocalTempUnitDifferenceToCelsius();
            changed |= (val != d.BottomOffset) ? 1 : 0;
            ratioDevice.SetDistiFieldCalibrationT2Offset(val, force);

            val = (double)bottomGainDistiNumericUpDown.Value;
            changed |= (val != d.BottomGain) ? 1 : 0;
            ratioDevice.SetDistiFieldCalibrationT2Gain(val, force);

            if (changed != 0)
            {
                ratioDevice.UpdateDistiCalibration();
            }
        }

        private void ApplyBurstStringConfiguration(bool force = false)
        {
        }

        /// <summary>
        /// Clears the restore flag before closing, so FormClosing keeps the applied settings
        /// instead of restoring the earlier ones.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            restoreInitialPyroConfigAfterClose = false;
            currentDialogresult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closing here runs FormClosing, which restores the earlier configuration whenever the
        /// restore flag is still set.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Toggles the lock state kept in ImageIndex, where 1 means locked; ApplyGeneral reads the
        /// same index when it sends the panel lock.
        /// </summary>
        private void PanelLockButton_Click(object sender, EventArgs e)
        {
            // (index + 1) % 2 swaps between 0 and 1: 1 gives 0, which is unlocked, and 0 gives 1.
            PanelLockButton.ImageIndex = (PanelLockButton.ImageIndex + 1) % 2;
            PanelLockButton.Text = PanelLockButton.ImageIndex == 0 ? Strings.PANEL_UNLOCKED.Get() : Strings.PANEL_LOCKED.Get();

            Control_ValueChanged(sender, e);
        }

        /// <summary>
        /// Asks for a file name, applies the form to the device, then writes the device
        /// configuration into the chosen file.
        /// </summary>
        private void SaveConfigButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "cfg";
            saveFileDialog.FileName = ratioDevice.Info.GetUniqueName();
            // Three filter entries: cfg, txt and all files; the default extension is cfg.
            saveFileDialog.Filter = "Config files (*.cfg)|*.cfg|Text files (*.txt)|*.txt|All files (*.*)|*.*";

            // Cancelling the dialog returns before anything is applied to the device.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Applied first so that the saved file reflects the values now in the form and not
            // only the last applied ones.
            Apply(false);

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            using (StreamWriter sw = new StreamWriter(saveFileDialog.OpenFile()))
            {
                ratioDevice.SaveDeviceConfigurationToFile(sw);
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Loads a configuration file into the device and then refills the form from the device's
        /// configuration.
        /// </summary>
        private void LoadConfigButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // A false result only shows a message; the form is still refilled below from whatever
            // configuration the device now holds.
            if (!ratioDevice.LoadDeviceConfigurationFromFile(openFileDialog.FileName))
            {
                MessageBox.Show("LoadConfig has failed becasue one or more config parameters are missing.");
            }

            System.Windows.Forms.Cursor.Current = Cursors.Default;

            FillDialog(ratioDevice.ratioConfiguration);
        }

        /// <summary>
        /// Runs on every close, whether from OK, Cancel or the window frame.
        /// </summary>
        private void ParameterForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is cleared only by OK here; while it is set, changes sent during this
            // session are undone.
            if (restoreInitialPyroConfigAfterClose)
            {
                RestoreLastPyrometerConfig();
            }

            videoControl.Close();
        }

        private void AveragingModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
        }

        private void CheckSumCheckBox_CheckedChanged_1(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
        }

        /// <summary>
        /// Reloads the eight alarm rows from the stored configuration for the newly chosen source.
        /// </summary>
        private void VisualAlarmRangesSourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Sets the filling flag while the rows are refilled and afterwards puts back the
            // previous value instead of false, so a call made during an outer fill keeps that fill
            // marked.
            bool wasFillingDialog = isFillingDialog;
            isFillingDialog = true;

            Source source = VisualAlarmRangesSourceComboBox.Get<Source>();

            FillAlarmEntries(ratioDevice.ratioConfiguration.VisualAlarm, source);

            isFillingDialog = wasFillingDialog;

            // Reported once after the refill with the flag restored, so the change of source
            // itself still counts as an edit.
            Control_ValueChanged(sender, e);
        }

        private void MaxAttenuationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
            // The fixed value panel is shown only in Fixed mode.
            MaxAttenuationFixedPanel.Visible = this.MaxAttenuationComboBox.Get<MaxAttenuationMode>() == MaxAttenuationMode.Fixed;
        }

        private void MinAttnModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
            // Min attenuation uses the same mode enum as max attenuation, and its fixed panel is
            // also shown only in Fixed mode.
            FixedMinAttnPanel.Visible = this.MinAttenuationComboBox.Get<MaxAttenuationMode>() == MaxAttenuationMode.Fixed;
        }

        /// <summary>
        /// Enables the hold time controls for Peak and Floor, and the threshold and hysteresis
        /// controls for the two hysteresis modes; Off and any other value disable both groups.
        /// </summary>
        private void HoldModeCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);

            bool holdTimeEnabled = false;
            bool holdHysteresisThresholdEnabled = false;

            switch (HoldModeCombobox.Get<HoldMode>())
            {
                case HoldMode.Off:
                    holdTimeEnabled = false;
                    holdHysteresisThresholdEnabled = false;
                    break;
                case HoldMode.Peak:
                case HoldMode.Floor:
                    holdTimeEnabled = true;
                    holdHysteresisThresholdEnabled = false;
                    break;
                case HoldMode.PeakHysteresis:
                case HoldMode.FloorHysteresis:
                    holdTimeEnabled = false;
                    holdHysteresisThresholdEnabled = true;
                    break;
                default:
                    holdTimeEnabled = false;
                    holdHysteresisThresholdEnabled = false;
                    break;
            }


            HoldtimeLabel.Enabled = holdTimeEnabled;
            holdtimeNumericUpDown.Enabled = holdTimeEnabled;
            holdInfiniteTimeCheckBox.Enabled = holdTimeEnabled;

            holdThresholdUnitLabel.Enabled = holdHysteresisThresholdEnabled;
            HoldThresholdNumericUpDown.Enabled = holdHysteresisThresholdEnabled;
            holdHysteresisUnitLabel.Enabled = holdHysteresisThresholdEnabled;
            HoldHysteresisNumericUpDown.Enabled = holdHysteresisThresholdEnabled;
        }

        private void holdInfiniteTimeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);

            // An infinite hold time makes the numeric hold time meaningless, so its field is
            // disabled while the box is checked.
            holdtimeNumericUpDown.Enabled = !holdInfiniteTimeCheckBox.Checked;
        }



        /// <summary>
        /// Shows the emissivity divided by the slope with three decimals, for example 0.900 / 1.050
        /// gives 0.857; the slope must be nonzero, because decimal division by zero throws
        /// DivideByZeroException.
        /// </summary>
        private void CalcAndSetEmissivity2()
        {
            this.emissivity2TextBox.Text = (this.EmissivityNumericUpDown.Value / this.SlopeNumericUpDown.Value).ToString("0.000");
        }
        private void EmissivityNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
            CalcAndSetEmissivity2();
        }

        private void SlopeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
            CalcAndSetEmissivity2();
        }

        private void SetAsDafaultButton_Click(object sender, EventArgs e)
        {
            if (Strings.SET_AS_DEFAULT_QUESTION.ShowYesNoQuestion() == System.Windows.Forms.DialogResult.Yes)
            {
                Apply();
                if (!this.ratioDevice.SetAsFactoryDefault())
                {
                    MessageBox.Show("Error when setting as Default.");
                    return;
                }

                MessageBox.Show(Strings.SUCCESS.Get());
            }
        }

        private void SetDistiFieldCalibrationAsDefaultButton_Click(object sender, EventArgs e)
        {
            if (Strings.SET_AS_DEFAULT_QUESTION.ShowYesNoQuestion() == DialogResult.Yes)
            {
                Apply();
                if (!ratioDevice.SetCaliAsFactoryDefault())
                {
                    MessageBox.Show("Error when setting as Default.");
                    return;
                }

                MessageBox.Show(Strings.SUCCESS.Get());
            }
        }

        /// <summary>
        /// The smart averaging threshold and its label are enabled only in Accuracy mode.
        /// </summary>
        private void AveragingModeComboBox_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            bool isSmartAveragingMode = this.AveragingModeComboBox.Get<AverageMode>() == AverageMode.Accuracy;

            this.SmartAveragingThresholdNumericUpDown.Enabled = isSmartAveragingMode;
            this.smartAveragingHysteresisUnitLabel.Enabled = isSmartAveragingMode;
            Control_ValueChanged(sender, e);
        }

        /// <summary>
        /// Maps both '.' and ',' to the first character of the current culture's decimal separator,
        /// so either key enters a decimal point; in a culture that uses a comma, '.' becomes ','.
        /// </summary>
        private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar == '.') || (e.KeyChar == ','))
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
        }





        /// <summary>
        /// Manual hides the chart and the point boxes and enables the calibration fields for
        /// typing. OnePoint and TwoPoint show the chart and one or both point boxes and disable the
        /// fields, which are then computed.
        /// </summary>
        private void DistiFieldCalibrationModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);

            switch (fieldCalibrationModeComboBox.Get<FieldCalibrationMode>())
            {
                case FieldCalibrationMode.Manual:
                    DistiFieldCalibrationChart.Visible = false;
                    p1FieldCalibrationGroupBox.Visible = false;
                    p2FieldCalibrationGroupBox.Visible = false;
                    EnableDistiFieldCal(true);
                    break;
                case FieldCalibrationMode.OnePoint:
                    DistiFieldCalibrationChart.Visible = true;
                    p1FieldCalibrationGroupBox.Visible = true;
                    p2FieldCalibrationGroupBox.Visible = false;
                    EnableDistiFieldCal(false);
                    break;
                case FieldCalibrationMode.TwoPoint:
                    DistiFieldCalibrationChart.Visible = true;
                    p1FieldCalibrationGroupBox.Visible = true;
                    p2FieldCalibrationGroupBox.Visible = true;
                    EnableDistiFieldCal(false);
                    break;
                // A mode not handled above throws instead of leaving the layout unchanged.
                default: throw new ArgumentException();
            }
        }

        /// <summary>
        /// Recalculates on every point edit only when auto calculate is checked; otherwise the
        /// Calculate button does it.
        /// </summary>
        private void DistiFieldCalibrationPoints_ValueChanged(object sender, EventArgs e)
        {
            if (DistiFieldCalibrationAutoCalculateCheckbox.Checked)
            {
                CalculateDistiFieldCalibrationPoints();
            }
        }

        /// <summary>
        /// Shows the chart for the point modes and writes new gains and offsets from the entered
        /// points; Manual and unknown modes leave the fields as they are.
        /// </summary>
        private void CalculateDistiFieldCalibrationPoints()
        {
            FieldCalibrationMode mode = fieldCalibrationModeComboBox.Get<FieldCalibrationMode>();
            DistiFieldCalibrationChart.Visible = mode != FieldCalibrationMode.Manual;

            switch (mode)
            {
                case FieldCalibrationMode.Manual:
                    break;
                case FieldCalibrationMode.OnePoint:
                    DistiP1FieldCalChanged();
                    break;
                case FieldCalibrationMode.TwoPoint:
                    DistiP2FieldCalChanged();
                    break;
            }
        }

        /// <summary>
        /// The success message is shown after every calculation, including in Manual mode, where
        /// nothing is calculated.
        /// </summary>
        private void DistiFieldCalibrationCalculateButton_Click(object sender, EventArgs e)
        {
            CalculateDistiFieldCalibrationPoints();
            MessageBox.Show(Strings.SUCCESS.Get());
        }

        /// <summary>
        /// Series 0 to 3 hold the lines and series 4 to 7 the marked point for each of them. Series
        /// 0 is the reference line with x equal to y at the set value, and series 1 to 3 pass
        /// through the set value and the actual ratio, T1 and T2 readings.
        /// </summary>
        private void DistiP1ChangedUpdateChart()
        {
            decimal xValue;
            DataPointCollection points;
            DataPointCollection drawPoints;

            xValue = p1SetNumericUpDown.Value;

            points = DistiFieldCalibrationChart.Series[0].Points;
            drawPoints = DistiFieldCalibrationChart.Series[4].Points;
            MakeLineWithOnePoint(points, drawPoints, xValue, xValue);

            points = DistiFieldCalibrationChart.Series[1].Points;
            drawPoints = DistiFieldCalibrationChart.Series[5].Points;
            MakeLineWithOnePoint(points, drawPoints, xValue, p1ActualRatioNumericUpDown.Value);

            points = DistiFieldCalibrationChart.Series[2].Points;
            drawPoints = DistiFieldCalibrationChart.Series[6].Points;
            MakeLineWithOnePoint(points, drawPoints, xValue, p1ActualT1NumericUpDown.Value);

            points = DistiFieldCalibrationChart.Series[3].Points;
            drawPoints = DistiFieldCalibrationChart.Series[7].Points;
            MakeLineWithOnePoint(points, drawPoints, xValue, p1ActualT2NumericUpDown.Value);

            DistiFieldCalibrationChart.Update();
        }

        /// <summary>
        /// Draws a line of slope 1 through (x1, y1) from x1 - 20 to x1 + 120, marking only (x1,
        /// y1). For (800, 790) the line gets (780, 770), (800, 790), (900, 890) and (920, 910).
        /// </summary>
        private void MakeLineWithOnePoint(DataPointCollection points, DataPointCollection drawPoints, decimal x1, decimal y1)
        {
            renewSeriesValues(points,
                x1 - 20, y1 - 20,
                x1, y1,
                x1 + 100, y1 + 100,
                x1 + 120, y1 + 120);
            renewSeriesValues(drawPoints, x1, y1);
        }

        /// <summary>
        /// Draws the line through two points, extended by 20 on the x axis at each end, and marks
        /// both points.
        /// </summary>
        private void MakeLineWithTwoPoints(DataPointCollection points, DataPointCollection drawPoints, decimal x1, decimal y1, decimal x2, decimal y2)
        {
            // Equal x values would divide by zero, so they fall back to the slope 1 line through
            // the first point.
            if (x2 - x1 == 0)
            {
                MakeLineWithOnePoint(points, drawPoints, x1, y1);
                return;
            }

            // For (800, 790) and (1200, 1210), gain = 420 / 400 = 1.05, so the ends are (780, 769)
            // and (1220, 1231).
            decimal gain = (y2 - y1) / (x2 - x1);

            renewSeriesValues(points,
                x1 - 20, y1 - 20 * gain,
                x1, y1,
                x2, y2,
                x2 + 20, y2 + 20 * gain
                );
            renewSeriesValues(drawPoints, x1, y1, x2, y2);
        }

        /// <summary>
        /// Replaces a series' points with (x, y) pairs taken in order from the flat argument list.
        /// </summary>
        private void renewSeriesValues(DataPointCollection points, params decimal[] data)
        {
            // An odd count cannot form pairs, so it throws and lists the values.
            if (data.Length % 2 != 0)
            {
                throw new ArgumentException("data must have even length but didn't, " + string.Join(",", data));
            }

            // Cleared first so the previous drawing is replaced and not added to.
            points.Clear();
            for (int i = 0; i < data.Length; i += 2)
            {
                points.AddXY(data[i], data[i + 1]);
            }
        }

        /// <summary>
        /// One point calibration resets each gain to 1 and moves each offset by set minus actual,
        /// starting from its present value. With offset 0, set 1000 and actual 990, the offset
        /// becomes 10.
        /// </summary>
        private void DistiP1FieldCalChanged()
        {
            DistiP1ChangedUpdateChart();
            ratioGainDistiNumericUpDown.SetNumericUpDown(1d);
            ratioOffsetDistiNumericUpDown.SetNumericUpDown(ratioOffsetDistiNumericUpDown.Value + p1SetNumericUpDown.Value - p1ActualRatioNumericUpDown.Value);
            topGainDistiNumericUpDown.SetNumericUpDown(1d);
            topOffsetDistiNUmericUpDown.SetNumericUpDown(topOffsetDistiNUmericUpDown.Value + p1SetNumericUpDown.Value - p1ActualT1NumericUpDown.Value);
            bottomGainDistiNumericUpDown.SetNumericUpDown(1d);
            bottomOffsetDistiNumericUpDown.SetNumericUpDown(bottomOffsetDistiNumericUpDown.Value + p1SetNumericUpDown.Value - p1ActualT2NumericUpDown.Value);
        }

        /// <summary>
        /// Two point calibration computes a gain and an offset for each of ratio, T1 and T2 from
        /// the two shared set values and that channel's own two actual readings.
        /// </summary>
        private void DistiP2FieldCalChanged()
        {
            p2ChangedUpdateChart();

            // The result of each calculation is given the gain and the offset control of its
            // channel, here the ratio pair.
            GainAndOffset.Calculate(
                p1SetNumericUpDown.Value,
                p1ActualRatioNumericUpDown.Value,
                p2SetNumericUpDown.Value,
                DistiP2ActualRatioNumericUpDown.Value)
                .Update(ratioGainDistiNumericUpDown, ratioOffsetDistiNumericUpDown);

            GainAndOffset.Calculate(
                p1SetNumericUpDown.Value,
                p1ActualT1NumericUpDown.Value,
                p2SetNumericUpDown.Value,
                DistiP2ActualT1NumericUpDown.Value)
                .Update(topGainDistiNumericUpDown, topOffsetDistiNUmericUpDown);
            GainAndOffset.Calculate(
                p1SetNumericUpDown.Value,
                p1ActualT2NumericUpDown.Value,
                p2SetNumericUpDown.Value,
                DistiP2ActualT2NumericUpDown.Value)
                .Update(bottomGainDistiNumericUpDown, bottomOffsetDistiNumericUpDown);
        }
    }
}
