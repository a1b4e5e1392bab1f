using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;

using NLog;
using PyrometerCommunication;
using PyrometerCommunication.Devices;
using System.Threading;
using System.Security.Policy;
using CompactPlusConnect.Util;
using CompactPlusConnect.UI;
using System.Globalization;
using System.Reflection;
using UsbMonitorNamespace;
using System.Linq.Expressions;
using PyrometerCommunication.Headexchange;
using FastCameraInterface;


using System.Threading.Tasks;
using System.Net.Http;





namespace CompactPlusConnect
{
    public partial class MainForm : Form
    {
        private int graphDataPosition = 0;
        private DataCollector dataCollector = null;
        private DateTime StartTime = DateTime.Now;



        //**********************************************************
        //*   Internal Variables 
        //**********************************************************
        //
        private int debugSnapshotcounts = 0;
        //
        private Thread currentButtonAnimationProcess = null;
        private bool currentButtonAnimationTimer_ON = false;
        //
        //  Selected Thread and timer to generate 
        //   a new internal Snapshot 
        public System.Timers.Timer currentInternalSnapshotTimerProcess = null;
        public bool currentInternalSnapshotTimerProcess_ON = false;
        //

        //
        //  Initiate CPCplus as a new Process 
        private Thread currentLaunchCPCplusProcess = null ;
        private bool LaunchCPCplusProcess_ON = false;
        private bool LaunchCPCplusProcess_AskforOff = false;
        //
        //
        private Thread ShutDownProcess = null;
        private bool ShutDownProcess_ON = false;
        //

        //
        //
        private bool FastDiagramControlON;
        //
        private double currentSamplingIntervall = 30;   // 30ms as default for calculating the real time
                                                        //    it can be changed to fit the the hardware+sapclicCPU

        //
        //   Selected Thread and variables to save a DiagramFile
        //    
        private Thread currentSaveProcess = null;
        private bool currentSaveProcess_ON = false;
        private bool currentSaveProcess_askforOFF = false;

        private string ImageDestinationpath = null;
        private string SourceImagePath = null;
        private List<string> Videosnapshotnames = null;
        //
        //
        private Thread LoadDeviceConfigPorcess = null;
        private bool LoadDeviceConfigProcess_ON = false;
        //
        //
        private bool FastCameraInterfaceON;
        private FastCameraInterface.CameraInterface currentCameraInterface;
        //
        //  Additional Windows for realtime or offline information
        private CompactPlusConnect.UI.SetTextForm currentSetTextForm = null;
        //
        //
        private UsbMonitorNamespace.UsbMonitor currentUsbMonitor = null;
        private bool UsbMonitorON;
        //
        //
        private GraphName[] current_GraphNamesinBurstString = null;
        //
        //
        private Thread EthernetReconnectProcess = null;
        private bool EthernetReconnectProcess_ON = false;
        private bool EthernetReconnectProcess_AskforOff = false;
        private bool SuppressAutoStartNextInstance = false;
        private bool ReconnectAttemptisactive = false;
        private bool OmitEthernetforStartup = false;
        private System.Windows.Forms.Timer reconnectDelayTimer;
        private bool ReconnectAttemptbloc_duetoFirmwareUpdatisactive = false;


#if false
        enum EthernetReconnectProcess_Commands
        {
            none = 0,
            RegisteredCDCreconnectedbyUSB = 1,
            Existentdevice_reconnectedbyUsername = 2,
            UserDeviceconnected = 3
        }
        enum EthernetReconnectProcess_State
        {
            Idle = 0,
            RegisteredCDCreconnectedbyUSB = 1,
            Existentdevice_reconnectedbyUsername = 2,
            UserDeviceconnected = 3
        }
#endif
        private EthernetReconnectProcess_Commands currentEthernetReconnectProcess_Command = MainForm.EthernetReconnectProcess_Commands.none;
        private EthernetReconnectProcess_State currentEthernetReconnectProcess_State = EthernetReconnectProcess_State.Idle;
        private bool HeadExchangerON = false;
        CompactPlusConnect.UI.Headexchanger formHeadexchanger = null;
        private bool SelectDeviceBurstModeFailuedetected = false;

        private static Dictionary<string, int> graphNameToGraphTypeID;
        private MessageForm DeviceGotDisconnectedForm;
        private PeaksPerSecondShowForm peakspersecondshowform;
        private bool _updating;

        private bool showVideo = true;
        private Dictionary<GraphName, string> stringCurrentValues = new Dictionary<GraphName, string>();
        private Dictionary<GraphName, double> doubleCurrentValues = new Dictionary<GraphName, double>();
        private DateTime LastClickPeaksPerSecondStatusLabel = DateTime.Now;

        public event CurrentValuesUpdatedCallback CurrentValuesUpdated;

        //**********************************************************
        //* Controls
        //**********************************************************
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip PrimaryMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveSnapshotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadSnapshotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip GraphContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem SettingsToolStripMenuItem;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.SplitContainer diagramSplitContainer;
        private System.Windows.Forms.ToolStripMenuItem devicesToolStripMenuItem;
        private System.Windows.Forms.ToolStrip SecondaryToolStrip;
        private System.Windows.Forms.ToolStripButton StartButton;
        private System.Windows.Forms.ToolStripButton StopButton;
        private System.Windows.Forms.ToolStripButton LaserButton;
        private System.Windows.Forms.ToolStripMenuItem scanDevicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Timer CurrentValueTimer;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wwwCompanyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel ComportToolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel DeviceToolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel CycleToolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel MemoryToolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel EmptyToolStripStatusLabel;
        private System.Windows.Forms.Timer StatusStripTimer;
        private System.Windows.Forms.ToolStripMenuItem measurementToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem diagramToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem disconnectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loopMaintenanceToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem laserToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem titleBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolBarCaptionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem diagramToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem alwaysOnTopToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem temperatureDisplayTopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem temperatureDisplayRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem showAllBarsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideAllBarsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem externalDisplayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripContextItem;
        private System.Windows.Forms.ToolStripMenuItem titleBarToolStripContextItem;
        private System.Windows.Forms.ToolStripMenuItem menuBarToolStripContextItem;
        private System.Windows.Forms.ToolStripMenuItem toolBarToolStripContextItem;
        private System.Windows.Forms.ToolStripMenuItem toolBarCaptionsToolStripContextItem;
        private System.Windows.Forms.ToolStripMenuItem statusBarToolStripContextItem;
        private System.Windows.Forms.ToolStripMenuItem diagramToolStripContextItem;
        private System.Windows.Forms.ToolStripMenuItem alwaysOnTopToopStripContextItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem temperatureDisplayTopToolStripContextItem;
        private System.Windows.Forms.ToolStripMenuItem temperatureDisplayRightToolStripContextItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem ShowAllBarsToolStripContextItem;
        private System.Windows.Forms.ToolStripMenuItem HideAllBarsToolStripContextItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem ExternalDisplayToolStripContextItem;
        private System.Windows.Forms.SplitContainer toolStripSplitContainer;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setDefaultSoftwareSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asBinaryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fromTextToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem fromBinaryToolStripMenuItem1;
        private System.Windows.Forms.ToolStripButton setupToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem debugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logUsbCommandsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem slopeSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem burstModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem diagramCompressionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showUserDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveDataBufferToFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton smartRatioMeasurementToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem createNewLanguageFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configureBurstStringToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private KeyValueStatusLabel PeaksPerSecondsStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem debugTimesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firmwareUpdateMenuItem;
        private System.Windows.Forms.Integration.ElementHost rightPanelHost;
        private CompactPlusConnect.UI.DisplayPanel rightPanel;
        private System.Windows.Forms.Integration.ElementHost topPanelHost;
        private CompactPlusConnect.UI.DisplayPanel topPanel;
        private System.Windows.Forms.ToolStripMenuItem showVideoToolStripContextItem;
        private System.Windows.Forms.ToolStripButton VideoSnapshotToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem videoSnapshotSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem automaticSnapshotToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton VideoEnabledButton;
        private MRG.Controls.UI.LoadingCircle loadingCircle_DiaggramSaveLoadPorcess;
        private FastDiagram.FastDiagramControl fastDiagram;
        private System.Windows.Forms.ToolStripButton AddCPCinstanceButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem AddInstance;
        private System.Windows.Forms.ToolStripMenuItem InstanceSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem headexchangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem peaksPerSecondsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enablePeaksPerSecondToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configurePeaksPerSecondsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem classicToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem systemToolStripMenuItem;




        private Corporate Corporate
        {
            get => State.Get().Corporate;
            set => State.Get().Corporate = value; 
        }





        private bool VideoSupported
        {
            get { return dataCollector != null && dataCollector.GetDevice().IsVideo; }
        }

        public DataCollector GetDataCollector()
        {
            return dataCollector;
        }

        Dictionary<string, string> LanguageStrings = new Dictionary<string, string>();

        public MainForm()
        {
            InitializeComponent();

            FormClosing += new FormClosingEventHandler(FormClosingFunc);
            ExternalDisplayToolStripContextItem.DropDownOpening += ExternalDisplayToolStripContextItem_Drop;
            //
            // Set the icon 
            try
            {
                this.Icon = new Icon("Corporate.ico");
            }
            catch (Exception)
            {
                // Ignorieren, Icon bleibt Standard
            }


            // Languages must be loaded and applied before the title is composed below.
            InitLanguages(State.Get().Preferences.languageFileName);
            ApplyLanguage();

            string productVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            productVersion = productVersion.Substring(0, productVersion.LastIndexOf("."));
            Corporate = State.Get().Corporate;
            Text = Corporate.ApplicationName + " " + productVersion;
            if (State.Get().userdefinedInstanceNameStart)
            {
                Text += " " + State.Get().currentUserSettingsXMLfileName;
            }
            string[] s = State.Get().Corporate.HelpURL.Split(new string[] { ":\\", "://" }, StringSplitOptions.None);
            if (s.Length == 2 && s[1].Length > 0)
            {
                wwwCompanyToolStripMenuItem.Text = s[1];
            }
            else
            {
                wwwCompanyToolStripMenuItem.Visible = false;
            }

            SecondaryToolStrip.RenderMode = ToolStripRenderMode.Professional;
            SecondaryToolStrip.Renderer = new LaserRenderer();
            createNewLanguageFileToolStripMenuItem.Visible = State.Get().Preferences.Cali;
            //
            
            logUsbCommandsToolStripMenuItem.Visible = State.Get().Preferences.Debug;
            debugToolStripMenuItem.Visible = State.Get().Preferences.Debug;
            //
            enablePeaksPerSecondToolStripMenuItem.Checked = State.Get().Preferences.UI.PeaksPerSecond.Show;
            PeaksPerSecondsStatusLabel.Visible = State.Get().Preferences.UI.PeaksPerSecond.Show;
            //
            //***********************************************************************************
            //*   for internal snapshot collection
            //
            currentInternalSnapshotTimerProcess = null;
            currentInternalSnapshotTimerProcess_ON = false;
            debugSnapshotcounts = 0;
            //
            //
            // initial launch CPCplus enabled as a new Process
            //
            currentLaunchCPCplusProcess = null;
            LaunchCPCplusProcess_ON = false;
            LaunchCPCplusProcess_AskforOff = false;
            ShutDownProcess_ON = false;
            //
            // 
            currentSaveProcess_ON = false;
            currentSaveProcess_askforOFF = false;
            //
            loadingCircle_DiaggramSaveLoadPorcess.Visible = false;
            currentSamplingIntervall = 30.0;    //
            //   
            ////********************************************************
            /// DiagramRenderer control 
            /////
            FastDiagramControlON = false;
            // The diagram's delegates and its start command (10000) are set up only when its
            // callback installs; otherwise the diagram keeps its defaults and FastDiagramControlON
            // stays false.
            if (fastDiagram.InstallCallback(new FastDiagram.FastDiagramControl.CommandReceiver(CommandReceiver_FastDiagram)))
            {
                //
                fastDiagram.GetSnapshotPath = new FastDiagram.FastDiagramControl.DelegateGetSnapshotPath(GetPathforTriggeredSnapshots);
                
                fastDiagram.SampleTimeMessage = new FastDiagram.FastDiagramControl.DelegateSampleTimeMessageUI(SampleRateMessagefromDiagram);
                //
                fastDiagram.CurrentBurstValues = new FastDiagram.FastDiagramControl.DeleagteCurrentBurstValue(CurrentValuesMainForm);
                //    
                fastDiagram.Command(10000, new uint[1] { 0 }, "");
            }
            /////
            ///******************************************************
            ///   Camera Interface CS control 
            ///
            FastCameraInterfaceON = true;
            currentCameraInterface = new FastCameraInterface.CameraInterface();
            // The start command is sent only after the callback is installed, so that replies from
            // the camera interface have a receiver.
            if (currentCameraInterface.InstallCallback(new FastCameraInterface.CameraInterface.CommandReceiver(CommandReceiver_FastCameraInterface)))
            {
                currentCameraInterface.Command(10000, new uint[1] { 0 }, "");
            }
            /////
            ///*******************************************************
            ///   USB Monitoring 
            ///   /// \brief To instantiate the UsbMoitor to detect devices, 
            ///    reports their properties for successful connection,
            ///     send a signal if a known device is disconnected and can also sense vanished device while disconnect has not been called     
            ///
            UsbMonitorON = true;
            currentUsbMonitor = new UsbMonitorNamespace.UsbMonitor();
            // The vanished/reconnected delegates are assigned before the start command is sent, so
            // the monitor has its handlers in place before it begins to report devices.
            if (currentUsbMonitor.InstallCallback(new UsbMonitorNamespace.UsbMonitor.CommandReceiver(CommandReceiver_UsbMonitor)))
            {
                currentUsbMonitor.RegisteredCDCisvanished = new UsbMonitorNamespace.UsbMonitor.DelegateRegisteredCDCisvanished(RegisteredCDCisvanished);
                currentUsbMonitor.RegisteredCDCisreconnected = new UsbMonitorNamespace.UsbMonitor.DelegateRegisteredCDCreconnected(RegisteredCDCreconnected);
                currentUsbMonitor.Command(10000, new uint[1] { 0 }, "");
            }

            //**********************************************************
            //*    Set GraphNames from Preferences-Burststring 
            //
            current_GraphNamesinBurstString = null;

            //*********************************************************
            //*  
            //
            LoadDeviceConfigProcess_ON = false;

            //
            ReconnectAttemptisactive = false;
            ReconnectAttemptbloc_duetoFirmwareUpdatisactive = false;
            // if not intended to connect at Startph
            OmitEthernetforStartup =  State.Get().Preferences.Omit_ethernet_while_startup;
            // if true the first started instance of CompactPlusConnect.exe 
            // started the next instance 
            SuppressAutoStartNextInstance = false;
            //
            //
            currentEthernetReconnectProcess_State = EthernetReconnectProcess_State.Idle;
            currentEthernetReconnectProcess_Command = EthernetReconnectProcess_Commands.none; 
            //
            // Task of Reconnection Process
            //   
            //
            EthernetReconnectProcess_ON  = true;
            EthernetReconnectProcess_AskforOff = false;
            // A foreground thread; its loop is ended through EthernetReconnectProcess_AskforOff,
            // and as long as it runs it keeps the process alive.
            EthernetReconnectProcess = new Thread(EthernetReconnectFunc);
            EthernetReconnectProcess.Start();



            //
            HeadExchangerON = false;
            formHeadexchanger = null;
            SelectDeviceBurstModeFailuedetected = false;
        }



        // This function handles shortcuts.
        // It overrides ProcessCmdKey, which takes the key pressed by a user, and checks it
        // against a bunch of shortcuts.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //
            // if left or right keys are pressed, pass the key event to the scrollbar. 
            // The scrollbar contains functions which care about shortcuts
            // as tickstep and tickshift. Here only left or right key events are 
            // processed while CTRL + left/right-arrow are routinely handled by the 
            // scrollbar and tickstep-tickshift via scrollbar_keyPress-function
            // inside of the import FastDiagram project
            //

            if (keyData == Keys.Left || keyData == Keys.Right)
            {

                Control con = Control.FromHandle(msg.HWnd);
                KeyEventArgs ke = new KeyEventArgs(keyData);
                fastDiagram.scrollBarX_keyPress(con, ke);
                //                
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }


 
        private void ApplyLanguage()
        {

            // The dictionary is cleared first because Add throws on duplicate keys, and this
            // method runs again on every language switch.
            LanguageStrings.Clear();
            LanguageStrings.Add("StatusComOpenLabel", State.Get().LanguageIni.GetString(typeof(MainForm).FullName, "StatusComOpenLabel", "Open"));
            LanguageStrings.Add("StatusComClosedLabel", State.Get().LanguageIni.GetString(typeof(MainForm).FullName, "StatusComClosedLabel", "Closed"));
            LanguageStrings.Add("StatusMeasuringLabel", State.Get().LanguageIni.GetString(typeof(MainForm).FullName, "StatusMeasuringLabel", "Measuring"));
            LanguageStrings.Add("StatusDisconnectedLabel", State.Get().LanguageIni.GetString(typeof(MainForm).FullName, "StatusDisconnectedLabel", "Disconnected"));
            LanguageStrings.Add("StatusCycleLabel", State.Get().LanguageIni.GetString(typeof(MainForm).FullName, "StatusCycleLabel", "Cycle : "));
            AddEnumToLanguageStrings<DeviceState>(LanguageStrings, State.Get().LanguageIni, "CompactPlusConnect.General");
            fillExternalDisplayToolStripContextItem();
            fillExternalDisplayToolStripItem();

            State.Get().ApplyLanguage(this, typeof(MainForm).FullName);
            // The current-values panel is rebuilt after State.ApplyLanguage so that it picks up
            // the newly localised texts.
            InitializeCurrentValuesPanel();

            string productVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            productVersion = productVersion.Substring(0, productVersion.LastIndexOf("."));
            // The title keeps the instance name of a /Name start, as the constructor sets it.
            Text = Corporate.ApplicationName + " " + productVersion;
            if (State.Get().userdefinedInstanceNameStart)
            {
                Text += " " + State.Get().currentUserSettingsXMLfileName;
            }

            Dictionary<string, ToolStripMenuItem> dic = new Dictionary<string, ToolStripMenuItem>();
            State.GetToolStripMenuItems(dic, GraphContextMenuStrip);
            foreach (KeyValuePair<string, ToolStripMenuItem> p in dic)
            {
                string key = p.Key;
                ToolStripMenuItem item = p.Value;

                item.Text = State.Get().LocalizedString(typeof(MainForm).FullName, key, item.Text);
            }
        }

        /// <summary>
        /// Adds one entry per enum member, keyed "TypeName_Member", falling back to the member name
        /// when the ini has no entry; for DeviceState a member Idle would give the key
        /// "DeviceState_Idle". Non-enum types add nothing.
        /// </summary>
        private void AddEnumToLanguageStrings<T>(Dictionary<string, string> dic, MemIniFile iniFile, string section)
        {
            if (!typeof(T).IsEnum) return;

            foreach (string name in Enum.GetNames(typeof(T)))
            {
                string key = typeof(T).Name + "_" + name;
                string value = iniFile.GetString(section, key, name);
                dic.Add(key, value);
            }
        }

        /// <summary>
        /// True when the point lies inside the working area (taskbar excluded) of any screen. This
        /// is used to reject saved positions from a monitor that is no longer attached.
        /// </summary>
        public bool IsOnScreen(Point location)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains(location)) return true;
            }
            return false;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            WindowInfo mainWindowInfo = State.Get().mainWindowInfo;

            // Setup main window size according to previous runs (stored in user.config)
            if (mainWindowInfo == null) mainWindowInfo = new WindowInfo();


            if (State.Get().Preferences.Debug)
            {
                currentSetTextForm = new CompactPlusConnect.UI.SetTextForm();
                currentSetTextForm.StartPosition = FormStartPosition.Manual;
                currentSetTextForm.Location = new Point(DesktopLocation.X - currentSetTextForm.Width / 2, DesktopLocation.Y);
                currentSetTextForm.InstallCallback(new CompactPlusConnect.UI.SetTextForm.CommandReceiver(this.CommandReceiver_SetTextForm));
                currentSetTextForm.Show();
                SetText("CurrentDotnetFramework used:" + System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription);
            }


            // Check if the window position is within one of the available screens.
            if (!mainWindowInfo.WindowSize.IsEmpty && (mainWindowInfo.WindowState == FormWindowState.Maximized || IsOnScreen(mainWindowInfo.Location)))
            {
                SetText("Set location: " + mainWindowInfo.Location.ToString() + " Set Size: " + mainWindowInfo.WindowSize.ToString());
                this.Location = mainWindowInfo.Location;
                this.Size = mainWindowInfo.WindowSize;
                this.WindowState = mainWindowInfo.WindowState;

            }
            else {
                if (!FormUtil.IsFullyOnScreen(this))
                {
                    SetText("Formrectangle out of Screen");
                    Rectangle maximumbounds = FormUtil.BiggestRectangleStillOnScreen(this);
                    Size = maximumbounds.Size;
                    Location = new Point(maximumbounds.X, maximumbounds.Y);

                }
                else
                {
                    SetText("Neither location nor size was set");
                }
                //
            }
            UISettings uiPrefs = State.Get().Preferences.UI;
            //
            // main diagram and setup figures
            PrimaryMenuStrip.Visible = uiPrefs.ShowMenu;
            SecondaryToolStrip.Visible = uiPrefs.ShowToolBar;

            ShowToolBarCaptions(uiPrefs.ShowToolBarCaptions);
            statusStrip1.Visible = uiPrefs.ShowStatusBar;
            fastDiagram.Visible = uiPrefs.ShowDiagram;
            ShowTitle(uiPrefs.ShowTitle);
            AlwaysOnTop(uiPrefs.AlwaysOnTop);
            // show & hide of DisplayPanel in office-look
            diagramSplitContainer.Panel2Collapsed = (uiPrefs.ShowDisplay == ShowDisplay.OnTop);
            diagramSplitContainer.SplitterDistance = uiPrefs.DiagramSplitContainer_SplitterDistance;
            /////
            ///   Costumize next instance on starting point

            //////////
            rightPanel.VideoParametersContextMenuItemClick += OnVideoParametersContextMenuItemClick;

            String nextInstanceName = State.Get().Preferences.StartnextInstanceName;
            AddInstance.Visible = true;
            InstanceSetupToolStripMenuItem.Visible = false;
            // A start-next-instance name longer than one character switches the menu from "add
            // instance" to "instance setup".
            if (nextInstanceName != null && nextInstanceName.Length > 1)
            {
                AddInstance.Visible = false;
                InstanceSetupToolStripMenuItem.Visible = true;
            }
            //
            if (State.Get().Preferences.ClassicParameterSetupenabledforCT)
            {
                classicToolStripMenuItem.Checked = true;
            }
            else
            {
                systemToolStripMenuItem.Checked = true;
            }
            //
            //  Start the selection of the first device
            //  as soon as both windows MainWindow and SetText are instantiated
            //
            SelectDefaultDevice();
        }


        private CultureInfo getSupportedCultureInfo(String culture)
        {

            return defaultLanguage;
        }

        private void InitLanguages(String Language)
        {
            ToolStripItemCollection tsic = languageToolStripMenuItem.DropDownItems;
            ToolStripItem TryandErrorSeparator = null;

            // A single item in the menu at design time is held aside as the separator and added
            // back at the end, so the generated languages come before it.
            if (tsic.Count == 1)
            {
                TryandErrorSeparator = tsic[0];
                tsic.RemoveAt(0);
            }

            for (int iCounter = 0; iCounter < State.SupportedLanguages.Count; iCounter++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Name = State.SupportedLanguages[iCounter];
                item.Text = State.SupportedLanguages[iCounter];
                item.Click += (sender, args) =>
                {
                    //Request language change
                    if (!(sender is ToolStripMenuItem ))
                    {
                        SetText("Selected language == null");               
                        return;
                    }
                    //
                    ToolStripMenuItem senderasToolstrip;
                    senderasToolstrip = sender as ToolStripMenuItem;
                    State.Get().ReadLanguageFile(senderasToolstrip.Name.ToString());
                    ApplyLanguage();

                    State.Get().Preferences.languageFileName = senderasToolstrip.Name.ToString();
                    foreach (object o in tsic)
                    {
                        if (!(o is ToolStripMenuItem tsmi))
                            continue;
                        // Each language item's Checked state is set from a reference comparison
                        // with the sender, so exactly one language item ends up checked.
                        tsmi.Checked = tsmi.Equals(sender);
                    }
                };
                item.Tag = "dynamic_language_" + iCounter;
                // The language passed in is matched case-insensitively against the item text, so
                // that item is checked initially.
                if (string.Equals(item.Text, Language, StringComparison.OrdinalIgnoreCase))
                {

                    item.Checked = true;
                }

                tsic.Add(item);
            }

            if (TryandErrorSeparator != null)
            {
                tsic.Add(TryandErrorSeparator);
            }


        }
        private DataCollector selectDevice(System.Action lambdacallback)
        {
            SetText("->selectDevice..");
            // An open connection is closed before the selection dialog appears, so the scanner can
            // reach the same port or device again.
            if (dataCollector != null)
            {
                if (dataCollector.IsOpen)
                {
                    SetText("->datacollector.Disconnect..");
                    dataCollector.Disconnect();
                }
            }

            // Tells the reconnect thread that the user chose a device by hand, and clears the
            // active-reconnect flag so that later USB reconnect notices are accepted again.
            currentEthernetReconnectProcess_Command = EthernetReconnectProcess_Commands.UserDeviceconnected;
            ReconnectAttemptisactive = false;

           
            SetText("->enter DeviceSelectionForm..");
            Device tmpDevice = DeviceSelectionForm.SelectDevice(new DeviceScanner.SetTextDelegate(SetText));


            // Returns null when the dialog is cancelled; callers such as StartReading then assign
            // null to dataCollector and the callback never runs.
            if (tmpDevice == null)
                return null;

            // Choosing an Ethernet device by hand turns off the preference to skip Ethernet at
            // startup, so the next start can reconnect to it.
            if (tmpDevice.communicationInterface == CommunicationInterface.ETH && State.Get().Preferences.Omit_ethernet_while_startup)
                State.Get().Preferences.Omit_ethernet_while_startup = false;
            SelectDevice(tmpDevice, lambdacallback);
            return dataCollector;
        }


        private void StartReading()
        {
            if (LoadDeviceConfigProcess_ON) 
                return;
            if (dataCollector == null)
            {
                // The finalizer runs as a callback because SelectDevice may finish asynchronously;
                // running it inline could touch dataCollector before it has been assigned.
                dataCollector = selectDevice(
                () => {
                    StartReadingFinalizer();
                }
                );
            }
            else  
            {
                StartReadingFinalizer();
            }

        }
        private void StartReadingFinalizer()
        {
            InitializeCurrentValuesPanel();
            // The reading format always uses the full set of graphs the device supports, and it is
            // stored so that burst-string handling elsewhere uses the same list.
            GraphName[] graphs = dataCollector.GetMaxGraphNames();
            current_GraphNamesinBurstString = graphs;
            dataCollector.SetReadingFormat(graphs);

            UpdateCommunicationMode();


            if (!dataCollector.StartReading())
            {
                MessageBox.Show(Strings.Error_Device_Got_Disconnected);

            }
            // The value timer is enabled even when StartReading fails, so the UI keeps polling
            // after the error message.
            CurrentValueTimer.Enabled = true;
        }





        public void Continue()
        {
            if (LoadDeviceConfigProcess_ON) 
                return;
            if (dataCollector == null)
            {
                selectDevice(
                () => {
                    ContinueFinalizer();
                });
            }
            else {
                ContinueFinalizer();
            }
        }

        private void ContinueFinalizer()
        {
            if (DeviceGotDisconnectedForm == null)
                CurrentValueTimer.Enabled = true;
        }

        private void StartGraph()
        {
            // When recorded data is on display, Start reconnects the current device and returns
            // without starting a new graph; a second Start is needed to begin recording.
            if (fastDiagram.OfflineDataisShown && dataCollector != null)
            {
                fastDiagram.OfflineDataisShown = false;
                SelectDevice(dataCollector.GetDevice(), null);
                return;
            }
            if (dataCollector == null)
            {
                // The error-log header is written only when the file does not yet exist; every
                // later entry is appended below it.
                if(!File.Exists(Path.Combine(State.Get().currentErrorLogPathfilename)))
                {
                    StreamWriter debugFile1 = File.CreateText(State.Get().currentErrorLogPathfilename);
                    debugFile1.WriteLine("This is the Error-Log of " + State.Get().currentApplicationNameforInstanceUserSettings);
                    debugFile1.Close();
                }
                StreamWriter debugFile = File.AppendText(State.Get().currentErrorLogPathfilename);
                debugFile.WriteLine("StartGraph: No Device Selected when Start Diagram");
                debugFile.Close();
                return;
            }
            StartButton.Checked = true;
            // Clears the path of any loaded diagram, so snapshots taken during the new recording
            // are not linked to the old file.
            State.Get().Preferences.VideoSnapshotSetting.FilePath_DiagramLoaded = null;
            //
            StartTime = DateTime.Now;
            // The time base and write position are reset before InitDiagram and before the
            // collector starts, so the first sample lands at position 0.
            graphDataPosition = 0;
            //
            InitDiagram();


            dataCollector.StartGraph();
        }

        private void StopGraph()
        {
            // The diagram is stopped before the collector, so no samples arrive at a diagram that
            // is shutting down.
            fastDiagram.Stop();


            if (dataCollector != null)
            {
                dataCollector.StopGraph();

            }
            StartButton.Checked = false;
        }


        private void RegisteredCDCreconnected()
        {  
            if (InvokeRequired)
            {
                // The USB monitor raises this callback off the UI thread, so it is re-entered on
                // the UI thread via Invoke; everything below touches form state and runs only
                // there.
                Invoke(new RegisteredCDCreconnectedConsumer(RegisteredCDCreconnected));
                return;
            }
            // A device that resets during a firmware update is reported as reconnected; while this
            // flag is set the notice is dropped so no reconnection interferes with the update.
            if(ReconnectAttemptbloc_duetoFirmwareUpdatisactive)
            {   
                SetText("Reconnecting known device is blocked due to ongoing Firmware update.");
                return;
            }
            // Repeated reconnect notices for the same device return here until the flag is
            // cleared, so only one reconnection sequence runs at a time.
            if (ReconnectAttemptisactive == true)
            {
                SetText("Reconnection is already active - abort here");
                return;
            }
            
            SetText("Reconnecting known device...");
            // Set before SelectDefaultDevice so that a reconnection does not launch the next
            // application instance a second time.
            SuppressAutoStartNextInstance = true;
            // Set before SelectDefaultDevice so that any reconnect notice arriving while the
            // device is being selected is rejected by the check above.
            ReconnectAttemptisactive = true;
            SelectDefaultDevice();  

        }



    }
}
