/*
 * Connects a detected pyrometer to the live diagram and to the current-value displays, and handles
 * the device going away. SelectDefaultDevice scans for devices on a background task and picks one
 * by the remembered port and type. SelectDevice builds a DataCollector for that device type, hooks
 * its callbacks into this form and loads the device configuration on a worker thread.
 * DeviceConfigFuncFinalizer then updates menus and preferences on the UI thread and starts
 * reading. The diagram is set up in two steps: UpdateGraphs asks the FastDiagram control to
 * initialise, and UpdateGraphs_Finalizer, passed as its callback, describes each graph and starts
 * it. The dataCollector field is the shared link to the device and is set to null when the device
 * vanishes, times out or fails to load. The LoadDeviceConfigProcess_ON and LaunchCPCplusProcess_ON
 * flags keep a second worker thread from being started while one runs.
 */
using Diagram;
using MRG.Controls.UI;
using NLog;
using PyrometerCommunication;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using Pyro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Forms;
using System.IO.IsolatedStorage;
using CompactPlusConnect.UI;
using CompactPlusConnect.CTxM;
using CompactPlusConnect.CTRatio;
using static FastDiagram.FastDiagramControl;
using static CompactPlusConnect.MainForm;
using System.Diagnostics;
using System.Deployment.Application;

namespace CompactPlusConnect
{
    public partial class MainForm : Form
    {

        # region inHouseModded UpdateforEthernet 

        #region registerCDC vanished

        /// <summary>
        /// register vanished event of CDC -> things to do
        /// </summary>
        private void RegisteredCDCisvanished()
        {
            // When called off the UI thread, the method runs itself again through Invoke, so every
            // control change below happens on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new RegisteredCDCisvanishedConsumer(RegisteredCDCisvanished));
                return;
            }

            SetText("RegisteredCDCisvanished...");

            // The diagram is told its data source is gone, and the collector's open dialogs are
            // closed, before the collector reference is dropped.
            fastDiagram?.HoldOn_datasourceisgone();
            SetText("diagramControl1?.HoldOn_datasourceisgone() -> OK");
            dataCollector?.CloseDialogFormsifOpen();
            SetText("dataCollector?.CloseDialogFormsifOpen( -> OK");

            // After this, the handlers in this file that check dataCollector for null treat the
            // device as absent until a new one is selected.
            dataCollector = null;

            // StartButton_Click reads this checked state before it decides whether to start the
            // graph.
            StartButton.Checked = false;

            // A missing right panel is only logged, so the rest of the cleanup above still counts.
            if(rightPanel != null)
            { rightPanel.StopVideo(); }
            else
            { SetText("rightPanel == null (Cant stop video here !)"); }


        }
        #endregion     

        /// <summary>
        /// Rebuilds the reading pipeline with the device's full list of graph names: the diagram
        /// and the reading are stopped first, burst mode is turned off, and the reading format is
        /// set while nothing is being read; then reading and the graph start again in reverse
        /// order.
        /// </summary>
        void RestartGraph()
        {
            // A null collector means no device is connected, so there is nothing to restart.
            if (dataCollector == null)
            {
                // just in case button is pressed by accident
                return;
            }

            StopGraph();
            dataCollector.StopReading();
            GraphName[] graphNames = dataCollector.GetMaxGraphNames();
            dataCollector.GetDevice().TurnBurstOff();
            dataCollector.SetReadingFormat(graphNames);
            dataCollector.StartReading();
            StartGraph();
        }


        /// <summary>
        /// The graph is started only when the button is not already checked at the time of the
        /// click.
        /// </summary>
        private void StartButton_Click(object sender, EventArgs e)
        {
            if(StartButton.Checked)
            {
                return;
            }
            StartGraph();
        }


        /// <summary>
        /// Rebuilds the current-value displays for the active graph options and subscribes the
        /// chosen panel to CurrentValuesUpdated.
        /// </summary>
        public void InitializeCurrentValuesPanel()
        {




            // When offline data is shown, both side panels are collapsed and the method returns,
            // leaving the displays and the event subscription untouched.
            if (fastDiagram.OfflineDataisShown == true)
            {
                diagramSplitContainer.Panel2Collapsed = true;
                toolStripSplitContainer.Panel2Collapsed = true;
                return;
            }


            if (dataCollector == null)
            {
                return;
            }


            // Both panels are cleared on every call, so after ShowDisplay switches between OnRight
            // and OnTop the panel that is no longer used keeps no stale displays.
            rightPanel.RemoveAllDisplays();
            rightPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
            topPanel.RemoveAllDisplays();
            topPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;

            DisplayPanel display = (State.Get().Preferences.UI.ShowDisplay == ShowDisplay.OnRight ? rightPanel : topPanel);

            foreach (GraphOptions graphOptions in State.Get().Preferences.GetActiveGraphOptionsList())
            {
                // The label is looked up in GenStrings under "GraphName_" plus the graph name,
                // with the plain enum name as the fallback; for TProc the key is "GraphName_TProc"
                // and the default is "TProc".
                string lookupValue = "GraphName_" + graphOptions.Name;
                string displayValue = State.GetValue(State.GenStrings, lookupValue, graphOptions.Name.ToString());

                // For ratio devices with a process source, the TProc label gets that source's
                // local name appended in parentheses, giving a label such as "TProc (source
                // name)".
                if (graphOptions.Name == GraphName.TProc && dataCollector.GetDeviceType() == DeviceType.Ratio &&  dataCollector.GetProcessSourceasGraphName() != GraphName.None)
                {
                    displayValue = displayValue + " (" + GraphNameUtil.GetLocalString(dataCollector.GetProcessSourceasGraphName()) + ")";
                }

  

                // The UncommittedValue display takes its label from the Name entry at
                // ActiveChannel, which DeviceConfigFuncFinalizer sets from the device's I/O pins.
                if (graphOptions.Name == GraphName.UncommittedValue)
                {
                    displayValue = State.Get().Preferences.UncommittedValueParameter.Name[State.Get().Preferences.UncommittedValueParameter.ActiveChannel];
                }
                display.AddDisplay(displayValue, graphOptions);
            }

            // Both panels are unsubscribed first, so only the chosen one is subscribed, once.
            CurrentValuesUpdated -= rightPanel.OnCurrentValuesUpdated;
            CurrentValuesUpdated -= topPanel.OnCurrentValuesUpdated;
            CurrentValuesUpdated += display.OnCurrentValuesUpdated;

            // SetVideoShow also recalculates which side panels are visible.
            SetVideoShow();
        }

        /// <summary>
        /// Video starts only when showVideo and VideoSupported are both true and the user has not
        /// disabled video; otherwise it is stopped and the collector's VideoDisplayON flag is
        /// cleared.
        /// </summary>
        void SetVideoShow() 
        {
            SetPanelVisibility();

            if (showVideo && 
                VideoSupported && 
                !State.Get().Preferences.VideoSettings.UserDisabledState)
            {
                if (!CameraPermissionForm.PermissionGranted())
                    new CameraPermissionForm().ShowDialog();
                // A probe file is written into the snapshot folder to test write access. If that
                // fails, a localized message is shown and the windowsdefender: URI opens the
                // ransomware protection page, where the user can allow controlled folder access.
                String file_source = State.Get().Preferences.VideoSnapshotSetting.FilePath + "\\" + "checkAccess.lol";
                Boolean checkok = true;
                try
                {
                    StreamWriter file = File.CreateText(file_source);
                    file.WriteLine("This file vas created to check read write access here.");
                    file.Close();

                }
                catch (Exception)
                {
                    MessageBox.Show(State.Get().LocalizedString("CompactPlusConnect.Strings", "Ransomprotection_problem", "Please allow access to controlled folders for: ") + State.Get().Corporate.ApplicationName);
                    new Process
                    {
                        StartInfo = new ProcessStartInfo { FileName = "windowsdefender://ransomwareprotection/" }
                    }.Start();

                    checkok = false;
                }
 
                // The probe file is deleted only if it was created; a failed delete is only
                // logged.
                if (checkok)
                {
                    try
                    {
                        new FileInfo(file_source).Delete();
                    }
                    catch (Exception)
                    {
                        SetText(" Success_checkAccess: couldn't delete the file: checkAccess.lol");
                    }
                }

                // Video is started whether or not the write test succeeded; VideoDisplayON tells
                // the collector that video is now showing.
                rightPanel.StartVideo(dataCollector.GetDevice(), currentCameraInterface);
                if (dataCollector != null)
                    dataCollector.VideoDisplayON = true; ;
            }
            else
            {
                rightPanel.StopVideo();

                if (dataCollector != null)
                    dataCollector.VideoDisplayON = false;
            }
                
        }

        // Set the panel's visibility, changing their size if needed
        void SetPanelVisibility()
        {
            // OnRight collapses the top panel. OnTop collapses the right-hand panel only while no
            // video can be shown there. With OnTop and video running, both panels stay open: the
            // values go on top and the video on the right.
            ShowDisplay showDisplay = State.Get().Preferences.UI.ShowDisplay;
            toolStripSplitContainer.Panel2Collapsed = showDisplay == ShowDisplay.OnRight;
            diagramSplitContainer.Panel2Collapsed = showDisplay == ShowDisplay.OnTop
                && (!showVideo || !VideoSupported || State.Get().Preferences.VideoSettings.UserDisabledState)
                ;
        }

     
        /// <summary>
        /// Does nothing until a device is connected, because graph setup and axis data both come
        /// from the collector.
        /// </summary>
        public void InitDiagram()
        {
            if (dataCollector != null)
            {
                UpdateGraphs();
                SetYAxisBoundariesAndUnits(dataCollector);
            }
        }

        /// <summary>
        /// Looks up the measurement settings for the current device type and uses Ratio when no
        /// collector is present.
        /// </summary>
        private void InitDiagramHelper()
        {
            DeviceType deviceType = (dataCollector == null ? DeviceType.Ratio :
                dataCollector.GetDeviceType());
            MeasurementSettings measurementSettings = State.Get().Preferences.GetMeasurementSettings(deviceType);
           
        }
        /// <summary>
        /// When the diagram reports a full buffer, the graph is stopped.
        /// </summary>
        private void Diagram_OnBufferFull(object sender, EventArgs e)
        {
            StopGraph();
        }

        /// <summary>
        /// Starts the diagram's two-step setup: InitDefaultSetup gets the number of graph slots,
        /// the point capacity, the memory-mode flag, the x scale, the y zoom offsets and
        /// UpdateGraphs_Finalizer as the follow-up.
        /// </summary>
        private void UpdateGraphs()
        {
            GraphName[] legacyGraphNames = dataCollector.GetMaxGraphNames();
            double xMaxvalue = State.Get().Preferences.DiagramSettings.X_divsec_per_cm;
            double[] zoomfactorarray = State.Get().Preferences.DiagramSettings.ZoomOffsets_Y;
            if (dataCollector != null)
            {
                MeasurementSettings measurementSettings = State.Get().Preferences.GetMeasurementSettings(dataCollector.GetDeviceType());

                // The third argument is true for every memory mode except Circular; with 4 graph
                // names, MaxDataPoints 10000 and Circular mode, the call becomes (4, 10000, false,
                // ...).
                fastDiagram.InitDefaultSetup(legacyGraphNames.Length, measurementSettings.MaxDataPoints,
                     (measurementSettings.MemoryMode == Diagram.MemoryMode.Circular) ? false : true, xMaxvalue,
                    zoomfactorarray, UpdateGraphs_Finalizer);
            }
            else
            {
                // Without a collector, fixed values are used: 10000 points and the flag false.
                fastDiagram.InitDefaultSetup(legacyGraphNames.Length, 10000,
                    false, xMaxvalue,
                    zoomfactorarray, UpdateGraphs_Finalizer);
            }
        }

        /// <summary>
        /// execute after InitDefaultSetup 
        /// </summary>
        private void UpdateGraphs_Finalizer()
        {
            // graphIndex grows only for device graph names that also have active options, so the
            // diagram slots are filled in GetMaxGraphNames order with gaps closed. With names [A,
            // B, C] and active options for A and C, A gets slot 0 and C gets slot 1.
            int graphNr = 0;
            int graphIndex = 0;
            foreach (GraphName legacyName in dataCollector.GetMaxGraphNames())
            {
                foreach (GraphOptions graphOptions in State.Get().Preferences.GetActiveGraphOptionsList())
                {
                    if (graphOptions.Name == legacyName)
                    {
                        // Axis 0 is the primary Y axis and axis 1 the secondary one.
                        if (graphOptions.PrimaryYAxis)
                            graphNr = 0;
                        else
                            graphNr = 1;

                        double lmin = 0.0;
                        double lmax = 0.0;

                        // lmin and lmax start at 0 and are filled in by the collector through ref
                        // for this graph.
                        dataCollector.GetBoundaryInformationfromGraphNameasValue(graphOptions.Name, ref lmin, ref lmax);
  

                        // The graph is given its local display name, the enum name as key, the
                        // unit sign, its color and width, its axis, PerPackage autorange when
                        // AutoRange is set, its visibility and the bounds.
                        fastDiagram.SpecifyGraphProperties(graphIndex, GraphNameUtil.GetLocalString(graphOptions.Name), graphOptions.Name.ToString(), GraphNameUtil.Sign(GraphNameUtil.GetUnit(graphOptions.Name)),
                            graphOptions.Color, graphOptions.LineWidth, graphNr,
                            graphOptions.AutoRange ? FastDiagram.Graph.AutorangeMode.PerPackage : FastDiagram.Graph.AutorangeMode.NONE,
                            graphOptions.ShowInGraph, lmin, lmax);

                        graphIndex++;
                    }
                }
            }

            // The peak detector is set up from preferences before the diagram starts, so peak
            // display is ready when data arrives.
            PeaksPerSecond peaksPerSecond = State.Get().Preferences.UI.PeaksPerSecond;
            fastDiagram?.PeakDetector(peaksPerSecond.Show, peaksPerSecond.SourceindexforFastDiagram,
                                       peaksPerSecond.Threshold, peaksPerSecond.Hysteresis, peaksPerSecond.ShowTriggerline);

            // The exact runtime type of the communicator is compared, so only a
            // CommunicatorEthernet instance itself sets the Ethernet flag.
            Boolean isEthernetDataSource = ((dataCollector.GetDevice().comm).GetType() == typeof(CommunicatorEthernet)) ? true : false;   //just in case CPCplus start automatically with a pyrometer with serial as inputsource
            fastDiagram.Start(peaksPerSecond.Show, isEthernetDataSource);

        }

        void SetYAxisUnits(HashSet<string> primaryUnits, HashSet<string> secondaryUnits)
        {
 
        }

        /// <summary>
        /// Joins the non-blank units with " / " in the set's enumeration order; {"°C", "", "%"}
        /// gives "°C / %", and an empty or all-blank set gives an empty string.
        /// </summary>
        private string ConcatUnits(HashSet<string> units)
        {
            bool first = true;
            string rv = String.Empty;
            foreach (string unit in units)
            {
                // handle empty units differently if it is an additional unit
                // (i.e. don't add it)
                if (String.IsNullOrWhiteSpace(unit))
                {
                    continue;
                }

                // The first unit found is stored as it is, and each later unit is appended after a
                // separator, so the result never begins with " / ".
                if (first)
                {
                    rv = unit;
                    first = false;
                }
                else
                {
                    rv = rv + " / " + unit;
                }
            }

            return rv;
        }

        void SetYAxisBoundaries(YAxesBounds bounds)
        {

        }

        /// <summary>
        /// Reads the Y-axis bounds and the primary and secondary unit sets from the collector and
        /// hands them to the matching setters; with a null collector nothing is done.
        /// </summary>
        private void SetYAxisBoundariesAndUnits(DataCollector dataCollector)
        {
            if (dataCollector == null)
            {
                return;
            }

            SetYAxisBoundaries(dataCollector.GetYAxesBoundaries());
            HashSet<string> priUnits, secUnits;
            dataCollector.GetYAxesUnits(out priUnits, out secUnits);
            SetYAxisUnits(priUnits, secUnits);
        }

        /// <summary>
        /// SelectDevice assigns this method as the collector's AddDiagramDataPoint delegate; it
        /// forwards each data set with its timestamp and snapshot identifier to the diagram.
        /// </summary>
        private void NewDataPointsforDiagram(double[] Dataset, long locTimeStamp, String Snapshotidentififier)
        {
            fastDiagram.AddData(Dataset, locTimeStamp,Snapshotidentififier);

        }

        #region Events
        void GraphRefreshTimer_Tick(object sender, EventArgs e)
        {
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            StopGraph();
        }

        private void SettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowGraphOptions();
        }
        #endregion




        /// <summary>
        /// applies the new graph color, line width or visibility to the graph
        /// </summary>
        /// <param name="graphOptions">the changed options</param>
        public void ApplyGraphOptionChanges(GraphOptions graphOptions)
        {
            // Uses the same axis and autorange mapping as UpdateGraphs_Finalizer, but
            // ModifyGraphProperties finds the graph by its name key rather than by slot index and
            // is not given bounds.
            int graphNr = 0;

            if (graphOptions.PrimaryYAxis)
                graphNr = 0;
            else
                graphNr = 1;


            fastDiagram.ModifyGraphProperties(GraphNameUtil.GetLocalString(graphOptions.Name), graphOptions.Name.ToString(), GraphNameUtil.Sign(GraphNameUtil.GetUnit(graphOptions.Name)),
                            graphOptions.Color, graphOptions.LineWidth, graphNr,
                            graphOptions.AutoRange ? FastDiagram.Graph.AutorangeMode.PerPackage : FastDiagram.Graph.AutorangeMode.NONE,
                            graphOptions.ShowInGraph);

       }


        /// <summary>
        /// Finds the pyrometer to connect to: the scan runs on a Task, and the choice and
        /// connection run back on the UI thread through the closure below.
        /// </summary>
        private void SelectDefaultDevice()
        {
            Boolean DeviceFound;

            if (InvokeRequired)
            {
                if (this != null)
                {
                    Invoke(new SelectDefaultDeviceConsumer(SelectDefaultDevice));
                    return;
                }
            }
            else
            {
                // The loading circle stays on until a device has been connected and configured or
                // no device is found.
                DeviceFound = false;
                SetLoadingCircle(true);
                    Task task = new Task(() =>
                    {
                        SetText("Enter DeviceScanner.GetAvailablePyrometers...");
                        // Auto-detect a device. This operation may take time.

                        //DEVICE SELECTION 
                        List<Device> devices =
                            DeviceScanner.GetAvailablePyrometers(OmitEthernetforStartup,
                            new DeviceScanner.SetTextDelegate(SetText),
                            false
                            );
                        // The startup flag is passed to only one scan and then cleared, so later
                        // calls scan with it off.
                        OmitEthernetforStartup = false;

                    // This is the same list object as devices, not a copy.
                    List<Device> obsoletedevices = devices;
 
                    // The closure reads preferences and touches controls, so it is run through
                    // Invoke on the UI thread. Any exception from Invoke or the closure is caught
                    // and dropped, and the task then ends.
                    Action closure = () =>
                    {
                        DeviceDescriptor devicedescriptor = State.Get().Preferences.LastSelectedDevice;

                        SetText("InstanceName: " + State.Get().currentUserSettingsXMLfileName);
                        SetText("Searching for device port" + devicedescriptor.PortName + " Type:" + devicedescriptor.DeviceType);
                            // Select the first device found
                            SetText("Select DefaultDevices returns counts: " + devices.Count.ToString());
                        // DeviceFound is reset here because it is the closure that decides whether
                        // a device was matched.
                        DeviceFound = false;
                        if (devices != null && devices.Count > 0)
                            {
                                foreach (Device device in devices)
                                {
                                    SetText("Check " + device.PortName + " Type:" + device.GetDeviceType().ToString());
                    
                                    // && binds tighter than ||: a device is chosen if its port and
                                    // type match the remembered device, or if it is the only one
                                    // found and no reconnect attempt is active. With COM5 Ratio
                                    // remembered and a single CTxM on COM7 found, that CTxM is
                                    // chosen. Every device that is not chosen is disconnected.
                                    if (device.PortName == devicedescriptor.PortName && device.GetDeviceType() == devicedescriptor.DeviceType || 
                                        devices.Count == 1 && ReconnectAttemptisactive == false) //---Reconnect for devices with one port is active 
                                    {
                                        {
                                            DeviceFound = true;

                                            // The callback runs only after the configuration has
                                            // loaded, at the end of DeviceConfigFuncFinalizer.
                                            SelectDevice(device, () =>
                                            {

                                                logUsbCommandsToolStripMenuItem.Visible = State.Get().Preferences.Debug;
                                                debugToolStripMenuItem.Visible = State.Get().Preferences.Debug;
                                                fillExternalDisplayToolStripContextItem();
                                                fillExternalDisplayToolStripItem();

                                                // Tells the Ethernet reconnect logic that a device
                                                // is now connected.
                                                currentEthernetReconnectProcess_Command = EthernetReconnectProcess_Commands.UserDeviceconnected;
                                                if (SuppressAutoStartNextInstance == false)
                                                { 
                                                    // A next instance is launched only if auto start is
                                                    // on and not suppressed, a name of at least two
                                                    // characters is set, and
                                                    // SuppressAutoStartNextInstance is false.
                                                    if (State.Get().Preferences.AutoStartnextInstance && State.Get().Preferences.AutoStartnextInstance_suppressed == false
                                                    && State.Get().Preferences.StartnextInstanceName != null && State.Get().Preferences.StartnextInstanceName.Length > 1)
                                                    {
 

                                                        // LaunchCPCplusProcess_ON stops a second launch
                                                        // thread from starting while one is still running.
                                                        if (LaunchCPCplusProcess_ON == false)
                                                        {
                                                            // The chosen device is taken out, so the launch
                                                            // thread waits only on the ports of the other
                                                            // devices.
                                                            obsoletedevices.Remove(device);
                                                            LaunchCPCplusProcess_ON = true;
                                                            currentLaunchCPCplusProcess = new Thread(LaunchCPCplusProcess_Func);
                                                            currentLaunchCPCplusProcess.Start(obsoletedevices);
                                                        }

                                                   

                                                    }
                                                }
                                                ReconnectAttemptisactive = false;
                                                SetLoadingCircle(false);
                                            });
                                        }
                                    }
                                    else
                                    {
                                        device.Disconnect();
                                    }
                                }

                            }

                            // No match means the connection failed; the reconnect logic is told so
                            // and the circle is hidden.
                            if (DeviceFound == false)
                                {
                                    SetLoadingCircle(false);
                                    currentEthernetReconnectProcess_Command = EthernetReconnectProcess_Commands.ConnectFailed;
                                }


                            // The laser button is synced with the collector's laser state when a
                            // collector exists.
                            if (dataCollector != null)
                            {
                                LaserButton.Checked = dataCollector.IsLaserOn();
                            }

                        // An empty scan also hides the circle.
                        if (devices.Count == 0)
                        {
                            SetLoadingCircle(false);
                        }


                    };
                    try
                    {

                        Invoke(closure);
                    }
                    catch (Exception) { }
                });
                    task.Start();
            }


        }
        /// <summary>
        /// Disconnects a device on the UI thread for the launch thread, which cannot touch the
        /// device directly from its own thread.
        /// </summary>
        private void LaunchCPCplusProcess_Disconnecter(Device currentDevice)
        {
            if (InvokeRequired)
            {
                Invoke(new LaunchCPCplusProcess_Disconnecter_Consumer(LaunchCPCplusProcess_Disconnecter), new object[] { currentDevice });
                return;
            }
            currentDevice.Disconnect();      
        }

        /// <summary>
        /// Runs on its own thread with the devices that were not chosen. It waits until each
        /// device's CDC port is closed, then starts the same executable again as a named instance.
        /// </summary>
        private void LaunchCPCplusProcess_Func(object locobsoletedevicesObject)
        {
            SetText("CPC++ Process: Start next Instance");
            String strDebug = null;
            // strDebug stays null when debug is off, and concatenating null adds nothing: name
            // "Line2" gives "/Name=Line2", and with debug on it gives "/Name=Line2 /Debug".
            if (State.Get().Preferences.Debug)
            {
                strDebug = " /Debug";
            }

            // The entry assembly's path is used, so the new process runs the same program as this
            // one.
            String assemblyIdentifier = Assembly.GetEntryAssembly().Location;

            List<Device> obsoletedevices = (List<Device>)locobsoletedevicesObject;
            foreach(Device currentDevice in obsoletedevices)
            {
                // Every second, the UI thread is asked again to disconnect, until the port is
                // closed or the user asks the launch to stop.
                while(currentDevice.IsCDCportOpen() && LaunchCPCplusProcess_AskforOff == false )  //the cperformant way, this is much faster than CommunicatorCDCUtil.IsPortNameOpen(device.PortName, true)
                {
                    
                    SetText("Try to disconnect Port " + currentDevice.PortName);
                    LaunchCPCplusProcess_Disconnecter(currentDevice);
                    Thread.Sleep(1000);
                }

                // If the user asks the launch to stop while it waits, this returns before a new
                // process is started; LaunchCPCplusProcess_ON is cleared, as the shutdown waits on it.
                if (LaunchCPCplusProcess_AskforOff == true)  //just in case, that the user change his mind while waiting to release USB-interface e.g
                {
                    LaunchCPCplusProcess_ON = false;
                    return;
                }
            }

                // The next instance is started only after every other port has been released.
                Process startnext = new Process();
                startnext.StartInfo.FileName = assemblyIdentifier;
                startnext.StartInfo.Arguments = ("/Name=" + State.Get().Preferences.StartnextInstanceName + strDebug);
                startnext.Start();        
                





            // Clearing the flag lets a later device selection launch another instance.
            LaunchCPCplusProcess_ON = false;
        }

        /// <summary>
        /// Binds a device to this form: it builds the collector, hooks up callbacks, starts the
        /// configuration load on a worker thread, and registers the device with the USB monitor by
        /// interface.
        /// </summary>
        internal void SelectDevice(Device device, Action selectDeviceCallbackroutine)
        {

            // The diagram data position starts again from zero for each new device.
            graphDataPosition = 0;

            DeviceType deviceType = device.GetDeviceType();

            // Only Ratio and CTxM are supported; any other type throws ArgumentException before
            // dataCollector is replaced.
            switch (deviceType)
            {
                case DeviceType.Ratio:
                    dataCollector = new CompactPlusConnect.CTRatio.RatioDataCollector((RatioDevice)device);
                    break;
                case DeviceType.CTxM:
                    dataCollector = new CompactPlusConnect.CTxM.CTxMDataCollector((CTxMDevice)device);
                    break;
                default:
                    throw new ArgumentException("Unknown DeviceType: " + device.GetDeviceType().ToString());
            }

            if (dataCollector != null)
            {
                // The collector calls back into this form for triggered snapshots, new data
                // points, commands, trigger-line updates, the internal timer trigger source and
                // device timeouts.
                dataCollector.TriggeredSnapshot = new DataCollector.DeleagteTriggeredSnapshot(VideoSnapshot);
                dataCollector.AddDiagramDataPoint = new DataCollector.DelegateAddDiagramDataPoint(NewDataPointsforDiagram);
                dataCollector.CommandToMainForm = new DataCollector.CommandReceiver(CommandReceiver_Datacollector);
                dataCollector.UpdateTriggerLineinDiagramCallbacktoMainform = new DataCollector.DelegateUpdateTriggerLineinDiagramCallbacktoMainform(AutomaticSnapshot_Callback_to_update_DiagramTriggerLevelLine);
                dataCollector.OperateInternalTimerTriggerSourcetoMainform = new DataCollector.DelegateOperateInternalTimerTriggerSourcetoMainform(OperateInternalTimerTriggerSource);
                dataCollector.DeviceTimeOut = new DataCollector.DeleagtecurrentDeviceTimeOut(DeviceTimeout);

                // Triggered snapshots are allowed only when video is supported.
                if (VideoSupported)
                    dataCollector.DeviceisableforTriggeredSnapshots = true;
                else
                    dataCollector.DeviceisableforTriggeredSnapshots = false;

            }

            SetLoadingCircle(true);
            
            // Only one configuration load runs at a time; while one is running, this call starts
            // no load, registers nothing and never runs selectDeviceCallbackroutine.
            if (LoadDeviceConfigProcess_ON == false)
            {
                LoadDeviceConfigProcess_ON = true;
                LoadDeviceConfigPorcess = new Thread(LoadDeviceConfigFunc);
                // The device and the callback are packed into an object array for the thread
                // start; LoadDeviceConfigFunc unpacks them from index 0 and index 1.
                LoadDeviceConfigPorcess.Start(new object[] { device, selectDeviceCallbackroutine });

                // CDC devices are registered with the USB monitor by port name; for an Ethernet
                // device, the monitor is asked to unregister its devices instead.
                switch (device.communicationInterface)
                {
                    case CommunicationInterface.CDC:
                        if (currentUsbMonitor.RegisterNewCDCDevice(device.PortName))
                        {
                            SetText("Register new Device:" + device.PortName + "to USBmanager");
                        }

                        break;
                    case CommunicationInterface.Ethernet:
                        SetText("Ethernet Device - try unregiter alle devices from USB " );
                        currentUsbMonitor.Unregisterattempt();
                        break;


                }



            }
        }



        /// <summary>
        /// Runs on the worker thread that SelectDevice started, and passes the load result to the
        /// UI-thread finalizer.
        /// </summary>
        private void LoadDeviceConfigFunc(object deviceandcallback )
        {
            Device locDevice = (Device)((Object[])deviceandcallback)[0];
            Action locApi = (Action)((Object[])deviceandcallback)[1];

            Boolean success = locDevice.load(false);  //wont generate exeption


            // The flag is cleared before the finalizer runs, so the single retry that the
            // finalizer may start through SelectDevice can begin a new load.
            LoadDeviceConfigProcess_ON = false;

            DeviceConfigFuncFinalizer(locDevice, success, locApi );
  
        }

        /// <summary>
        /// Finishes a configuration load on the UI thread: on failure it retries once or gives up,
        /// and on success it applies the device's settings and starts reading.
        /// </summary>
        private void DeviceConfigFuncFinalizer(Device device, Boolean success, Action labmdacallback)
        {
            if (InvokeRequired)
            {
                Invoke(new DeviceConfigFuncFinalizerConsumer(DeviceConfigFuncFinalizer), device, success, labmdacallback);
                return;
            }
            // A null collector here means the device was disconnected during the load, so only the
            // circle is hidden.
            if (dataCollector == null)
            {
                // just in case the module was disconnected while loading the device config
                SetLoadingCircle(false);
                return;
            }

            // On success, the device name is taken from the corporate data, the calibration is
            // remembered, and the Fahrenheit preference is set to match the device's temperature
            // unit.
            if (success == true)
            {
                device.Info.CorporateName = this.Corporate.GetPyrometerName(device.Info.ModelStrings);
                device.RememberLastDistiCalibration();
                State.Get().Preferences.Fahrenheit = (device.GetConfig().TemperatureUnit == TemperatureUnit.Fahrenheit);
            }
            else
            {
                // On the first failure, burst mode is turned off and selection is retried once
                // with the flag set; a second failure clears the flag, shows the device's
                // LastError, disconnects and drops the collector.
                if (SelectDeviceBurstModeFailuedetected == false && device != null)
                {
                    // configuration read failure - try it a second time with burst mode off
                    SetText("Failure while loading config detected -> try this a second time with TurnBurst->OFF");
                    device.TurnBurstOff();
                    dataCollector = null;
                    SelectDeviceBurstModeFailuedetected = true;
                    SelectDevice(device, labmdacallback);
                    return; // if selecthas failed again, the flag "SelectDeviceBurstModeFailuedetected" will be reset and the error message displayed withoudt second attempt
                }
                SelectDeviceBurstModeFailuedetected = false;

                string errorMsg = "";
                if (device != null)
                {
                    errorMsg = device.LastError;
                }
                MessageBox.Show("Error reading device configuration data: " + errorMsg);
                SetLoadingCircle(false);
                dataCollector.device.Disconnect();
                dataCollector = null;

                return;
            }


            // The preference graph lists are updated with this device's graph names before any
            // panel or diagram is built from them.
            GraphName[] legacyGraphNames = dataCollector.GetMaxGraphNames();
            State.Get().Preferences.DeviceGraphLists.Update(legacyGraphNames);
 


            // The smart-ratio button shows the collector's state and is visible only when the
            // collector supports it; the video controls follow VideoSupported.
            smartRatioMeasurementToolStripButton.Checked = dataCollector.SmartRatioActive();
            smartRatioMeasurementToolStripButton.Visible = dataCollector.SmartRatioSupported();
            automaticSnapshotToolStripMenuItem.Visible = VideoSupported;
            videoSnapshotSetupToolStripMenuItem.Visible = VideoSupported;
            VideoSnapshotToolStripButton.Visible = VideoSupported;
            VideoEnabledButton.Visible = VideoSupported;
            VideoEnabledButton.Checked = VideoSupported && !State.Get().Preferences.VideoSettings.UserDisabledState;

            // Firmware update is offered only over a CommunicatorCDC link. Head exchange is
            // offered only there too, and only for a CTxM collector whose model has a head code
            // reader.
            headexchangeToolStripMenuItem.Visible = false;
            firmwareUpdateMenuItem.Visible = false;
            if (((dataCollector.GetDevice().comm).GetType() == typeof(CommunicatorCDC)))
            {
                firmwareUpdateMenuItem.Visible = true;

                if (dataCollector.GetType() == typeof(CompactPlusConnect.CTxM.CTxMDataCollector))
                {
                    Boolean locvisible = dataCollector.GetDevice().GetConfig().ModelInfo.HasHeadcodeReader();
                    headexchangeToolStripMenuItem.Visible = locvisible;  //just prepared, in HW not ready yet.
                }
            }

            // Every overview entry is reset to -1 and the active channel to 0 before the I/O pins
            // are searched again.
            int i = 0;
            for (i = 0; i < (State.Get().Preferences.UncommittedValueParameter.ActiveChannelSelectionOverview.Length); i++)
            {
                State.Get().Preferences.UncommittedValueParameter.ActiveChannelSelectionOverview[i] = -1;
            }

            State.Get().Preferences.UncommittedValueParameter.ActiveChannel = 0;


            DeviceType deviceType = device.GetDeviceType();
            switch (deviceType)
            {
                case DeviceType.Ratio:
                    // For video ratio devices the pins are not searched, so the active channel
                    // stays at 0.
                    if (!((RatioDevice)device).IsVideo)
                    {
                        // If several pins are set to UncommittedValue, the last one wins.
                        for (i = 0; i < ((RatioDevice)device).ratioConfiguration.IOPins.Length; i++)
                        {
                            if (((RatioDevice)device).ratioConfiguration.IOPins[i].Function == PyrometerCommunication.CTRatio.IOPinFunction.UncommittedValue)
                            {
                                State.Get().Preferences.UncommittedValueParameter.ActiveChannel = i;
                            }
                        }
                    }
                    break;
                case DeviceType.CTxM:
                    // For CTxM, just as for ratio, the last pin set to UncommittedValue becomes
                    // the active channel.
                    for (i = 0; i < ((CTxMDevice)device).ctxMConfiguration.IOPins.Length; i++)
                    {
                        if (((CTxMDevice)device).ctxMConfiguration.IOPins[i].Function == PyrometerCommunication.CTxM.IOPinFunction.UncommittedValue)
                        {
                            State.Get().Preferences.UncommittedValueParameter.ActiveChannel = i;
                        }
                    }
                    break;
                default:
                    throw new ArgumentException("Unknown DeviceType: " + device.GetDeviceType().ToString());
            }

            // Saving the type and port lets SelectDefaultDevice match this device on the next
            // scan.
            State.Get().Preferences.LastSelectedDevice.DeviceType = dataCollector.GetDeviceType();

            State.Get().Preferences.LastSelectedDevice.PortName = dataCollector.PortName;
            // Floating temperatures saved in preferences are loaded for this collector and shown
            // on this form.
            State.Get().LoadandShowFloatingTempraturesfromPreferences(dataCollector, this);


            SetLoadingCircle(false);

            // Reading always starts; the graph starts only when AutoStart is set.
            StartReading();

            if (State.Get().Preferences.AutoStart)
            {
                StartGraph();
            }

            // The caller's callback runs last, after the device is fully set up and reading.
            if (labmdacallback != null)
            {
                labmdacallback();
            }

        }

        /// <summary>
        /// SelectDevice assigns this method as the collector's DeviceTimeOut delegate. It stops the
        /// graph, disconnects and drops the collector, and tells the reconnect logic when an
        /// Ethernet device was lost.
        /// </summary>
        private void DeviceTimeout()
        {
            if (InvokeRequired)
            {
                Invoke(new DeviceTimeoutComsumer(DeviceTimeout));
                return;
            }

            StopGraph();


            // The interface is read before the collector is dropped, because it can't be read from
            // a null collector afterwards.
            Boolean locEthernetDevice = false;
            if( (dataCollector?.GetDevice().communicationInterface == CommunicationInterface.Ethernet) == true)
            {
                locEthernetDevice = true;
            }

            dataCollector?.DisconnectTimeOut(); // free the COM port so that another process can access it again
            dataCollector = null;

      

            // Only Ethernet devices trigger the Ethernetvanished command to the reconnect logic.
            if (locEthernetDevice == true)
            {
                currentEthernetReconnectProcess_Command = EthernetReconnectProcess_Commands.Ethernetvanished;
            }
        }


        /// <summary>
        /// Shows the dialog to change additional settings of the given graph
        /// </summary>
        private void ShowGraphOptions()
        {
            // Needs a diagram, and either a connected device or offline data on screen.
            if (fastDiagram == null)
            {
                return;
            }
            if (dataCollector == null && fastDiagram.OfflineDataisShown == false)
                return;

            GraphOptionsForm f = new GraphOptionsForm();
            DialogResult result = f.ShowDialog();
            if (result != DialogResult.OK)
            {
                return;
            }

  
            // After OK, every active graph's options are applied to the diagram, and the value
            // panels are rebuilt to match.
            foreach (GraphOptions graphOptions in State.Get().Preferences.GetAllActiveGraphOptionsList())
            {
                ApplyGraphOptionChanges(graphOptions);
            }

            InitializeCurrentValuesPanel();
       }


        /// <summary>
        /// Returns true as soon as one option is visible in the graph; an empty list gives false.
        /// </summary>
        bool HasAtLeastOnActiveGraph(IEnumerable<GraphOptions> graphOptionsList)
        {
            foreach (GraphOptions options in graphOptionsList)
            {
                if (options.ShowInGraph)
                    return true;
            }

            return false;
        }
        #region Menu Events
        private void graphOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowGraphOptions();
        }

        private void settingsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ShowGraphOptions();
        }

        /// <summary>
        /// Ignored while a configuration is loading. Without a collector, selectDevice is called
        /// with a callback that opens the information form; the collector it returns, if not null,
        /// is stored.
        /// </summary>
        private void deviceInformationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (LoadDeviceConfigProcess_ON == true)
            {
                return;
            }

            if (dataCollector == null)
            {
                DataCollector locDataCollector = selectDevice(() =>
                 {
                     dataCollector.OpenInformationForm();        
                 });

                if (locDataCollector == null)
                {
                    return;
                }
                dataCollector = locDataCollector;
                return;

            }


            dataCollector.OpenInformationForm();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region ToolStrip Events

        /// <summary>
        /// Same pattern as the information menu: ignored while a configuration loads, and with no
        /// collector the finalizer runs as the callback of a device selection.
        /// </summary>
        private void LaserButton_Click(object sender, EventArgs e)
        {
            if (LoadDeviceConfigProcess_ON == true)
            {
                return;
            }

            if (dataCollector == null)
            {

                selectDevice(() =>
                {
                    LaserButton_Click_Finalizer();
                });
                return;
            }
            LaserButton_Click_Finalizer();
        }

        /// <summary>
        /// The button's checked state is copied to the menu item and the button color, and is then
        /// sent to the device as the laser on or off command.
        /// </summary>
        private void LaserButton_Click_Finalizer()
        {
            if (LaserButton.Checked)
            {
                laserToolStripMenuItem.Checked = true;
                LaserButton.BackColor = Color.Green;
            }
            else
            {
                laserToolStripMenuItem.Checked = false;
                LaserButton.BackColor = Color.FromKnownColor(KnownColor.Control);
            }
            dataCollector.ToggleLaser(LaserButton.Checked);
        }

        private void saveSnapshotToolStripMenuItem_Click(object sender, EventArgs e)
        {

           DiagramSaveProcessFunc();
        }
        /// <summary>
        /// Saves the diagram's data to a .dat file chosen by the user, with a header that describes
        /// the device and its axis ranges.
        /// </summary>
        private void DiagramSaveProcessFunc()
        {
            if (InvokeRequired)
            {
                Invoke(new ComsumerDiagramSaveProcessFunc(DiagramSaveProcessFunc));
                return;
            }


            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Data Files (*.dat)|*dat";
            sfd.DefaultExt = "dat";
            sfd.AddExtension = true;

            DialogResult result = sfd.ShowDialog();
            // The list of saved video snapshot names is cleared every time the dialog closes, even
            // when it is cancelled.
            Videosnapshotnames = new List<String>();   //reset saved videosnaphot files
            if (result == DialogResult.OK) // Test result.
            {
                // A file name with more than one dot is rejected: "run.1.dat" has two dots and
                // shows the message.
                if (Path.GetFileName(sfd.FileName).Count(f => f == '.') > 1)
                {
                    MessageBox.Show(State.Get().LocalizedString("CompactPlusConnect.Strings", "Just_one_dot_permitted_Message", "More than one '.' in filename found but only one '.' is permitted.Try again."));
                    return;
                }
                FileInfo fi = new FileInfo(sfd.FileName);
                // Path.Combine with a single part returns it unchanged, so "run1.dat" gives "run1"
                // as the image destination.
                ImageDestinationpath = Path.Combine(Path.GetFileNameWithoutExtension(fi.Name));
                String locSnapshotHeader = SnapshotHeader(ImageDestinationpath);
                // The diagram saves with format 1, the current time, "°C" as the unit, and the
                // header built from the file name stem.
                fastDiagram.SaveDataRequest(sfd.FileName, (short)1, DateTime.Now, "°C", locSnapshotHeader);

            }

        }



        //=========LOAD and save huge Data
        // define some things about the loading/saving circle
   
        public void SetLoadingCircle(Boolean Activated)
        {
            // The call is marshalled through the circle control itself, so it can be made from any
            // thread.
            if (loadingCircle_DiaggramSaveLoadPorcess.InvokeRequired)
            {
                loadingCircle_DiaggramSaveLoadPorcess.Invoke(new SetLoadingCircleConsumer(SetLoadingCircle), new Object[] { Activated });
                return;
            }

            // Turning the circle on configures and starts it only when it is not already active,
            // so repeated calls don't restart the spin; turning it off always hides and stops it.
            if (Activated == true)
            {
                if (loadingCircle_DiaggramSaveLoadPorcess.Active == false)
                {
                    loadingCircle_DiaggramSaveLoadPorcess.Visible = true;
                    loadingCircle_DiaggramSaveLoadPorcess.InnerCircleRadius = 40;
                    loadingCircle_DiaggramSaveLoadPorcess.OuterCircleRadius = 50;
                    loadingCircle_DiaggramSaveLoadPorcess.NumberSpoke = 12;
                    loadingCircle_DiaggramSaveLoadPorcess.RotationSpeed = 80;

                    loadingCircle_DiaggramSaveLoadPorcess.Active = true;
                }
            }
            else
            {
                loadingCircle_DiaggramSaveLoadPorcess.Visible = false;
                loadingCircle_DiaggramSaveLoadPorcess.Active = false;
            }
        }
        #endregion

        /// <summary>
        /// Show to write snapshot header
        /// </summary>
        /// <returns></returns>
        private string SnapshotHeader()
        {
            // Builds a header of lines separated by tabs and newlines: the device type, then one
            // line for each GraphType whose bounds are non-null with min below max, and then the
            // snapshot root folder from the video snapshot settings.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("DeviceType:\t{0}\n", dataCollector.GetDeviceType());

            // Bounds of (0, 1000) give "GraphType.<name>\tmin=0;max=1000"; AppendFormat writes the
            // numbers in the current culture.
            foreach (GraphType type in Enum.GetValues(typeof(GraphType)))
            {
                Util.DoublePair bounds = dataCollector.GetYaxesBoundaries_NoFahrenheitConvert(type);
                if (bounds != null && bounds.x < bounds.y)
                {
                    sb.AppendFormat("GraphType.{0}\tmin={1};max={2}\n", type.ToString(), bounds.x, bounds.y);
                }
            }

            // The root folder is quoted so that a path with spaces stays one value.
            sb.AppendFormat("SnapshotRootFolder=\"{0}\"\n", State.Get().Preferences.VideoSnapshotSetting.FilePath);
                     
            return sb.ToString();
        }

        /// <summary>
        /// Works without a collector as well: the device type is written as "unknown", and every
        /// GraphType then gets "min=0;max=100".
        /// </summary>
        private string SnapshotHeader(String DestinationFolder)
        {
            StringBuilder sb = new StringBuilder();
            if (dataCollector != null)
            {
                sb.AppendFormat("DeviceType:\t{0}\n", dataCollector.GetDeviceType());
            }
            else
            {
                sb.AppendFormat("DeviceType:\t{0}\n", "unknown");
            }

            foreach (GraphType type in Enum.GetValues(typeof(GraphType)))
            {
                Util.DoublePair bounds;
                // The bounds come from the collector without Fahrenheit conversion when a
                // collector exists.
                if (dataCollector != null)
                {
                    bounds = dataCollector.GetYaxesBoundaries_NoFahrenheitConvert(type);
                }
                else
                {
                    bounds = new Util.DoublePair(0, 100); //dummy -  just for safety
                }
  
                if (bounds != null && bounds.x < bounds.y)
                {
                    sb.AppendFormat("GraphType.{0}\tmin={1};max={2}\n", type.ToString(), bounds.x, bounds.y);
                }
            }

            // The folder comes from the caller; DiagramSaveProcessFunc passes the stem of the
            // chosen file name.
            sb.AppendFormat("SnapshotRootFolder=\"{0}\"\n", DestinationFolder);

            return sb.ToString();
        }

        #endregion
    }
}
