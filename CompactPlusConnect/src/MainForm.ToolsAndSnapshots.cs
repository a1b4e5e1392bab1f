using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;
using System.Runtime.CompilerServices;
using Window = System.Windows.Window;
using Color = System.Windows.Media.Color;
using MessageBox = System.Windows.Forms.MessageBox;
using Binding = System.Windows.Data.Binding;
using WindowsFormsHost = System.Windows.Forms.Integration.WindowsFormsHost;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using ToolStripSeparator = System.Windows.Forms.ToolStripSeparator;
using WinForms = System.Windows.Forms;
using CompactPlusConnect.UI;
using CompactPlusConnect.CTRatio;
using CompactPlusConnect.CTxM;
using Diagram;
using ColorSlider;
using PyrometerCommunication;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.CTxM;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using NLog;
using CompactPlusConnect.VideoSnapshot;
using System.Windows.Media;
using System.Windows.Controls;
using Path = System.IO.Path;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace CompactPlusConnect
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Writes all data measured by the data collector to a file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveDataBufferToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Show only when Debug is enabled
            if (!State.Get().Preferences.Debug)
                return;

            if (dataCollector == null)
            {
                MessageBox.Show("No Data To Save");
                return;
            }

            OpenFileDialog oFD = new OpenFileDialog();
            oFD.Filter = "data files (*.dat)|*.dat";
            // The suggested name is built from the executable folder and the collector's runtime
            // type name, so each collector type gets its own default dump file.
            string defaultFileName = Path.GetDirectoryName(Application.ExecutablePath)
                + "\\" + dataCollector.GetType().Name + "DataCollector.dat";
            oFD.FileName = defaultFileName;
            // On cancel nothing is written.
            if (oFD.ShowDialog() != DialogResult.OK)
                return;
            string fileName = oFD.FileName;

            // delete existing file with the name
            if (File.Exists(fileName))
                File.Delete(fileName);

            // The file is deleted first and then opened for appending, so every save starts from
            // an empty file in UTF-16 text.
            using (StreamWriter sw = new StreamWriter(fileName, true, Encoding.Unicode))
            {
                // The buffer is circular. The oldest samples start just after GraphDataPosition,
                // so the rest of the buffer is written first and the start of the buffer second,
                // giving time order.
                int graphDataPosition = dataCollector.GraphDataPosition;
                Dictionary<GraphName, TimeValuePoint[]> graphData = dataCollector.GraphData;
                // time difference between two intervals, for detecting irregulatities in the command response time
                TimeSpan lastTimeDiff = new TimeSpan();
                // BestOf(5) receives every interval between rows; its text is written after the
                // data as the summary line.
                MainForm.BestOf maxDiff = new MainForm.BestOf(5);
                // first write data after current index
                for (int i = graphDataPosition + 1; i < dataCollector.GraphDataLength; i++)
                {
                    TimeSpan time = new TimeSpan();
                    string dataString = "";
                    // All graphs share the same index, so one row holds every graph's value at
                    // that slot. The row's time is taken from the last graph that has a sample
                    // there.
                    foreach (KeyValuePair<GraphName, TimeValuePoint[]> TVParray in graphData)
                    {
                        // exit loop if there is no data (should not happen)
                        if (TVParray.Value[i] == null)
                            break;

                        // Example row part: "\t Temperature\t123.4\t". Values are rounded to one
                        // decimal place.
                        dataString += "\t " + TVParray.Key.ToString() + "\t"
                            + TVParray.Value[i].value.ToString("0.0") + "\t";
                        time = TVParray.Value[i].time;
                    }
                    // With "ssffffff" only seconds and fractions are written; minutes and hours
                    // are dropped. An interval of 1.5 s is written as 01500000.
                    sw.WriteLine(
                        time.ToString("ssffffff")  + "\t"
                        + (time - lastTimeDiff).ToString("ssffffff") + "\t" + dataString);
                    // The first row has no row before it, so it gives no interval.
                    if (lastTimeDiff != TimeSpan.Zero)
                        maxDiff.add(time - lastTimeDiff);
                    lastTimeDiff = time;
                }

                // write from beginning until current index
                for (int i = 0; i < graphDataPosition; i++)
                {
                    TimeSpan time = new TimeSpan();
                    string dataString = "";
                    foreach (KeyValuePair<GraphName, TimeValuePoint[]> TVParray in graphData)
                    {
                        // exit loop if there is no data (should not happen)
                        if (TVParray.Value[i] == null)
                            break;

                        // Unlike the first loop, there is no space after the leading tab here, so
                        // rows from the two halves differ slightly in format.
                        dataString += "\t" + TVParray.Key.ToString() + "\t"
                            + TVParray.Value[i].value.ToString("0.0") + "\t";
                        time = TVParray.Value[i].time;
                    }
                    sw.WriteLine(
                        time.ToString("ssffffff") + "\t"
                        + (time - lastTimeDiff).ToString("ssffffff") + "\t" + dataString);
                    if (lastTimeDiff != TimeSpan.Zero)
                        maxDiff.add(time - lastTimeDiff);
                    lastTimeDiff = time;
                }
                sw.WriteLine("Max Time Diff: " + maxDiff.ToString());
                // The collector's index and this form's own graphDataPosition are both written so
                // that any mismatch between the two can be seen in the dump.
                sw.WriteLine("Index: " + graphDataPosition.ToString() +
                    " MainForm Position: " + this.graphDataPosition.ToString());
            }
        }

        // -------------- Language file tools ------------------------
        // Extracts the strings to be translated into a language file.
        private void createNewLanguageFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog oFD = new SaveFileDialog();
            oFD.FileName = "NewLanguage.lng";
            oFD.DefaultExt = "lng";
            oFD.InitialDirectory = Application.ExecutablePath;
            string languageName;
            // If the dialog is cancelled, the relative path "languages\NewLanguage" is used, which
            // is resolved against the current working directory.
            if (oFD.ShowDialog() == DialogResult.OK)
                languageName = oFD.FileName;
            else
                //Default Language
                languageName = "languages\\NewLanguage";

            // RATIO -----
            // Parameter Form
            State.SaveControlsToLanguageFile(new CTRatio.CTRatioParameterForm(),
                typeof(CTRatio.CTRatioParameterForm).FullName, languageName);

            // Smart Ratio Measurement
            State.SaveControlsToLanguageFile(new CTRatio.SmartRatioMeasurementForm(),
                typeof(CTRatio.SmartRatioMeasurementForm).FullName, languageName);

            // Information Form
            State.SaveControlsToLanguageFile(new CTRatio.InformationForm(),
                typeof(CTRatio.InformationForm).FullName, languageName);
            
            // MEASURE -----
            // Parameter Form
            State.SaveControlsToLanguageFile(new CTxM.CTxMParameterForm(),
                typeof(CTxM.CTxMParameterForm).FullName, languageName);

            // Information Form
            State.SaveControlsToLanguageFile(new CTxM.InformationForm(),
                typeof(CTxM.InformationForm).FullName, languageName);

            // GENERAL -----
            State.SaveControlsToLanguageFile(new AboutForm(),
                typeof(AboutForm).FullName, languageName);
            State.SaveControlsToLanguageFile(new DeviceSelectionForm(),
                typeof(DeviceSelectionForm).FullName, languageName);
            State.SaveControlsToLanguageFile(new GeneralOptionsForm(),
                typeof(GeneralOptionsForm).FullName, languageName);
            State.SaveControlsToLanguageFile(new GraphOptionsForm(),
                typeof(GraphOptionsForm).FullName, languageName);

            // MAINTENENCE -----
            // Stuff only needed for advanced users in "Maintenence" windows
            State.SaveControlsToLanguageFile(new CTRatio.LoopMaintenanceForm(),
                typeof(CTRatio.LoopMaintenanceForm).FullName, languageName);
            State.SaveControlsToLanguageFile(new CTxM.CTxMLoopMaintenanceForm(),
                typeof(CTxM.CTxMLoopMaintenanceForm).FullName, languageName);

            // COMPACT MAINFORM -----
            State.SaveControlsToLanguageFile(new MeasurementForm(),
                typeof(MeasurementForm).FullName, languageName);
            State.SaveControlsToLanguageFile(new Util.GetValueForm(),
                typeof(Util.GetValueForm).FullName, languageName);
            State.SaveControlsToLanguageFile(new PeaksPerSecondsForm(),
                typeof(PeaksPerSecondsForm).FullName, languageName);

            // LAST VALUES -----
            State.SaveControlsToLanguageFile(new CTRatio.LastValuesForm(),
                typeof(CTRatio.LastValuesForm).FullName, languageName);
            State.SaveControlsToLanguageFile(new CTxM.LastValuesForm(),
                typeof(CTxM.LastValuesForm).FullName, languageName);

            // All general enum sections share "CompactPlusConnect.General". Device-specific enums
            // go to a Ratio or CTxM section, so shared enums such as TemperatureUnit are written
            // once per device family.
            State.WriteLanguageEnumToSection<DeviceState>(languageName, "CompactPlusConnect.General");

            // Write name of GraphNames to language file
            State.WriteLanguageEnumToSection<GraphName>(languageName, "CompactPlusConnect.General");

            // Write each enumeration value to the language file
            State.WriteLanguageEnumToSection<Unit>(languageName, "CompactPlusConnect.General");
            State.WriteLanguageEnumToSection<GraphType>(languageName, "CompactPlusConnect.General");

            // Write each enumeration value to the language file
            State.WriteLanguageEnumToSection<CTRatio.FieldCalibrationMode>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<CTRatio.TRefMode>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTRatio.ProcessSource>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTRatio.AverageMode>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTRatio.HoldMode>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTRatio.MaxAttenuationMode>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTRatio.Source>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.Devices.TemperatureUnit>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTRatio.OutputMode>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.Devices.DifferenceMode>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.Devices.Normally>(languageName, "CompactPlusConnect.CTRatio.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTRatio.IOPinFunction>(languageName, "CompactPlusConnect.CTRatio.Enums");

            State.WriteLanguageEnumToSection<PyrometerCommunication.CTxM.AverageMode>(languageName, "CompactPlusConnect.CTxM.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTxM.HoldMode>(languageName, "CompactPlusConnect.CTxM.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTxM.Source>(languageName, "CompactPlusConnect.CTxM.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.Devices.TemperatureUnit>(languageName, "CompactPlusConnect.CTxM.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTxM.OutputMode>(languageName, "CompactPlusConnect.CTxM.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.Devices.DifferenceMode>(languageName, "CompactPlusConnect.CTxM.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.Devices.Normally>(languageName, "CompactPlusConnect.CTxM.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTxM.IOPinFunction>(languageName, "CompactPlusConnect.CTxM.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTxM.AmbientTemperatureSource>(languageName, "CompactPlusConnect.CTxM.Enums");
            State.WriteLanguageEnumToSection<PyrometerCommunication.CTxM.FieldCalibrationMode>(languageName, "CompactPlusConnect.CTxM.Enums");

            // Export static Strings
            UI.Strings.WriteStrings(languageName);

            // Write all Main Menu entries to language file (using reflection)
            State.SaveControlsToLanguageFile(this, typeof(MainForm).FullName, languageName);

            // all other strings beside the Autofirmware update
            MemIniFile lngFile = new MemIniFile(languageName);
            lngFile.ReadMemIniFile();
            foreach (KeyValuePair<string, string> kvp in LanguageStrings)
            {
                lngFile.SetString(typeof(MainForm).FullName, kvp.Key, kvp.Value);
            }
            // The axis captions are not read from controls, so they are copied from the active
            // language, falling back to the English defaults.
            lngFile.SetString(typeof(GraphOptionsForm).FullName, "GraphOptionsForm.PrimaryAxis"
            , State.Get().LanguageIni.GetString(typeof(GraphOptionsForm).FullName, "GraphOptionsForm.PrimaryAxis", "Primary Axis"));
            lngFile.SetString(typeof(GraphOptionsForm).FullName, "GraphOptionsForm.SecondaryAxis"
            , State.Get().LanguageIni.GetString(typeof(GraphOptionsForm).FullName, "GraphOptionsForm.SecondaryAxis", "Secondary Axis"));

            lngFile.Save();
        }


        // Other macros
        private void smartRatioMeasurementToolStripButton_Click(object sender, EventArgs e)
        {
            // Smart ratio applies only to ratio devices; with any other collector, including null,
            // the button state is ignored.
            if (dataCollector is RatioDataCollector)
            {
                dataCollector.SetSmartRatioActive(smartRatioMeasurementToolStripButton.Checked);
            }
        }
        private void configureBurstStringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both menu entries open the same burst string configuration; without a collector
            // they do nothing.
            dataCollector?.ConfigureBurstString();
        }

        private void burstModeToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            dataCollector?.ConfigureBurstString();
        }

        private void toolStripMenuItem16_Click(object sender, EventArgs e)
        {
        }

        #region PeaksPerSeconds

        private void enabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var peaksperseconds = State.Get().Preferences.UI.PeaksPerSecond;

            // Checked already holds the new state when Click is raised. The preference, the status
            // label and the detector are kept in step with it.
            if (enablePeaksPerSecondToolStripMenuItem.Checked)
            {
                PeaksPerSecondsStatusLabel.Visible = true;
                peaksperseconds.Show = true;
                fastDiagram?.PeakDetector(true,peaksperseconds.SourceindexforFastDiagram,
                    peaksperseconds.Threshold,peaksperseconds.Hysteresis,peaksperseconds.ShowTriggerline);
            }
            else
            {
                PeaksPerSecondsStatusLabel.Visible = false;
                fastDiagram?.PeakDetector(false);
                peaksperseconds.Show = false;
            }
        }

        private void configurePeaksPerSecondsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PeaksPerSecondsForm peaksPerSecondsForm = new PeaksPerSecondsForm(
                dataCollector.GetDevice());
            // Changes made in the dialog are applied to the fast diagram at once through this
            // event, before the dialog is closed with OK.
            peaksPerSecondsForm.ValueChanged_Ext+=UpdatePeakspersecondSetup_FastDiagarm;
            peaksPerSecondsForm.StartPosition= FormStartPosition.Manual;
            peaksPerSecondsForm.Location=DesktopLocation;
            if (peaksPerSecondsForm.ShowDialog() == DialogResult.OK)
            {
                var peaksperseconds = State.Get().Preferences.UI.PeaksPerSecond;
                fastDiagram?.PeakDetector(true, peaksperseconds.SourceindexforFastDiagram
                ,peaksperseconds.Threshold,peaksperseconds.Hysteresis,peaksperseconds.ShowTriggerline);
                // Confirming the setup also turns peak detection on, whatever the menu state was
                // before.
                enablePeaksPerSecondToolStripMenuItem.Checked = true;
                PeaksPerSecondsStatusLabel.Visible = true;
            }
        }

        private void UpdatePeakspersecondSetup_FastDiagarm(object sender, EventArgs e)
        {
            var peaksperseconds = State.Get().Preferences.UI.PeaksPerSecond;
            fastDiagram?.PeakDetector(true, peaksperseconds.SourceindexforFastDiagram
            ,peaksperseconds.Threshold,peaksperseconds.Hysteresis,peaksperseconds.ShowTriggerline);
        }
        

        private void PeaksPerSecondsStatusLabel_Click(object sender, EventArgs e)
        {
            // A second click within 3 seconds of the stored click opens the peak window; a single
            // click only records the time. The stored time is not reset after opening, so further
            // quick clicks only bring the window to the front.
            if ((DateTime.Now - LastClickPeaksPerSecondStatusLabel).TotalSeconds < 3)
            {
                if (peakspersecondshowform == null)
                {
                    peakspersecondshowform = new PeaksPerSecondShowForm(PeaksPerSecondsStatusLabel.Key);
                    // The closed handler clears the reference, so the next double click creates a
                    // new window instead of using a disposed one.
                    peakspersecondshowform.FormClosed += PeaksFormClosed;
                    peakspersecondshowform.Show();
                }
                else
                {
                    peakspersecondshowform.BringToFront();
                }
            }
            else
                LastClickPeaksPerSecondStatusLabel = DateTime.Now;
        }

        #endregion PeaksPerSeconds

        private void debugTimesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UI.DebugUsbTimesForm form = new UI.DebugUsbTimesForm(dataCollector);
            form.Show();
        }

        private void OnFirmwareUpdateMenuItemClick(object sender, EventArgs e)
        {
            FirmwareUpdateForm form = new FirmwareUpdateForm(dataCollector, Corporate.DownloadURL, State.Get().Preferences.ManualFirmwareUpdate, SetText);
            form.UpdateStarted += OnFirmwareUpdateStarted;
            form.UpdateFinished += OnFirmwareUpdateFinished;
            form.ShowDialog();
        }

        private void headexchangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without a connected device, the menu item starts device selection instead of a head
            // exchange.
            if (dataCollector == null)
                dataCollector = selectDevice(() => StartReadingFinalizer());
            else
            {
                // The graph is stopped before the exchanger takes over the collector.
                StopGraph();
                AboutForm aboutform=
                new AboutForm(Corporate.ApplicationName, Corporate.DownloadURL,Corporate.CheckURL,Corporate.SoftwareUpdateURL);
                aboutform.InstallCallback(
               new AboutForm.CommandReceiver(CommandReceiver_AboutForm));

                formHeadexchanger =
                new UI.Headexchanger(dataCollector,
                Corporate.DownloadURL,Corporate.SoftwareUpdateURL, State.Get().Preferences.Debug,aboutform);
                formHeadexchanger.StartPosition= FormStartPosition.Manual;
                formHeadexchanger.Location=DesktopLocation;
                formHeadexchanger.Owner = this;
                formHeadexchanger.InstallCallback(
               new UI.Headexchanger.CommandReceiver(CommandReceiver_Headexchanger));
                formHeadexchanger.Show();
            }
        }

        private void OnFirmwareUpdateStarted()
        {
            // This flag blocks reconnect attempts while the firmware update runs. It is cleared
            // only after the update finishes.
            ReconnectAttemptbloc_duetoFirmwareUpdatisactive = true;

            StopGraph();
        }
        private void OnFirmwareUpdateFinished()
        {
            // The one second wait blocks the calling thread and gives the device time before the
            // default device is selected again on the UI thread.
            Thread.Sleep(1000);
            BeginInvoke(new Action(() =>
            {
                ReconnectAttemptbloc_duetoFirmwareUpdatisactive = false;
                SelectDefaultDevice();
            }
            ));
        }

        private void PeaksFormClosed(object sender, FormClosedEventArgs e)
        {
            peakspersecondshowform = null;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (peakspersecondshowform != null)
            {
                peakspersecondshowform.Close();
            }
            ((DisplayPanel)rightPanelHost.Child).StopVideo();
        }

        public int GetdiagramSplitContainerSplitterDistance()
        {
            return diagramSplitContainer.SplitterDistance;
        }

        private void diagramSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            int MainFormPanel2ClientSizeWidth= diagramSplitContainer.Panel2.ClientSize.Width;
            int MainFormPanel2ClientSizeHeight= diagramSplitContainer.Panel2.ClientSize.Height;
            int MainFormClientSizeWidth= diagramSplitContainer.ClientSize.Width;

            // The sizes are read before the checks, but the splitter is moved only when video is
            // shown and Panel2 is at least its minimum size in both directions.
            if (!VideoSupported)
                return;

            if (MainFormPanel2ClientSizeHeight < diagramSplitContainer.Panel2MinSize)
                return;

            if (MainFormPanel2ClientSizeWidth < diagramSplitContainer.Panel2MinSize)
                return;
            
            if (MainFormPanel2ClientSizeWidth>MainFormPanel2ClientSizeHeight)
            {
                // The right panel is kept at a 5:4 width to height ratio. Example: a 400 px high
                // panel and a 1200 px wide container give a splitter distance of 1200 - 500 = 700.
                if (MainFormClientSizeWidth-((MainFormPanel2ClientSizeHeight*125)/100)>0)
                {
                    diagramSplitContainer.SplitterDistance=
                    MainFormClientSizeWidth-((MainFormPanel2ClientSizeHeight*125)/100);
                }
            }
        }
        private void ClassicToolstrip_Click(System.Object sender, System.EventArgs e)
        {
            // _updating stops these two handlers from acting on each other's Checked changes, so
            // the two entries behave as a radio pair.
            if (_updating)
                return;

            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            if (item != null)
            {
                _updating = true;
                systemToolStripMenuItem.Checked = false;
                item.Checked = true;
                State.Get().Preferences.ClassicParameterSetupenabledforCT = true;
                if (dataCollector != null)
                {
                    // A device is already connected, so the user is told the chosen setup takes
                    // effect later.
                    MessageBox.Show(Strings.PARAMETERFORM_CLASSIC_MESSAGE.Get());
                }
                _updating = false;
            }
        }
        private void SysetmToolstrip_Click(System.Object sender, System.EventArgs e)
        {
            if (_updating)
                return;

            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            if (item != null)
            {
                _updating = true;
                classicToolStripMenuItem.Checked = false;
                item.Checked = true;
                State.Get().Preferences.ClassicParameterSetupenabledforCT = false;
                if (dataCollector != null)
                {
                    MessageBox.Show(Strings.PARAMETERFORM_SYSTEM_MESSAGE.Get());
                }
                _updating = false;
            }
        }

        private void VideoEnabledButton_Click(System.Object sender, System.EventArgs e)
        {
            if (VideoEnabledButton.Checked == false)
            {
                //Checkbox is unchecked
                State.Get().Preferences.VideoSettings.UserDisabledState=true;
                // Disabling video also turns off timer triggered snapshots and hides the snapshot
                // button, which stops InternalSnapshotTimerProcess_Func from rescheduling.
                State.Get().Preferences.VideoSnapshotSetting.TriggersourceEnabled=false;
                VideoSnapshotToolStripButton.Visible=false;
                showVideo=false;
                SetVideoShow();
            }
            else
            {
                //Checkbox is checked
                State.Get().Preferences.VideoSettings.UserDisabledState=false;
                VideoSnapshotToolStripButton.Visible=true;
                showVideo=true;
                SetVideoShow();
            }
        }
        private void VideoSnapshotToolStripButton_Click(System.Object sender, System.EventArgs e)
        {
            if (dataCollector!=null)
            {
                // The request is only a flag; the collector picks it up on its next cycle.
                dataCollector.ManualSnapshotrequestforDiagram=true;
            }
        }

#if false
        private delegate void VideoSnapshotToolStripCheckedConsumer(bool check);
#endif
        private void VideoSnapshotToolStripButtonBackGroudColor(bool check)
        {
            // Calls from worker threads are marshalled to the UI thread, because the button may
            // only be changed there.
            if(this.InvokeRequired)
            {
                this.Invoke(new VideoSnapshotToolStripCheckedConsumer(VideoSnapshotToolStripButtonBackGroudColor),new object[] {check});
            }
            else
            {
                // During shutdown the button may already be gone, so no change is made.
                if (ShutDownProcess_ON)
                    return;
                VideoSnapshotToolStripButton.Checked = check;
            }
        }

        /// <summary>
        /// This runs on its own thread so that the 500 ms highlight does not block the UI thread.
        /// It ends by clearing the flag that allows the next animation.
        /// </summary>
        private void SnapShotButtonAnimation()
        {
            VideoSnapshotToolStripButtonBackGroudColor(true);
            
            Thread.Sleep(500);
            
            VideoSnapshotToolStripButtonBackGroudColor(false);
            currentButtonAnimationTimer_ON = false;
        }

#if false
        private delegate void VideoSnapshotConsumer(string FilnameIdentiefer, byte[] SnapshotBurstData);
#endif
        private void VideoSnapshot(string FilnameIdentiefer, byte[] SnapshotBurstData)
        {
            if(this.InvokeRequired)
            {
                // The shutdown check is made before Invoke, so a call never waits on a UI thread
                // that is closing.
                if (ShutDownProcess_ON)
                    return;
                this.Invoke(new VideoSnapshotConsumer(this.VideoSnapshot),new object [] {FilnameIdentiefer,SnapshotBurstData});                
            }
            else
            {
                if (ShutDownProcess_ON)
                    return;

                if (!VideoSupported)
                    return;

                ((DisplayPanel)rightPanelHost.Child).GetVideoControl().CreateSnapshot(
                    FilnameIdentiefer,SnapshotBurstData,
                    dataCollector.ExecuteCommandfromVideoSnaphotForm);

                // While an animation is running, later snapshots start no new animation thread.
                if (!currentButtonAnimationTimer_ON)
                {
                    currentButtonAnimationProcess = new Thread(SnapShotButtonAnimation);
                    currentButtonAnimationTimer_ON = true;
                    currentButtonAnimationProcess.Start();
                }
            }
        }

        private void GetPathforTriggeredSnapshots(ref string PathforSnapshots)
        {
            PathforSnapshots = State.Get().Preferences.VideoSnapshotSetting.FilePath;
        }

        private void AutomaticSnapshotToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            if (dataCollector!=null)
            {
                dataCollector.OpenAutomaticSnapshotForm(DesktopLocation);
            }
        }

        private void AutomaticSnapshot_Callback_to_update_DiagramTriggerLevelLine(GraphName triggersourceGraphname)
        {
            //Dummy just to satisfy Delegate Argument
        }

        private void videoSnapshotSetupToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            if (dataCollector!=null)
            {
                dataCollector.OpenVideoSnapshotForm(DesktopLocation);
            }
        }

        /// <summary>
        /// Applies the timer trigger settings and refreshes the diagram trigger line. It runs again
        /// when settings change.
        /// </summary>
        private void OperateInternalTimerTriggerSource()
        {
            //Step1:
            int IntenalTimerIntervall=State.Get().Preferences.VideoSnapshotSetting.InternalTimerSourceIntervallinSeconds;
            GraphName memoTrigger=State.Get().Preferences.VideoSnapshotSetting.TriggerAssignment;

            //Step2 Look if timer triggering is enabled
            if (State.Get().Preferences.VideoSnapshotSetting.TriggersourceEnabled == true)
            {
                //Step3 Look if a normal measuring value is choosen
                if (State.Get().Preferences.VideoSnapshotSetting.Triggersource == GraphName.None)//means timer ist realy used
                {
                    // lets take the first valid Mesurement Value fitting the Fast transfer mode
                    foreach (GraphOptions graphOptions in State.Get().Preferences.GetAllActiveGraphOptionsList())
                    {
                        if (graphOptions.ShowInGraph)
                        {
                            if (graphOptions.FastBurst)
                            {
                                State.Get().Preferences.VideoSnapshotSetting.TriggerAssignment=(GraphName)graphOptions.GraphNameId;
                                break;
                            }
                        }
                    }
                    foreach (GraphOptions graphOptions in State.Get().Preferences.GetAllActiveGraphOptionsList())
                    {
                        if (graphOptions.ShowInGraph)
                        {
                            if ((graphOptions.FastBurst == true)
                            &&((int)memoTrigger==graphOptions.GraphNameId))
                            {
                                State.Get().Preferences.VideoSnapshotSetting.TriggerAssignment=memoTrigger;
                                break;
                            }
                        }
                    }

                    //Step 4 Check and Control the measuring Process

                    if (currentInternalSnapshotTimerProcess_ON)
                    {
                        if (currentInternalSnapshotTimerProcess != null)
                        {
                            //Samplingtime has been modified
                            if (currentInternalSnapshotTimerProcess.Interval != IntenalTimerIntervall * 1000)
                            {
                                currentInternalSnapshotTimerProcess_ON = false;
                                currentInternalSnapshotTimerProcess.Stop();
                            }
                        }
                    }
                    if (!currentInternalSnapshotTimerProcess_ON)
                    {
                        currentInternalSnapshotTimerProcess_ON = true;
                        currentInternalSnapshotTimerProcess =
                        new System.Timers.Timer((IntenalTimerIntervall * 1000));
                        currentInternalSnapshotTimerProcess.Elapsed += InternalSnapshotTimerProcess_Func;
                        // The timer is one-shot and restarts itself in its handler only while the
                        // _ON flag is set, so clearing the flag ends the cycle after at most one
                        // more tick.
                        currentInternalSnapshotTimerProcess.AutoReset = false;
                        currentInternalSnapshotTimerProcess.Start();
                    }
                }
                else
                {
                    // A measurement value is the trigger source, so the timer cycle is stopped but
                    // the assignment is still resolved the same way.
                    currentInternalSnapshotTimerProcess_ON = false;
                    // lets take the first valid Mesurement Value fitting the Fast transfer mode
                    foreach (GraphOptions graphOptions in State.Get().Preferences.GetAllActiveGraphOptionsList())
                    {
                        if (graphOptions.ShowInGraph)
                        {
                            if (graphOptions.FastBurst)
                            {
                                State.Get().Preferences.VideoSnapshotSetting.TriggerAssignment=(GraphName)graphOptions.GraphNameId;
                                break;
                            }
                        }
                    }
                    foreach (GraphOptions graphOptions in State.Get().Preferences.GetAllActiveGraphOptionsList())
                    {
                        if (graphOptions.ShowInGraph)
                        {
                            if ((graphOptions.FastBurst == true)
                            &&((int)memoTrigger==graphOptions.GraphNameId))
                            {
                                State.Get().Preferences.VideoSnapshotSetting.TriggerAssignment=memoTrigger;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                currentInternalSnapshotTimerProcess_ON = false;
            }

            fastDiagram?.ModifyTriggerAssignmentandLevel(
                GraphNameUtil.GetLocalString(State.Get().Preferences.VideoSnapshotSetting.TriggerAssignment),
                State.Get().Preferences.VideoSnapshotSetting.TriggerAssignment.ToString(),
                State.Get().Preferences.VideoSnapshotSetting.ShowTriggerline,
                State.Get().Preferences.VideoSnapshotSetting.TriggerLevel
            );
        }

        /// <summary>
        /// This runs on a thread pool thread, not the UI thread. It reads the button's Visible
        /// property and sets only the snapshot request flag.
        /// </summary>
        private void InternalSnapshotTimerProcess_Func(System.Object state, System.Timers.ElapsedEventArgs e)
        {
            if (!VideoSnapshotToolStripButton.Visible)
            {
                currentInternalSnapshotTimerProcess_ON = false;
                return;
            }

            if (dataCollector!=null)
            {
                dataCollector.ManualSnapshotrequestforDiagram=true;
            }

            if (currentInternalSnapshotTimerProcess_ON)
                currentInternalSnapshotTimerProcess?.Start();
        }

        /// <summary>
        /// This is a polling state machine that runs one step per second. Each state consumes the
        /// pending command by resetting it to none. Another thread sets the commands and the _ON
        /// and _AskforOff flags.
        /// </summary>
        private void EthernetReconnectFunc()
        {
            while (EthernetReconnectProcess_ON)
            {
                if (EthernetReconnectProcess_AskforOff)
                    break;

                switch (currentEthernetReconnectProcess_State)
                {
                    case EthernetReconnectProcess_State.Idle:
                        switch (currentEthernetReconnectProcess_Command)
                        {
                            // A lost link starts a reconnect attempt; other commands are dropped
                            // while idle.
                            case EthernetReconnectProcess_Commands.Ethernetvanished:
                                currentEthernetReconnectProcess_Command=
                                EthernetReconnectProcess_Commands.none;
                                currentEthernetReconnectProcess_State=
                                EthernetReconnectProcess_State.EthernetReconnectAttempt;
                                break;
                            case EthernetReconnectProcess_Commands.UserDeviceconnected:
                                currentEthernetReconnectProcess_Command=
                                EthernetReconnectProcess_Commands.none;
                                break;
                            case EthernetReconnectProcess_Commands.ConnectFailed:
                                currentEthernetReconnectProcess_Command=
                                EthernetReconnectProcess_Commands.none;
                                break;
                        }
                        break;
                    case EthernetReconnectProcess_State.EthernetReconnectAttempt:
                        switch (currentEthernetReconnectProcess_Command)
                        {
                            // A second vanish report during an attempt is ignored.
                            case EthernetReconnectProcess_Commands.Ethernetvanished:
                                currentEthernetReconnectProcess_Command=
                                EthernetReconnectProcess_Commands.none;
                                break;
                            case EthernetReconnectProcess_Commands.UserDeviceconnected:
                                currentEthernetReconnectProcess_Command=
                                EthernetReconnectProcess_Commands.none;
                                currentEthernetReconnectProcess_State=
                                EthernetReconnectProcess_State.Idle;
                                break;
                            case EthernetReconnectProcess_Commands.ConnectFailed:
                                currentEthernetReconnectProcess_Command=
                                EthernetReconnectProcess_Commands.none;
                                break;
                        }
                        //Is the Commamd processing ready
                        if (currentEthernetReconnectProcess_State !=
                        EthernetReconnectProcess_State.Idle)
                        {
                            SetText("Attempt to reconnect Ethernet");
                            SuppressAutoStartNextInstance = true;
                            ReconnectAttemptisactive = true; 
                            SelectDefaultDevice();
                            // The attempt result comes back as a later command: ConnectFailed
                            // retries and UserDeviceconnected returns to idle.
                            currentEthernetReconnectProcess_State=
                            EthernetReconnectProcess_State.WaitforEthernetReconnectAttemptResult;
                        }
                        break;
                    case EthernetReconnectProcess_State.WaitforEthernetReconnectAttemptResult:
                        switch (currentEthernetReconnectProcess_Command)
                        {
                            case EthernetReconnectProcess_Commands.Ethernetvanished:
                                currentEthernetReconnectProcess_Command=
                                EthernetReconnectProcess_Commands.none;
                                break;
                                
                            case EthernetReconnectProcess_Commands.UserDeviceconnected:
                                currentEthernetReconnectProcess_Command=
                                EthernetReconnectProcess_Commands.none;
                                currentEthernetReconnectProcess_State=
                                EthernetReconnectProcess_State.Idle;
                                break;

                            //Ping Command worked Reconnect try failed
                            case EthernetReconnectProcess_Commands.ConnectFailed:
                                currentEthernetReconnectProcess_Command=
                                EthernetReconnectProcess_Commands.none;
                                currentEthernetReconnectProcess_State=
                                EthernetReconnectProcess_State.EthernetReconnectAttempt;
                                break;
                        }
                        break;
                }
                Thread.Sleep(1000);
            }
            // The flag is cleared on every exit, including an _AskforOff break, so the loop can be
            // started again.
            EthernetReconnectProcess_ON=false;
        }

        private void AddCPCinstanceButton_Click(System.Object sender, System.EventArgs e)
        {
        }
        private void AddInstance_Click(System.Object sender, System.EventArgs e)
        {
            // The new instance should not skip Ethernet at startup, and this preference is saved
            // with the state before that instance is started.
            State.Get().Preferences.Omit_ethernet_while_startup=false;
            string CPCplusName_ = System.Reflection.Assembly.GetEntryAssembly().Location;
            string debug_switch_ = null;
            if (State.Get().Preferences.Debug)
            {
                debug_switch_=" /Debug";
            }

            string APPDATAdir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string filetag = State.Get().currentApplicationNameforInstanceUserSettings;
            string newInstancename;
            // The random name from 100 to 999 is used only if a settings file name has digits that
            // do not fit in an Int32.
            newInstancename=filetag + "_Instance_" + new Random().Next(100, 999);

            var m_dir = new DirectoryInfo(Path.Combine(APPDATAdir, filetag));
            var filesOnly = m_dir.GetFiles("*.xml");
            int[] SuffixArray = new int[Math.Max(filesOnly.Length, 1)];
            bool xmlInstanceidentifier_ok=true;
            int i=0;
            for (i=0; i<filesOnly.Length; i++)
            {
                SuffixArray[i]=0;
            }
            i=0;
            foreach (FileInfo fi in filesOnly)
            {
                // All digits in a file name are joined together, so "App2_Instance_13.xml" gives
                // 213.
                string  xmlInstanceIdentifier = new string(fi.Name.Where(char.IsDigit).ToArray());
                if (xmlInstanceIdentifier!=null)
                {
                    if (xmlInstanceIdentifier.Length>=1)
                    {
                        try
                        {
                            SuffixArray[i]=Convert.ToInt32(xmlInstanceIdentifier);
                        }
                        catch (Exception)
                        {
                            xmlInstanceidentifier_ok=false;
                            break;
                        }
                        i++;
                    }
                }
            }
            if (xmlInstanceidentifier_ok)
            {
                // Sorting then reversing puts the largest suffix first; the new name gets that
                // value plus one. Files without digits leave 0 entries, and with no xml files at
                // all the one 0 entry gives "_Instance_1".
                Array.Sort(SuffixArray);
                Array.Reverse(SuffixArray);
                newInstancename=filetag+"_Instance_"+(SuffixArray[0]+1);
            }
            CPCplusACKForm form = new CPCplusACKForm(newInstancename,false);
            form.StartPosition= FormStartPosition.Manual;
            form.Location=DesktopLocation;
            if (form.ShowDialog() == DialogResult.OK)
            {
                AddInstance.Visible=false;
                InstanceSetupToolStripMenuItem.Visible=true;
                // The name confirmed in the dialog is taken from the preferences, not from the
                // suggestion.
                newInstancename=State.Get().Preferences.StartnextInstanceName;
                // The state is saved before the process starts, so the new instance reads the
                // current settings.
                State.Get().SavecurrentState();
                System.Diagnostics.Process SecondInstanceProcessdata=new System.Diagnostics.Process();
                SecondInstanceProcessdata.StartInfo.FileName=CPCplusName_;
                // Example arguments: "/Name=App_Instance_3 /Debug". A null debug switch adds
                // nothing.
                SecondInstanceProcessdata.StartInfo.Arguments=("/Name=" + newInstancename + debug_switch_);
                SecondInstanceProcessdata.Start();
                return;
            }
            // On cancel, the stored next instance name is cleared.
            State.Get().Preferences.StartnextInstanceName="";
        }
    }
}
