/*
 * Wires the main window's menus, context menus and toolbar buttons to the device link
 * (dataCollector), the live diagram (fastDiagram) and the saved preferences in State. Most view
 * handlers write a flag into State.Get().Preferences.UI and then apply it to a control, and the
 * DropDownOpening handlers read those flags back so the main menu and the context menu show the
 * same check marks. Device actions go through selectDevice with a callback when no device is
 * connected yet, and they return early while LoadDeviceConfigProcess_ON is set. Live values arrive
 * through CurrentValuesMainForm, which formats them with FormatCurrentValue, fills the shared
 * value dictionaries and raises CurrentValuesUpdated.
 */
using Diagram;
using Pyro;
using PyrometerCommunication;
using PyrometerCommunication.Devices;
using FastCameraInterface;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Timer = System.Windows.Forms.Timer;
using CompactPlusConnect.UI;
using System.Diagnostics.Eventing.Reader;
namespace CompactPlusConnect
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Loads a saved data file into the diagram for offline viewing. Acquisition is stopped and
        /// the start button is cleared first, so live readings do not mix with the loaded data.
        /// </summary>
        private void loadSnapshotToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Data Files (*.dat)|*dat";
            openFileDialog.DefaultExt = "dat";
            DialogResult result = openFileDialog.ShowDialog();
            // The loading indicator is turned off whether the dialog was confirmed or cancelled.
            SetLoadingCircle(false);
            if (result == DialogResult.OK)
            {
                dataCollector?.StopReading();
                // The offline flag is set before the panel is rebuilt and the load request is
                // made, so both already run in offline mode.
                fastDiagram.OfflineDataisShown = true;
                InitializeCurrentValuesPanel();
                StartButton.Checked = false;
                fastDiagram.LoadDataRequest(openFileDialog.FileName);
            }
        }
        /// <summary>
        /// Lazily built lookup from the localized graph name to an integer type ID. The keys come
        /// from GraphNameUtil.GetLocalString on first access and are kept for the life of the
        /// process. If two names localize to the same text, the collection initializer throws
        /// ArgumentException.
        /// </summary>
        private static Dictionary<string, int> GraphNameToGraphTypeID
        {
            get
            {
                if (graphNameToGraphTypeID == null)
                {
                    graphNameToGraphTypeID = new Dictionary<string, int>
                {
                    { GraphNameUtil.GetLocalString(GraphName.TProc), 2},
                    { GraphNameUtil.GetLocalString(GraphName.THead), 3},
                    { GraphNameUtil.GetLocalString(GraphName.TBox), 4},
                    { GraphNameUtil.GetLocalString(GraphName.TRatio), 7},
                    { GraphNameUtil.GetLocalString(GraphName.TWB), 8},
                    { GraphNameUtil.GetLocalString(GraphName.TNB), 9},
                        { GraphNameUtil.GetLocalString(GraphName.Attenuation), 10},
                            { GraphNameUtil.GetLocalString(GraphName.TActRatio), 11},
                            { GraphNameUtil.GetLocalString(GraphName.TActWB), 12},
                            { GraphNameUtil.GetLocalString(GraphName.TActNB), 13},
                        };
                }
                return graphNameToGraphTypeID;
            }
        }

        private void saveDiagramInBinaryFormatToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void openDiagramInBinaryFormatToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Drops the current connection and opens device selection again. The order matters: video
        /// and camera stop first, then the diagram, then the graph, and the link is closed only
        /// after that. The USB monitor registration is released before selection starts.
        /// </summary>
        private void scanDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (LoadDeviceConfigProcess_ON) return;
            if (showVideo && VideoSupported)
                rightPanel.StopVideoandCameraOff();

            fastDiagram.Stop();
            if (dataCollector != null)
            {
                dataCollector.StopGraph();
            }

            if (dataCollector != null && dataCollector.IsOpen)
            {
                dataCollector.Disconnect();
            }

            // Cleared so that selectDevice starts with no current device; the callback below reads
            // dataCollector again, so it relies on a device being set before the callback runs.
            dataCollector = null;
            currentUsbMonitor?.Unregisterattempt();
            selectDevice(() => { LaserButton.Checked = dataCollector.IsLaserOn(); });
        }

        private void generalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Y axes are recomputed only when the options dialog is confirmed, because axis
            // units and bounds depend on the general options.
            if (new GeneralOptionsForm().ShowDialog() == DialogResult.OK)
                SetYAxisBoundariesAndUnits(dataCollector);
        }
        /// <summary>
        /// The text of a current value, as the value display and the floating windows show it.
        /// </summary>
        internal static string FormatCurrentValue(GraphName graphName, double temperatureValue)
        {
            // The unit suffix is looked up once; only the non-epsilon branch below appends it.
            var sign = GraphNameUtil.Sign(GraphNameUtil.GetUnit(graphName));
            string strValue;
            // These graph names are formatted with FormatDoubleEps and get no unit sign; every
            // other name gets FormatDouble plus the sign of its unit.
            if (graphName == GraphName.Attenuation ||
                graphName == GraphName.TActWB ||
                graphName == GraphName.TActNB ||
                graphName == GraphName.uP ||
                graphName == GraphName.Slope)
            {
                strValue = FormUtil.FormatDoubleEps(temperatureValue);
            }
            else
            {
                strValue = FormUtil.FormatDouble(temperatureValue) + sign;
            }
            return strValue;
        }
        /// <summary>
        /// Maps one burst of raw values onto the graph names in burst order, for example names
        /// [TProc, THead] and values [812.4, 35.1] give TProc=812.4 and THead=35.1. It then
        /// publishes the values to the display, the parameter form and the peaks-per-second label.
        /// </summary>
        private void CurrentValuesMainForm(double[] values,double peaksPerSecond)
        {
            if (current_GraphNamesinBurstString == null) return;
            // A burst whose length differs from the expected name list is dropped entirely, so
            // values are never assigned to the wrong graph. After this guard the index check
            // inside the loop always passes.
            if (current_GraphNamesinBurstString.Length != values.Length) return;

            int index = 0;
            double value;
            double temperatureValue;
            // The indexer below throws if a burst name has no entry in the active graph options.
            Dictionary<GraphName, GraphOptions> graphOptions = State.Get().Preferences.GetActiveGraphOptions();

            index = 0;
            foreach (GraphName graphName in current_GraphNamesinBurstString)
            {
                value = 0.0;
                if (index < values.Length)
                {
                    value = values[index];
                    index++;
                }
                temperatureValue = value;
                string strValue = FormatCurrentValue(graphName, temperatureValue);

                // The numeric value is stored for every graph, but the display string only for
                // graphs shown in the display; entries for hidden graphs keep whatever string they
                // held before.
                doubleCurrentValues[graphName] = temperatureValue;
                if (graphOptions[graphName].ShowInDisplay)
                {
                    stringCurrentValues[graphName] = strValue;
                }
            }
            if (CurrentValuesUpdated != null)
            {
                CurrentValuesUpdated(stringCurrentValues);
            }

            // The numeric dictionary goes to the parameter form so it shows the same live values.
            dataCollector?.UpdateLiveValuesinParameterform(doubleCurrentValues);
            if (enablePeaksPerSecondToolStripMenuItem.Checked)
            {
                var pps = State.Get().Preferences.UI.PeaksPerSecond;
                // The rate is scaled by the preference factor and shown with one decimal, for
                // example 12.34 peaks/s with Factor 60 gives " 740.4" followed by the unit.
                PeaksPerSecondsStatusLabel.Value = " " + (peaksPerSecond * pps.Factor).ToString("0.0") + pps.Unit;
                PeaksPerSecondsStatusLabel.Key = pps.Name;
                if (peakspersecondshowform != null)
                {
                    peakspersecondshowform.Title = PeaksPerSecondsStatusLabel.Key;
                    peakspersecondshowform.Value = PeaksPerSecondsStatusLabel.Value;
                }
            }
        }
        private void CurrentValueTimer_Tick(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the measurement settings dialog for the current device type. The dialog receives
        /// the settings object itself, so the data point limit and memory mode are copied first;
        /// after OK they are compared to decide whether the graphs must be rebuilt.
        /// </summary>
        private void OpenMeasurementForm()
        {
            if (dataCollector == null) return;
            int maxDataPoints;
            Diagram.MemoryMode memoryMode;
            var measurement = State.Get().Preferences.GetMeasurementSettings(dataCollector.GetDeviceType());
            maxDataPoints = measurement.MaxDataPoints;
            memoryMode = measurement.MemoryMode;

            MeasurementForm form = new MeasurementForm(currentSamplingIntervall, measurement);
            form.StartPosition = FormStartPosition.Manual;
            form.Location = DesktopLocation;
            if (form.ShowDialog() == DialogResult.OK)
            {
                Pyro.Utils.TimeDebug.WriteLine("Measurement Form Close->OK ------------------------------------------------****");

                // The device is switched to standard mode and given a 100 ms pause before
                // UpdateCommunicationMode applies the mode that is now stored in the settings.
                dataCollector.SetCommunicationMode(PyrometerCommunication.Devices.CommunicationMode.Standard);
                Thread.Sleep(100);
                UpdateCommunicationMode();

                if (measurement.MaxDataPoints != maxDataPoints || measurement.MemoryMode != memoryMode)
                {
                    UpdateGraphs();
                }

                // The antishutter state is reset after settings change, as it also is after the
                // parameter form closes.
                fastDiagram?.ResetAntishutter();
            }
        }

        /// <summary>
        /// Applies the stored communication mode to the device. Devices without burst capability
        /// have their stored mode overwritten with Standard, so the preference itself changes and
        /// not just the value sent.
        /// </summary>
        private void UpdateCommunicationMode()
        {

            var measurement = State.Get().Preferences.GetMeasurementSettings(dataCollector.GetDeviceType());

            if (!dataCollector.GetDevice().HasBurstCapability)
                measurement.CommunicationMode = CommunicationMode.Standard;

            dataCollector.SetCommunicationMode(measurement.CommunicationMode);
        }

        private void measurementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenMeasurementForm();
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The manual language is chosen from the language file name: a name containing
            // "deutsch" in any case selects the D manual, every other name selects the E manual.
            var language = State.Get().LanguageIni.FileName.ToLower().Contains("deutsch") ? "D" : "E";
            // The relative path is resolved against the current working directory, both by
            // File.Exists and by Process.Start.
            var helpfile = $@"Manuals\Help_{language}.pdf";

            if (!File.Exists(helpfile))
            {
                MessageBox.Show(string.Format(Strings.ERROR_FileNotFound, helpfile));
                return;
            }

            Process.Start(helpfile);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm myAbout = new AboutForm(Corporate.ApplicationName, Corporate.DownloadURL, Corporate.CheckURL, Corporate.SoftwareUpdateURL);
            // Commands from the about dialog are routed back to this form through
            // CommandReceiver_AboutForm.
            myAbout.InstallCallback(this.CommandReceiver_AboutForm);
            myAbout.ShowDialog();
        }

        /// <summary>
        /// Refreshes the port, device and smart-ratio status on each timer tick. With no open
        /// connection the labels are blanked and nothing else is read.
        /// </summary>
        private void StatusStripTimer_Tick(object sender, EventArgs e)
        {
            if (dataCollector == null || !dataCollector.IsOpen)
            {
                ComportToolStripStatusLabel.Text = DeviceToolStripStatusLabel.Text = MemoryToolStripStatusLabel.Text = string.Empty;
                return;
            }

            ComportToolStripStatusLabel.Text = dataCollector.PortName + ": " + LanguageStrings["StatusComOpenLabel"];

            var info = dataCollector.GetDevice().Info;

            // The device state is shown through a language string keyed "DeviceState_" plus the
            // state name; the state name itself is passed as the third argument.
            DeviceToolStripStatusLabel.Text = string.Format("{0} #{1}: {2}", info.CorporateName, info.SerialNumber, State.GetValue(LanguageStrings, "DeviceState_" + dataCollector.GetDeviceState().ToString(), dataCollector.GetDeviceState().ToString()));

            smartRatioMeasurementToolStripButton.Checked = dataCollector.SmartRatioActive();
        }
        /// <summary>
        /// Receives the measured sampling interval from the diagram. It is shown with two decimals
        /// (1.2345 gives "1.23 ms") and kept in currentSamplingIntervall, which OpenMeasurementForm
        /// passes to the measurement dialog.
        /// </summary>
        private void SampleRateMessagefromDiagram(double loc_SamplingIntervall)
        {
            if (dataCollector != null)
            {
                CycleToolStripStatusLabel.Text = String.Format("{0}{1:0.00} ms", LanguageStrings["StatusCycleLabel"], loc_SamplingIntervall);
                currentSamplingIntervall = loc_SamplingIntervall;
            }
            else
            {
                // With no device the interval is not stored, so currentSamplingIntervall keeps its
                // last value.
                CycleToolStripStatusLabel.Text = String.Empty;
            }
        }

        private void settingsToolStripMenuItem1_Click_1(object sender, EventArgs e)
        {
            ShowGraphOptions();
        }

        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartGraph();
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StopGraph();
        }

        private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Pause();
        }
        private void Pause()
        {

        }

        private void settingsToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            OpenMeasurementForm();
        }

        private void menuBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowMenuBar(menuBarToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Disconnects and forgets the current device, following the same stop order as a device
        /// scan. With no device connected nothing happens.
        /// </summary>
        private void disconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataCollector != null)
            {
                if (showVideo && VideoSupported)
                    rightPanel.StopVideoandCameraOff();
                fastDiagram.Stop();

                dataCollector.Disconnect();
                StartButton.Checked = false;

                dataCollector = null;
                currentUsbMonitor?.Unregisterattempt();
            }
        }

        /// <summary>
        /// When no device is connected, selection runs first and the information form opens from
        /// the callback once a device is chosen.
        /// </summary>
        private void deviceInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (LoadDeviceConfigProcess_ON) return;

            if (dataCollector == null)
            {
                selectDevice(() =>
                {
                    dataCollector.OpenInformationForm();
                });

                return;
            }

            dataCollector.OpenInformationForm();
        }

        private void deviceConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenParameterForm();
        }

        /// <summary>
        /// Opens the device parameter form, selecting a device first if none is connected. Both
        /// paths end in OpenParameterFormFinalizer, either directly or from the selection callback.
        /// </summary>
        private void OpenParameterForm()
        {
            if (LoadDeviceConfigProcess_ON) return;

            if (dataCollector == null)
            {
                dataCollector = this.selectDevice(() =>
                { OpenParameterFormFinalizer(); });
                return;
            }
            else
            {
                OpenParameterFormFinalizer();
            }
        }

        /// <summary>
        /// Runs the parameter form and then brings the main window back in line with whatever the
        /// form changed: the smart-ratio button, the uncommitted-value graph, the video UI, the
        /// communication mode and the values panel.
        /// </summary>
        private void OpenParameterFormFinalizer()
        {
            // Set the communication mode to standard before opening the parameter form,
            // so that burst mode does not interfere with the parameter form
            dataCollector.SetCommunicationMode(CommunicationMode.Standard);
            dataCollector.OpenParameterForm(currentCameraInterface);

            // The parameter form may leave no current device, so this check comes before any
            // further use.
            if (dataCollector == null) return;
            // If the port closed while the form was open, the device is treated as lost: the
            // diagram stops, the link is dropped and default device selection starts again.
            if (!dataCollector.GetDevice().comm.CheckPortOpen())
            {
                fastDiagram.Stop();
                dataCollector = null;
                SetText("Device lost -> issue reconnect");
                SelectDefaultDevice();
                return;
            }
            if (dataCollector.GetDeviceType() == DeviceType.pyrometer)
            {
                this.smartRatioMeasurementToolStripButton.Checked = dataCollector.SmartRatioActive();
                this.smartRatioMeasurementToolStripButton.Visible = dataCollector.SmartRatioSupported();
            }


            // Only the uncommitted-value option is reapplied here; the values panel is rebuilt
            // again further down in every case.
            foreach (var option in State.Get().Preferences.GetAllActiveGraphOptionsList())
            {
                if (option.Name == GraphName.UncommittedValue)
                {
                    if (option.ShowInDisplay) InitializeCurrentValuesPanel();
                    if (option.ShowInGraph) this.ApplyGraphOptionChanges(option);
                }
            }
            if (dataCollector.GetDevice().IsVideo)
                rightPanel.VideoControl_UpdateformUI();
            // Restores the stored mode that was replaced by Standard before the form opened.
            UpdateCommunicationMode();
            InitializeCurrentValuesPanel();
            fastDiagram?.ResetAntishutter();
        }

        /// <summary>
        /// For video-capable setups the parameter form is told to open on page 5 through the stored
        /// last-page preference.
        /// </summary>
        private void OnVideoParametersContextMenuItemClick(object sender, EventArgs e)
        {
            if (VideoSupported)
                State.Get().Preferences.LastCTRatioParameterPage = 5;

            OpenParameterForm();
        }

        private void loopMaintenanceToolStripMenuItem1_Click(object sender, EventArgs e)
        {

            if (LoadDeviceConfigProcess_ON) return;

            if (dataCollector == null)
            {
                dataCollector = selectDevice(() =>
                {
                    LoopMaintenanceToolFinalizer();
                });
                return;
            }
            LoopMaintenanceToolFinalizer();
        }
        /// <summary>
        /// Stops the diagram and the reading before the loop maintenance window opens, then starts
        /// reading and graphing again afterwards, whether or not they were running before.
        /// </summary>
        private void LoopMaintenanceToolFinalizer()
        {
            fastDiagram?.Stop();
            StartButton.Checked = false;
            dataCollector.StopReading();
            dataCollector.OpenLoopMaintenanceWindow(DesktopLocation);
            StartReading();
            StartGraph();
        }

        private void laserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (LoadDeviceConfigProcess_ON) return;

            if (dataCollector == null)
            {
                selectDevice(() => { laserToolStripMenuItem_Click_finalizer(); });
                return;
            }
            laserToolStripMenuItem_Click_finalizer();
        }

        /// <summary>
        /// Sends the laser state to the device and mirrors it on the toolbar laser button, green
        /// when on and the default control color when off. The menu item's Checked value at click
        /// time decides the state.
        /// </summary>
        private void laserToolStripMenuItem_Click_finalizer()
        {

            // Checked again because this runs later as a selection callback, when the
            // config-loading flag may have been set in the meantime.
            if (LoadDeviceConfigProcess_ON) return;

            dataCollector.ToggleLaser(laserToolStripMenuItem.Checked);

            if (laserToolStripMenuItem.Checked)
            {
                LaserButton.Checked = true;
                LaserButton.BackColor = System.Drawing.Color.Green;
            }
            else
            {
                LaserButton.Checked = false;
                LaserButton.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        /// <summary>
        /// The title bar is hidden by removing the form border entirely; showing it again restores
        /// a sizable border.
        /// </summary>
        private void ShowTitle(bool showTitle)
        {
            State.Get().Preferences.UI.ShowTitle = showTitle;

            if (showTitle)
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            else
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        }

        private void titleBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowTitle(titleBarToolStripMenuItem.Checked);
        }

        private void toolBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowToolBar(toolBarToolStripMenuItem.Checked);
        }

        private void ShowToolBar(bool showToolBar)
        {
            State.Get().Preferences.UI.ShowToolBar = showToolBar;
            SecondaryToolStrip.Visible = showToolBar;
        }

        private void toolBarCaptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowToolBarCaptions(toolBarCaptionToolStripMenuItem.Checked);
        }

        private void titleBarToolStripContextItem_Click(object sender, EventArgs e)
        {
            ShowTitle(titleBarToolStripContextItem.Checked);
        }

        private void menuBarToolStripContextItem_Click(object sender, EventArgs e)
        {
            ShowMenuBar(menuBarToolStripContextItem.Checked);
        }

        private void ShowMenuBar(bool showMenuBar)
        {
            State.Get().Preferences.UI.ShowMenu = showMenuBar;
            PrimaryMenuStrip.Visible = showMenuBar;
        }

        private void toolBarToolStripContextItem_Click(object sender, EventArgs e)
        {
            ShowToolBar(toolBarToolStripContextItem.Checked);
        }

        private void toolBarCaptionsToolStripContextItem_Click(object sender, EventArgs e)
        {
            ShowToolBarCaptions(toolBarCaptionsToolStripContextItem.Checked);
        }

        /// <summary>
        /// Only ToolStripButton items switch between image-and-text and image-only; other toolbar
        /// items are left as they are.
        /// </summary>
        private void ShowToolBarCaptions(bool showToolBarCaptions)
        {
            State.Get().Preferences.UI.ShowToolBarCaptions = showToolBarCaptions;

            foreach (var item in SecondaryToolStrip.Items)
            {
                var button = item as ToolStripButton;

                if (button != null)
                    button.DisplayStyle = (showToolBarCaptions ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image);
            }
        }

        private void toClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (fastDiagram != null && fastDiagram.Visible)
            {
                fastDiagram.ExportDatatoClipboard();
            }
        }

        /// <summary>
        /// Syncs the context menu check marks with the stored UI preferences each time it opens,
        /// since the main menu can change the same settings. The video item is shown only when
        /// video is supported.
        /// </summary>
        private void viewToolStripContextItem_DropDownOpening(object sender, EventArgs e)
        {
            var ui = State.Get().Preferences.UI;

            titleBarToolStripContextItem.Checked = ui.ShowTitle;
            menuBarToolStripContextItem.Checked = ui.ShowMenu;
            toolBarToolStripContextItem.Checked = ui.ShowToolBar;
            toolBarCaptionsToolStripContextItem.Checked = ui.ShowToolBarCaptions;
            statusBarToolStripContextItem.Checked = ui.ShowStatusBar;
            diagramToolStripContextItem.Checked = ui.ShowDiagram;
            alwaysOnTopToopStripContextItem.Checked = ui.AlwaysOnTop;
            temperatureDisplayRightToolStripContextItem.Checked = ui.ShowDisplay == ShowDisplay.OnRight;
            temperatureDisplayTopToolStripContextItem.Checked = ui.ShowDisplay == ShowDisplay.OnTop;
            showVideoToolStripContextItem.Visible = VideoSupported;
            showVideoToolStripContextItem.Checked = showVideo;
        }

        /// <summary>
        /// Same sync for the main View menu, which has no video entry.
        /// </summary>
        private void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            var ui = State.Get().Preferences.UI;

            titleBarToolStripMenuItem.Checked = ui.ShowTitle;
            menuBarToolStripMenuItem.Checked = ui.ShowMenu;
            toolBarToolStripMenuItem.Checked = ui.ShowToolBar;
            toolBarCaptionToolStripMenuItem.Checked = ui.ShowToolBarCaptions;
            statusBarToolStripMenuItem.Checked = ui.ShowStatusBar;
            diagramToolStripMenuItem1.Checked = ui.ShowDiagram;
            alwaysOnTopToolStripMenuItem.Checked = ui.AlwaysOnTop;
            temperatureDisplayRightToolStripMenuItem.Checked = ui.ShowDisplay == ShowDisplay.OnRight;
            temperatureDisplayTopToolStripMenuItem.Checked = ui.ShowDisplay == ShowDisplay.OnTop;
        }

        private void statusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowStatusBar(statusBarToolStripMenuItem.Checked);
        }

        private void ShowStatusBar(bool showStatusBar)
        {
            State.Get().Preferences.UI.ShowStatusBar = showStatusBar;
            statusStrip1.Visible = showStatusBar;
        }

        private void statusBarToolStripContextItem_Click(object sender, EventArgs e)
        {
            ShowStatusBar(statusBarToolStripContextItem.Checked);
        }

        private void diagramToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ShowDiagram(diagramToolStripMenuItem1.Checked);
            // Changing the width by one pixel and back forces a relayout after the diagram is
            // shown or hidden.
            this.Width = this.Width + 1;
            this.Width = this.Width - 1;
        }

        private void ShowDiagram(bool showDiagram)
        {
            State.Get().Preferences.UI.ShowDiagram = showDiagram;
            fastDiagram.Visible= showDiagram ;
        }
        /// <summary>
        /// Handler of the context-menu diagram item; it does not force the relayout that the
        /// main-menu handler does.
        /// </summary>
        private void toolStripMenuItem9_Click(object sender, EventArgs e)
        {
            ShowDiagram(diagramToolStripContextItem.Checked);
        }

        private void AlwaysOnTop(bool alwaysOnTop)
        {
            State.Get().Preferences.UI.AlwaysOnTop = alwaysOnTop;
            this.TopMost = alwaysOnTop;
        }

        private void alwaysOnTopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AlwaysOnTop(alwaysOnTopToolStripMenuItem.Checked);
        }

        private void alwaysOnTopToopStripContextItem_Click(object sender, EventArgs e)
        {
            AlwaysOnTop(alwaysOnTopToopStripContextItem.Checked);
        }

        private void temperatureDisplayTopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowDisplayOnTop();
        }

        /// <summary>
        /// The display position is stored first because InitializeCurrentValuesPanel lays the panel
        /// out from this preference.
        /// </summary>
        private void ShowDisplayOnTop()
        {
            State.Get().Preferences.UI.ShowDisplay = ShowDisplay.OnTop;
            this.InitializeCurrentValuesPanel();
        }

        private void temperatureDisplayRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowDisplayOnRight();
        }

        private void ShowDisplayOnRight()
        {
            State.Get().Preferences.UI.ShowDisplay = ShowDisplay.OnRight;
            this.InitializeCurrentValuesPanel();
        }

        private void temperatureDisplayTopToolStripContextItem_Click(object sender, EventArgs e)
        {
            ShowDisplayOnTop();
        }

        private void temperatureDisplayRightToolStripContextItem_Click(object sender, EventArgs e)
        {
            ShowDisplayOnRight();
        }

        /// <summary>
        /// Flips video display and stores the user's choice as UserDisabledState, which is true
        /// exactly when video is now off; SetVideoShow then applies showVideo.
        /// </summary>
        private void showVideoToolStripContextItem_Click(object sender, EventArgs e)
        {
            if (showVideo)
            {
                State.Get().Preferences.VideoSettings.UserDisabledState = true;
                showVideo = false;
            }
            else
            {
                State.Get().Preferences.VideoSettings.UserDisabledState = false;
                showVideo = true;
            }

            SetVideoShow();
        }

        private void showAllBarsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowAllBars();
        }

        /// <summary>
        /// Shows the menu, toolbar, captions, status bar and title; each call also stores its flag
        /// in the preferences.
        /// </summary>
        private void ShowAllBars()
        {
            ShowMenuBar(true);
            ShowToolBar(true);
            ShowToolBarCaptions(true);
            ShowStatusBar(true);
            ShowTitle(true);
        }

        private void hideAllBarsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HideAllBars();
        }

        private void HideAllBars()
        {
            ShowMenuBar(false);
            ShowToolBar(false);
            ShowToolBarCaptions(false);
            ShowStatusBar(false);
            ShowTitle(false);
        }

        private void ShowAllBarsToolStripContextItem_Click(object sender, EventArgs e)
        {
            ShowAllBars();
        }

        private void HideAllBarsToolStripContextItem_Click(object sender, EventArgs e)
        {
            HideAllBars();
        }

        private void ExternalDisplayToolStripContextItem_DropDownOpening(object sender, EventArgs e)
        {
            fillExternalDisplayToolStripContextItem();
        }

        /// <summary>
        /// Rebuilds the external display submenu from the active graph options on each opening.
        /// Each item's Name holds the graph enum name so the click handler can map it back with
        /// GetGraphName, and its check mark tracks whether that graph's floating window is open.
        /// With no device the submenu stays empty.
        /// </summary>
        private void fillExternalDisplayToolStripContextItem()
        {
            ExternalDisplayToolStripContextItem.DropDownItems.Clear();
            if (dataCollector == null) return;

            foreach (var option in State.Get().Preferences.GetActiveGraphOptionsList())
            {
                var item = new ToolStripMenuItem();
                item.Name = option.Name.ToString();
                item.Text = option.GetStringName();
                item.Tag = "-1";
                item.Click += (itemSender, ev) =>
                {
                    var o = itemSender as ToolStripMenuItem;

                    if (o == null) return;

                    var graphName = GraphNameUtil.GetGraphName(o.Name);

                    // A checked item closes its window and an unchecked one opens it, so the check
                    // mark flips with each click.
                    if (o.Checked)
                    {
                        State.Get().CloseFloatingTemperatureWindow(dataCollector, graphName, this);
                        o.Checked = false;
                    }
                    else
                    {
                        // The option is looked up again by name at click time, so the window uses
                        // the current active options and not those captured when the menu was
                        // built.
                        State.Get().ShowFloatingTemperatureWindow(dataCollector, State.Get().Preferences.GetActiveGraphOptionsList().FirstOrDefault(g => g.Name == graphName), this);
                        o.Checked = true;
                    }
                };
                ExternalDisplayToolStripContextItem.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Re-syncs every item's check mark with the floating windows that State reports as open,
        /// since a window can be closed without using this menu.
        /// </summary>
        private void ExternalDisplayToolStripContextItem_Drop(object sender, EventArgs e)
        {
            foreach (ToolStripItem o in ExternalDisplayToolStripContextItem.DropDownItems)
            {
                var item = o as ToolStripMenuItem;

                if (item != null)
                {
                    var graphName = GraphNameUtil.GetGraphName(o.Name);
                    item.Checked = State.Get().IsFloatingTemperatureWindowOpen(graphName);
                }
            }
        }
        private void externalDisplayToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            fillExternalDisplayToolStripItem();
        }
        /// <summary>
        /// Main-menu variant of the external display list. Items only open a window and carry no
        /// check mark; each handler captures its own loop option, because a foreach variable is
        /// fresh on every iteration.
        /// </summary>
        private void fillExternalDisplayToolStripItem()
        {
            externalDisplayToolStripMenuItem.DropDownItems.Clear();
            if (dataCollector == null) return;

            foreach (var option in State.Get().Preferences.GetActiveGraphOptionsList())
            {
                var item = new ToolStripMenuItem();
                item.Name = option.GetStringName();
                item.Text = option.GetStringName();
                item.Tag = "-1";
                item.Click += (itemSender, ev) =>
                {
                    State.Get().ShowFloatingTemperatureWindow(dataCollector, option, this);
                };
                externalDisplayToolStripMenuItem.DropDownItems.Add(item);
            }
        }
        /// <summary>
        /// Calibration files are deleted before the stored settings are restored to their defaults.
        /// </summary>
        private void setDefaultSoftwareSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {

            CompactPlusConnect.UI.Headexchanger.DeleteallCalifiles();

            State.Get().Restore();
        }

        /// <summary>
        /// After the options dialog, a changed temperature unit is pushed to the device; the graph
        /// restarts only when it is active, so that it picks up the new unit.
        /// </summary>
        private void optionsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            GeneralOptionsForm form = new GeneralOptionsForm();
            form.ShowDialog();

            if (form.TemperatureUnitChanged && dataCollector != null)
            {
                var unit = State.Get().Preferences.Fahrenheit ? TemperatureUnit.Fahrenheit : TemperatureUnit.Celsius;

                dataCollector.GetDevice().SetTemperatureUnit(unit, false);
                if (dataCollector.GraphActive)
                    RestartGraph();
            }
        }

        /// <summary>
        /// Shows the disconnect message only when no such message form exists or the previous one
        /// is hidden; ShowDialog blocks until the user closes it.
        /// </summary>
        internal void HandleDeviceGotDisconnected()
        {
            if (DeviceGotDisconnectedForm == null || !DeviceGotDisconnectedForm.Visible)
            {
                DeviceGotDisconnectedForm = new MessageForm(Strings.Error_Device_Got_Disconnected);
                DeviceGotDisconnectedForm.ShowDialog();
            }
        }

        private void setupToolStripButton_Click(object sender, EventArgs e)
        {
            OpenParameterForm();
        }

        private void showLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the log file under the roaming application data folder with its associated
            // program.
            Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CompactPlusConnect/CompactPlusConnect.log"));
        }

        private void showUserDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the user data folder under the local application data folder.
            Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CompactPlusConnect"));
        }

        private void wwwCompanyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(Corporate.HelpURL);
        }

        /// <summary>
        /// Writes the collector's graph buffer to a Unicode text file, one line per sample index
        /// with each series' name and value, the sample time and the gap to the previous line. The
        /// last line reports the largest gap seen.
        /// </summary>
        private void saveDataCollectorDataToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataCollector == null)
            {
                MessageBox.Show("No Data To Save");
                return;
            }
            SaveFileDialog sfd = new SaveFileDialog();
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // Any existing file is deleted, so the append-mode writer below starts from an
                // empty file.
                if (File.Exists(sfd.FileName))
                {
                    File.Delete(sfd.FileName);
                }

                using (StreamWriter sw = new StreamWriter(sfd.FileName, true, Encoding.Unicode))
                {
                    // The buffer is written in two passes, from just after GraphDataPosition up to
                    // index 9999 and then from 0 up to before it. For example, pos 3 writes
                    // 4..9999 and then 0..2, so index pos itself is not written.
                    int pos = dataCollector.GraphDataPosition;
                    var data = dataCollector.GraphData;

                    // Starts at zero, so the first line's difference equals its own time.
                    TimeSpan lastTime = new TimeSpan();

                    TimeSpan maxDiff = new TimeSpan(0);

                    for (int i = pos + 1; i < 10000; i++)
                    {
                        TimeSpan curtime = new TimeSpan();
                        String strLine = "";
                        foreach (var kvp in data)
                        {
                            // A line stops at the first series with no sample at that index, and
                            // curtime keeps the time of the last series read; when the first
                            // series is empty, the time stays zero.
                            if (kvp.Value[i] == null) break;
                            strLine += "Name: " + kvp.Key.ToString() + " Value: " + kvp.Value[i].value.ToString() + "\t";
                            curtime = kvp.Value[i].time;
                        }
                        // Each line is written even when it holds no values, and its difference is
                        // measured from the previous line's time.
                        sw.WriteLine("Time: " + curtime.ToString() + " Diff: " + (curtime - lastTime).ToString() + "\t" + strLine);
                        if (curtime - lastTime > maxDiff)
                        {
                            maxDiff = curtime - lastTime;
                        }
                        lastTime = curtime;
                    }
                    // Second pass over the start of the buffer; it keeps lastTime and maxDiff from
                    // the first pass, so the gap across the join is counted as well.
                    for (int i = 0; i < pos; i++)
                    {
                        TimeSpan curtime = new TimeSpan();
                        String strLine = "";
                        foreach (var kvp in data)
                        {
                            if (kvp.Value[i] == null) break;
                            strLine += "Name: " + kvp.Key.ToString() + " Value: " + kvp.Value[i].value.ToString() + "\t";
                            curtime = kvp.Value[i].time;
                        }
                        sw.WriteLine("Time: " + curtime.ToString() + " Diff: " + (curtime - lastTime).ToString() + "\t" + strLine);
                        if (curtime - lastTime > maxDiff)
                        {
                            maxDiff = curtime - lastTime;
                        }
                        lastTime = curtime;
                    }
                    sw.WriteLine("Max Time Diff: " + maxDiff.ToString());
                }
            }
        }
    }
}
