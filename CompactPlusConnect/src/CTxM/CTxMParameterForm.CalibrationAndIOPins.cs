/*
 * Handles the calibration, IO-pin, ambient-temperature, material-table and live-value parts of the
 * CTxM parameter form. Field calibration exists twice, as distributor and user sets that work the
 * same way. Each point change redraws a four-series chart: series 0 and 2 hold the identity line
 * and its markers, and series 1 and 3 hold the line through the measured points. It then writes
 * gain and offset into numeric controls, by shifting the offset for one point or through
 * GainAndOffset.Calculate for two. IO-pin mode changes read the three pin controls, disable the
 * emissivity, ambient and transmitted-radiation inputs that an EMMS, WC or PC pin supplies, and
 * pass pin indexes to the measurement setup, steered by the shared IsIOPin123_SyncRequired flag
 * and skipped while isFillingDialog is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompactPlusConnect.UI;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using CompactPlusConnect.DeviceTypes.CTxM;
using System.Threading;
using System.Linq;
using System.Diagnostics.Contracts;

namespace CompactPlusConnect.CTxM
{
    public partial class CTxMParameterForm : ParameterForm
    {
        //
        // member functions
        //----------------------------//

        private void DistiFieldCalP1Changed()
        {
            // One-point distributor calibration: the chart is redrawn first, then gain is forced
            // to 1 and the offset is moved by set minus actual, added to the offset already in the
            // control. Example: offset 2, set 500, actual 497 gives offset 5. Because the shift
            // accumulates, running this twice with the same points shifts the offset twice.
            DistiP1ChangedUpdateChart();
            FormUtil.SetNumericUpDown(DistiFieldCalibrationGainNumericUpDown, 1d);
            FormUtil.SetNumericUpDown(DistiFieldCalibrationOffsetNumericUpDown,
                    DistiFieldCalibrationOffsetNumericUpDown.Value
                    + (DistiFieldCalibrationP1SetNumericUpDown.Value
                       - DistiFieldCalibrationP1ActualNumericUpDown.Value));
        }

        /// <summary>
        /// Two-point distributor calibration: after the chart is redrawn, gain and offset come from
        /// the two set/actual pairs via GainAndOffset.Calculate and go into the gain and offset
        /// controls; unlike the one-point case, the offset already in the control is not an input.
        /// </summary>
        private void DistiFieldCalP2Changed()
        {
            DistiP2ChangedUpdateChart();
            var g = GainAndOffset.Calculate( 
                DistiFieldCalibrationP1SetNumericUpDown.Value, 
                DistiFieldCalibrationP1ActualNumericUpDown.Value,
                DistiFieldCalibrationP2SetNumericUpDown.Value,
                DistiP2ActualNumericUpDown.Value);
            g.Update(DistiFieldCalibrationGainNumericUpDown, DistiFieldCalibrationOffsetNumericUpDown);
        }

        /// <summary>
        /// The reference line uses actual = set, so series 0/2 show the identity line through (set,
        /// set), while series 1/3 pass through (set, measured actual); Update repaints at once.
        /// </summary>
        private void DistiP1ChangedUpdateChart()
        {
            var set = DistiFieldCalibrationP1SetNumericUpDown.Value;
            var actual = set;
            var prevLine = DistiFieldCalibrationChart.Series[0].Points;
            var prevMarkers = DistiFieldCalibrationChart.Series[2].Points;
            MakeLineWithOnePoint(prevLine, prevMarkers, set, actual);

            var newLine = DistiFieldCalibrationChart.Series[1].Points;
            var newMarkers = DistiFieldCalibrationChart.Series[3].Points;
            MakeLineWithOnePoint(newLine, newMarkers, set, DistiFieldCalibrationP1ActualNumericUpDown.Value);

            DistiFieldCalibrationChart.Update();
        }

        /// <summary>
        /// Same as the one-point chart but through both points; when both set values are equal,
        /// MakeLineWithTwoPoints falls back to drawing only the first point.
        /// </summary>
        private void DistiP2ChangedUpdateChart()
        {
            var set1 = DistiFieldCalibrationP1SetNumericUpDown.Value;
            var set2 = DistiFieldCalibrationP2SetNumericUpDown.Value;
            var actual1 = set1;
            var actual2 = set2;
            var prevLine = DistiFieldCalibrationChart.Series[0].Points;
            var prevMarkers = DistiFieldCalibrationChart.Series[2].Points;
            MakeLineWithTwoPoints(prevLine, prevMarkers, set1, actual1, set2, actual2);

            var newLine = DistiFieldCalibrationChart.Series[1].Points;
            var newMarkers = DistiFieldCalibrationChart.Series[3].Points;
            MakeLineWithTwoPoints(newLine, newMarkers, set1, DistiFieldCalibrationP1ActualNumericUpDown.Value, set2, DistiP2ActualNumericUpDown.Value);

            DistiFieldCalibrationChart.Update();
        }


        /// <summary>
        /// Records the change through Control_ValueChanged, then shows only the controls the chosen
        /// mode needs. The combo index is cast straight to FieldCalibrationMode, so item indexes
        /// must equal the enum values; an index matching none of the three cases throws
        /// ArgumentException.
        /// </summary>
        private void UserFieldCalModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
            FieldCalibrationMode i = (FieldCalibrationMode)UserFieldCalModeComboBox.SelectedIndex;
            switch (i)
            {
                case FieldCalibrationMode.Off:
                    UserFieldCalChart.Visible = false;
                    UserFieldCalP1GroupBox.Visible = false;
                    UserFieldCalP2GroupBox.Visible = false;
                    AlwaysCalculateUserFieldCalibrationCheckbox.Visible = false;
                    CalculateUserFieldCalibrationButton.Visible = false;
                    break;
                case FieldCalibrationMode.OnePoint:
                    UserFieldCalChart.Visible = true;
                    UserFieldCalP1GroupBox.Visible = true;
                    UserFieldCalP2GroupBox.Visible = false;
                    AlwaysCalculateUserFieldCalibrationCheckbox.Visible = true;
                    CalculateUserFieldCalibrationButton.Visible = true;
                    break;
                case FieldCalibrationMode.TwoPoints:
                    UserFieldCalChart.Visible = true;
                    UserFieldCalP1GroupBox.Visible = true;
                    UserFieldCalP2GroupBox.Visible = true;
                    AlwaysCalculateUserFieldCalibrationCheckbox.Visible = true;
                    CalculateUserFieldCalibrationButton.Visible = true;
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Recomputes the user calibration for the selected mode. Unlike the combo handler, an
        /// unmatched mode is ignored here, and only chart visibility is touched; the group boxes
        /// keep their state.
        /// </summary>
        private void CalculateUserFieldCalibrationPoints()
        {
            FieldCalibrationMode i = (FieldCalibrationMode)UserFieldCalModeComboBox.SelectedIndex;
            UserFieldCalChart.Visible = i != FieldCalibrationMode.Off;
            switch (i)
            {
                case FieldCalibrationMode.Off:
                    break;
                case FieldCalibrationMode.OnePoint:
                    UserFieldCalP1Changed();
                    break;
                case FieldCalibrationMode.TwoPoints:
                    UserFieldCalP2Changed();
                    break;
            }
        }

        /// <summary>
        /// Point edits recompute only while the auto-calculate box is checked; otherwise the
        /// calculate button triggers the same work.
        /// </summary>
        private void UserFieldCalibrationPoints_ValueChanged(object sender, EventArgs e)
        {
            if (!AlwaysCalculateUserFieldCalibrationCheckbox.Checked)
            {
                return;
            }
            CalculateUserFieldCalibrationPoints();
        }


        private void CalculateUserFieldCalibrationButton_Click(object sender, EventArgs e)
        {
            CalculateUserFieldCalibrationPoints();
            // The success message follows whatever the calculation did, since
            // CalculateUserFieldCalibrationPoints returns no outcome.
            MessageBox.Show(Strings.SUCCESS.Get());
        }

        /// <summary>
        /// User-chart twin of the distributor one-point chart: identity line in series 0/2, line
        /// through the measured P1 actual in series 1/3.
        /// </summary>
        private void UserP1ChangedUpdateChart()
        {
            var set = UserFieldCalP1SetNumericUpDown.Value;
            var actual = set;
            var prevLine = UserFieldCalChart.Series[0].Points;
            var prevMarkers = UserFieldCalChart.Series[2].Points;
            MakeLineWithOnePoint(prevLine, prevMarkers, set, actual);

            var newLine = UserFieldCalChart.Series[1].Points;
            var newMarkers = UserFieldCalChart.Series[3].Points;
            MakeLineWithOnePoint(newLine, newMarkers, set, UserFieldCalP1ActualNumericUpDown.Value);

            UserFieldCalChart.Update();
        }

        /// <summary>
        /// Fills a series with four points on a 45° line through (x1, y1), from 20 below to 120
        /// above x1, so the line reaches past the point on both sides; the marker series gets only
        /// the point itself. Example: (300, 305) gives (280, 285), (300, 305), (400, 405), (420,
        /// 425).
        /// </summary>
        private void MakeLineWithOnePoint(System.Windows.Forms.DataVisualization.Charting.DataPointCollection points,
            System.Windows.Forms.DataVisualization.Charting.DataPointCollection drawPoints,
            decimal x1, decimal y1)
        {
            renewSeriesValues(points,
                x1 - 20, y1 - 20,
                x1, y1,
                x1 + 100, y1 + 100,
                x1 + 120, y1 + 120);
            renewSeriesValues(drawPoints,
                x1, y1);
        }

        private void MakeLineWithTwoPoints(System.Windows.Forms.DataVisualization.Charting.DataPointCollection points,
            System.Windows.Forms.DataVisualization.Charting.DataPointCollection drawPoints,
            decimal x1, decimal y1, decimal x2, decimal y2)
        {
            // Equal x values would divide by zero in the slope, so the drawing collapses to the
            // one-point line at (x1, y1) and the second point is dropped.
            if (x2 - x1 == 0)
            {
                MakeLineWithOnePoint(points, drawPoints, x1, y1);
                return;
            }

            // Extends the segment by 20 x units beyond each end along the same slope. Example:
            // (100, 100) and (200, 220) give slope 1.2 and points (80, 76), (100, 100), (200,
            // 220), (220, 244).
            var slope = (y2 - y1) / (x2 - x1);
            renewSeriesValues(points,
                x1 - 20, y1 - 20 * slope,
                x1, y1,
                x2, y2,
                x2 + 20, y2 + 20 * slope);
            renewSeriesValues(drawPoints,
                x1, y1,
                x2, y2);
        }

        /// <summary>
        /// Replaces a series' points with (x, y) pairs read from data in order. An odd count throws
        /// before Clear runs, so the series keeps its old points; empty data just clears it.
        /// </summary>
        private void renewSeriesValues(System.Windows.Forms.DataVisualization.Charting.DataPointCollection points, params object[] data)
        {
            if ((data.Length % 2) != 0)
            {
                throw new ArgumentException("data must have even length but didn't, " + string.Join(",", data));
            }

            points.Clear();

            for (int i = 0; i < data.Length; i += 2)
            {
                points.AddXY(data[i], data[i + 1]);
            }
        }

        /// <summary>
        /// One-point user calibration, the same as the distributor version: gain set to 1 and the
        /// offset shifted by set minus actual, accumulating on each call.
        /// </summary>
        private void UserFieldCalP1Changed()
        {
            UserP1ChangedUpdateChart();
            FormUtil.SetNumericUpDown(UserFieldCalibrationGainNumericUpDown, 1d);
            FormUtil.SetNumericUpDown(UserFieldCalibrationOffsetNumericUpDown,
                    UserFieldCalibrationOffsetNumericUpDown.Value
                    + (UserFieldCalP1SetNumericUpDown.Value
                       - UserFieldCalP1ActualNumericUpDown.Value));
        }

        /// <summary>
        /// Two-point user calibration: the chart is redrawn, then GainAndOffset.Calculate results
        /// are written into the user gain and offset controls.
        /// </summary>
        private void UserFieldCalP2Changed()
        {
            UserP2ChangedUpdateChart();
            var g = GainAndOffset.Calculate(
                UserFieldCalP1SetNumericUpDown.Value,
                UserFieldCalP1ActualNumericUpDown.Value,
                UserFieldCalP2SetNumericUpDown.Value,
                DistiFieldCalibrationP2ActualNumericUpDown.Value);
            g.Update(UserFieldCalibrationGainNumericUpDown, UserFieldCalibrationOffsetNumericUpDown);
        }

        /// <summary>
        /// User chart for two points: identity line in series 0/2, line through the two measured
        /// actuals in series 1/3.
        /// </summary>
        private void UserP2ChangedUpdateChart()
        {
            var set1 = UserFieldCalP1SetNumericUpDown.Value;
            var set2 = UserFieldCalP2SetNumericUpDown.Value;
            var actual1 = set1;
            var actual2 = set2;
            var prevLine = UserFieldCalChart.Series[0].Points;
            var prevMarkers = UserFieldCalChart.Series[2].Points;
            MakeLineWithTwoPoints(prevLine, prevMarkers, set1, actual1, set2, actual2);

            var newLine = UserFieldCalChart.Series[1].Points;
            var newMarkers = UserFieldCalChart.Series[3].Points;
            MakeLineWithTwoPoints(newLine, newMarkers, set1, UserFieldCalP1ActualNumericUpDown.Value, set2, DistiFieldCalibrationP2ActualNumericUpDown.Value);

            UserFieldCalChart.Update();
        }

        /// <summary>
        /// Shows the last stored distributor calibration in a dialog; only on OK are its gain and
        /// offset copied into the controls, with the offset passed through
        /// CelsiusDifferenceToLocalTempUnit.
        /// </summary>
        private void lastValueFieldCalibrationButton_Click(object sender, EventArgs e)
        {
            var old = ctxMDevice.LastDistiFieldCalibration;
            if (LastValuesForm.GetLastValues(old) != DialogResult.OK)
            {
                return;
            }
            DistiFieldCalibrationGainNumericUpDown.Value = (decimal)old.Gain;
            DistiFieldCalibrationOffsetNumericUpDown.Value = FormUtil.CelsiusDifferenceToLocalTempUnit(old.Offset);
        }


        private void TransmissionNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
        }

        private void PanelLockButton_Click(object sender, EventArgs e)
        {
            // NB. Indexes of ImagesList "panelLockImageList" must correspond to values of the 
            // enum BLI.PanelLocked hence the convenient toggling 
            PanelLockButton.ImageIndex = (PanelLockButton.ImageIndex + 1) % 2;
            // Image index 0 means unlocked and 1 locked; the modulo flips between them on each
            // click, and the caption follows the new index.
            PanelLockButton.Text = PanelLockButton.ImageIndex == 0 ?
                Strings.PANEL_UNLOCKED.Get() : Strings.PANEL_LOCKED.Get();
            Control_ValueChanged(sender, e);
        }


        /// <summary>
        /// Only forwards to the base handler.
        /// </summary>
        protected override void BaudrateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            base.BaudrateComboBox_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Re-syncs the IO pin controls from the device configuration and does nothing while the
        /// dialog is being filled. A sender of type ExtmVConfigurator forces the sync. Any other
        /// sender syncs only when an earlier mode change left IsIOPin123_SyncRequired set.
        /// </summary>
        private void IOPinControl_Syncrequired(object sender, EventArgs e)
        {
            if (isFillingDialog)
                return;

            // Certain calls always have to trigger an update of the controls below!
            if (sender is ExtmVConfigurator)
            {
                IsIOPin123_SyncRequired = true;
            }

            // Transfer state of IO-States from user controls to sensor configuration
            if (!IsIOPin123_SyncRequired)
                return; // No need to perform a sync
            // When FillIOPinControls returns true, the mode-change logic runs again with the same
            // sender so the dependent inputs follow the refreshed pins.
            if (FillIOPinControls(ctxMDevice.ctxMConfiguration)) // Sync required
            {
                // Follower update...
                IOPinControl_ModeChanged(sender, e);
            }
        }

        /// <summary>
        /// Recomputes which inputs the IO pins take over, skipped during dialog fill. The sync flag
        /// starts true, but a change from one of the three pin controls, or a null sender, clears
        /// it; any other sender leaves it set.
        /// </summary>
        private void IOPinControl_ModeChanged(object sender, EventArgs e)
        {
            if (!isFillingDialog)
            {
                IsIOPin123_SyncRequired = true;
                int i;
                IOPinFunction pin1Function, pin2Function, pin3Function;
                bool emissivity_upd;
                int validIO;
                bool uAmb_upd;
                //Check sender
                if (sender != null)
                {
                    IOPinControl sIOPinControl = sender as IOPinControl;
                    if (sIOPinControl != null)
                    {
                        if (sIOPinControl == ioPinControl1)
                        {
                            IsIOPin123_SyncRequired = false;
                        }
                        if (sIOPinControl == ioPinControl2)
                        {
                            IsIOPin123_SyncRequired = false;
                        }
                        if (sIOPinControl == ioPinControl3)
                        {
                            IsIOPin123_SyncRequired = false;
                        }
                    }
                }
                else
                {
                    IsIOPin123_SyncRequired = false;
                }

                // Highest priority for EMMS - constant emissivity
                i = -1;
                // EMMS has top priority: i becomes the zero-based index of the first pin in EMMS
                // mode, or -1 if none, and any EMMS pin disables the manual emissivity input.
                pin1Function = ioPinControl1.GetIOMode();
                pin2Function = ioPinControl2.GetIOMode();
                pin3Function = ioPinControl3.GetIOMode();
                if (pin1Function == IOPinFunction.EMMS)
                {
                    i = 0;
                }
                else if (pin2Function == IOPinFunction.EMMS)
                {
                    i = 1;
                }
                else if (pin3Function == IOPinFunction.EMMS)
                {
                    i = 2;
                }

                if (i != -1)
                {
                    EmissivityNumericUpDown.Enabled = false;
                }
                else
                {
                    EmissivityNumericUpDown.Enabled = true;
                }

                // Only for models with process charts and with the classic setup preference off.
                // PC, WC and SC each get the zero-based index of the first pin in that mode, or
                // -1. They are passed with the EMMS index and the current sync flag to the
                // measurement setup, and afterwards the flag is set true again whatever the
                // sender.
                if (ctxMDevice.ctxMConfiguration.ModelInfo.HasProcesscharts() && !State.Get().Preferences.ClassicParameterSetupenabledforCT)
                {
                    int PC, WC, SC;
                    PC = -1;
                    WC = -1;
                    SC = -1;
                    if (pin1Function == IOPinFunction.PC)
                    {
                        PC = 0;
                    }
                    else if (pin2Function == IOPinFunction.PC)
                    {
                        PC = 1;
                    }
                    else if (pin3Function == IOPinFunction.PC)
                    {
                        PC = 2;
                    }

                    if (pin1Function == IOPinFunction.WC)
                    {
                        WC = 0;
                    }
                    else if (pin2Function == IOPinFunction.WC)
                    {
                        WC = 1;
                    }
                    else if (pin3Function == IOPinFunction.WC)
                    {
                        WC = 2;
                    }

                    if (pin1Function == IOPinFunction.SC)
                    {
                        SC = 0;
                    }
                    else if (pin2Function == IOPinFunction.SC)
                    {
                        SC = 1;
                    }
                    else if (pin3Function == IOPinFunction.SC)
                    {
                        SC = 2;
                    }

                    measurementSetup1.IOPSetupChanged(PC, WC, SC, i, IsIOPin123_SyncRequired);
                    //Attention: For new Update-Routing: Sync in Device-Class implemented
                    IsIOPin123_SyncRequired = true;
                    measurementSetup1.NoIOPinctrlSync = false;
                }

                // Next highest priority is for internal ambient temp: Fixed Ambient Selection
                validIO = 0;
                // A WC pin disables the ambient mode and fixed ambient inputs. validIO is
                // one-based, and since all three checks run it ends at the highest-numbered WC
                // pin: WC on pins 1 and 3 puts pin 3 in the label.
                emissivity_upd = true;
                if (ioPinControl1.GetIOMode() == IOPinFunction.WC)
                {
                    emissivity_upd = false;
                    validIO = 1;
                }
                if (ioPinControl2.GetIOMode() == IOPinFunction.WC)
                {
                    emissivity_upd = false;
                    validIO = 2;
                }
                if (ioPinControl3.GetIOMode() == IOPinFunction.WC)
                {
                    emissivity_upd = false;
                    validIO = 3;
                }
                AmbientTemperatureModeComboBox.Enabled = emissivity_upd;
                FixedAmbientNumericUpDown.Enabled = emissivity_upd;
                ExternalAmbientTemperatureLabel.Text = emissivity_upd ? Strings.FIXED_AMBIENT_TEMPERATURE_EXTERNAL_OFF.Get() : Strings.FIXED_AMBIENT_TEMPERATURE_EXTERNAL_ON.Get(validIO);

                // Same scheme for PC and the transmitted-radiation input. validIO is reused from
                // the WC step, but it is shown only when some pin is in PC mode, and then it has
                // been overwritten with that pin's number.
                uAmb_upd = true;
                if (ioPinControl1.GetIOMode() == IOPinFunction.PC)
                {
                    uAmb_upd = false;
                    validIO = 1;
                }
                if (ioPinControl2.GetIOMode() == IOPinFunction.PC)
                {
                    uAmb_upd = false;
                    validIO = 2;
                }
                if (ioPinControl3.GetIOMode() == IOPinFunction.PC)
                {
                    uAmb_upd = false;
                    validIO = 3;
                }
                TransmissionRadiationFixTemperatureNumericUpDown.Enabled = uAmb_upd;
                TransmittedRatiationExternalLabel.Text = uAmb_upd ? Strings.TRANSMITTED_RADIATION_EXTERNAL_OFF.Get() : Strings.TRANSMITTED_RADIATION_EXTERNAL_ON.Get(validIO);
            }
        }

        /// <summary>
        /// The combo index is cast straight to AmbientTemperatureSource; the fixed value is
        /// editable only for the Fixed source.
        /// </summary>
        private void AmbientTemperatuereModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            AmbientTemperatureSource selection = (AmbientTemperatureSource)AmbientTemperatureModeComboBox.SelectedIndex;
            FixedAmbientNumericUpDown.Enabled = selection == AmbientTemperatureSource.Fixed;
            Control_ValueChanged(sender, e);
        }


        /// <summary>
        /// Only item index 3 shows the custom value field and its label; every other index hides
        /// them.
        /// </summary>
        private void ExBarrierModecomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ExBarrierModecomboBox.SelectedIndex == 3)
            {
                ExBarrierCustomValue.Visible = true;
                ExBarrierCustomValueLabel.Visible = true;
            }
            else
            {
                ExBarrierCustomValue.Visible = false;
                ExBarrierCustomValueLabel.Visible = false;
            }
            Control_ValueChanged(sender, e);
        }


        /// <summary>
        /// On first display, the fixed ambient input is enabled from the device configuration, not
        /// from the combo, using the same Fixed rule as the ambient combo handler.
        /// </summary>
        private void ParametersForm_Shown(object sender, EventArgs e)
        {
            FixedAmbientNumericUpDown.Enabled = ctxMDevice.ctxMConfiguration.AmbientTemperatureMode == AmbientTemperatureSource.Fixed;
        }

        /// <summary>
        /// Clamps edited material-table cells, and does nothing during dialog fill. Emission:
        /// unparsable text becomes 1, and values are held to 0.05 to 1.05, so 1.2 is written back
        /// as 1.05. Threshold: unparsable text becomes 0, and the range is -20 up to the model
        /// maxTemp. Hysteresis: unparsable text becomes 1.0, a negative value becomes 1, and the
        /// upper limit is maxTemp minus minTemp.
        /// </summary>
        private void MaterialTableDatagridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!isFillingDialog)
            {
                DataGridViewCell cell = MaterialTableDatagridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                Double d = 0;
                if (e.ColumnIndex == MaterialEmission.Index) // User changed emission
                {
                    try
                    {
                        // double.Parse uses the current culture; a null cell value throws in
                        // ToString and is caught like bad text, so the default is written instead.
                        d = double.Parse(cell.Value.ToString());
                    }
                    catch
                    {
                        d = 1;
                        cell.Value = d;
                    }
                    if(d < 0.05)
                    {
                        cell.Value = 0.05;
                    }
                    if(d > 1.05)
                    {
                        cell.Value = 1.05;
                    }
                }
                if (e.ColumnIndex == MaterialThreshold.Index) // User changed threshold
                {
                    try
                    {
                        d = double.Parse(cell.Value.ToString());
                    }
                    catch
                    {
                        d = 0;
                        cell.Value = d;
                    }
                    if(d < -20)
                    {
                        cell.Value = -20;
                    }
                    if(d > ctxMDevice.ctxMConfiguration.ModelInfo.maxTemp)
                    {
                        cell.Value = ctxMDevice.ctxMConfiguration.ModelInfo.maxTemp;
                    }
                }
                if (e.ColumnIndex == MaterialHysteresis.Index) // User changed hysterisis
                {
                    try
                    {
                        d = double.Parse(cell.Value.ToString());
                    }
                    catch
                    {
                        d = 1.0;
                        cell.Value = d;
                    }
                    if(d < 0)
                    {
                        cell.Value = 1;
                    }
                    if(d > ctxMDevice.ctxMConfiguration.ModelInfo.maxTemp - ctxMDevice.ctxMConfiguration.ModelInfo.minTemp)
                    {
                        cell.Value = (ctxMDevice.ctxMConfiguration.ModelInfo.maxTemp - ctxMDevice.ctxMConfiguration.ModelInfo.minTemp);
                    }
                }

                Control_ValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Records the change and, when the process-chart setup is in use, refills the measurement
        /// setup dialog.
        /// </summary>
        private void MaterialTableActiveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
            if(!State.Get().Preferences.ClassicParameterSetupenabledforCT && ctxMDevice.ctxMConfiguration.ModelInfo.HasProcesscharts())
            {
                measurementSetup1.FillDialog(false);
            }
        }

        /// <summary>
        /// Puts the device's current process temperature, converted from Celsius to the local unit,
        /// into the user P1 actual field by assigning Value directly.
        /// </summary>
        private void UseCurrent1UserFieldCalButton_Click(object sender, EventArgs e)
        {
            UserFieldCalP1ActualNumericUpDown.Value = FormUtil.CelsiusToLocalTempUnit(ctxMDevice.GetTProc());
        }

        /// <summary>
        /// Puts the current process temperature, converted to the local unit, into
        /// DistiFieldCalibrationP2ActualNumericUpDown.
        /// </summary>
        private void UseCurrent2UserFieldCalButton_Click(object sender, EventArgs e)
        {
            DistiFieldCalibrationP2ActualNumericUpDown.Value = FormUtil.CelsiusToLocalTempUnit(ctxMDevice.GetTProc());
        }

        private void AlwaysCalculateDistiFieldCalibrationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if ((State.Get().Preferences.AutoCalculateDistiFieldCalPoints = AlwaysCalculateDistiFieldCalibrationCheckBox.Checked))
            {
                State.Get().Preferences.AutoCalculateDistiFieldCalPoints = AlwaysCalculateDistiFieldCalibrationCheckBox.Checked;
            }
        }

        /// <summary>
        /// Writes the preference only when it differs from the checkbox state.
        /// </summary>
        private void AlwaysCalculateUserFieldCalibrationCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            if (State.Get().Preferences.AutoCalculateUserFieldCalPoints != AlwaysCalculateUserFieldCalibrationCheckbox.Checked)
            {
                State.Get().Preferences.AutoCalculateUserFieldCalPoints = AlwaysCalculateUserFieldCalibrationCheckbox.Checked;
            }
        }

        /// <summary>
        /// After a yes answer, Apply(false) runs before SetCaliAsFactoryDefault, and the latter's
        /// boolean result picks the message shown.
        /// </summary>
        private void SaveFieldCalibrationButton_Click(object sender, EventArgs e)
        {
            if (Strings.SET_AS_DEFAULT_QUESTION.ShowYesNoQuestion() == DialogResult.Yes)
            {
                Apply(false);
                if (!ctxMDevice.SetCaliAsFactoryDefault())
                {
                    MessageBox.Show("Error when setting as Default.");
                }
                else
                {
                    MessageBox.Show(Strings.SUCCESS.Get());
                }
            }
        }

        private void UseCurrent1DistiFieldcalibrationButton_Click(object sender, EventArgs e)
        {
            // Fills the distributor P1 actual field from the current process temperature through
            // FormUtil.SetNumericUpDown.
            FormUtil.SetNumericUpDown(DistiFieldCalibrationP1ActualNumericUpDown, FormUtil.CelsiusToLocalTempUnit(ctxMDevice.GetTProc()));
        }

        private void UseCurrent2FieldCalibrationButton_Click(object sender, EventArgs e)
        {
            // Same for the distributor P2 actual field.
            FormUtil.SetNumericUpDown(DistiP2ActualNumericUpDown, FormUtil.CelsiusToLocalTempUnit(ctxMDevice.GetTProc()));
        }

        /// <summary>
        /// Handles one batch of live values; null or empty batches are ignored. While the
        /// signal-processing tab is inactive, TAct is stored for other threads and shown in the
        /// label, and the requested-temperature control is filled from it only once, guarded by
        /// Set_numericUpDownRequestedTemp_OK. While the tab is active, the batch goes to the
        /// measurement setup instead.
        /// </summary>
        public void LiveValueDisplay(Dictionary<GraphName, double> currentValues)
        {
            if(currentValues == null) return;
            if(currentValues.Count < 1) return;

            if(!SignalProcessing2_Tabpageactive) //tab not activ
            {
                double actvalue;
                // If TAct is missing from the batch, TryGetValue leaves actvalue at 0, and 0 is
                // stored and displayed.
                currentValues.TryGetValue(GraphName.TAct, out actvalue);

                // currentTActvalue is written only while the Access_currentTActvalue mutex is
                // held; WaitOne blocks until it is free.
                Access_currentTActvalue.WaitOne();
                currentTActvalue = actvalue;
                Access_currentTActvalue.ReleaseMutex();
                if(!Set_numericUpDownRequestedTemp_OK)
                {
                    Set_numericUpDownRequestedTemp_OK = true;
                    FormUtil.SetNumericUpDown(numericUpDownRequestedTemp, actvalue);
                }
                labelDisplayActualTemperature.Text = actvalue.ToString("0.00");
            }
            else //tab ACTiv
            {
                measurementSetup1.LiveValueDisplay(currentValues);
            }

            // When the burst string composer is ready, each row's column 3 shows the live value of
            // the graph whose localized name is selected in column 1; rows with no selection are
            // skipped.
            if(BursStringComposerReady)
            {
                GraphName selection;

                foreach(DataGridViewRow row in BurstStringdataGridView.Rows)
                {
                    string selectionstring = (string)row.Cells[1].Value;
                    if(selectionstring != null)
                    {
                        if(selectionstring.Length > 0)
                        {
                            //string to graphname
                            selection = currentLocalStringtoGraphname[selectionstring];
                            // The dictionary lookup above throws for a text that has no entry;
                            // graphs missing from this batch leave the cell blank.
                            if(currentValues.ContainsKey(selection))
                            {
                                // Two decimals plus the unit sign: 512.3 becomes "512.30" followed
                                // by a space and the sign.
                                row.Cells[3].Value = currentValues[selection].ToString("0.00")+" "+ GraphNameUtil.Sign(GraphNameUtil.GetUnit(selection)); ;
                            }
                            else
                            {
                                row.Cells[3].Value = "";
                            }
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Starts the emissivity calculation on a new thread and shows a wait cursor; the flag
        /// stops a second start while it stays set.
        /// </summary>
        private void buttonCalcEmissivityforUserTemp_Click(object sender, EventArgs e)
        {
            if(!currentCalculateEmisivionProcess_ON)
            {
                this.Cursor = Cursors.WaitCursor;
                currentCalculateEmisivionProcess_ON = true;
                currentCalculateEmissionProcess = new Thread(CalculateEmisivityProcess_Func);
                currentCalculateEmissionProcess.Start();
            }
        }
    }
}
