/*
 * Copies the values a user has edited in the CTxM parameter form onto the device object through
 * its setters, and handles the form's buttons, timer and control events. Apply maps each tab
 * page's Name to a per-page action and then runs the action for every page currently in
 * ParameterTabControl, passing on one force flag. Most per-page methods cast combo box indexes
 * directly to device enums and convert temperatures from the local unit to Celsius before calling
 * a setter. Save, Load and Set-as-default go through Apply or FillDialog so the device object and
 * the form stay in step. OK clears restoreInitialPyroConfigAfterClose, and FormClosing restores
 * the last configuration whenever that flag is still set.
 */
namespace CompactPlusConnect.CTxM
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    using CompactPlusConnect.UI;
    using CompactPlusConnect.Util;



    using NLog;


    /// <summary>
    /// The CTxM parameter form
    /// </summary>
    public partial class CTxMParameterForm : ParameterForm
    {
        /// <summary>
        /// Applies the post processing.
        /// </summary>
        /// <param name="force">If set to <c>true</c> [force].</param>
        private void ApplyPostProcessing(bool force = false)
        {
            // Picks one of two parallel sets of hold and averaging controls. The "_1" set is used
            // when the model reports process charts and the classic setup preference is off;
            // otherwise the plain set is used. Both branches make the same seven device calls in
            // the same order, so a change to one branch usually needs the same change in the
            // other.
            if (((PyrometerCommunication.Devices.PyroConfig)ctxMDevice.ctxMConfiguration).ModelInfo.HasProcesscharts() && !State.Get().Preferences.ClassicParameterSetupenabledforCT)
            {
                // SelectedIndex is cast straight to HoldMode, so the combo box item order must
                // match the enum's numeric values. An index of -1 (nothing selected) is cast as
                // well.
                ctxMDevice.SetHoldMode((PyrometerCommunication.CTxM.HoldMode)this.HoldModeCombobox_1.SelectedIndex, force);
                // When the infinite checkbox is ticked, the numeric box is ignored and
                // INFINITE_HOLD_TIME is sent in its place.
                double holdTime = this.holdInfiniteTimeCheckBox_1.Checked ? PyrometerCommunication.CTxM.CTxMConfiguration.INFINITE_HOLD_TIME : (double)this.holdtimeNumericUpDown_1.Value;

                ctxMDevice.SetHoldTime(holdTime, force);
                // The threshold goes through the absolute-temperature conversion and the
                // hysteresis through the difference conversion. Swapping the two would send the
                // wrong Celsius value whenever the local unit is not Celsius.
                ctxMDevice.SetHoldThreshold(FormUtil.LocalTempUnitToCelsius(this.HoldThresholdNumericUpDown_1.Value), force);
                ctxMDevice.SetHoldHysteresis(FormUtil.LocalTempUnitDifferenceToCelsius(this.HoldHysteresisNumericUpDown_1.Value), force);
                ctxMDevice.SetAverageTime((double)this.AveragingTimeNumericUpDown_1.Value, force);
                ctxMDevice.SetAverageMode((PyrometerCommunication.CTxM.AverageMode)this.AveragingModeComboBox_1.SelectedIndex, force);
                // The smart averaging threshold is sent whatever the averaging mode is, even while
                // the averaging mode handler has disabled its control.
                ctxMDevice.SetSmartAveragingThreshold(FormUtil.LocalTempUnitToCelsius(this.SmartAveragingThresholdNumericUpDown_1.Value), force);
            }
            else
            {
                // Classic layout: the same sequence of calls, reading the controls without the
                // "_1" suffix.
                ctxMDevice.SetHoldMode((PyrometerCommunication.CTxM.HoldMode)this.HoldModeCombobox.SelectedIndex, force);
                double holdTime = this.holdInfiniteTimeCheckBox.Checked ? PyrometerCommunication.CTxM.CTxMConfiguration.INFINITE_HOLD_TIME : (double)this.holdtimeNumericUpDown.Value;

                ctxMDevice.SetHoldTime(holdTime, force);
                ctxMDevice.SetHoldThreshold(FormUtil.LocalTempUnitToCelsius(this.HoldThresholdNumericUpDown.Value), force);
                ctxMDevice.SetHoldHysteresis(FormUtil.LocalTempUnitDifferenceToCelsius(this.HoldHysteresisNumericUpDown.Value), force);
                ctxMDevice.SetAverageTime((double)this.AveragingTimeNumericUpDown.Value, force);
                ctxMDevice.SetAverageMode((PyrometerCommunication.CTxM.AverageMode)this.AveragingModeComboBox.SelectedIndex, force);
                ctxMDevice.SetSmartAveragingThreshold(FormUtil.LocalTempUnitToCelsius(this.SmartAveragingThresholdNumericUpDown.Value), force);
            }
        }

        /// <summary>
        /// Applies the output.
        /// </summary>
        /// <param name="force">force apply all pages</param>
        private void ApplyOutput(bool force = false)
        {
            // Each output control writes one output of the device; the second argument is the
            // zero-based output number.
            this.outputControl1.Apply(this.ctxMDevice, 0, force);
            this.outputControl2.Apply(this.ctxMDevice, 1, force);

            // The AL2 source is read once and handed to both numeric controls, so their
            // temperature conversion can depend on the selected source.
            PyrometerCommunication.CTxM.Source source = (PyrometerCommunication.CTxM.Source)this.DigitalOutputModeComboBox.SelectedIndex;
            ctxMDevice.SetAL2Source(source, force);
            ctxMDevice.SetAL2Threshold(this.DigitalOutputThresholdNumericUpDown.GetTempValue(source), force);
            ctxMDevice.SetAL2Hysteresis(this.DigitalOutputHysteresisNumericUpDown.GetTempDiffValue(source), force);
            ctxMDevice.SetAL2Normally((PyrometerCommunication.Devices.Normally)this.DigitalOutputNormallyComboBox.SelectedIndex, force);
            ctxMDevice.SetAL2DifferenceMode((PyrometerCommunication.Devices.DifferenceMode)this.DigitalOutputDifferenceModeComboBox.SelectedIndex, force);

            // The relays control is applied last and receives only the force flag, not the device.
            this.relaysControl.Apply(force);
        }

        /// <summary>
        /// Applies io pin.
        /// </summary>
        /// <param name="force">if set to <c>true</c> all pages will be shown and values set</param>
        public void ApplyIOPins(bool force = false)
        {
            State.Get().Preferences.UncommittedValueParameter.ActiveChannel = 0; //IOpins (channel1) should always be activated in parameter setup window.

            // The three I/O pin controls write pins 0, 1 and 2 in turn.
            this.ioPinControl1.Apply(this.ctxMDevice, 0, force);
            this.ioPinControl2.Apply(this.ctxMDevice, 1, force);
            this.ioPinControl3.Apply(this.ctxMDevice, 2, force);
        }

        /// <summary>
        /// Applies the display.
        /// </summary>
        /// <param name="force">if set to <c>true</c> all pages will be shown and values set</param>
        private void ApplyDisplay(bool force = false)
        {
            ctxMDevice.SetMainDisplaySource((PyrometerCommunication.CTxM.Source)this.MainDisplaySourceComboBox.SelectedIndex, force);

            // One source is read for all eight visual alarm entries. It is sent to the device and
            // also used as the key of every entry below.
            PyrometerCommunication.CTxM.Source visualAlarmSource = (PyrometerCommunication.CTxM.Source)this.VisualAlarmRangesSourceComboBox.SelectedIndex;
            ctxMDevice.SetVisualAlarmSource(visualAlarmSource, force);

            // Each entry starts from the constructor's LED value, and each ticked checkbox ORs in
            // one flag: blue adds Third, green adds Second and red adds First. For example, blue
            // and red ticked gives Third | First. The same pattern repeats for entries 0 to 7.
            PyrometerCommunication.CTxM.VisualAlarmEntry entry1 = new PyrometerCommunication.CTxM.VisualAlarmEntry(visualAlarmSource, 0);
            if (this.blueCheckBox1.Checked)
            {
                entry1.LED |= PyrometerCommunication.CTxM.LED.Third;
            }

            if (this.greenCheckBox1.Checked)
            {
                entry1.LED |= PyrometerCommunication.CTxM.LED.Second;
            }

            if (this.redCheckBox1.Checked)
            {
                entry1.LED |= PyrometerCommunication.CTxM.LED.First;
            }

            // The range limits are absolute temperatures, so both are converted to Celsius before
            // the entry is stored.
            entry1.MinRange = FormUtil.LocalTempUnitToCelsius(this.MinRangeNumericUpdown1.Value);
            entry1.MaxRange = FormUtil.LocalTempUnitToCelsius(this.MaxRangeNumericUpDown1.Value);
            ctxMDevice.SetVisualAlarmEntry(visualAlarmSource, 0, entry1, force);

            PyrometerCommunication.CTxM.VisualAlarmEntry entry2 = new PyrometerCommunication.CTxM.VisualAlarmEntry(visualAlarmSource, 1);
            if (this.blueCheckBox2.Checked)
            {
                entry2.LED |= PyrometerCommunication.CTxM.LED.Third;
            }

            if (this.greenCheckBox2.Checked)
            {
                entry2.LED |= PyrometerCommunication.CTxM.LED.Second;
            }

            if (this.redCheckBox2.Checked)
            {
                entry2.LED |= PyrometerCommunication.CTxM.LED.First;
            }

            entry2.MinRange = FormUtil.LocalTempUnitToCelsius(this.MinRangeNumericUpdown2.Value);
            entry2.MaxRange = FormUtil.LocalTempUnitToCelsius(this.MaxRangeNumericUpDown2.Value);
            ctxMDevice.SetVisualAlarmEntry(visualAlarmSource, 1, entry2, force);

            PyrometerCommunication.CTxM.VisualAlarmEntry entry3 = new PyrometerCommunication.CTxM.VisualAlarmEntry(visualAlarmSource, 2);
            if (this.blueCheckBox3.Checked)
            {
                entry3.LED |= PyrometerCommunication.CTxM.LED.Third;
            }

            if (this.greenCheckBox3.Checked)
            {
                entry3.LED |= PyrometerCommunication.CTxM.LED.Second;
            }

            if (this.redCheckBox3.Checked)
            {
                entry3.LED |= PyrometerCommunication.CTxM.LED.First;
            }

            entry3.MinRange = FormUtil.LocalTempUnitToCelsius(this.MinRangeNumericUpdown3.Value);
            entry3.MaxRange = FormUtil.LocalTempUnitToCelsius(this.MaxRangeNumericUpDown3.Value);
            ctxMDevice.SetVisualAlarmEntry(visualAlarmSource, 2, entry3, force);

            // This entry is built with index 0 and then has its Index set to 3, so it carries the
            // same slot number that is passed to SetVisualAlarmEntry.
            PyrometerCommunication.CTxM.VisualAlarmEntry entry4 = new PyrometerCommunication.CTxM.VisualAlarmEntry(visualAlarmSource, 0);
            entry4.Index = 3;
            if (this.blueCheckBox4.Checked)
            {
                entry4.LED |= PyrometerCommunication.CTxM.LED.Third;
            }

            if (this.greenCheckBox4.Checked)
            {
                entry4.LED |= PyrometerCommunication.CTxM.LED.Second;
            }

            if (this.redCheckBox4.Checked)
            {
                entry4.LED |= PyrometerCommunication.CTxM.LED.First;
            }

            entry4.MinRange = FormUtil.LocalTempUnitToCelsius(this.MinRangeNumericUpdown4.Value);
            entry4.MaxRange = FormUtil.LocalTempUnitToCelsius(this.MaxRangeNumericUpDown4.Value);
            ctxMDevice.SetVisualAlarmEntry(visualAlarmSource, 3, entry4, force);

            PyrometerCommunication.CTxM.VisualAlarmEntry entry5 = new PyrometerCommunication.CTxM.VisualAlarmEntry(visualAlarmSource, 4);
            if (this.blueCheckBox5.Checked)
            {
                entry5.LED |= PyrometerCommunication.CTxM.LED.Third;
            }

            if (this.greenCheckBox5.Checked)
            {
                entry5.LED |= PyrometerCommunication.CTxM.LED.Second;
            }

            if (this.redCheckBox5.Checked)
            {
                entry5.LED |= PyrometerCommunication.CTxM.LED.First;
            }

            entry5.MinRange = FormUtil.LocalTempUnitToCelsius(this.MinRangeNumericUpdown5.Value);
            entry5.MaxRange = FormUtil.LocalTempUnitToCelsius(this.MaxRangeNumericUpDown5.Value);
            ctxMDevice.SetVisualAlarmEntry(visualAlarmSource, 4, entry5, force);

            PyrometerCommunication.CTxM.VisualAlarmEntry entry6 = new PyrometerCommunication.CTxM.VisualAlarmEntry(visualAlarmSource, 5);
            if (this.blueCheckBox6.Checked)
            {
                entry6.LED |= PyrometerCommunication.CTxM.LED.Third;
            }

            if (this.greenCheckBox6.Checked)
            {
                entry6.LED |= PyrometerCommunication.CTxM.LED.Second;
            }

            if (this.redCheckBox6.Checked)
            {
                entry6.LED |= PyrometerCommunication.CTxM.LED.First;
            }

            entry6.MinRange = FormUtil.LocalTempUnitToCelsius(this.MinRangeNumericUpdown6.Value);
            entry6.MaxRange = FormUtil.LocalTempUnitToCelsius(this.MaxRangeNumericUpDown6.Value);
            ctxMDevice.SetVisualAlarmEntry(visualAlarmSource, 5, entry6, force);

            PyrometerCommunication.CTxM.VisualAlarmEntry entry7 = new PyrometerCommunication.CTxM.VisualAlarmEntry(visualAlarmSource, 6);
            if (this.blueCheckBox7.Checked)
            {
                entry7.LED |= PyrometerCommunication.CTxM.LED.Third;
            }

            if (this.greenCheckBox7.Checked)
            {
                entry7.LED |= PyrometerCommunication.CTxM.LED.Second;
            }

            if (this.redCheckBox7.Checked)
            {
                entry7.LED |= PyrometerCommunication.CTxM.LED.First;
            }

            entry7.MinRange = FormUtil.LocalTempUnitToCelsius(this.MinRangeNumericUpdown7.Value);
            entry7.MaxRange = FormUtil.LocalTempUnitToCelsius(this.MaxRangeNumericUpDown7.Value);
            ctxMDevice.SetVisualAlarmEntry(visualAlarmSource, 6, entry7, force);

            PyrometerCommunication.CTxM.VisualAlarmEntry entry8 = new PyrometerCommunication.CTxM.VisualAlarmEntry(visualAlarmSource, 7);
            if (this.blueCheckBox8.Checked)
            {
                entry8.LED |= PyrometerCommunication.CTxM.LED.Third;
            }

            if (this.greenCheckBox8.Checked)
            {
                entry8.LED |= PyrometerCommunication.CTxM.LED.Second;
            }

            if (this.redCheckBox8.Checked)
            {
                entry8.LED |= PyrometerCommunication.CTxM.LED.First;
            }

            entry8.MinRange = FormUtil.LocalTempUnitToCelsius(this.MinRangeNumericUpdown8.Value);
            entry8.MaxRange = FormUtil.LocalTempUnitToCelsius(this.MaxRangeNumericUpDown8.Value);
            ctxMDevice.SetVisualAlarmEntry(visualAlarmSource, 7, entry8, force);
        }

        /// <summary>
        /// Applies the advanced settings.
        /// </summary>
        /// <param name="force">if set to <c>true</c> all pages will be shown and values set</param>
        public void AdvancedSettings(bool force = false)
        {
            // The lock state is read from the button's image: ImageIndex 1 means locked, and any
            // other index means unlocked.
            ctxMDevice.SetPanelLock(this.PanelLockButton.ImageIndex == 1, force);
            // The user field calibration offset and gain are always sent with force false,
            // whatever force the caller passed.
            ctxMDevice.SetUserFieldCalibrationOffset(this.UserFieldCalibrationOffsetNumericUpDown.GetTempDiffValue(), false);
            ctxMDevice.SetUserFieldCalibrationGain((double)this.UserFieldCalibrationGainNumericUpDown.Value, false);

            // The Ex barrier mode and custom value are only written when the model reports an Ex
            // barrier; otherwise those controls are not read.
            if (((PyrometerCommunication.Devices.PyroConfig)ctxMDevice.ctxMConfiguration).ModelInfo.HasExBarrier())
            {
                ctxMDevice.SetExBarrierMode((PyrometerCommunication.CTxM.ExBarrierMode)this.ExBarrierModecomboBox.SelectedIndex, force);
                ctxMDevice.SetExBarrierCustomvalue((double)this.ExBarrierCustomValue.Value, force);
            }

            this.interfaceControl1.Apply(this.ctxMDevice, force);
        }

        /// <summary>
        /// Registered when the single signal-processing page is shown. It writes the general
        /// settings first and then the post-processing settings, so both groups are written from
        /// one tab entry.
        /// </summary>
        private void ApplySignalProcessing(bool force = false)
        {
            ApplyGeneral(force);
            ApplyPostProcessing(force);
        }

        /// <summary>
        /// Delegates to the measurement setup control, which takes no force flag.
        /// </summary>
        private void ApplyMeasurementsSetup(bool force = false)
        {
            measurementSetup1.Apply();
        }

        /// <summary>
        /// Writes emission, transmission and ambient settings. The fixed ambient and transmission
        /// radiation temperatures are converted by their numeric controls, and no source is passed
        /// to them.
        /// </summary>
        private void ApplyGeneral(bool force = false)
        {
            ctxMDevice.SetEmissivity((double)this.EmissivityNumericUpDown.Value, force);
            ctxMDevice.SetTransmission((double)this.TransmissionNumericUpDown.Value, force);

            ctxMDevice.SetAmbientTemperatureSource((PyrometerCommunication.CTxM.AmbientTemperatureSource)this.AmbientTemperatureModeComboBox.SelectedIndex, force);
            ctxMDevice.SetAmbientTemperatureFix(FixedAmbientNumericUpDown.GetTempValue(), force);
            ctxMDevice.SetObjectTransmission((double)this.ObjectTransmissionNumericUpDown.Value, force);
            ctxMDevice.SetTransmissionRadiationFix(this.TransmissionRadiationFixTemperatureNumericUpDown.GetTempValue(), force);
        }

        /// <summary>
        /// Only pages still present in ParameterTabControl are applied, and they are applied in tab
        /// order. A registered action whose page is not in the control is never called.
        /// </summary>
        protected override void Apply(bool force = false)
        {
            Dictionary<string, Action<bool>> applyAction = new Dictionary<string, Action<bool>>();

            // SignalProcessing2_Tabpageactive selects the page layout. When it is false, one
            // combined action is registered. When it is true, measurement setup and
            // post-processing are registered separately, so general settings are not written by
            // this path.
            if (!SignalProcessing2_Tabpageactive)
            {
                applyAction.Add(SignalProcessingTabPage.Name, ApplySignalProcessing);
            }
            else
            {
                applyAction.Add(measurementSetup.Name, ApplyMeasurementsSetup);
                applyAction.Add(PostprocessingTabPage.Name, ApplyPostProcessing);
            }

            // Dictionary.Add throws ArgumentException on a duplicate key, so every registered tab
            // page must have a distinct Name.
            applyAction.Add(OutputTabPage.Name, ApplyOutput);
            applyAction.Add(IOPinTabPage.Name, ApplyIOPins);
            applyAction.Add(DisplayTabPage.Name, ApplyDisplay);
            applyAction.Add(AdvancedSettingsTabPage.Name, AdvancedSettings);
            applyAction.Add(fieldCalibrationTabPage.Name, ApplyFieldCalibrationDisti);
            applyAction.Add(MaterialTableTabPage.Name, ApplyMaterialTable);
            applyAction.Add(BurstStringConfiguration.Name, ApplyBurstStringConfiguration);

            // Only an IOException is caught here. It is shown to the user and stops the remaining
            // pages, while pages applied earlier keep their written values.
            try
            {
                foreach (TabPage page in ParameterTabControl.TabPages)
                {
                    if (page == null)
                    {
                        continue;
                    }

                    try
                    {
                        // A page with no action raises KeyNotFoundException, which is skipped.
                        // Any other exception from an action ends the apply.
                        applyAction[page.Name](force);
                    }
                    catch (KeyNotFoundException)
                    {
                        // A page without an action is only logged to the console.
                        Console.WriteLine("CTxMParameterForm Appy: Key not found: " + page.Name);
                    }
                }

            }
            catch (IOException ex)
            {
                State.Get().ShowError(ex);

                return;
            }
        }

        /// <summary>
        /// Counts how many of offset and gain differ from the stored disti calibration, writes both
        /// with force false, and calls UpdateDistiCalibration only if the count is not zero. For
        /// example, a stored offset of 0 with a new offset of 0.5 and an unchanged gain gives a
        /// count of 1, so the recalculation runs. The comparisons use exact double equality.
        /// </summary>
        private void ApplyFieldCalibrationDisti(bool force = false)
        {
            int recalculationCount = 0;

            PyrometerCommunication.CTxM.FieldCalibration distiFieldCalibration = this.ctxMDevice.ctxMConfiguration.DistiFieldCalibration;

            double newOffset = FormUtil.LocalTempUnitDifferenceToCelsius(this.DistiFieldCalibrationOffsetNumericUpDown.Value);
            // Each comparison runs before its own setter, so it sees the value stored before this
            // apply.
            recalculationCount += (newOffset != distiFieldCalibration.Offset) ? 1 : 0;
            this.ctxMDevice.SetDistiFieldCalibrationOffset(newOffset, false);

            double newGain = (double)this.DistiFieldCalibrationGainNumericUpDown.Value;
            recalculationCount += (newGain != distiFieldCalibration.Gain) ? 1 : 0;
            this.ctxMDevice.SetDistiFieldCalibrationGain(newGain, false);

            if (recalculationCount != 0)
            {
                this.ctxMDevice.UpdateDistiCalibration();
            }
        }

        private void ApplyMaterialTable(bool force = false)
        {
            #region GUI Handling
            // When the material table is active, the emissivity and transmission inputs, the
            // emissivity calculator and all three I/O pin group boxes are disabled, and both
            // "active" labels are shown. When it is inactive, the else branch reverses each of
            // these settings.
            if (MaterialTableActiveCheckBox.Checked)
            {
                EmissivityNumericUpDown.Enabled = false;
                TransmissionNumericUpDown.Enabled = false;
                EmmissivityLabel.Enabled = false;
                TransmissionLabel.Enabled = false;
                buttonCalcEmissivityforUserTemp.Enabled = false;
                unitLabelrequestedTemprature.Enabled = false;
                numericUpDownRequestedTemp.Enabled = false;
                label_Matrialtableactive.Visible = true;
                // Channel 1
                IOPin1GroupBox.Enabled = false;
                // Channel 2
                IOPin2GroupBox.Enabled = false;
                // Channel 3
                IOPin3GroupBox.Enabled = false;
                label_Matrialtableactive1.Visible = true;
            }
            else
            {
                EmissivityNumericUpDown.Enabled = true;
                TransmissionNumericUpDown.Enabled = true;
                EmmissivityLabel.Enabled = true;
                TransmissionLabel.Enabled = true;
                buttonCalcEmissivityforUserTemp.Enabled = true;
                unitLabelrequestedTemprature.Enabled = true;
                numericUpDownRequestedTemp.Enabled = true;
                label_Matrialtableactive.Visible = false;
                // Channel 1
                IOPin1GroupBox.Enabled = true;
                // Channel 2
                IOPin2GroupBox.Enabled = true;
                // Channel 3
                IOPin3GroupBox.Enabled = true;
                label_Matrialtableactive1.Visible = false;
            }
            #endregion
            try
            {
                // The active flag is always sent with force false; the per-row values below pass
                // the caller's force.
                ctxMDevice.SetMaterialTableActive(MaterialTableActiveCheckBox.Checked, false);
                // The grid must hold at least ENTRYY_COUNT rows. Each cell is turned into a string
                // and parsed: Double.Parse and decimal.Parse use the current culture, and enum
                // cells are parsed as int and passed to EnumUtil.Get. Any exception, such as a
                // null cell, text that does not parse or too few rows, is caught below and ends
                // the loop, leaving earlier rows already written.
                for (int i = 0; i < PyrometerCommunication.CTxM.MaterialTable.ENTRYY_COUNT; i++)
                {
                    ctxMDevice.SetMaterialEmission(i, Double.Parse(MaterialTableDatagridView.Rows[i].Cells[MaterialEmission.Index].Value.ToString()), force);
                    ctxMDevice.SetMaterialSource(i, PyrometerCommunication.EnumUtil.Get<PyrometerCommunication.CTxM.Source>((int.Parse(MaterialTableDatagridView.Rows[i].Cells[MaterialAl2Source.Index].Value.ToString()))), force);
                    ctxMDevice.SetMaterialThreshold(i, FormUtil.LocalTempUnitToCelsius(decimal.Parse(MaterialTableDatagridView.Rows[i].Cells[MaterialThreshold.Index].Value.ToString())), force);
                    ctxMDevice.SetMaterialHysteresis(i, FormUtil.LocalTempUnitDifferenceToCelsius(decimal.Parse(MaterialTableDatagridView.Rows[i].Cells[MaterialHysteresis.Index].Value.ToString())), force);
                    ctxMDevice.SetMaterialAlarmActive(i, bool.Parse(MaterialTableDatagridView.Rows[i].Cells[MaterialActive.Index].Value.ToString()), force);
                    ctxMDevice.SetMaterialNormally(i, PyrometerCommunication.EnumUtil.Get<PyrometerCommunication.Devices.Normally>((int.Parse(MaterialTableDatagridView.Rows[i].Cells[MaterialNormally.Index].Value.ToString()))), force);
                    ctxMDevice.SetMaterialDifferenceMode(i, PyrometerCommunication.EnumUtil.Get<PyrometerCommunication.Devices.DifferenceMode>((int.Parse(MaterialTableDatagridView.Rows[i].Cells[MaterialDifferenceMode.Index].Value.ToString()))), force);
                }
            }
            catch
            {

            }
        }

        private void ApplyBurstStringConfiguration(bool force = false)
        {

        }


        #region Form

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Clearing the flag before Close makes FormClosing keep the current device
            // configuration instead of restoring the last one.
            this.restoreInitialPyroConfigAfterClose = false;
            this.Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // The restore flag is left as it is, so FormClosing restores the last configuration if
            // the flag is set.
            this.Close();
        }

        private void SaveConfigButton_Click(object sender, EventArgs e)
        {
            // The suggested file name is the device's unique name.
            var dialog = new SaveFileDialog();
            dialog.DefaultExt = "cfg";
            dialog.FileName = this.ctxMDevice.Info.GetUniqueName();
            dialog.Filter = "Config files (*.cfg)|*cfg|Text files (*.txt)|*.txt|All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Apply runs only after the user confirms the dialog, so the device object holds
                // the form's values before it is written to the stream.
                this.Apply();
                Cursor.Current = Cursors.WaitCursor;
                using (var stream = new StreamWriter(dialog.OpenFile()))
                {
                    this.ctxMDevice.SaveDeviceConfigurationToFile(stream);
                }

                Cursor.Current = Cursors.Default;
            }
        }

        private void LoadConfigButton_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                // A false result only shows a message; the form is still refilled from whatever
                // configuration the device object now holds.
                if (!this.ctxMDevice.LoadDeviceConfigurationFromFile(dialog.FileName))
                {
                    MessageBox.Show("LoadConfig has failed becasue one or more config parameters are missing.");
                }

                Cursor.Current = Cursors.Default;
                this.FillDialog(this.ctxMDevice.ctxMConfiguration);

                // This is the same process-charts condition that ApplyPostProcessing checks, with
                // the operands in the other order. When it holds, the measurement setup is
                // refilled and the pin-mode handler is called with null arguments so pin-dependent
                // controls are updated.
                if (!State.Get().Preferences.ClassicParameterSetupenabledforCT && ((PyrometerCommunication.Devices.PyroConfig)ctxMDevice.ctxMConfiguration).ModelInfo.HasProcesscharts())
                {
                    measurementSetup1.FillDialog(true, this.ctxMDevice);
                    IOPinControl_ModeChanged(null, null);
                }
            }
        }

        #endregion

        private void ParameterForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The material table timer is stopped first, so it does not tick while the form is
            // closing.
            this.MaterialTableUpdateTimer.Enabled = false;

            if (this.restoreInitialPyroConfigAfterClose)
            {
                this.RestoreLastPyrometerConfig();
            }
        }

        private void CheckSumCheckBox_CheckedChanged_1(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
        }

        /// <summary>
        /// Marks the grid row whose Index equals the device's current material entry Number; for
        /// example, Number 2 marks the third row. Nothing is updated while the dialog is filling or
        /// the device is not reading.
        /// </summary>
        private void MaterialTableUpdateTimer_Tick(object sender, EventArgs e)
        {
            if (isFillingDialog || !ctxMDevice.IsReading)
            {
                return;
            }

            // With the table inactive, the status text says so and every selection mark is
            // cleared.
            if (!MaterialTableActiveCheckBox.Checked)
            {
                CurrentMaterialTableTextBox.Text = Strings.CURRENT_MATERIAL_TABLE_INACTIVE.Get();

                foreach (DataGridViewRow row in MaterialTableDatagridView.Rows)
                {
                    row.Cells[MaterialSelected.Index].Value = string.Empty;
                }

                return;
            }

            try
            {
                String selectedIndicatorText = Strings.MATERIAL_ENTRY_SELECTED.Get();

                var mtEntry = ctxMDevice.GetCurrentMaterialTableEntry();

                foreach (DataGridViewRow row in MaterialTableDatagridView.Rows)
                {
                    row.Cells[MaterialSelected.Index].Value = row.Index == mtEntry.Number ? selectedIndicatorText : string.Empty;
                }

                CurrentMaterialTableTextBox.Text = Strings.CURRENT_MATERIAL_TABLE_ENTRY_FORMAT.Get(mtEntry.Number, mtEntry.Emission,
                    Strings.EnumToString(mtEntry.AL2Source), mtEntry.Threshold,
                    mtEntry.Hysteresis, mtEntry.Active,
                    Strings.EnumToString(mtEntry.DifferenceMode),
                    Strings.EnumToString(mtEntry.Normally));
            }
            catch
            {
                CurrentMaterialTableTextBox.Text = Strings.CURRENT_MATERIAL_TABLE_ERROR.Get();

                foreach (DataGridViewRow row in MaterialTableDatagridView.Rows)
                {
                    row.Cells[MaterialSelected.Index].Value = string.Empty;
                }
            }
        }

        #region visual alarm

        private void VisualAlarmRangesSourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // isFillingDialog is set while the eight alarm entries are refilled for the new
            // source, so handlers that check the flag treat the refill as loading. Afterwards the
            // flag is set back to its earlier value rather than to false, and then a single change
            // is reported.
            bool filling = this.isFillingDialog;
            this.isFillingDialog = true;
            PyrometerCommunication.CTxM.Source visualAlarmSource = (PyrometerCommunication.CTxM.Source)this.VisualAlarmRangesSourceComboBox.SelectedIndex;
            this.FillAlarmEntries(this.ctxMDevice.ctxMConfiguration.VisualAlarm, visualAlarmSource);
            this.isFillingDialog = filling;
            this.Control_ValueChanged(sender, e);
        }

        #endregion

        private void HoldModeCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Control_ValueChanged(sender, e);
            bool holdTimeEnabled = false;
            bool holdThresholdEnabled = false;
            // As_Output and any unknown mode disable both groups. Max_Hold and Min_Hold enable
            // only the hold time controls, while Max_Freeze and Min_Freeze enable only the
            // threshold and hysteresis controls.
            switch ((PyrometerCommunication.CTxM.HoldMode)this.HoldModeCombobox.SelectedIndex)
            {
                case PyrometerCommunication.CTxM.HoldMode.As_Output:
                    holdTimeEnabled = false;
                    holdThresholdEnabled = false;
                    break;
                case PyrometerCommunication.CTxM.HoldMode.Max_Hold:
                case PyrometerCommunication.CTxM.HoldMode.Min_Hold:
                    holdTimeEnabled = true;
                    holdThresholdEnabled = false;
                    break;
                case PyrometerCommunication.CTxM.HoldMode.Max_Freeze:
                case PyrometerCommunication.CTxM.HoldMode.Min_Freeze:
                    holdTimeEnabled = false;
                    holdThresholdEnabled = true;
                    break;
                default:
                    holdTimeEnabled = false;
                    holdThresholdEnabled = false;
                    break;
            }

            this.HoldtimeLabel.Enabled = holdTimeEnabled;
            this.holdtimeNumericUpDown.Enabled = holdTimeEnabled;
            this.holdInfiniteTimeCheckBox.Enabled = holdTimeEnabled;

            this.holdThresholdUnitLabel.Enabled = holdThresholdEnabled;
            this.HoldThresholdNumericUpDown.Enabled = holdThresholdEnabled;
            this.holdHysteresisUnitLabel.Enabled = holdThresholdEnabled;
            this.HoldHysteresisNumericUpDown.Enabled = holdThresholdEnabled;
        }

        /// <summary>
        /// Same logic as the handler above, applied to the "_1" controls.
        /// </summary>
        private void HoldModeCombobox_1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Control_ValueChanged(sender, e);
            bool holdTimeEnabled = false;
            bool holdThresholdEnabled = false;
            switch ((PyrometerCommunication.CTxM.HoldMode)this.HoldModeCombobox_1.SelectedIndex)
            {
                case PyrometerCommunication.CTxM.HoldMode.As_Output:
                    holdTimeEnabled = false;
                    holdThresholdEnabled = false;
                    break;
                case PyrometerCommunication.CTxM.HoldMode.Max_Hold:
                case PyrometerCommunication.CTxM.HoldMode.Min_Hold:
                    holdTimeEnabled = true;
                    holdThresholdEnabled = false;
                    break;
                case PyrometerCommunication.CTxM.HoldMode.Max_Freeze:
                case PyrometerCommunication.CTxM.HoldMode.Min_Freeze:
                    holdTimeEnabled = false;
                    holdThresholdEnabled = true;
                    break;
                default:
                    holdTimeEnabled = false;
                    holdThresholdEnabled = false;
                    break;
            }

            this.HoldtimeLabel_1.Enabled = holdTimeEnabled;
            this.holdtimeNumericUpDown_1.Enabled = holdTimeEnabled;
            this.holdInfiniteTimeCheckBox_1.Enabled = holdTimeEnabled;

            this.holdThresholdUnitLabel_1.Enabled = holdThresholdEnabled;
            this.HoldThresholdNumericUpDown_1.Enabled = holdThresholdEnabled;
            this.holdHysteresisUnitLabel_1.Enabled = holdThresholdEnabled;
            this.HoldHysteresisNumericUpDown_1.Enabled = holdThresholdEnabled;
        }

        private void holdInfiniteTimeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.Control_ValueChanged(sender, e);
            // The hold time box is editable only while infinite hold is unticked.
            this.holdtimeNumericUpDown.Enabled = !this.holdInfiniteTimeCheckBox.Checked;
        }

        private void holdInfiniteTimeCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.Control_ValueChanged(sender, e);
            this.holdtimeNumericUpDown_1.Enabled = !this.holdInfiniteTimeCheckBox_1.Checked;
        }

        private void EmissivityNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.Control_ValueChanged(sender, e);
        }

        private void SetAsDafaultButton_Click(object sender, EventArgs e)
        {
            if (Strings.SET_AS_DEFAULT_QUESTION.ShowYesNoQuestion() == DialogResult.Yes)
            {
                // The form is applied before the device is asked to store the configuration as
                // factory default.
                this.Apply();
                if (!this.ctxMDevice.SetAsFactoryDefault())
                {
                    MessageBox.Show("Error when setting as Default.");
                }
                else
                {
                    MessageBox.Show(Strings.SUCCESS.Get());
                }
            }
        }

        private void AveragingModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The smart averaging threshold and its unit label are enabled only when the averaging
            // mode index is 1.
            bool isEnabled = this.AveragingModeComboBox.SelectedIndex == 1;
            this.SmartAveragingThresholdNumericUpDown.Enabled = isEnabled;
            this.smartAveragingHysteresisUnitLabel.Enabled = isEnabled;
            this.Control_ValueChanged(sender, e);
        }

        private void AveragingModeComboBox_1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isEnabled = this.AveragingModeComboBox_1.SelectedIndex == 1;
            this.SmartAveragingThresholdNumericUpDown_1.Enabled = isEnabled;
            this.smartAveragingHysteresisUnitLabel_1.Enabled = isEnabled;
            this.Control_ValueChanged(sender, e);
        }

        private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Either '.' or ',' is replaced by the first character of the current culture's
            // decimal separator, so both keys enter a decimal point. For example, under a culture
            // that uses ',', a typed '.' becomes ','.
            if (e.KeyChar.Equals('.') || e.KeyChar.Equals(','))
            {
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
            }
        }

        #region fieldCalibration
        private void FieldCalibrationModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Control_ValueChanged(sender, e);

            // Disable hides the chart, both point groups and both calculation controls; Offset
            // shows everything except the second point group; Full shows all of them. Any other
            // index, such as -1, throws ArgumentException. Placing default before Full does not
            // change which case matches.
            switch ((PyrometerCommunication.CTxM.FieldCalibrationMode)this.DistiFieldCalibrationModeComboBox.SelectedIndex)
            {
                case PyrometerCommunication.CTxM.FieldCalibrationMode.Disable:
                    this.DistiFieldCalibrationChart.Visible = false;
                    this.p1FieldCalibrationGroupBox.Visible = false;
                    this.p2FieldCalibrationGroupBox.Visible = false;
                    this.AlwaysCalculateDistiFieldCalibrationCheckBox.Visible = false;
                    this.CalculateDistiFiledCalibrationButton.Visible = false;
                    break;
                case PyrometerCommunication.CTxM.FieldCalibrationMode.Offset:
                    this.DistiFieldCalibrationChart.Visible = true;
                    this.p1FieldCalibrationGroupBox.Visible = true;
                    this.p2FieldCalibrationGroupBox.Visible = false;
                    this.AlwaysCalculateDistiFieldCalibrationCheckBox.Visible = true;
                    this.CalculateDistiFiledCalibrationButton.Visible = true;
                    break;
                default:
                    throw new ArgumentException();
                case PyrometerCommunication.CTxM.FieldCalibrationMode.Full:
                    this.DistiFieldCalibrationChart.Visible = true;
                    this.p1FieldCalibrationGroupBox.Visible = true;
                    this.p2FieldCalibrationGroupBox.Visible = true;
                    this.AlwaysCalculateDistiFieldCalibrationCheckBox.Visible = true;
                    this.CalculateDistiFiledCalibrationButton.Visible = true;
                    break;
            }
        }

        private void DistiFieldCalibrationPoints_ValueChanged(object sender, EventArgs e)
        {
            // The points are recalculated on each value change only while "always calculate" is
            // ticked; otherwise this happens only through the button.
            if (!this.AlwaysCalculateDistiFieldCalibrationCheckBox.Checked)
            {
                return;
            }

            this.CalculateDistiFieldCalibrationPoints();
        }

        private void CalculateDistiFiledCalibrationButton_Click(object sender, EventArgs e)
        {
            this.CalculateDistiFieldCalibrationPoints();
            MessageBox.Show(Strings.SUCCESS.Get());
        }

        private void CalculateDistiFieldCalibrationPoints()
        {
            PyrometerCommunication.CTxM.FieldCalibrationMode mode = (PyrometerCommunication.CTxM.FieldCalibrationMode)this.DistiFieldCalibrationModeComboBox.SelectedIndex;
            // The chart is shown for every mode except Disable. Offset recalculates from the first
            // point and Full from the second, while any other mode value leaves the switch without
            // action.
            this.DistiFieldCalibrationChart.Visible = mode != PyrometerCommunication.CTxM.FieldCalibrationMode.Disable;
            switch (mode)
            {
                case PyrometerCommunication.CTxM.FieldCalibrationMode.Disable:
                    break;
                case PyrometerCommunication.CTxM.FieldCalibrationMode.Offset:
                    this.DistiFieldCalP1Changed();
                    break;
                case PyrometerCommunication.CTxM.FieldCalibrationMode.Full:
                    this.DistiFieldCalP2Changed();
                    break;
            }
        }
        #endregion
    }
}
