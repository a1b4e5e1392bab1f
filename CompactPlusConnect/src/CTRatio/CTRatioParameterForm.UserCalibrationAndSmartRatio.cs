/*
 * Drives the field-calibration, smart-ratio and slope parts of CTRatioParameterForm. It redraws
 * the calibration charts from set and actual point values, derives gain and offset for the ratio,
 * top and bottom channels, and copies device readings or the last stored calibration into the
 * numeric boxes. Mode combo boxes and radio buttons control which inputs are visible or editable,
 * and SmartRatioMeasurementActive holds the smart-mode state. The slope measurement and the form
 * shutdown each run on their own thread and return to the UI thread through Invoke. They share the
 * flags currentCalculateSlopeProcess_ON and ShutDownProcess_ON, so closing waits for a running
 * slope measurement before the form really closes. LiveValueDisplay pushes each set of live values
 * to the labels, to an open smart-ratio window and to the burst-string grid.
 */
using PyrometerCommunication;
using PyrometerCommunication.CTRatio;
using CompactPlusConnect.UI;
using CompactPlusConnect.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
namespace CompactPlusConnect.CTRatio
{
    public partial class CTRatioParameterForm : ParameterForm
    {
        #region Distillation Field Cal Chart
        /// <summary>
        /// Redraws the Disti chart from both calibration points. Series 0 to 3 are paired index for
        /// index with series 4 to 7, so the chart's series order must not change. The set line uses
        /// each set value as both x and y, which gives the line on which actual equals set. Each
        /// actual line plots set value against reading, so its distance from the set line shows the
        /// error at that point.
        /// </summary>
        private void p2ChangedUpdateChart()
        {
            decimal p1Set = this.p1SetNumericUpDown.Value;
            decimal p2Set = this.p2SetNumericUpDown.Value;
            DataPointCollection ratioSet = this.DistiFieldCalibrationChart.Series[0].Points;
            DataPointCollection ratioSetHidden = this.DistiFieldCalibrationChart.Series[4].Points;
            MakeLineWithTwoPoints(ratioSet, ratioSetHidden, p1Set, p1Set, p2Set, p2Set);

            DataPointCollection ratioActual = this.DistiFieldCalibrationChart.Series[1].Points;
            DataPointCollection ratioActualHidden = this.DistiFieldCalibrationChart.Series[5].Points;
            MakeLineWithTwoPoints(ratioActual, ratioActualHidden, p1Set, this.p1ActualRatioNumericUpDown.Value, p2Set, this.DistiP2ActualRatioNumericUpDown.Value);

            DataPointCollection T1Actual = this.DistiFieldCalibrationChart.Series[2].Points;
            DataPointCollection T1ActualHidden = this.DistiFieldCalibrationChart.Series[6].Points;
            MakeLineWithTwoPoints(T1Actual, T1ActualHidden, p1Set, this.p1ActualT1NumericUpDown.Value, p2Set, this.DistiP2ActualT1NumericUpDown.Value);

            DataPointCollection T2Actual = this.DistiFieldCalibrationChart.Series[3].Points;
            DataPointCollection T2ActualHidden = this.DistiFieldCalibrationChart.Series[7].Points;
            MakeLineWithTwoPoints(T2Actual, T2ActualHidden, p1Set, this.p1ActualT2NumericUpDown.Value, p2Set, this.DistiP2ActualT2NumericUpDown.Value);


            // Update repaints the chart at once rather than waiting for the next paint message.
            this.DistiFieldCalibrationChart.Update();
        }
        #endregion

        private void lastValueFieldCalibrationButton_Click(object sender, EventArgs e)
        {
            // Takes the device's last stored Disti calibration and lets the user confirm it in
            // LastValuesForm. The boxes change only on OK, so Cancel leaves the form as it was.
            FieldCalibration fc = ratioDevice.LastDistiFieldCalibration;
            if (LastValuesForm.GetLastValues(fc) == DialogResult.OK)
            {
                // Gains are plain factors and are only cast to decimal. Offsets go through the
                // Celsius-difference conversion so they are shown in the local temperature unit.
                this.ratioGainDistiNumericUpDown.Value = (decimal)fc.RatioGain;
                this.ratioOffsetDistiNumericUpDown.Value = FormUtil.CelsiusDifferenceToLocalTempUnit(fc.RatioOffset);
                this.topGainDistiNumericUpDown.Value = (decimal)fc.TopGain;
                this.topOffsetDistiNUmericUpDown.Value = FormUtil.CelsiusDifferenceToLocalTempUnit(fc.TopOffset);
                this.bottomGainDistiNumericUpDown.Value = (decimal)fc.BottomGain;
                this.bottomOffsetDistiNumericUpDown.Value = FormUtil.CelsiusDifferenceToLocalTempUnit(fc.BottomOffset);
            }
        }

        private void UserFieldCalibrationModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs the same shared change handler that the ratio radio buttons call. It runs
            // before the mode switch, so it has already run even when the switch below throws.
            Control_ValueChanged(sender, e);
            switch (this.UserFieldCalModeComboBox.Get<FieldCalibrationMode>())
            {
                // Manual hides the chart and point inputs and unlocks the six gain and offset
                // boxes for direct entry. The point modes lock those boxes because
                // CalculateUserFieldCalibrationPoints writes them.
                case FieldCalibrationMode.Manual:
                    this.UserFieldCalibrationChart.Visible = false;
                    this.UserP1FieldCalGroupBox.Visible = false;
                    this.UserP2GroupBox.Visible = false;

                    this.UserFieldCalibrationAutoCalculateCheckbox.Visible = false;
                    this.UserFieldCalibrationCalculateButton.Visible = false;
                    EnableUserFieldCal(true);
                    break;
                case FieldCalibrationMode.OnePoint:
                    this.UserFieldCalibrationChart.Visible = true;
                    this.UserP1FieldCalGroupBox.Visible = true;
                    this.UserP2GroupBox.Visible = false;
                    EnableUserFieldCal(false);
                    this.UserFieldCalibrationAutoCalculateCheckbox.Visible = true;
                    this.UserFieldCalibrationCalculateButton.Visible = true;
                    break;
                case FieldCalibrationMode.TwoPoint:
                    this.UserFieldCalibrationChart.Visible = true;
                    this.UserP1FieldCalGroupBox.Visible = true;
                    this.UserP2GroupBox.Visible = true;

                    EnableUserFieldCal(false);
                    this.UserFieldCalibrationAutoCalculateCheckbox.Visible = true;
                    this.UserFieldCalibrationCalculateButton.Visible = true;
                    break;
                // Any FieldCalibrationMode value other than the three handled ones throws
                // ArgumentException.
                default:
                    throw new ArgumentException();
            }
        }
        /// <summary>
        /// Enables or disables the six user gain and offset boxes together; the mode handler passes
        /// true only for Manual.
        /// </summary>
        private void EnableUserFieldCal(bool e)
        {
            this.RatioFieldCalibrationOffsetNumericUpDown.Enabled = e;
            this.RatioFieldCalibrationGainNumericUpDown.Enabled = e;
            this.TopFieldCalibrationOffsetNumericUpDown.Enabled = e;
            this.TopFieldCalibrationGainNumericUpDown.Enabled = e;
            this.BottomFieldCalibrationOffsetNumericUpDown.Enabled = e;
            this.BottomFieldCalibrationGainNumericUpDown.Enabled = e;
        }
        /// <summary>
        /// Does the same for the six Disti gain and offset boxes.
        /// </summary>
        private void EnableDistiFieldCal(bool e)
        {

            this.ratioGainDistiNumericUpDown.Enabled = e;
            this.ratioOffsetDistiNumericUpDown.Enabled = e;
            this.topGainDistiNumericUpDown.Enabled = e;
            this.topOffsetDistiNUmericUpDown.Enabled = e;
            this.bottomGainDistiNumericUpDown.Enabled = e;
            this.bottomOffsetDistiNumericUpDown.Enabled = e;
        }

        /// <summary>
        /// Always recalculates and then reports success, whatever state the auto-calculate checkbox
        /// is in.
        /// </summary>
        private void UserFieldCalibrationCalculateButton_Click(object sender, EventArgs e)
        {
            CalculateUserFieldCalibrationPoints();
            MessageBox.Show(UI.Strings.SUCCESS.Get());
        }

        private void UserFieldCalibrationPoints_ValueChanged(object sender, EventArgs e)
        {
            // Point edits recalculate only when auto-calculate is ticked. Otherwise the values
            // wait until the Calculate button is pressed.
            if (!this.UserFieldCalibrationAutoCalculateCheckbox.Checked) return;
            CalculateUserFieldCalibrationPoints();
        }
        private void CalculateUserFieldCalibrationPoints()
        {
            // Dispatches on the selected mode. Manual changes nothing, while OnePoint and TwoPoint
            // redraw the user chart and overwrite the gain and offset boxes.
            FieldCalibrationMode fieldCalibrationMode = this.UserFieldCalModeComboBox.Get<FieldCalibrationMode>();
            this.DistiFieldCalibrationChart.Visible = fieldCalibrationMode != FieldCalibrationMode.Manual;
            switch (fieldCalibrationMode)
            {
                case FieldCalibrationMode.Manual:
                    break;
                case FieldCalibrationMode.OnePoint:
                    UserP1FieldCalChanged();
                    break;
                case FieldCalibrationMode.TwoPoint:
                    UserP2FieldCalChanged();
                    break;

            }
        }


        #region User Field cal Chart

        /// <summary>
        /// One-point version of the chart update. Each of the four series pairs gets a single point
        /// at the P1 set value, using the same series-index pairing as the Disti chart.
        /// </summary>
        private void UserP1ChangedUpdateChart()
        {
            decimal p1Set = this.UserP1SetNumericUpDown.Value;
            DataPointCollection ratioSet = this.UserFieldCalibrationChart.Series[0].Points;
            DataPointCollection ratioSetHidden = this.UserFieldCalibrationChart.Series[4].Points;
            MakeLineWithOnePoint(ratioSet, ratioSetHidden, p1Set, p1Set);

            DataPointCollection ratioActual = this.UserFieldCalibrationChart.Series[1].Points;
            DataPointCollection ratioActualHidden = this.UserFieldCalibrationChart.Series[5].Points;
            MakeLineWithOnePoint(ratioActual, ratioActualHidden, p1Set, this.UserP1ActualRatioNumericUpDown.Value);

            DataPointCollection T1Actual = this.UserFieldCalibrationChart.Series[2].Points;
            DataPointCollection T1ActualHidden = this.UserFieldCalibrationChart.Series[6].Points;
            MakeLineWithOnePoint(T1Actual, T1ActualHidden, p1Set, this.UserP1ActualT1NumericUpDown.Value);

            DataPointCollection T2Actual = this.UserFieldCalibrationChart.Series[3].Points;
            DataPointCollection T2ActualHidden = this.UserFieldCalibrationChart.Series[7].Points;
            MakeLineWithOnePoint(T2Actual, T2ActualHidden, p1Set, this.UserP1ActualT2NumericUpDown.Value);

            this.UserFieldCalibrationChart.Update();
        }
        #endregion
        /// <summary>
        /// One-point calibration fixes every gain at 1 and shifts each offset by set minus actual.
        /// The new offset builds on the value already in the box. For example, offset 2, set 1000
        /// and actual ratio 995 give 2 + 1000 - 995 = 7.
        /// </summary>
        private void UserP1FieldCalChanged()
        {
            this.UserP1ChangedUpdateChart();
            FormUtil.SetNumericUpDown(RatioFieldCalibrationGainNumericUpDown, 1.0);
            FormUtil.SetNumericUpDown(this.RatioFieldCalibrationOffsetNumericUpDown, this.RatioFieldCalibrationOffsetNumericUpDown.Value + this.UserP1SetNumericUpDown.Value - this.UserP1ActualRatioNumericUpDown.Value);
            FormUtil.SetNumericUpDown(TopFieldCalibrationGainNumericUpDown, 1.0);
            // Top pairs with the T1 reading and Bottom with the T2 reading, matching the series
            // drawn in the chart.
            FormUtil.SetNumericUpDown(this.TopFieldCalibrationOffsetNumericUpDown, this.TopFieldCalibrationOffsetNumericUpDown.Value + this.UserP1SetNumericUpDown.Value - this.UserP1ActualT1NumericUpDown.Value);
            FormUtil.SetNumericUpDown(BottomFieldCalibrationGainNumericUpDown, 1.0);
            FormUtil.SetNumericUpDown(this.BottomFieldCalibrationOffsetNumericUpDown, this.BottomFieldCalibrationOffsetNumericUpDown.Value + this.UserP1SetNumericUpDown.Value - this.UserP1ActualT2NumericUpDown.Value);

        }

        /// <summary>
        /// Two-point calibration for each channel. GainAndOffset.Calculate takes the two set values
        /// together with that channel's two actual readings, and Update writes the result into that
        /// channel's gain and offset boxes. Ratio, top (T1) and bottom (T2) are handled alike.
        /// </summary>
        private void UserP2FieldCalChanged()
        {
            this.UserP2ChangedUpdateChart();
            GainAndOffset gainOffset = GainAndOffset.Calculate(UserP1SetNumericUpDown.Value, UserP1ActualRatioNumericUpDown.Value, UserP2SetNumericUpDown.Value, UserP2ActualRatioNumericUpDown.Value);
            gainOffset.Update(RatioFieldCalibrationGainNumericUpDown, RatioFieldCalibrationOffsetNumericUpDown);

            gainOffset = GainAndOffset.Calculate(UserP1SetNumericUpDown.Value, UserP1ActualT1NumericUpDown.Value, UserP2SetNumericUpDown.Value, UserP2ActualT1NumericUpDown.Value);
            gainOffset.Update(TopFieldCalibrationGainNumericUpDown, TopFieldCalibrationOffsetNumericUpDown);

            gainOffset = GainAndOffset.Calculate(UserP1SetNumericUpDown.Value, UserP1ActualT2NumericUpDown.Value, UserP2SetNumericUpDown.Value, UserP2ActualT2NumericUpDown.Value);
            gainOffset.Update(BottomFieldCalibrationGainNumericUpDown, BottomFieldCalibrationOffsetNumericUpDown);
        }

        #region User Field cal Chart

        /// <summary>
        /// Two-point version for the user chart, with the same series pairing as
        /// p2ChangedUpdateChart.
        /// </summary>
        private void UserP2ChangedUpdateChart()
        {
            decimal p1Set = this.UserP1SetNumericUpDown.Value;
            decimal p2Set = this.UserP2SetNumericUpDown.Value;
            DataPointCollection ratioSet = this.UserFieldCalibrationChart.Series[0].Points;
            DataPointCollection ratioSetHidden = this.UserFieldCalibrationChart.Series[4].Points;
            MakeLineWithTwoPoints(ratioSet, ratioSetHidden, p1Set, p1Set, p2Set, p2Set);

            DataPointCollection ratioActual = this.UserFieldCalibrationChart.Series[1].Points;
            DataPointCollection ratioActualHidden = this.UserFieldCalibrationChart.Series[5].Points;
            MakeLineWithTwoPoints(ratioActual, ratioActualHidden, p1Set, this.UserP1ActualRatioNumericUpDown.Value, p2Set, this.UserP2ActualRatioNumericUpDown.Value);

            DataPointCollection T1Actual = this.UserFieldCalibrationChart.Series[2].Points;
            DataPointCollection T1ActualHidden = this.UserFieldCalibrationChart.Series[6].Points;
            MakeLineWithTwoPoints(T1Actual, T1ActualHidden, p1Set, this.UserP1ActualT1NumericUpDown.Value, p2Set, this.UserP2ActualT1NumericUpDown.Value);

            DataPointCollection T2Actual = this.UserFieldCalibrationChart.Series[3].Points;
            DataPointCollection T2ActualHidden = this.UserFieldCalibrationChart.Series[7].Points;
            MakeLineWithTwoPoints(T2Actual, T2ActualHidden, p1Set, this.UserP1ActualT2NumericUpDown.Value, p2Set, this.UserP2ActualT2NumericUpDown.Value);

            DistiFieldCalibrationChart.Update();
        }
        #endregion





        private void ParametersForm_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Opens the smart-ratio measurement window only when both the global state and a device
        /// exist. The window is shown modelessly at this form's position. The reference is kept so
        /// LiveValueDisplay can forward each live-value tick to it.
        /// </summary>
        private void TeachInButton_Click(object sender, EventArgs e)
        {
            if (State.Get() != null && ratioDevice != null)
            {
                this.currentSmartRatioMeasurementForm = new SmartRatioMeasurementForm(ratioDevice);
                // configureSmartRatioCompletion is registered as the routine the measurement
                // window calls on completion.
                this.currentSmartRatioMeasurementForm.CompletionRoutineinCTRatioParameterForm = new SmartRatioMeasurementForm.CompletionRoutine(configureSmartRatioCompletion);
                this.currentSmartRatioMeasurementForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                this.currentSmartRatioMeasurementForm.Location = this.DesktopLocation;
                this.currentSmartRatioMeasurementForm.Show();
            }
        }
        /// <summary>
        /// Copies the slope the device now holds into the slope box. Assigning Value directly
        /// throws ArgumentOutOfRangeException if the slope lies outside the box's Minimum and
        /// Maximum.
        /// </summary>
        private void configureSmartRatioCompletion() 
        {
            if (State.Get() != null && ratioDevice != null)
            {
                this.SlopeNumericUpDown.Value = (decimal)ratioDevice.ratioConfiguration.Slope;
            }
        }

        /// <summary>
        /// Switching to standard ratio turns off smart mode, swaps the visible group box and then
        /// runs the shared change handler.
        /// </summary>
        private void standardRatioRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            SmartRatioMeasurementActive = false;

            this.standardGroupBox.Visible = true;
            this.smartGroupBox.Visible = false;
            Control_ValueChanged(sender, e);
        }

        /// <summary>
        /// Mirrors the standard handler for smart ratio: smart mode on and the smart group box
        /// shown.
        /// </summary>
        private void SmartRatioRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            SmartRatioMeasurementActive = true;
            this.standardGroupBox.Visible = false;
            this.smartGroupBox.Visible = true;
            Control_ValueChanged(sender, e);
        }

        private void LoadExistingSRMDataButton_Click(object sender, EventArgs e)
        {
            // Hands the work to SmartRatioMeasurementForm, passing the device; nothing on this
            // form changes.
            SmartRatioMeasurementForm.LoadSRMTableFromFileAndSaveToDevice(ratioDevice);
        }

        private void CalculateSlopeButton_Click(object sender, EventArgs e)
        {
            // When DirtyWindowActive is set, the standard radio button is checked first. That runs
            // its handler and leaves smart mode before the measurement starts.
            if (this.ratioDevice.ratioConfiguration.DirtyWindowActive) this.standardRatioRadioButton.Checked = true;


            // currentCalculateSlopeProcess_ON allows only one measurement thread at a time, so a
            // click while one is running does nothing. ShutDownProcess_Func also waits on this
            // flag.
            if (currentCalculateSlopeProcess_ON == false)
            {
                this.Cursor = Cursors.WaitCursor;
                currentCalculateSlopeProcess_ON = true;
                currentCalculateSlopeProcesss = new System.Threading.Thread(new System.Threading.ThreadStart(this.currenCalculateSlopeProcess_Func));
                currentCalculateSlopeProcesss.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread and takes about three seconds because of its two sleeps. It
        /// saves the averaging time and shortens it to 0.1, then waits 1 s. It then sets the
        /// reference temperature, converted to Celsius, and a dynamic-slope averaging time of 0.5.
        /// After waiting 2 s it reads the two epsilon values.
        /// </summary>
        private void currenCalculateSlopeProcess_Func()
        {
            double origAvgTime = ratioDevice.ratioConfiguration.AveragingTime;
            ratioDevice.SetAverageTime(0.1, false);
            System.Threading.Thread.Sleep(1000);
            ratioDevice.SetTRefForDynamicSlope(FormUtil.LocalTempUnitToCelsius(this.ActualTemperatureNumericUpDown.Value), false);
            ratioDevice.SetDynamicSlopeAverageTime(0.5);

            double e1 = 0;
            double e2 = 0;
            System.Threading.Thread.Sleep(2000);
            e1 = ratioDevice.GetEpsilonTopForDynamicSlope();
            e2 = ratioDevice.GetEpsilonBottomForDynamicSlope();



            // Resets the reference temperature to 0 and restores the averaging time saved at the
            // start, so the temporary settings are undone before the results are shown.
            ratioDevice.SetTRefForDynamicSlope(0, false);
            ratioDevice.SetAverageTime(origAvgTime, false);
            CalculateSlopeProcessResults(e1, e2);
            System.Threading.Thread.Sleep(10);
            // The flag is cleared last. Invoke in CalculateSlopeProcessResults waits for the UI
            // thread, so the slope and emissivity boxes are already set by the time a waiting
            // shutdown sees the flag drop.
            currentCalculateSlopeProcess_ON = false;
        }

        /// <summary>
        /// Signature used to call CalculateSlopeProcessResults again on the UI thread.
        /// </summary>
        public delegate void ConsumerCalculateSlopeProcessResults(double e1, double e2);
        public void CalculateSlopeProcessResults(double e1, double e2)
        {
            // InvokeRequired required compares the thread ID of the 
            // calling thread to the thread ID of the creating thread. 
            // If these threads are different, it returns true. 
            if (InvokeRequired)
            {
                this.Invoke(new ConsumerCalculateSlopeProcessResults(CalculateSlopeProcessResults), new object[] { e1, e2 });
                return;
            }
            // Slope is the ratio of the two epsilon readings, and emissivity is the top reading.
            // For example, e1 0.8 and e2 0.5 give slope 1.6 and emissivity 0.8. If e2 is 0, the
            // double division gives infinity or NaN rather than throwing.
            FormUtil.SetNumericUpDown(SlopeNumericUpDown, e1 / e2);
            FormUtil.SetNumericUpDown(EmissivityNumericUpDown, e1);
            // A null cursor drops the wait cursor set by CalculateSlopeButton_Click, so the form
            // inherits its default cursor again.
            this.Cursor = null;
        }




        /// <summary>
        /// Adds d to a moving window, drops the oldest entries so that at most count remain, and
        /// returns their mean. For example, with [1, 2, 3], d 4 and count 3, the list becomes [2,
        /// 3, 4] and the result is 3. A count of 0 empties the list and gives 0 divided by 0, which
        /// is NaN. A negative count makes RemoveRange throw.
        /// </summary>
        private static double AddAndAverage(List<double> ds, double d, int count)
        {
            ds.Add(d);
            if (ds.Count > count) ds.RemoveRange(0, ds.Count - count);
            return ds.Sum() / ds.Count;
        }



        /// <summary>
        /// Smart-mode switch behind the two radio buttons. The setter returns early when the value
        /// is unchanged. Otherwise smart mode locks the emissivity and slope boxes and hides the
        /// max-attenuation input, while standard mode reverses both; each mode also sets its own
        /// group-box caption.
        /// </summary>
        private bool SmartRatioMeasurementActive
        {
            get
            {
                return smartRatioMeasurementActive;
            }

            set
            {
                if (smartRatioMeasurementActive == value) return;
                smartRatioMeasurementActive = value;
                if (smartRatioMeasurementActive == true)
                {
                    this.EmissivityNumericUpDown.Enabled = false;
                    this.SlopeNumericUpDown.Enabled = false;
                    this.EmissionGroupBox.Text = UI.Strings.NOT_TEACHED_IN_BEHAVIOUR.Get();

                    this.MaxAttenuationLabel.Visible = false;
                    this.MaxAttenuationNumericUpDown.Visible = false;

                }
                else
                {
                    this.EmissivityNumericUpDown.Enabled = true;
                    this.SlopeNumericUpDown.Enabled = true;
                    this.EmissionGroupBox.Text = UI.Strings.MAX_ATTENUATION_REACHED.Get();

                    this.MaxAttenuationLabel.Visible = true;
                    this.MaxAttenuationNumericUpDown.Visible = true;
                }
            }
        }

        #region AutoCalculate CheckBoxes
        private void DistiFieldCalibrationAlwaysCalculateCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the checkbox state into the shared preferences. State.Get() must return a
            // non-null state here.
            if ((State.Get().Preferences.AutoCalculateDistiFieldCalPoints = this.DistiFieldCalibrationAutoCalculateCheckbox.Checked))
            {
                State.Get().Preferences.AutoCalculateDistiFieldCalPoints = this.DistiFieldCalibrationAutoCalculateCheckbox.Checked;

            }

        }

        private void UserFieldCalibrationAutoCalculateCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the preference only when it differs from the checkbox.
            // UserFieldCalibrationPoints_ValueChanged decides on auto-calculation from the
            // checkbox itself, not from this preference.
            if (State.Get().Preferences.AutoCalculateUserFieldCalPoints != this.UserFieldCalibrationAutoCalculateCheckbox.Checked)
            {
                State.Get().Preferences.AutoCalculateUserFieldCalPoints = this.UserFieldCalibrationAutoCalculateCheckbox.Checked;

            }
        }
        #endregion


        #region Use Current Values Functions

        /// <summary>
        /// Copies the device's live ratio, T1 and T2 temperatures, converted from Celsius to the
        /// local unit, into the Disti P1 actual boxes. The three handlers below fill Disti P2, user
        /// P1 and user P2 the same way.
        /// </summary>
        private void UseCurrentValuesDistiP1Button_Click(object sender, EventArgs e)
        {
            FormUtil.SetNumericUpDown(this.p1ActualRatioNumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetTRatio()));
            FormUtil.SetNumericUpDown(this.p1ActualT1NumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetT1()));
            FormUtil.SetNumericUpDown(this.p1ActualT2NumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetT2()));
        }

        private void UseCurrentValuesDistiP2Button_Click(object sender, EventArgs e)
        {
            FormUtil.SetNumericUpDown(this.DistiP2ActualRatioNumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetTRatio()));
            FormUtil.SetNumericUpDown(this.DistiP2ActualT1NumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetT1()));
            FormUtil.SetNumericUpDown(this.DistiP2ActualT2NumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetT2()));
        }

        private void CurrentValuesUserP1Button_Click(object sender, EventArgs e)
        {
            FormUtil.SetNumericUpDown(this.UserP1ActualRatioNumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetTRatio()));
            FormUtil.SetNumericUpDown(this.UserP1ActualT1NumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetT1()));
            FormUtil.SetNumericUpDown(this.UserP1ActualT2NumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetT2()));

        }

        private void CurrentValuesUserP2Button_Click(object sender, EventArgs e)
        {
            FormUtil.SetNumericUpDown(this.UserP2ActualRatioNumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetTRatio()));
            FormUtil.SetNumericUpDown(this.UserP2ActualT1NumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetT1()));
            FormUtil.SetNumericUpDown(this.UserP2ActualT2NumericUpDown, FormUtil.CelsiusToLocalTempUnit(ratioDevice.GetT2()));

        }

        #endregion


        /// <summary>
        /// Called with each set of live values. TryGetValue sets its out value to 0 when a key is
        /// missing, so an absent measurement shows as 0.00. The "0.00" format uses the current
        /// culture's decimal separator.
        /// </summary>
        public void LiveValueDisplay(Dictionary<GraphName, double> currentValues)
        {
            double TRatio = 0;
            double T1 = 0;
            double T2 = 0;
            double Attenuation = 0;

            currentValues.TryGetValue(GraphName.TRatio, out TRatio);
            currentValues.TryGetValue(GraphName.TWB, out T1);
            currentValues.TryGetValue(GraphName.TNB, out T2);
            currentValues.TryGetValue(GraphName.Attenuation, out Attenuation);

            this.labelTratio.Text = TRatio.ToString("0.00");
            this.labelT1.Text = T1.ToString("0.00");
            this.labelT2.Text = T2.ToString("0.00");
            this.labelAttenuation.Text = Attenuation.ToString("0.00");

            // Update paints the labels at once instead of waiting for the next paint message.
            this.labelTratio.Update();
            this.labelT1.Update();
            this.labelT2.Update();
            this.labelAttenuation.Update();
            // Forwards the tick to an open smart-ratio window; the null-conditional call skips it
            // when no window was opened.
            currentSmartRatioMeasurementForm?.TriggerFromMainFormCurrentValueTimer_Tick();

            if (currentValues == null) return;
            if (currentValues.Count < 1) return;

            // The burst-string grid is refreshed only once it is ready. Column 1 holds the
            // measurement's display text, and column 3 receives the value followed by its unit
            // sign. Rows with null or empty text are skipped.
            if (this.BursStringComposerReady)
            {
                foreach (DataGridViewRow row in this.BurstStringdataGridView.Rows)
                {
                    string s = (string)row.Cells[1].Value;
                    if ( (s != null) && (s.Length > 0))
                    {
                        // Maps the display text of the burst-string row back to a measurement
                        // name. Text that is not in the map throws; a name absent from
                        // currentValues (the empty slot, a value the model lacks) shows nothing.
                        GraphName graphname = currentLocalStringtoGraphname[s];
                        if (currentValues.ContainsKey(graphname))
                        {
                            row.Cells[3].Value = currentValues[graphname].ToString("0.00") + " " + GraphNameUtil.Sign(GraphNameUtil.GetUnit(graphname));
                        }
                        else
                        {
                            row.Cells[3].Value = "";
                        }
                    }
                }

                
            }

        }

        /// <summary>
        /// Runs on the shutdown thread. For a video device, the stream is closed and polled every
        /// 30 ms until it reports unsubscribed. Any running slope measurement is then awaited in
        /// 100 ms steps. Only after that is FormCloseFunc asked to close the form on the UI thread.
        /// </summary>
        private void ShutDownProcess_Func()
        {
            if (ratioDevice.IsVideo)
            {
                this.videoControl.Close();
                while (this.videoControl.UnsuscribedOK == false)
                    System.Threading.Thread.Sleep(30);
            }

            while (currentCalculateSlopeProcess_ON == true)
                System.Threading.Thread.Sleep(100);

            FormCloseFunc();

        }



        /// <summary>
        /// Closes in two passes. The first close attempt is cancelled and starts the shutdown
        /// thread. When that thread later calls Close, ShutDownProcess_ON is already true, so the
        /// second FormClosing is not cancelled and the form closes.
        /// </summary>
        public void FormClosingFunc(object Sender, FormClosingEventArgs e)
        {
            if (ShutDownProcess_ON == false)
            {
                e.Cancel = true;
                ShutDownProcess_ON = true;
                ShutDownProcess = new System.Threading.Thread(new System.Threading.ThreadStart(this.ShutDownProcess_Func));
                ShutDownProcess.Start();
            }
        }

        /// <summary>
        /// Signature used to call FormCloseFunc again on the UI thread.
        /// </summary>
        public delegate void ConsumerFormCloseFunc();

        public void FormCloseFunc()
        {
            // InvokeRequired required compares the thread ID of the 
            // calling thread to the thread ID of the creating thread. 
            // If these threads are different, it returns true. 
            if (InvokeRequired)
            {
                this.Invoke(new ConsumerFormCloseFunc(FormCloseFunc), new object[] { });
                return;
            }
            // When currentDialogresult is OK, it is copied to DialogResult so the code that showed
            // the form sees OK. Any other result closes the form without changing DialogResult.
            if (this.currentDialogresult == DialogResult.OK)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else this.Close();
        }

        /// <summary>
        /// Releases the components container only when disposing is true, then lets the base form
        /// dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
