/*
 * Loads a device configuration into the parameter form: the unit-label lists, the control ranges
 * and then every tab's controls are set from the configuration the form's device holds.
 * ParameterForm_Load sets the order: boundaries first, then the material table and unit labels,
 * then the unit choice, then FillDialog, which hands the configuration to FillDialogValues.
 * FillDialogValues fills each area in turn (hold, averaging, outputs, IO pins, visual alarm,
 * material table, calibration, ambient, Ex barrier, burst string). The isFillingDialog flag is
 * shared state: it is held true while controls are set and then restored to the value it had
 * before.
 */
using CompactPlusConnect.UI;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CompactPlusConnect.CTxM
{
    public partial class CTxMParameterForm : ParameterForm
    {
        /// <summary>
        /// Copies each material table entry into the matching grid row, one column per entry field;
        /// the active checkbox mirrors the table's own Active flag.
        /// </summary>
        private void FillMaterialTable(MaterialTable materialTable)
        {
            Console.WriteLine("FillMaterialTable");

            MaterialTableActiveCheckBox.Checked = materialTable.Active;

            // Indexes grid rows directly, so the grid must already hold at least ENTRYY_COUNT
            // rows; in ParameterForm_Load, InitializeMaterialTable runs before FillDialog reaches
            // this method.
            for (int indx = 0; indx < MaterialTable.ENTRYY_COUNT; ++indx)
            {
                MaterialTable.Entry entry = materialTable.Entries[indx];

                MaterialTableDatagridView.Rows[indx].Cells[MaterialEmission.Index].Value = entry.Emission;
                // Enum fields go into the cells as their integer values, and the same is done for
                // Normally and DifferenceMode below.
                MaterialTableDatagridView.Rows[indx].Cells[MaterialAl2Source.Index].Value = (int)entry.AL2Source;
                // Threshold is an absolute temperature and goes through CelsiusToLocalTempUnit,
                // while Hysteresis is a span and goes through the difference conversion instead.
                MaterialTableDatagridView.Rows[indx].Cells[MaterialThreshold.Index].Value = FormUtil.CelsiusToLocalTempUnit(entry.Threshold);
                MaterialTableDatagridView.Rows[indx].Cells[MaterialHysteresis.Index].Value = FormUtil.CelsiusDifferenceToLocalTempUnit(entry.Hysteresis);
                MaterialTableDatagridView.Rows[indx].Cells[MaterialActive.Index].Value = entry.Active;
                MaterialTableDatagridView.Rows[indx].Cells[MaterialNormally.Index].Value = (int)entry.Normally;
                MaterialTableDatagridView.Rows[indx].Cells[MaterialDifferenceMode.Index].Value = (int)entry.DifferenceMode;
            }
        }

        /// <summary>
        /// Collects the unit labels into three lists that SetFahrenheit and FillAlarmEntries walk
        /// later; this must run before either of them, or they find the lists empty and change no
        /// label.
        /// </summary>
        private void AddUnitLabels()
        {
            // Runs only once per form, because a second pass would add every label to its list a
            // second time.
            if (unitLabelsHaveBeenAdded)
            {
                return;
            }

            unitLabelsHaveBeenAdded = true;

            // The sixteen visual alarm labels all get the same bracketed unit text from
            // FillAlarmEntries, whatever the alarm source is.
            visualAlarmUnitLabels.Add(TemperatureUnit1Label1);
            visualAlarmUnitLabels.Add(TemperatureUnit1Label2);
            visualAlarmUnitLabels.Add(TemperatureUnit1Label3);
            visualAlarmUnitLabels.Add(TemperatureUnit1Label4);
            visualAlarmUnitLabels.Add(TemperatureUnit1Label5);
            visualAlarmUnitLabels.Add(TemperatureUnit1Label6);
            visualAlarmUnitLabels.Add(TemperatureUnit1Label7);
            visualAlarmUnitLabels.Add(TemperatureUnit1Label8);

            visualAlarmUnitLabels.Add(TemperatureUnit2Label1);
            visualAlarmUnitLabels.Add(TemperatureUnit2Label2);
            visualAlarmUnitLabels.Add(TemperatureUnit2Label3);
            visualAlarmUnitLabels.Add(TemperatureUnit2Label4);
            visualAlarmUnitLabels.Add(TemperatureUnit2Label5);
            visualAlarmUnitLabels.Add(TemperatureUnit2Label6);
            visualAlarmUnitLabels.Add(TemperatureUnit2Label7);
            visualAlarmUnitLabels.Add(TemperatureUnit2Label8);

            // Labels of absolute temperatures, which switch between Celsius and Fahrenheit.
            temperatureUnitLabels.Add(holdThresholdUnitLabel);
            temperatureUnitLabels.Add(p1SetUnitLabel);
            temperatureUnitLabels.Add(p1ActualUnitLabel);
            temperatureUnitLabels.Add(p2SetUnitLabel);
            temperatureUnitLabels.Add(p2ActualUnitLabel);
            temperatureUnitLabels.Add(DigitalOutputThresholdLabel);
            temperatureUnitLabels.Add(unitLabelactualTemperature);
            temperatureUnitLabels.Add(unitLabelrequestedTemprature);


            // Labels of temperature spans, which switch between Kelvin and Fahrenheit.
            hysteresisUnitLabels.Add(holdHysteresisUnitLabel);
            hysteresisUnitLabels.Add(smartAveragingHysteresisUnitLabel);
        
            temperatureUnitLabels.Add(FixedAmbientTemperatureLabel);
            temperatureUnitLabels.Add(TransmissionRadiationFixTemperatureLabel);

            temperatureUnitLabels.Add(UserFieldCalP1SetLabel);
            temperatureUnitLabels.Add(UserFieldCalP1ActualLabel);
            temperatureUnitLabels.Add(UserFieldCalP2SetLabel);
            temperatureUnitLabels.Add(UserFieldCalP2ActualLAbel);
        }

        /// <summary>
        /// Order matters here: control ranges are set before any value is written, the unit labels
        /// are collected before SetFahrenheit and FillDialog use them, and the filling flag is
        /// lowered only after all controls hold device values.
        /// </summary>
        private void ParameterForm_Load(object sender, EventArgs e)
        {
            // Raised for the whole load, so the nested fills restore it to true rather than false
            // when they return.
            isFillingDialog = true;
            SerialNumberLabel.Text = ctxMDevice.ctxMConfiguration.SerialNumber.ToString();
            FirmwareLabel.Text = ctxMDevice.ctxMConfiguration.FirmwareRevision.ToString();

            BindEnumsToComboBoxes();

            UserFieldCalModeComboBox.SelectedIndex = 0;
            DistiFieldCalibrationModeComboBox.SelectedIndex = 0;
            AmbientTemperatureModeComboBox.SelectedIndex = 0;

            ModelInfo info = ctxMDevice.ctxMConfiguration.ModelInfo;
            // Ranges come from the model's limits and must be in place before FillDialog writes
            // values into the same numeric controls.
            AdjustBoundaries(info);

            // A failed configuration read only shows a warning; loading carries on and fills the
            // form from whatever configuration the device object holds.
            if (!LoadPyrometerConfig())
            {
                MessageBox.Show("Warning: An Error accured when reading the device configuration.");
            }

            InitializeMaterialTable();
            // Called after InitializeMaterialTable and before SetFahrenheit, which needs the label
            // lists this fills.
            AddUnitLabels();

            SetFahrenheit(State.Get().Preferences.Fahrenheit);

            FillDialog(false, null);

            // With the Cali preference off, the set-as-default button is hidden and the field
            // calibration tab is taken out of the tab control.
            SetAsDafaultButton.Visible = State.Get().Preferences.Cali;
            if (!State.Get().Preferences.Cali)
            {
                ParameterTabControl.TabPages.Remove(fieldCalibrationTabPage);
            }

            // A form that does not fit on the screen is maximized instead.
            if (!FormUtil.IsFullyOnScreen(this))
            {
                WindowState = FormWindowState.Maximized;
            }

            AlwaysCalculateDistiFieldCalibrationCheckBox.Checked = State.Get().Preferences.AutoCalculateDistiFieldCalPoints;
            AlwaysCalculateUserFieldCalibrationCheckbox.Checked = State.Get().Preferences.AutoCalculateUserFieldCalPoints;

            // Lowered before IOPinControl_ModeChanged, so that call runs with the flag false, as
            // it would for a change the user makes.
            isFillingDialog = false;

            IOPinControl_ModeChanged(null, null);

            factoryDefaultStatus.Visible = false;
            measurementSetup1.SetText = SetText.Invoke;
        }

        /// <summary>
        /// Adds nothing to the base behaviour; it only passes the event on.
        /// </summary>
        public override void Control_ValueChanged(object sender, EventArgs e)
        {
            base.Control_ValueChanged(sender, e);
        }

        protected override void FactoryDefaultButton_Click(object sender, EventArgs e)
        {
            base.FactoryDefaultButton_Click(sender, e);
            // The status indicator is shown only when factorydefaulteresetaccepted is true after
            // the base handler has run.
            factoryDefaultStatus.Visible = factorydefaulteresetaccepted;
        }

        /// <summary>
        /// Absolute temperatures use Celsius or Fahrenheit, but spans use Kelvin or Fahrenheit, so
        /// the two label lists get different units for the same setting.
        /// </summary>
        private void SetFahrenheit(bool fahrenheit)
        {
            Unit unit = fahrenheit ? Unit.Fahrenheit : Unit.Celsius;

            foreach (UnitLabel label in temperatureUnitLabels)
            {
                label.Unit = unit;
            }

            unit = fahrenheit ? Unit.Fahrenheit : Unit.Kelvin;
            foreach (UnitLabel label in hysteresisUnitLabels)
            {
                label.Unit = unit;
            }

            // The three IO pin controls keep their own labels and are switched here as well.
            ioPinControl1.SetFahrenheit(fahrenheit);
            ioPinControl2.SetFahrenheit(fahrenheit);
            ioPinControl3.SetFahrenheit(fahrenheit);
        }

        /// <summary>
        /// Sets the minimum and maximum of the temperature-related numeric controls from the
        /// model's limits, converted into the local unit, and passes the model to the output and IO
        /// pin controls so they can set their own ranges.
        /// </summary>
        private void AdjustBoundaries(ModelInfo modelInfo)
        {
            // The caller's flag is saved and put back at the end, so a caller that was already
            // filling stays in that state.
            bool orgValueRangeCorrectionFillDialogVal = isFillingDialog;
            isFillingDialog = true;

            decimal minTemp = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp);
            decimal maxTemp = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp);
            // The hysteresis maximum is half the converted span: with minTemp 0 and maxTemp 1000
            // it is (1000 - 0) / 2 = 500, and every hysteresis control below starts at 0.
            decimal rangeQuarter = (maxTemp - minTemp) / 2;

            HoldThresholdNumericUpDown.Minimum = minTemp;
            HoldThresholdNumericUpDown.Maximum = maxTemp;
            HoldHysteresisNumericUpDown.Minimum = 0;
            HoldHysteresisNumericUpDown.Maximum = rangeQuarter;

            HoldThresholdNumericUpDown_1.Minimum = minTemp;
            HoldThresholdNumericUpDown_1.Maximum = maxTemp;
            HoldHysteresisNumericUpDown_1.Minimum = 0;
            HoldHysteresisNumericUpDown_1.Maximum = rangeQuarter;

            DigitalOutputThresholdNumericUpDown.Minimum = minTemp;
            DigitalOutputThresholdNumericUpDown.Maximum = maxTemp;
            DigitalOutputHysteresisNumericUpDown.Minimum = 0;
            DigitalOutputHysteresisNumericUpDown.Maximum = rangeQuarter;

            // The fixed ambient minimum is the device's TboxTIntBoundaryLow cast to decimal as it
            // stands, with no unit conversion, while the maximum is the converted model maximum.
            FixedAmbientNumericUpDown.Minimum = (decimal)ctxMDevice.ctxMConfiguration.TboxTIntBoundaryLow;
            FixedAmbientNumericUpDown.Maximum = maxTemp;

            TransmissionRadiationFixTemperatureNumericUpDown.Minimum = minTemp;
            TransmissionRadiationFixTemperatureNumericUpDown.Maximum = maxTemp;

            // Output 0 and output 1 of the configuration go to the first and second output
            // controls; IO pins 0 to 2 go to the three IO pin controls in the same way, each with
            // its alarm source.
            outputControl1.AdjustBoundaries(modelInfo, ctxMDevice.ctxMConfiguration.Outputs[0]);
            outputControl2.AdjustBoundaries(modelInfo, ctxMDevice.ctxMConfiguration.Outputs[1]);

            ioPinControl1.AdjustBoundaries(modelInfo, ctxMDevice.ctxMConfiguration.IOPins[0].Alarm.Source);
            ioPinControl2.AdjustBoundaries(modelInfo, ctxMDevice.ctxMConfiguration.IOPins[1].Alarm.Source);
            ioPinControl3.AdjustBoundaries(modelInfo, ctxMDevice.ctxMConfiguration.IOPins[2].Alarm.Source);

            // The custom Ex barrier value may take any 16-bit unsigned value, 0 to 65535.
            ExBarrierCustomValue.Minimum = 0;
            ExBarrierCustomValue.Maximum = 65535;

            isFillingDialog = orgValueRangeCorrectionFillDialogVal;
        }

        /// <summary>
        /// Always refills the controls from the configuration the form's current device holds;
        /// pyrometer is read only when fromFactoryrest is true, which is why ParameterForm_Load can
        /// pass null.
        /// </summary>
        protected override void FillDialog(bool fromFactoryrest, Device pyrometer)
        {
            bool orgIsFillingDialogState = isFillingDialog;
            isFillingDialog = true;
            // The fill runs before the device swap below, so the values shown come from the device
            // the form held when this method was called.
            FillDialogValues(ctxMDevice.ctxMConfiguration);
            isFillingDialog = orgIsFillingDialogState;

            if (fromFactoryrest)
            {
                // The cast throws if a factory reset passes a device that is not a CTxMDevice.
                ctxMDevice = (CTxMDevice)pyrometer;
                factoryDefaultStatus.Visible = false;
                // The measurement setup control is refilled, and the IO pin mode handler rerun,
                // only when the classic CT parameter setup is off and the model has process
                // charts.
                if (!State.Get().Preferences.ClassicParameterSetupenabledforCT)
                {
                    if (ctxMDevice.ctxMConfiguration.ModelInfo.HasProcesscharts())
                    {
                        measurementSetup1.FillDialog(fromFactoryrest, (CTxMDevice)pyrometer);
                        IOPinControl_ModeChanged(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the controls from a configuration given by the caller rather than from the device,
        /// with the same save-and-restore of the filling flag.
        /// </summary>
        private void FillDialog(CTxMConfiguration config)
        {
            bool orgFillingDialogState = isFillingDialog;
            isFillingDialog = true;

            FillDialogValues(config);
            isFillingDialog = orgFillingDialogState;
        }

        /// <summary>
        /// Writes every configuration field into its control. Combo box indexes are the enum values
        /// as integers, so each combo's item order must match its enum. Temperatures go through the
        /// local-unit conversions.
        /// </summary>
        private void FillDialogValues(CTxMConfiguration config)
        {
            FormUtil.SetNumericUpDown(EmissivityNumericUpDown, config.Emissivity);
            FormUtil.SetNumericUpDown(TransmissionNumericUpDown, config.Transmission);

            // An active material table locks the emissivity and transmission inputs, the
            // emissivity calculation and requested-temperature controls, and all three IO pin
            // group boxes, and shows both notice labels; the else branch reverses each of these.
            if (config.MaterialTable.Active)
            {
                EmissivityNumericUpDown.Enabled = false;
                TransmissionNumericUpDown.Enabled = false;
                EmmissivityLabel.Enabled = false;
                TransmissionLabel.Enabled = false;
                buttonCalcEmissivityforUserTemp.Enabled = false;

                unitLabelrequestedTemprature.Enabled = false;
                numericUpDownRequestedTemp.Enabled = false;



                label_Matrialtableactive.Visible = true;
                IOPin1GroupBox.Enabled = false;
                IOPin2GroupBox.Enabled = false;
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
                IOPin1GroupBox.Enabled = true;
                IOPin2GroupBox.Enabled = true;
                IOPin3GroupBox.Enabled = true;

                label_Matrialtableactive1.Visible = false;
            }
            // Each hold and averaging setting appears on two pages, so the plain control and its
            // _1 twin both get the same value.
            HoldModeCombobox.SelectedIndex = (int)config.HoldMode;
            HoldModeCombobox_1.SelectedIndex = (int)config.HoldMode;

            FormUtil.SetNumericUpDown(holdtimeNumericUpDown, config.HoldTime);
            FormUtil.SetNumericUpDown(holdtimeNumericUpDown_1, config.HoldTime);

            holdInfiniteTimeCheckBox.Checked = config.HoldTimeIsInfinite;
            holdInfiniteTimeCheckBox_1.Checked = config.HoldTimeIsInfinite;

            // Threshold fields use the absolute conversion and hysteresis fields use the
            // difference conversion, as in the material table.
            FormUtil.SetNumericUpDown(HoldThresholdNumericUpDown,
                FormUtil.CelsiusToLocalTempUnit(config.HoldThreshold));
            FormUtil.SetNumericUpDown(HoldThresholdNumericUpDown_1,
                FormUtil.CelsiusToLocalTempUnit(config.HoldThreshold));

            FormUtil.SetNumericUpDown(HoldHysteresisNumericUpDown,
                FormUtil.CelsiusDifferenceToLocalTempUnit(config.HoldHysteresis));
            FormUtil.SetNumericUpDown(HoldHysteresisNumericUpDown_1,
                FormUtil.CelsiusDifferenceToLocalTempUnit(config.HoldHysteresis));

            FormUtil.SetNumericUpDown(AveragingTimeNumericUpDown, config.AveragingTime);
            FormUtil.SetNumericUpDown(AveragingTimeNumericUpDown_1, config.AveragingTime);

            FormUtil.SetNumericUpDown(SmartAveragingThresholdNumericUpDown,
                FormUtil.CelsiusToLocalTempUnit(config.SmartAveragingThreshold));
            FormUtil.SetNumericUpDown(SmartAveragingThresholdNumericUpDown_1,
                FormUtil.CelsiusToLocalTempUnit(config.SmartAveragingThreshold));

            AveragingModeComboBox.SelectedIndex = (int)config.AveragingMode;
            AveragingModeComboBox_1.SelectedIndex = (int)config.AveragingMode;

            // The interface control reads its own fields from the configuration.
            interfaceControl1.Fill(config);

            // The lock state chooses both the button image (1 locked, 0 unlocked) and the
            // localized button text.
            if (config.PanelLock)
            {
                PanelLockButton.ImageIndex = 1;
                PanelLockButton.Text = Strings.PANEL_LOCKED.Get();
            }
            else
            {
                PanelLockButton.ImageIndex = 0;
                PanelLockButton.Text = Strings.PANEL_UNLOCKED.Get();
            }

            // The display source, AL2 source, Normally and DifferenceMode combos are set straight
            // from the enum values.
            MainDisplaySourceComboBox.SelectedIndex = (int)config.MainDisplaySource;

            outputControl1.Fill(config, 0);
            outputControl2.Fill(config, 1);

            DigitalOutputModeComboBox.SelectedIndex = (int)config.AL2.Source;
            FormUtil.SetNumericUpDown(DigitalOutputThresholdNumericUpDown,
                FormUtil.CelsiusToLocalTempUnit(config.AL2.Threshold));
            FormUtil.SetNumericUpDown(DigitalOutputHysteresisNumericUpDown,
                FormUtil.CelsiusDifferenceToLocalTempUnit(config.AL2.Hysteresis));
            DigitalOutputNormallyComboBox.SelectedIndex = (int)config.AL2.Normally;
            DigitalOutputDifferenceModeComboBox.SelectedIndex = (int)config.AL2.DifferenceMode;

            // Relays are filled only when the configuration has a relay array, and then the first
            // two entries are read.
            if (config.Relays != null)
            {
                relaysControl.Fill(ctxMDevice, config.Relays[0].AlarmSource, config.Relays[1].AlarmSource, true);
            }

            // Its return value, true when any pin control reports a change, is not used here.
            FillIOPinControls(config);

            FillVisualAlarm(config.VisualAlarm);

            FillMaterialTable(config.MaterialTable);

            FormUtil.SetNumericUpDown(
                UserFieldCalibrationOffsetNumericUpDown,
                FormUtil.CelsiusDifferenceToLocalTempUnit(config.UserFieldCalibration.Offset)
                );
            FormUtil.SetNumericUpDown(UserFieldCalibrationGainNumericUpDown, config.UserFieldCalibration.Gain);

            FormUtil.SetNumericUpDown(
                DistiFieldCalibrationOffsetNumericUpDown,
                FormUtil.CelsiusDifferenceToLocalTempUnit(config.DistiFieldCalibration.Offset)
                );
            FormUtil.SetNumericUpDown(DistiFieldCalibrationGainNumericUpDown, config.DistiFieldCalibration.Gain);

            // Any ambient mode other than FixedTemperature or Internal is replaced by Internal in
            // the configuration object itself, before its integer value is used as the combo box
            // index.
            if ((config.AmbientTemperatureMode != AmbientTemperatureSource.FixedTemperature) &&
                (config.AmbientTemperatureMode != AmbientTemperatureSource.Internal))
            {
                config.AmbientTemperatureMode = AmbientTemperatureSource.Internal;
            }

            AmbientTemperatureModeComboBox.SelectedIndex = (int)config.AmbientTemperatureMode;

            FormUtil.SetNumericUpDown(FixedAmbientNumericUpDown,
                FormUtil.CelsiusToLocalTempUnit(config.FixedAmbientTemperature));

            FormUtil.SetNumericUpDown(ObjectTransmissionNumericUpDown, config.ObjectTransmission);

            FormUtil.SetNumericUpDown(TransmissionRadiationFixTemperatureNumericUpDown,
                FormUtil.CelsiusToLocalTempUnit(config.TransmissionRadiationFix));


            // The Ex barrier group is shown and filled only when the model has an Ex barrier;
            // otherwise it is hidden and its controls are left as they were.
            if(config.ModelInfo.HasExBarrier())
            {
                ExbarrierGroupBox.Visible = true;
                ExBarrierModecomboBox.SelectedIndex = (int)config.ExBarrierModeselected;
                FormUtil.SetNumericUpDown(ExBarrierCustomValue, config.ExBarrierCustomeValue);
            }
            else
            {
                ExbarrierGroupBox.Visible = false;
            }

            // The burst string page is rebuilt last, from the same configuration.
            InitBurstStringConfigPage(config);
        }

        /// <summary>
        /// Fills the three IO pin controls from pins 0, 1 and 2 and reports whether any of them
        /// returned true.
        /// </summary>
        private bool FillIOPinControls(CTxMConfiguration config)
        {
            bool changed = false;

            // The non-short-circuit | makes all three Fill calls run even after one has returned
            // true.
            changed = changed | ioPinControl1.Fill(config, 0);
            changed = changed | ioPinControl2.Fill(config, 1);
            changed = changed | ioPinControl3.Fill(config, 2);

            return changed;
        }

        /// <summary>
        /// Rebuilds the burst string grid and the composed command text from the configuration. It
        /// builds the lookup maps from localized graph names to command bytes and graph names,
        /// recreates the four columns, adds one row per used burst slot, and writes a hex command
        /// string ending in a checksum.
        /// </summary>
        private void InitBurstStringConfigPage(CTxMConfiguration currentCTxConfiguration)
        {
            int i = 0;
            GraphName graphname;
            var Index = new DataGridViewColumn();
            var identifier = new DataGridViewComboBoxColumn();
            var Command = new DataGridViewColumn();
            var Value = new DataGridViewColumn();
            var cb = new DataGridViewComboBoxCell();
            var tb = new DataGridViewTextBoxCell();
            currentLocalStringtoCommand = new Dictionary<string, byte>();
            currentLocalStringtoGraphname = new Dictionary<string, GraphName>();

            // Dictionary.Add throws on a duplicate key, so two graph names that share a localized
            // string, or one whose string is "0x00", would stop this loop.
            foreach (KeyValuePair<byte, GraphName> burstEntry in burstToGraphName)
            {
                cb.Items.Add(GraphNameUtil.GetLocalString(burstEntry.Value));
                currentLocalStringtoCommand.Add(GraphNameUtil.GetLocalString(burstEntry.Value), burstEntry.Key);
                currentLocalStringtoGraphname.Add(GraphNameUtil.GetLocalString(burstEntry.Value), burstEntry.Value);
            }
            // "0x00" is the fallback choice, mapped to command byte 0 and GraphName.None, and is
            // used for empty or unknown slots.
            cb.Items.Add("0x00");
            currentLocalStringtoCommand.Add("0x00", 0x00);
            currentLocalStringtoGraphname.Add("0x00", GraphName.None);


            BurstStringdataGridView.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;

            // Columns are cleared first so a repeated call does not stack a second set of columns.
            BurstStringdataGridView.Columns.Clear();
            BurstStringdataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.BurstString_CellValueChange);
            BurstStringdataGridView.CurrentCellDirtyStateChanged +=
                    new System.EventHandler(this.BurstString_CellDirtyStateChanged);
            BurstStringdataGridView.DataError += new DataGridViewDataErrorEventHandler(this.OnDataError);
            BurstStringdataGridView.CellEnter += new DataGridViewCellEventHandler(BurstStringdataGridView_CellEnter);



            // The index, command and value columns all use the same text box cell as their
            // template.
            Index.CellTemplate = tb;
            Index.HeaderText = State.Get().LanguageIni.GetString("CompactPlusConnect.General", "BurstStringDataGridViewColumn_Index", "Index");
            Index.Name = "Index";
            Index.Visible = true;
            Index.Width = 40;
            Index.ReadOnly = true;

            // The fourth item of the identifier list becomes the combo cell's default value.
            cb.Value = cb.Items[3];
            identifier.CellTemplate = cb;
            identifier.HeaderText = State.Get().LanguageIni.GetString("CompactPlusConnect.General", "BurstStringDataGridViewColumn_Identifier", "Identifier");
            identifier.Name = "Value";
            identifier.Visible = true;


            Command.CellTemplate = tb;
            Command.HeaderText = State.Get().LanguageIni.GetString("CompactPlusConnect.General", "BurstStringDataGridViewColumn_Command", "Command");
            Command.Name = "Command";
            Command.Visible = true;
            Command.ReadOnly = true;
            Command.Width = 80;

            Value.CellTemplate = tb;
            Value.HeaderText = State.Get().LanguageIni.GetString("CompactPlusConnect.General", "BurstStringDataGridViewColumn_Value", "Value");
            Value.Name = "Value";
            Value.Visible = true;
            Value.ReadOnly = true;
            //  adding columns to the data grid view
            this.BurstStringdataGridView.Columns.Add(Index);
            this.BurstStringdataGridView.Columns.Add(identifier);
            this.BurstStringdataGridView.Columns.Add(Command);
            this.BurstStringdataGridView.Columns.Add(Value);

            // The command buffer has 22 bytes: byte 0 is the fixed leading value 0x51, bytes 1
            // onward hold the burst string bytes, and byte 21 is the checksum.
            byte[] initialBurstCommand = new byte[22];
            initialBurstCommand[0] = 0x51;

            // With no burst string, the buffer keeps only its leading byte and zeros before the
            // checksum is added.
            if (currentCTxConfiguration.InitialBurstString != null)
            {
                for (i = 0; i < currentCTxConfiguration.InitialBurstString.Length; i++)
                {
                    initialBurstCommand[i + 1] = currentCTxConfiguration.InitialBurstString[i];

                    // Every burst byte goes into the buffer, but only the first sixteen (indices 0
                    // to 15) get a grid row.
                    if (i <= 15)
                    {
                        if (currentCTxConfiguration.InitialBurstString[i] != 0x00)
                        {
                            // A byte found in burstToGraphName shows its localized graph name; an
                            // unknown byte shows "0x00" as its identifier. Either way the command
                            // column keeps the real byte, so 0x05 at index 2 gives the row "2",
                            // its name or "0x00", "0x05" and an empty value.
                            if (burstToGraphName.TryGetValue(currentCTxConfiguration.InitialBurstString[i], out graphname))
                            {
                                BurstStringdataGridView.Rows.Add(i.ToString(),
                                                        GraphNameUtil.GetLocalString(graphname),
                                                        "0x" + currentCTxConfiguration.InitialBurstString[i].ToString("X2"),
                                                        "");
                            }
                            else
                            {
                                BurstStringdataGridView.Rows.Add(i.ToString(),
                                                                  "0x00",
                                                        "0x" + currentCTxConfiguration.InitialBurstString[i].ToString("X2"),
                                                        "");
                            }
                        }
                        else
                        {
                            BurstStringdataGridView.Rows.Add(i.ToString(),
                                                              "0x00",
                                                    "0x" + currentCTxConfiguration.InitialBurstString[i].ToString("X2"),
                                                    "");
                        }
                    }
                }
            }
            // The checksum is computed from the buffer and the length 21, and it fills the last
            // byte, so it must come after all burst bytes are copied in.
            initialBurstCommand[21] = CalculateCheckSum(initialBurstCommand, 21);
            ComposedCommadtextBox.Text = ByteArrayToHexString(initialBurstCommand);
            // Stored after the grid is built, and the ready flag is set last, once the page is
            // complete.
            InitialBurstString = currentCTxConfiguration.InitialBurstString;
            BursStringComposerReady = true;

        }



        /// <summary>
        /// Selects the alarm source in its combo by the enum's integer value, then fills the eight
        /// range rows for that source.
        /// </summary>
        private void FillVisualAlarm(VisualAlarm visualAlarm)
        {
            Source source = visualAlarm.Source;
            VisualAlarmRangesSourceComboBox.SelectedIndex = (int)source;

            FillAlarmEntries(visualAlarm, source);
        }

        private void FillAlarmEntries(VisualAlarm visualAlarm,
            Source source)
        {
            // Every visual alarm unit label shows the unit sign of the selected source in
            // brackets, such as "[" + sign + "]".
            Unit unit = FormUtil.GetUnit(source);
            string tempstring = "[" + GraphNameUtil.Sign(unit) + "]";

            foreach (System.Windows.Forms.Label label in visualAlarmUnitLabels)
            {
                label.Text = tempstring;
            }

            VisualAlarmEntry entry;

            // Entries for the source are indexed 0 to 7 and fill control rows 1 to 8 in order.
            entry = visualAlarm.Entries[source][0];
            // These values go to Value directly rather than through SetNumericUpDown, so each
            // converted range must lie within its control's Minimum and Maximum, or the
            // NumericUpDown throws.
            MinRangeNumericUpdown1.Value = FormUtil.CelsiusToLocalTempUnit(entry.MinRange);
            MaxRangeNumericUpDown1.Value = FormUtil.CelsiusToLocalTempUnit(entry.MaxRange);
            // LED is a flag set tested bit by bit: an entry with Blue and Red ticks the blue and
            // red boxes and leaves green clear.
            blueCheckBox1.Checked = (entry.LED & LED.Blue) == LED.Blue;
            greenCheckBox1.Checked = (entry.LED & LED.Green) == LED.Green;
            redCheckBox1.Checked = (entry.LED & LED.Red) == LED.Red;

            entry = visualAlarm.Entries[source][1];
            MinRangeNumericUpdown2.Value = FormUtil.CelsiusToLocalTempUnit(entry.MinRange);
            MaxRangeNumericUpDown2.Value = FormUtil.CelsiusToLocalTempUnit(entry.MaxRange);
            blueCheckBox2.Checked = (entry.LED & LED.Blue) == LED.Blue;
            greenCheckBox2.Checked = (entry.LED & LED.Green) == LED.Green;
            redCheckBox2.Checked = (entry.LED & LED.Red) == LED.Red;

            entry = visualAlarm.Entries[source][2];
            MinRangeNumericUpdown3.Value = FormUtil.CelsiusToLocalTempUnit(entry.MinRange);
            MaxRangeNumericUpDown3.Value = FormUtil.CelsiusToLocalTempUnit(entry.MaxRange);
            blueCheckBox3.Checked = (entry.LED & LED.Blue) == LED.Blue;
            greenCheckBox3.Checked = (entry.LED & LED.Green) == LED.Green;
            redCheckBox3.Checked = (entry.LED & LED.Red) == LED.Red;

            entry = visualAlarm.Entries[source][3];
            MinRangeNumericUpdown4.Value = FormUtil.CelsiusToLocalTempUnit(entry.MinRange);
            MaxRangeNumericUpDown4.Value = FormUtil.CelsiusToLocalTempUnit(entry.MaxRange);
            blueCheckBox4.Checked = (entry.LED & LED.Blue) == LED.Blue;
            greenCheckBox4.Checked = (entry.LED & LED.Green) == LED.Green;
            redCheckBox4.Checked = (entry.LED & LED.Red) == LED.Red;

            entry = visualAlarm.Entries[source][4];
            MinRangeNumericUpdown5.Value = FormUtil.CelsiusToLocalTempUnit(entry.MinRange);
            MaxRangeNumericUpDown5.Value = FormUtil.CelsiusToLocalTempUnit(entry.MaxRange);
            blueCheckBox5.Checked = (entry.LED & LED.Blue) == LED.Blue;
            greenCheckBox5.Checked = (entry.LED & LED.Green) == LED.Green;
            redCheckBox5.Checked = (entry.LED & LED.Red) == LED.Red;

            entry = visualAlarm.Entries[source][5];
            MinRangeNumericUpdown6.Value = FormUtil.CelsiusToLocalTempUnit(entry.MinRange);
            MaxRangeNumericUpDown6.Value = FormUtil.CelsiusToLocalTempUnit(entry.MaxRange);
            blueCheckBox6.Checked = (entry.LED & LED.Blue) == LED.Blue;
            greenCheckBox6.Checked = (entry.LED & LED.Green) == LED.Green;
            redCheckBox6.Checked = (entry.LED & LED.Red) == LED.Red;

            entry = visualAlarm.Entries[source][6];
            MinRangeNumericUpdown7.Value = FormUtil.CelsiusToLocalTempUnit(entry.MinRange);
            MaxRangeNumericUpDown7.Value = FormUtil.CelsiusToLocalTempUnit(entry.MaxRange);
            blueCheckBox7.Checked = (entry.LED & LED.Blue) == LED.Blue;
            greenCheckBox7.Checked = (entry.LED & LED.Green) == LED.Green;
            redCheckBox7.Checked = (entry.LED & LED.Red) == LED.Red;

            entry = visualAlarm.Entries[source][7];
            MinRangeNumericUpdown8.Value = FormUtil.CelsiusToLocalTempUnit(entry.MinRange);
            MaxRangeNumericUpDown8.Value = FormUtil.CelsiusToLocalTempUnit(entry.MaxRange);
            blueCheckBox8.Checked = (entry.LED & LED.Blue) == LED.Blue;
            greenCheckBox8.Checked = (entry.LED & LED.Green) == LED.Green;
            redCheckBox8.Checked = (entry.LED & LED.Red) == LED.Red;
        }
    }
}
