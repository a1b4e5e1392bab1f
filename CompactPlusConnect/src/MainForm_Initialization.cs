using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Windows.Forms;
using CompactPlusConnect.UI;
using Resources = CompactPlusConnect.Properties.Resources;
using System.Windows.Media.Animation;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices.WindowsRuntime;
using Diagram;
using Point = System.Drawing.Point;

namespace CompactPlusConnect
{
  /// <summary>
  /// Collects all MainForm members related to initialization or assignment of initial values.
  /// </summary>
  public partial class MainForm : Form
  {
    #region Construction and Initialization

    /// <summary>
    /// Initializes the components of the MainForm
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.diagramSplitContainer = new System.Windows.Forms.SplitContainer();
      this.loadingCircle_DiaggramSaveLoadPorcess = new MRG.Controls.UI.LoadingCircle();
      this.fastDiagram = new FastDiagram.FastDiagramControl();
      this.rightPanelHost = new System.Windows.Forms.Integration.ElementHost();
      this.rightPanel = new CompactPlusConnect.UI.DisplayPanel();
      this.GraphContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.SettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.viewToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.titleBarToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBarToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolBarToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolBarCaptionsToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.statusBarToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.diagramToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.alwaysOnTopToopStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showVideoToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      this.temperatureDisplayTopToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.temperatureDisplayRightToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.ShowAllBarsToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.HideAllBarsToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
      this.ExternalDisplayToolStripContextItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSplitContainer = new System.Windows.Forms.SplitContainer();
      this.SecondaryToolStrip = new System.Windows.Forms.ToolStrip();
      this.StartButton = new System.Windows.Forms.ToolStripButton();
      this.StopButton = new System.Windows.Forms.ToolStripButton();
      this.LaserButton = new System.Windows.Forms.ToolStripButton();
      this.setupToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.smartRatioMeasurementToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.VideoSnapshotToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.VideoEnabledButton = new System.Windows.Forms.ToolStripButton();
      this.AddCPCinstanceButton = new System.Windows.Forms.ToolStripButton();
      this.topPanelHost = new System.Windows.Forms.Integration.ElementHost();
      this.topPanel = new CompactPlusConnect.UI.DisplayPanel();
      this.PrimaryMenuStrip = new System.Windows.Forms.MenuStrip();
      this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveSnapshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.asTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.asBinaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.loadSnapshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.fromTextToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.fromBinaryToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.measurementToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.settingsToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.automaticSnapshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.peaksPerSecondsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.enablePeaksPerSecondToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.configurePeaksPerSecondsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.devicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.scanDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.disconnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.deviceInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deviceConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.loopMaintenanceToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.firmwareUpdateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.headexchangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.laserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
      this.AddInstance = new System.Windows.Forms.ToolStripMenuItem();
      this.InstanceSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.diagramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.titleBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolBarCaptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.diagramToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.alwaysOnTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.temperatureDisplayTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.temperatureDisplayRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.showAllBarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hideAllBarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.externalDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
      this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.optionsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.createNewLanguageFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.configSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.classicToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.systemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.setDefaultSoftwareSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.videoSnapshotSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.wwwCompanyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.logWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.logUsbCommandsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.slopeSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.burstModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.diagramCompressionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showUserDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveDataBufferToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.configureBurstStringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.debugTimesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.textBox2 = new System.Windows.Forms.TextBox();
      this.CurrentValueTimer = new System.Windows.Forms.Timer(this.components);
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.ComportToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.DeviceToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.CycleToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.PeaksPerSecondsStatusLabel = new CompactPlusConnect.UI.KeyValueStatusLabel();
      this.EmptyToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.MemoryToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.StatusStripTimer = new System.Windows.Forms.Timer(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.diagramSplitContainer)).BeginInit();
      this.diagramSplitContainer.Panel1.SuspendLayout();
      this.diagramSplitContainer.Panel2.SuspendLayout();
      this.diagramSplitContainer.SuspendLayout();
      this.GraphContextMenuStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.toolStripSplitContainer)).BeginInit();
      this.toolStripSplitContainer.Panel1.SuspendLayout();
      this.toolStripSplitContainer.Panel2.SuspendLayout();
      this.toolStripSplitContainer.SuspendLayout();
      this.SecondaryToolStrip.SuspendLayout();
      this.PrimaryMenuStrip.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // diagramSplitContainer
      // 
      this.diagramSplitContainer.BackColor = System.Drawing.Color.Silver;
      resources.ApplyResources(this.diagramSplitContainer, "diagramSplitContainer");
      this.diagramSplitContainer.Name = "diagramSplitContainer";
      // 
      // diagramSplitContainer.Panel1
      // 
      this.diagramSplitContainer.Panel1.Controls.Add(this.loadingCircle_DiaggramSaveLoadPorcess);
      this.diagramSplitContainer.Panel1.Controls.Add(this.fastDiagram);
      // 
      // diagramSplitContainer.Panel2
      // 
      this.diagramSplitContainer.Panel2.Controls.Add(this.rightPanelHost);
      this.diagramSplitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.diagramSplitContainer_SplitterMoved);
      // 
      // loadingCircle_DiaggramSaveLoadPorcess
      // 
      this.loadingCircle_DiaggramSaveLoadPorcess.Active = false;
      this.loadingCircle_DiaggramSaveLoadPorcess.BackColor = System.Drawing.Color.White;
      this.loadingCircle_DiaggramSaveLoadPorcess.Color = System.Drawing.Color.DarkGray;
      this.loadingCircle_DiaggramSaveLoadPorcess.InnerCircleRadius = 5;
      resources.ApplyResources(this.loadingCircle_DiaggramSaveLoadPorcess, "loadingCircle_DiaggramSaveLoadPorcess");
      this.loadingCircle_DiaggramSaveLoadPorcess.Name = "loadingCircle_DiaggramSaveLoadPorcess";
      this.loadingCircle_DiaggramSaveLoadPorcess.NumberSpoke = 12;
      this.loadingCircle_DiaggramSaveLoadPorcess.OuterCircleRadius = 11;
      this.loadingCircle_DiaggramSaveLoadPorcess.RotationSpeed = 100;
      this.loadingCircle_DiaggramSaveLoadPorcess.SpokeThickness = 2;
      this.loadingCircle_DiaggramSaveLoadPorcess.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.MacOSX;
      // 
      // fastDiagram
      // 
      resources.ApplyResources(this.fastDiagram, "fastDiagram");
      this.fastDiagram.Name = "fastDiagram";
      // 
      // rightPanelHost
      // 
      resources.ApplyResources(this.rightPanelHost, "rightPanelHost");
      this.rightPanelHost.Name = "rightPanelHost";
      this.rightPanelHost.Child = this.rightPanel;
      // 
      // GraphContextMenuStrip
      // 
      this.GraphContextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.GraphContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SettingsToolStripMenuItem,
            this.viewToolStripContextItem,
            this.toClipboardToolStripMenuItem});
      this.GraphContextMenuStrip.Name = "contextMenuStrip1";
      resources.ApplyResources(this.GraphContextMenuStrip, "GraphContextMenuStrip");
      // 
      // SettingsToolStripMenuItem
      // 
      this.SettingsToolStripMenuItem.Name = "SettingsToolStripMenuItem";
      resources.ApplyResources(this.SettingsToolStripMenuItem, "SettingsToolStripMenuItem");
      this.SettingsToolStripMenuItem.Click += new System.EventHandler(this.SettingsToolStripMenuItem_Click);
      // 
      // viewToolStripContextItem
      // 
      this.viewToolStripContextItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.titleBarToolStripContextItem,
            this.menuBarToolStripContextItem,
            this.toolBarToolStripContextItem,
            this.toolBarCaptionsToolStripContextItem,
            this.statusBarToolStripContextItem,
            this.diagramToolStripContextItem,
            this.alwaysOnTopToopStripContextItem,
            this.showVideoToolStripContextItem,
            this.toolStripSeparator8,
            this.temperatureDisplayTopToolStripContextItem,
            this.temperatureDisplayRightToolStripContextItem,
            this.toolStripSeparator9,
            this.ShowAllBarsToolStripContextItem,
            this.HideAllBarsToolStripContextItem,
            this.toolStripSeparator10,
            this.ExternalDisplayToolStripContextItem});
      this.viewToolStripContextItem.Name = "viewToolStripContextItem";
      resources.ApplyResources(this.viewToolStripContextItem, "viewToolStripContextItem");
      this.viewToolStripContextItem.DropDownOpening += new System.EventHandler(this.viewToolStripContextItem_DropDownOpening);
      // 
      // titleBarToolStripContextItem
      // 
      this.titleBarToolStripContextItem.CheckOnClick = true;
      this.titleBarToolStripContextItem.Name = "titleBarToolStripContextItem";
      resources.ApplyResources(this.titleBarToolStripContextItem, "titleBarToolStripContextItem");
      this.titleBarToolStripContextItem.Click += new System.EventHandler(this.titleBarToolStripContextItem_Click);
      // 
      // menuBarToolStripContextItem
      // 
      this.menuBarToolStripContextItem.CheckOnClick = true;
      this.menuBarToolStripContextItem.Name = "menuBarToolStripContextItem";
      resources.ApplyResources(this.menuBarToolStripContextItem, "menuBarToolStripContextItem");
      this.menuBarToolStripContextItem.Click += new System.EventHandler(this.menuBarToolStripContextItem_Click);
      // 
      // toolBarToolStripContextItem
      // 
      this.toolBarToolStripContextItem.CheckOnClick = true;
      this.toolBarToolStripContextItem.Name = "toolBarToolStripContextItem";
      resources.ApplyResources(this.toolBarToolStripContextItem, "toolBarToolStripContextItem");
      this.toolBarToolStripContextItem.Click += new System.EventHandler(this.toolBarToolStripContextItem_Click);
      // 
      // toolBarCaptionsToolStripContextItem
      // 
      this.toolBarCaptionsToolStripContextItem.CheckOnClick = true;
      this.toolBarCaptionsToolStripContextItem.Name = "toolBarCaptionsToolStripContextItem";
      resources.ApplyResources(this.toolBarCaptionsToolStripContextItem, "toolBarCaptionsToolStripContextItem");
      this.toolBarCaptionsToolStripContextItem.Click += new System.EventHandler(this.toolBarCaptionsToolStripContextItem_Click);
      // 
      // statusBarToolStripContextItem
      // 
      this.statusBarToolStripContextItem.CheckOnClick = true;
      this.statusBarToolStripContextItem.Name = "statusBarToolStripContextItem";
      resources.ApplyResources(this.statusBarToolStripContextItem, "statusBarToolStripContextItem");
      this.statusBarToolStripContextItem.Click += new System.EventHandler(this.statusBarToolStripContextItem_Click);
      // 
      // diagramToolStripContextItem
      // 
      this.diagramToolStripContextItem.CheckOnClick = true;
      this.diagramToolStripContextItem.Name = "diagramToolStripContextItem";
      resources.ApplyResources(this.diagramToolStripContextItem, "diagramToolStripContextItem");
      this.diagramToolStripContextItem.Click += new System.EventHandler(this.toolStripMenuItem9_Click);
      // 
      // alwaysOnTopToopStripContextItem
      // 
      this.alwaysOnTopToopStripContextItem.CheckOnClick = true;
      this.alwaysOnTopToopStripContextItem.Name = "alwaysOnTopToopStripContextItem";
      resources.ApplyResources(this.alwaysOnTopToopStripContextItem, "alwaysOnTopToopStripContextItem");
      this.alwaysOnTopToopStripContextItem.Click += new System.EventHandler(this.alwaysOnTopToopStripContextItem_Click);
      // 
      // showVideoToolStripContextItem
      // 
      this.showVideoToolStripContextItem.Name = "showVideoToolStripContextItem";
      resources.ApplyResources(this.showVideoToolStripContextItem, "showVideoToolStripContextItem");
      this.showVideoToolStripContextItem.Click += new System.EventHandler(this.showVideoToolStripContextItem_Click);
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
      // 
      // temperatureDisplayTopToolStripContextItem
      // 
      this.temperatureDisplayTopToolStripContextItem.Name = "temperatureDisplayTopToolStripContextItem";
      resources.ApplyResources(this.temperatureDisplayTopToolStripContextItem, "temperatureDisplayTopToolStripContextItem");
      this.temperatureDisplayTopToolStripContextItem.Click += new System.EventHandler(this.temperatureDisplayTopToolStripContextItem_Click);
      // 
      // temperatureDisplayRightToolStripContextItem
      // 
      this.temperatureDisplayRightToolStripContextItem.Name = "temperatureDisplayRightToolStripContextItem";
      resources.ApplyResources(this.temperatureDisplayRightToolStripContextItem, "temperatureDisplayRightToolStripContextItem");
      this.temperatureDisplayRightToolStripContextItem.Click += new System.EventHandler(this.temperatureDisplayRightToolStripContextItem_Click);
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
      // 
      // ShowAllBarsToolStripContextItem
      // 
      this.ShowAllBarsToolStripContextItem.Name = "ShowAllBarsToolStripContextItem";
      resources.ApplyResources(this.ShowAllBarsToolStripContextItem, "ShowAllBarsToolStripContextItem");
      this.ShowAllBarsToolStripContextItem.Click += new System.EventHandler(this.ShowAllBarsToolStripContextItem_Click);
      // 
      // HideAllBarsToolStripContextItem
      // 
      this.HideAllBarsToolStripContextItem.Name = "HideAllBarsToolStripContextItem";
      resources.ApplyResources(this.HideAllBarsToolStripContextItem, "HideAllBarsToolStripContextItem");
      this.HideAllBarsToolStripContextItem.Click += new System.EventHandler(this.HideAllBarsToolStripContextItem_Click);
      // 
      // toolStripSeparator10
      // 
      this.toolStripSeparator10.Name = "toolStripSeparator10";
      resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
      // 
      // ExternalDisplayToolStripContextItem
      // 
      this.ExternalDisplayToolStripContextItem.Name = "ExternalDisplayToolStripContextItem";
      resources.ApplyResources(this.ExternalDisplayToolStripContextItem, "ExternalDisplayToolStripContextItem");
      this.ExternalDisplayToolStripContextItem.DropDownOpening += new System.EventHandler(this.ExternalDisplayToolStripContextItem_DropDownOpening);
      // 
      // toClipboardToolStripMenuItem
      // 
      this.toClipboardToolStripMenuItem.Name = "toClipboardToolStripMenuItem";
      resources.ApplyResources(this.toClipboardToolStripMenuItem, "toClipboardToolStripMenuItem");
      this.toClipboardToolStripMenuItem.Click += new System.EventHandler(this.toClipboardToolStripMenuItem_Click);
      // 
      // toolStripSplitContainer
      // 
      resources.ApplyResources(this.toolStripSplitContainer, "toolStripSplitContainer");
      this.toolStripSplitContainer.Name = "toolStripSplitContainer";
      // 
      // toolStripSplitContainer.Panel1
      // 
      this.toolStripSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.MenuBar;
      this.toolStripSplitContainer.Panel1.Controls.Add(this.SecondaryToolStrip);
      // 
      // toolStripSplitContainer.Panel2
      // 
      this.toolStripSplitContainer.Panel2.BackColor = System.Drawing.Color.White;
      this.toolStripSplitContainer.Panel2.Controls.Add(this.topPanelHost);
      // 
      // SecondaryToolStrip
      // 
      this.SecondaryToolStrip.BackColor = System.Drawing.SystemColors.Control;
      this.SecondaryToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.SecondaryToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StartButton,
            this.StopButton,
            this.LaserButton,
            this.setupToolStripButton,
            this.smartRatioMeasurementToolStripButton,
            this.VideoSnapshotToolStripButton,
            this.VideoEnabledButton,
            this.AddCPCinstanceButton});
      resources.ApplyResources(this.SecondaryToolStrip, "SecondaryToolStrip");
      this.SecondaryToolStrip.Name = "SecondaryToolStrip";
      // 
      // StartButton
      // 
      resources.ApplyResources(this.StartButton, "StartButton");
      this.StartButton.Name = "StartButton";
      this.StartButton.Click += new System.EventHandler(this.StartButton_Click);
      // 
      // StopButton
      // 
      resources.ApplyResources(this.StopButton, "StopButton");
      this.StopButton.Name = "StopButton";
      this.StopButton.Click += new System.EventHandler(this.StopButton_Click);
      // 
      // LaserButton
      // 
      this.LaserButton.CheckOnClick = true;
      resources.ApplyResources(this.LaserButton, "LaserButton");
      this.LaserButton.Name = "LaserButton";
      this.LaserButton.Click += new System.EventHandler(this.LaserButton_Click);
      // 
      // setupToolStripButton
      // 
      this.setupToolStripButton.Image = global::CompactPlusConnect.Properties.Resources.hammerandpincer;
      resources.ApplyResources(this.setupToolStripButton, "setupToolStripButton");
      this.setupToolStripButton.Name = "setupToolStripButton";
      this.setupToolStripButton.Click += new System.EventHandler(this.setupToolStripButton_Click);
      // 
      // smartRatioMeasurementToolStripButton
      // 
      this.smartRatioMeasurementToolStripButton.CheckOnClick = true;
      resources.ApplyResources(this.smartRatioMeasurementToolStripButton, "smartRatioMeasurementToolStripButton");
      this.smartRatioMeasurementToolStripButton.Name = "smartRatioMeasurementToolStripButton";
      this.smartRatioMeasurementToolStripButton.Click += new System.EventHandler(this.smartRatioMeasurementToolStripButton_Click);
      // 
      // VideoSnapshotToolStripButton
      // 
      this.VideoSnapshotToolStripButton.Image = global::CompactPlusConnect.Properties.Resources.Snapshot01;
      resources.ApplyResources(this.VideoSnapshotToolStripButton, "VideoSnapshotToolStripButton");
      this.VideoSnapshotToolStripButton.Name = "VideoSnapshotToolStripButton";
      this.VideoSnapshotToolStripButton.Click += new System.EventHandler(this.VideoSnapshotToolStripButton_Click);
      // 
      // VideoEnabledButton
      // 
      this.VideoEnabledButton.CheckOnClick = true;
      this.VideoEnabledButton.Image = global::CompactPlusConnect.Properties.Resources.VideoONoff;
      resources.ApplyResources(this.VideoEnabledButton, "VideoEnabledButton");
      this.VideoEnabledButton.Name = "VideoEnabledButton";
      this.VideoEnabledButton.Click += new System.EventHandler(this.VideoEnabledButton_Click);
      // 
      // AddCPCinstanceButton
      // 
      this.AddCPCinstanceButton.CheckOnClick = true;
      resources.ApplyResources(this.AddCPCinstanceButton, "AddCPCinstanceButton");
      this.AddCPCinstanceButton.Name = "AddCPCinstanceButton";
      this.AddCPCinstanceButton.Click += new System.EventHandler(this.AddCPCinstanceButton_Click);
      // 
      // topPanelHost
      // 
      this.topPanelHost.BackColorTransparent = true;
      resources.ApplyResources(this.topPanelHost, "topPanelHost");
      this.topPanelHost.Name = "topPanelHost";
      this.topPanelHost.Child = this.topPanel;
      // 
      // PrimaryMenuStrip
      // 
      this.PrimaryMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.PrimaryMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.measurementToolStripMenuItem1,
            this.devicesToolStripMenuItem,
            this.diagramToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.preferencesToolStripMenuItem,
            this.toolStripMenuItem1,
            this.debugToolStripMenuItem});
      resources.ApplyResources(this.PrimaryMenuStrip, "PrimaryMenuStrip");
      this.PrimaryMenuStrip.Name = "PrimaryMenuStrip";
      // 
      // dateiToolStripMenuItem
      // 
      this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveSnapshotToolStripMenuItem,
            this.loadSnapshotToolStripMenuItem,
            this.exitToolStripMenuItem});
      this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
      resources.ApplyResources(this.dateiToolStripMenuItem, "dateiToolStripMenuItem");
      // 
      // saveSnapshotToolStripMenuItem
      // 
      this.saveSnapshotToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asTextToolStripMenuItem,
            this.asBinaryToolStripMenuItem});
      this.saveSnapshotToolStripMenuItem.Name = "saveSnapshotToolStripMenuItem";
      resources.ApplyResources(this.saveSnapshotToolStripMenuItem, "saveSnapshotToolStripMenuItem");
      this.saveSnapshotToolStripMenuItem.Click += new System.EventHandler(this.saveSnapshotToolStripMenuItem_Click);
      // 
      // asTextToolStripMenuItem
      // 
      this.asTextToolStripMenuItem.Name = "asTextToolStripMenuItem";
      resources.ApplyResources(this.asTextToolStripMenuItem, "asTextToolStripMenuItem");
      this.asTextToolStripMenuItem.Click += new System.EventHandler(this.saveSnapshotToolStripMenuItem_Click);
      // 
      // asBinaryToolStripMenuItem
      // 
      this.asBinaryToolStripMenuItem.Name = "asBinaryToolStripMenuItem";
      resources.ApplyResources(this.asBinaryToolStripMenuItem, "asBinaryToolStripMenuItem");
      this.asBinaryToolStripMenuItem.Click += new System.EventHandler(this.saveDiagramInBinaryFormatToolStripMenuItem_Click);
      // 
      // loadSnapshotToolStripMenuItem
      // 
      this.loadSnapshotToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromTextToolStripMenuItem1,
            this.fromBinaryToolStripMenuItem1});
      this.loadSnapshotToolStripMenuItem.Name = "loadSnapshotToolStripMenuItem";
      resources.ApplyResources(this.loadSnapshotToolStripMenuItem, "loadSnapshotToolStripMenuItem");
      this.loadSnapshotToolStripMenuItem.Click += new System.EventHandler(this.loadSnapshotToolStripMenuItem_Click);
      // 
      // fromTextToolStripMenuItem1
      // 
      this.fromTextToolStripMenuItem1.Name = "fromTextToolStripMenuItem1";
      resources.ApplyResources(this.fromTextToolStripMenuItem1, "fromTextToolStripMenuItem1");
      this.fromTextToolStripMenuItem1.Click += new System.EventHandler(this.loadSnapshotToolStripMenuItem_Click);
      // 
      // fromBinaryToolStripMenuItem1
      // 
      this.fromBinaryToolStripMenuItem1.Name = "fromBinaryToolStripMenuItem1";
      resources.ApplyResources(this.fromBinaryToolStripMenuItem1, "fromBinaryToolStripMenuItem1");
      this.fromBinaryToolStripMenuItem1.Click += new System.EventHandler(this.openDiagramInBinaryFormatToolStripMenuItem_Click);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
      // 
      // measurementToolStripMenuItem1
      // 
      this.measurementToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripMenuItem,
            this.pauseToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.toolStripSeparator2,
            this.settingsToolStripMenuItem2,
            this.toolStripSeparator3,
            this.automaticSnapshotToolStripMenuItem,
            this.peaksPerSecondsToolStripMenuItem});
      this.measurementToolStripMenuItem1.Name = "measurementToolStripMenuItem1";
      resources.ApplyResources(this.measurementToolStripMenuItem1, "measurementToolStripMenuItem1");
      // 
      // startToolStripMenuItem
      // 
      this.startToolStripMenuItem.Image = global::CompactPlusConnect.Properties.Resources.play;
      this.startToolStripMenuItem.Name = "startToolStripMenuItem";
      resources.ApplyResources(this.startToolStripMenuItem, "startToolStripMenuItem");
      this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
      // 
      // pauseToolStripMenuItem
      // 
      this.pauseToolStripMenuItem.Image = global::CompactPlusConnect.Properties.Resources.Pause;
      this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
      resources.ApplyResources(this.pauseToolStripMenuItem, "pauseToolStripMenuItem");
      this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
      // 
      // stopToolStripMenuItem
      // 
      this.stopToolStripMenuItem.Image = global::CompactPlusConnect.Properties.Resources.stop;
      this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
      resources.ApplyResources(this.stopToolStripMenuItem, "stopToolStripMenuItem");
      this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // settingsToolStripMenuItem2
      // 
      this.settingsToolStripMenuItem2.Name = "settingsToolStripMenuItem2";
      resources.ApplyResources(this.settingsToolStripMenuItem2, "settingsToolStripMenuItem2");
      this.settingsToolStripMenuItem2.Click += new System.EventHandler(this.settingsToolStripMenuItem2_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // automaticSnapshotToolStripMenuItem
      // 
      this.automaticSnapshotToolStripMenuItem.Name = "automaticSnapshotToolStripMenuItem";
      resources.ApplyResources(this.automaticSnapshotToolStripMenuItem, "automaticSnapshotToolStripMenuItem");
      this.automaticSnapshotToolStripMenuItem.Click += new System.EventHandler(this.AutomaticSnapshotToolStripMenuItem_Click);
      // 
      // peaksPerSecondsToolStripMenuItem
      // 
      this.peaksPerSecondsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enablePeaksPerSecondToolStripMenuItem,
            this.configurePeaksPerSecondsToolStripMenuItem});
      this.peaksPerSecondsToolStripMenuItem.Name = "peaksPerSecondsToolStripMenuItem";
      resources.ApplyResources(this.peaksPerSecondsToolStripMenuItem, "peaksPerSecondsToolStripMenuItem");
      // 
      // enablePeaksPerSecondToolStripMenuItem
      // 
      this.enablePeaksPerSecondToolStripMenuItem.CheckOnClick = true;
      this.enablePeaksPerSecondToolStripMenuItem.Name = "enablePeaksPerSecondToolStripMenuItem";
      resources.ApplyResources(this.enablePeaksPerSecondToolStripMenuItem, "enablePeaksPerSecondToolStripMenuItem");
      this.enablePeaksPerSecondToolStripMenuItem.Click += new System.EventHandler(this.enabledToolStripMenuItem_Click);
      // 
      // configurePeaksPerSecondsToolStripMenuItem
      // 
      this.configurePeaksPerSecondsToolStripMenuItem.Name = "configurePeaksPerSecondsToolStripMenuItem";
      resources.ApplyResources(this.configurePeaksPerSecondsToolStripMenuItem, "configurePeaksPerSecondsToolStripMenuItem");
      this.configurePeaksPerSecondsToolStripMenuItem.Click += new System.EventHandler(this.configurePeaksPerSecondsToolStripMenuItem_Click);
      // 
      // devicesToolStripMenuItem
      // 
      this.devicesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scanDevicesToolStripMenuItem,
            this.disconnectToolStripMenuItem,
            this.toolStripSeparator1,
            this.deviceInfoToolStripMenuItem,
            this.deviceConfigurationToolStripMenuItem,
            this.loopMaintenanceToolStripMenuItem1,
            this.firmwareUpdateMenuItem,
            this.headexchangeToolStripMenuItem,
            this.toolStripSeparator4,
            this.laserToolStripMenuItem,
            this.toolStripSeparator12,
            this.AddInstance,
            this.InstanceSetupToolStripMenuItem});
      this.devicesToolStripMenuItem.Name = "devicesToolStripMenuItem";
      resources.ApplyResources(this.devicesToolStripMenuItem, "devicesToolStripMenuItem");
      // 
      // scanDevicesToolStripMenuItem
      // 
      this.scanDevicesToolStripMenuItem.Image = global::CompactPlusConnect.Properties.Resources.btnScan;
      this.scanDevicesToolStripMenuItem.Name = "scanDevicesToolStripMenuItem";
      resources.ApplyResources(this.scanDevicesToolStripMenuItem, "scanDevicesToolStripMenuItem");
      this.scanDevicesToolStripMenuItem.Click += new System.EventHandler(this.scanDevicesToolStripMenuItem_Click);
      // 
      // disconnectToolStripMenuItem
      // 
      this.disconnectToolStripMenuItem.Name = "disconnectToolStripMenuItem";
      resources.ApplyResources(this.disconnectToolStripMenuItem, "disconnectToolStripMenuItem");
      this.disconnectToolStripMenuItem.Click += new System.EventHandler(this.disconnectToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // deviceInfoToolStripMenuItem
      // 
      this.deviceInfoToolStripMenuItem.Image = global::CompactPlusConnect.Properties.Resources.btnDeviceInfo;
      this.deviceInfoToolStripMenuItem.Name = "deviceInfoToolStripMenuItem";
      resources.ApplyResources(this.deviceInfoToolStripMenuItem, "deviceInfoToolStripMenuItem");
      this.deviceInfoToolStripMenuItem.Click += new System.EventHandler(this.deviceInfoToolStripMenuItem_Click);
      // 
      // deviceConfigurationToolStripMenuItem
      // 
      this.deviceConfigurationToolStripMenuItem.Image = global::CompactPlusConnect.Properties.Resources.hammerandpincer;
      this.deviceConfigurationToolStripMenuItem.Name = "deviceConfigurationToolStripMenuItem";
      resources.ApplyResources(this.deviceConfigurationToolStripMenuItem, "deviceConfigurationToolStripMenuItem");
      this.deviceConfigurationToolStripMenuItem.Click += new System.EventHandler(this.deviceConfigurationToolStripMenuItem_Click);
      // 
      // loopMaintenanceToolStripMenuItem1
      // 
      this.loopMaintenanceToolStripMenuItem1.Image = global::CompactPlusConnect.Properties.Resources.btnLoopMaintenance;
      this.loopMaintenanceToolStripMenuItem1.Name = "loopMaintenanceToolStripMenuItem1";
      resources.ApplyResources(this.loopMaintenanceToolStripMenuItem1, "loopMaintenanceToolStripMenuItem1");
      this.loopMaintenanceToolStripMenuItem1.Click += new System.EventHandler(this.loopMaintenanceToolStripMenuItem1_Click);
      // 
      // firmwareUpdateMenuItem
      // 
      this.firmwareUpdateMenuItem.Name = "firmwareUpdateMenuItem";
      resources.ApplyResources(this.firmwareUpdateMenuItem, "firmwareUpdateMenuItem");
      this.firmwareUpdateMenuItem.Click += new System.EventHandler(this.OnFirmwareUpdateMenuItemClick);
      // 
      // headexchangeToolStripMenuItem
      // 
      this.headexchangeToolStripMenuItem.Name = "headexchangeToolStripMenuItem";
      resources.ApplyResources(this.headexchangeToolStripMenuItem, "headexchangeToolStripMenuItem");
      this.headexchangeToolStripMenuItem.Click += new System.EventHandler(this.headexchangeToolStripMenuItem_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // laserToolStripMenuItem
      // 
      this.laserToolStripMenuItem.CheckOnClick = true;
      this.laserToolStripMenuItem.Image = global::CompactPlusConnect.Properties.Resources.GreenLaserIcon;
      this.laserToolStripMenuItem.Name = "laserToolStripMenuItem";
      resources.ApplyResources(this.laserToolStripMenuItem, "laserToolStripMenuItem");
      this.laserToolStripMenuItem.Click += new System.EventHandler(this.laserToolStripMenuItem_Click);
      // 
      // toolStripSeparator12
      // 
      this.toolStripSeparator12.Name = "toolStripSeparator12";
      resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
      // 
      // AddInstance
      // 
      this.AddInstance.Name = "AddInstance";
      resources.ApplyResources(this.AddInstance, "AddInstance");
      this.AddInstance.Click += new System.EventHandler(this.AddInstance_Click);
      // 
      // InstanceSetupToolStripMenuItem
      // 
      this.InstanceSetupToolStripMenuItem.Name = "InstanceSetupToolStripMenuItem";
      resources.ApplyResources(this.InstanceSetupToolStripMenuItem, "InstanceSetupToolStripMenuItem");
      this.InstanceSetupToolStripMenuItem.Click += new System.EventHandler(this.InstanceSetupToolStripMenuItem_Click);
      // 
      // diagramToolStripMenuItem
      // 
      this.diagramToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem1});
      this.diagramToolStripMenuItem.Name = "diagramToolStripMenuItem";
      resources.ApplyResources(this.diagramToolStripMenuItem, "diagramToolStripMenuItem");
      // 
      // settingsToolStripMenuItem1
      // 
      this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
      resources.ApplyResources(this.settingsToolStripMenuItem1, "settingsToolStripMenuItem1");
      this.settingsToolStripMenuItem1.Click += new System.EventHandler(this.settingsToolStripMenuItem1_Click_1);
      // 
      // viewToolStripMenuItem
      // 
      this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.titleBarToolStripMenuItem,
            this.menuBarToolStripMenuItem,
            this.toolBarToolStripMenuItem,
            this.toolBarCaptionToolStripMenuItem,
            this.statusBarToolStripMenuItem,
            this.diagramToolStripMenuItem1,
            this.alwaysOnTopToolStripMenuItem,
            this.toolStripSeparator5,
            this.temperatureDisplayTopToolStripMenuItem,
            this.temperatureDisplayRightToolStripMenuItem,
            this.toolStripSeparator6,
            this.showAllBarsToolStripMenuItem,
            this.hideAllBarsToolStripMenuItem,
            this.toolStripSeparator7,
            this.externalDisplayToolStripMenuItem,
            this.toolStripSeparator11});
      this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
      resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
      this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem_DropDownOpening);
      // 
      // titleBarToolStripMenuItem
      // 
      this.titleBarToolStripMenuItem.CheckOnClick = true;
      this.titleBarToolStripMenuItem.Name = "titleBarToolStripMenuItem";
      resources.ApplyResources(this.titleBarToolStripMenuItem, "titleBarToolStripMenuItem");
      this.titleBarToolStripMenuItem.Click += new System.EventHandler(this.titleBarToolStripMenuItem_Click);
      // 
      // menuBarToolStripMenuItem
      // 
      this.menuBarToolStripMenuItem.CheckOnClick = true;
      this.menuBarToolStripMenuItem.Name = "menuBarToolStripMenuItem";
      resources.ApplyResources(this.menuBarToolStripMenuItem, "menuBarToolStripMenuItem");
      this.menuBarToolStripMenuItem.Click += new System.EventHandler(this.menuBarToolStripMenuItem_Click);
      // 
      // toolBarToolStripMenuItem
      // 
      this.toolBarToolStripMenuItem.CheckOnClick = true;
      this.toolBarToolStripMenuItem.Name = "toolBarToolStripMenuItem";
      resources.ApplyResources(this.toolBarToolStripMenuItem, "toolBarToolStripMenuItem");
      this.toolBarToolStripMenuItem.Click += new System.EventHandler(this.toolBarToolStripMenuItem_Click);
      // 
      // toolBarCaptionToolStripMenuItem
      // 
      this.toolBarCaptionToolStripMenuItem.CheckOnClick = true;
      this.toolBarCaptionToolStripMenuItem.Name = "toolBarCaptionToolStripMenuItem";
      resources.ApplyResources(this.toolBarCaptionToolStripMenuItem, "toolBarCaptionToolStripMenuItem");
      this.toolBarCaptionToolStripMenuItem.Click += new System.EventHandler(this.toolBarCaptionToolStripMenuItem_Click);
      // 
      // statusBarToolStripMenuItem
      // 
      this.statusBarToolStripMenuItem.CheckOnClick = true;
      this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
      resources.ApplyResources(this.statusBarToolStripMenuItem, "statusBarToolStripMenuItem");
      this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.statusBarToolStripMenuItem_Click);
      // 
      // diagramToolStripMenuItem1
      // 
      this.diagramToolStripMenuItem1.CheckOnClick = true;
      this.diagramToolStripMenuItem1.Name = "diagramToolStripMenuItem1";
      resources.ApplyResources(this.diagramToolStripMenuItem1, "diagramToolStripMenuItem1");
      this.diagramToolStripMenuItem1.Click += new System.EventHandler(this.diagramToolStripMenuItem1_Click);
      // 
      // alwaysOnTopToolStripMenuItem
      // 
      this.alwaysOnTopToolStripMenuItem.CheckOnClick = true;
      this.alwaysOnTopToolStripMenuItem.Name = "alwaysOnTopToolStripMenuItem";
      resources.ApplyResources(this.alwaysOnTopToolStripMenuItem, "alwaysOnTopToolStripMenuItem");
      this.alwaysOnTopToolStripMenuItem.Click += new System.EventHandler(this.alwaysOnTopToolStripMenuItem_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
      // 
      // temperatureDisplayTopToolStripMenuItem
      // 
      this.temperatureDisplayTopToolStripMenuItem.Name = "temperatureDisplayTopToolStripMenuItem";
      resources.ApplyResources(this.temperatureDisplayTopToolStripMenuItem, "temperatureDisplayTopToolStripMenuItem");
      this.temperatureDisplayTopToolStripMenuItem.Click += new System.EventHandler(this.temperatureDisplayTopToolStripMenuItem_Click);
      // 
      // temperatureDisplayRightToolStripMenuItem
      // 
      this.temperatureDisplayRightToolStripMenuItem.Name = "temperatureDisplayRightToolStripMenuItem";
      resources.ApplyResources(this.temperatureDisplayRightToolStripMenuItem, "temperatureDisplayRightToolStripMenuItem");
      this.temperatureDisplayRightToolStripMenuItem.Click += new System.EventHandler(this.temperatureDisplayRightToolStripMenuItem_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
      // 
      // showAllBarsToolStripMenuItem
      // 
      this.showAllBarsToolStripMenuItem.Name = "showAllBarsToolStripMenuItem";
      resources.ApplyResources(this.showAllBarsToolStripMenuItem, "showAllBarsToolStripMenuItem");
      this.showAllBarsToolStripMenuItem.Click += new System.EventHandler(this.showAllBarsToolStripMenuItem_Click);
      // 
      // hideAllBarsToolStripMenuItem
      // 
      this.hideAllBarsToolStripMenuItem.Name = "hideAllBarsToolStripMenuItem";
      resources.ApplyResources(this.hideAllBarsToolStripMenuItem, "hideAllBarsToolStripMenuItem");
      this.hideAllBarsToolStripMenuItem.Click += new System.EventHandler(this.hideAllBarsToolStripMenuItem_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
      // 
      // externalDisplayToolStripMenuItem
      // 
      this.externalDisplayToolStripMenuItem.Name = "externalDisplayToolStripMenuItem";
      resources.ApplyResources(this.externalDisplayToolStripMenuItem, "externalDisplayToolStripMenuItem");
      this.externalDisplayToolStripMenuItem.DropDownOpening += new System.EventHandler(this.externalDisplayToolStripMenuItem_DropDownOpening);
      // 
      // toolStripSeparator11
      // 
      this.toolStripSeparator11.Name = "toolStripSeparator11";
      resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
      // 
      // preferencesToolStripMenuItem
      // 
      this.preferencesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem1,
            this.languageToolStripMenuItem,
            this.configSetupToolStripMenuItem,
            this.setDefaultSoftwareSettingsToolStripMenuItem,
            this.videoSnapshotSetupToolStripMenuItem});
      this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
      resources.ApplyResources(this.preferencesToolStripMenuItem, "preferencesToolStripMenuItem");
      // 
      // optionsToolStripMenuItem1
      // 
      this.optionsToolStripMenuItem1.Name = "optionsToolStripMenuItem1";
      resources.ApplyResources(this.optionsToolStripMenuItem1, "optionsToolStripMenuItem1");
      this.optionsToolStripMenuItem1.Click += new System.EventHandler(this.optionsToolStripMenuItem1_Click);
      // 
      // languageToolStripMenuItem
      // 
      this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createNewLanguageFileToolStripMenuItem});
      this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
      resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
      // 
      // createNewLanguageFileToolStripMenuItem
      // 
      this.createNewLanguageFileToolStripMenuItem.Name = "createNewLanguageFileToolStripMenuItem";
      resources.ApplyResources(this.createNewLanguageFileToolStripMenuItem, "createNewLanguageFileToolStripMenuItem");
      this.createNewLanguageFileToolStripMenuItem.Click += new System.EventHandler(this.createNewLanguageFileToolStripMenuItem_Click);
      // 
      // configSetupToolStripMenuItem
      // 
      this.configSetupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.classicToolStripMenuItem,
            this.systemToolStripMenuItem});
      this.configSetupToolStripMenuItem.Name = "configSetupToolStripMenuItem";
      resources.ApplyResources(this.configSetupToolStripMenuItem, "configSetupToolStripMenuItem");
      // 
      // classicToolStripMenuItem
      // 
      this.classicToolStripMenuItem.CheckOnClick = true;
      this.classicToolStripMenuItem.Name = "classicToolStripMenuItem";
      resources.ApplyResources(this.classicToolStripMenuItem, "classicToolStripMenuItem");
      this.classicToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.ClassicToolstrip_Click);
      // 
      // systemToolStripMenuItem
      // 
      this.systemToolStripMenuItem.Checked = true;
      this.systemToolStripMenuItem.CheckOnClick = true;
      this.systemToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
      this.systemToolStripMenuItem.Name = "systemToolStripMenuItem";
      resources.ApplyResources(this.systemToolStripMenuItem, "systemToolStripMenuItem");
      this.systemToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.SysetmToolstrip_Click);
      // 
      // setDefaultSoftwareSettingsToolStripMenuItem
      // 
      this.setDefaultSoftwareSettingsToolStripMenuItem.Name = "setDefaultSoftwareSettingsToolStripMenuItem";
      resources.ApplyResources(this.setDefaultSoftwareSettingsToolStripMenuItem, "setDefaultSoftwareSettingsToolStripMenuItem");
      this.setDefaultSoftwareSettingsToolStripMenuItem.Click += new System.EventHandler(this.setDefaultSoftwareSettingsToolStripMenuItem_Click);
      // 
      // videoSnapshotSetupToolStripMenuItem
      // 
      this.videoSnapshotSetupToolStripMenuItem.Name = "videoSnapshotSetupToolStripMenuItem";
      resources.ApplyResources(this.videoSnapshotSetupToolStripMenuItem, "videoSnapshotSetupToolStripMenuItem");
      this.videoSnapshotSetupToolStripMenuItem.Click += new System.EventHandler(this.videoSnapshotSetupToolStripMenuItem_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem,
            this.wwwCompanyToolStripMenuItem,
            this.aboutToolStripMenuItem});
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      // 
      // helpToolStripMenuItem
      // 
      this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
      resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
      this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
      // 
      // wwwCompanyToolStripMenuItem
      // 
      this.wwwCompanyToolStripMenuItem.Name = "wwwCompanyToolStripMenuItem";
      resources.ApplyResources(this.wwwCompanyToolStripMenuItem, "wwwCompanyToolStripMenuItem");
      this.wwwCompanyToolStripMenuItem.Tag = "-1";
      this.wwwCompanyToolStripMenuItem.Click += new System.EventHandler(this.wwwCompanyToolStripMenuItem_Click);
      // 
      // aboutToolStripMenuItem
      // 
      this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
      resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
      this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
      // 
      // debugToolStripMenuItem
      // 
      this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logWindowToolStripMenuItem,
            this.logUsbCommandsToolStripMenuItem,
            this.slopeSelectionToolStripMenuItem,
            this.burstModeToolStripMenuItem,
            this.diagramCompressionToolStripMenuItem,
            this.showLogToolStripMenuItem,
            this.showUserDataToolStripMenuItem,
            this.saveDataBufferToFileToolStripMenuItem,
            this.configureBurstStringToolStripMenuItem,
            this.debugTimesToolStripMenuItem});
      this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
      resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
      this.debugToolStripMenuItem.Tag = "-1";
      // 
      // logWindowToolStripMenuItem
      // 
      this.logWindowToolStripMenuItem.Name = "logWindowToolStripMenuItem";
      resources.ApplyResources(this.logWindowToolStripMenuItem, "logWindowToolStripMenuItem");
      this.logWindowToolStripMenuItem.Tag = "-1";
      // 
      // logUsbCommandsToolStripMenuItem
      // 
      this.logUsbCommandsToolStripMenuItem.Name = "logUsbCommandsToolStripMenuItem";
      resources.ApplyResources(this.logUsbCommandsToolStripMenuItem, "logUsbCommandsToolStripMenuItem");
      this.logUsbCommandsToolStripMenuItem.Tag = "-1";
      // 
      // slopeSelectionToolStripMenuItem
      // 
      this.slopeSelectionToolStripMenuItem.Name = "slopeSelectionToolStripMenuItem";
      resources.ApplyResources(this.slopeSelectionToolStripMenuItem, "slopeSelectionToolStripMenuItem");
      this.slopeSelectionToolStripMenuItem.Tag = "-1";
      // 
      // burstModeToolStripMenuItem
      // 
      this.burstModeToolStripMenuItem.Name = "burstModeToolStripMenuItem";
      resources.ApplyResources(this.burstModeToolStripMenuItem, "burstModeToolStripMenuItem");
      this.burstModeToolStripMenuItem.Tag = "-1";
      this.burstModeToolStripMenuItem.Click += new System.EventHandler(this.burstModeToolStripMenuItem_Click_1);
      // 
      // diagramCompressionToolStripMenuItem
      // 
      this.diagramCompressionToolStripMenuItem.Name = "diagramCompressionToolStripMenuItem";
      resources.ApplyResources(this.diagramCompressionToolStripMenuItem, "diagramCompressionToolStripMenuItem");
      this.diagramCompressionToolStripMenuItem.Tag = "-1";
      // 
      // showLogToolStripMenuItem
      // 
      this.showLogToolStripMenuItem.Name = "showLogToolStripMenuItem";
      resources.ApplyResources(this.showLogToolStripMenuItem, "showLogToolStripMenuItem");
      this.showLogToolStripMenuItem.Tag = "-1";
      this.showLogToolStripMenuItem.Click += new System.EventHandler(this.showLogToolStripMenuItem_Click);
      // 
      // showUserDataToolStripMenuItem
      // 
      this.showUserDataToolStripMenuItem.Name = "showUserDataToolStripMenuItem";
      resources.ApplyResources(this.showUserDataToolStripMenuItem, "showUserDataToolStripMenuItem");
      this.showUserDataToolStripMenuItem.Tag = "-1";
      this.showUserDataToolStripMenuItem.Click += new System.EventHandler(this.showUserDataToolStripMenuItem_Click);
      // 
      // saveDataBufferToFileToolStripMenuItem
      // 
      this.saveDataBufferToFileToolStripMenuItem.Name = "saveDataBufferToFileToolStripMenuItem";
      resources.ApplyResources(this.saveDataBufferToFileToolStripMenuItem, "saveDataBufferToFileToolStripMenuItem");
      this.saveDataBufferToFileToolStripMenuItem.Click += new System.EventHandler(this.saveDataBufferToFileToolStripMenuItem_Click);
      // 
      // configureBurstStringToolStripMenuItem
      // 
      this.configureBurstStringToolStripMenuItem.Name = "configureBurstStringToolStripMenuItem";
      resources.ApplyResources(this.configureBurstStringToolStripMenuItem, "configureBurstStringToolStripMenuItem");
      this.configureBurstStringToolStripMenuItem.Click += new System.EventHandler(this.configureBurstStringToolStripMenuItem_Click);
      // 
      // debugTimesToolStripMenuItem
      // 
      this.debugTimesToolStripMenuItem.Name = "debugTimesToolStripMenuItem";
      resources.ApplyResources(this.debugTimesToolStripMenuItem, "debugTimesToolStripMenuItem");
      this.debugTimesToolStripMenuItem.Click += new System.EventHandler(this.debugTimesToolStripMenuItem_Click);
      // 
      // textBox1
      // 
      resources.ApplyResources(this.textBox1, "textBox1");
      this.textBox1.Name = "textBox1";
      // 
      // textBox2
      // 
      resources.ApplyResources(this.textBox2, "textBox2");
      this.textBox2.Name = "textBox2";
      // 
      // CurrentValueTimer
      // 
      this.CurrentValueTimer.Interval = 250;
      this.CurrentValueTimer.Tick += new System.EventHandler(this.CurrentValueTimer_Tick);
      // 
      // statusStrip1
      // 
      this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ComportToolStripStatusLabel,
            this.DeviceToolStripStatusLabel,
            this.CycleToolStripStatusLabel,
            this.PeaksPerSecondsStatusLabel,
            this.EmptyToolStripStatusLabel,
            this.MemoryToolStripStatusLabel});
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.statusStrip1.Name = "statusStrip1";
      // 
      // ComportToolStripStatusLabel
      // 
      this.ComportToolStripStatusLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
      this.ComportToolStripStatusLabel.Name = "ComportToolStripStatusLabel";
      resources.ApplyResources(this.ComportToolStripStatusLabel, "ComportToolStripStatusLabel");
      // 
      // DeviceToolStripStatusLabel
      // 
      this.DeviceToolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
      this.DeviceToolStripStatusLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
      this.DeviceToolStripStatusLabel.Name = "DeviceToolStripStatusLabel";
      resources.ApplyResources(this.DeviceToolStripStatusLabel, "DeviceToolStripStatusLabel");
      // 
      // CycleToolStripStatusLabel
      // 
      this.CycleToolStripStatusLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
      this.CycleToolStripStatusLabel.Name = "CycleToolStripStatusLabel";
      resources.ApplyResources(this.CycleToolStripStatusLabel, "CycleToolStripStatusLabel");
      // 
      // PeaksPerSecondsStatusLabel
      // 
      this.PeaksPerSecondsStatusLabel.Key = "Peaks Per Seconds: ";
      this.PeaksPerSecondsStatusLabel.Name = "PeaksPerSecondsStatusLabel";
      resources.ApplyResources(this.PeaksPerSecondsStatusLabel, "PeaksPerSecondsStatusLabel");
      this.PeaksPerSecondsStatusLabel.Value = null;
      this.PeaksPerSecondsStatusLabel.Click += new System.EventHandler(this.PeaksPerSecondsStatusLabel_Click);
      // 
      // EmptyToolStripStatusLabel
      // 
      this.EmptyToolStripStatusLabel.Name = "EmptyToolStripStatusLabel";
      resources.ApplyResources(this.EmptyToolStripStatusLabel, "EmptyToolStripStatusLabel");
      this.EmptyToolStripStatusLabel.Spring = true;
      // 
      // MemoryToolStripStatusLabel
      // 
      this.MemoryToolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
      this.MemoryToolStripStatusLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
      this.MemoryToolStripStatusLabel.Name = "MemoryToolStripStatusLabel";
      resources.ApplyResources(this.MemoryToolStripStatusLabel, "MemoryToolStripStatusLabel");
      // 
      // StatusStripTimer
      // 
      this.StatusStripTimer.Enabled = true;
      this.StatusStripTimer.Interval = 1000;
      this.StatusStripTimer.Tick += new System.EventHandler(this.StatusStripTimer_Tick);
      // 
      // MainForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ContextMenuStrip = this.GraphContextMenuStrip;
      this.Controls.Add(this.diagramSplitContainer);
      this.Controls.Add(this.toolStripSplitContainer);
      this.Controls.Add(this.PrimaryMenuStrip);
      this.Controls.Add(this.statusStrip1);
      this.Name = "MainForm";
      this.Tag = "-1";
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.diagramSplitContainer.Panel1.ResumeLayout(false);
      this.diagramSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.diagramSplitContainer)).EndInit();
      this.diagramSplitContainer.ResumeLayout(false);
      this.GraphContextMenuStrip.ResumeLayout(false);
      this.toolStripSplitContainer.Panel1.ResumeLayout(false);
      this.toolStripSplitContainer.Panel1.PerformLayout();
      this.toolStripSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.toolStripSplitContainer)).EndInit();
      this.toolStripSplitContainer.ResumeLayout(false);
      this.SecondaryToolStrip.ResumeLayout(false);
      this.SecondaryToolStrip.PerformLayout();
      this.PrimaryMenuStrip.ResumeLayout(false);
      this.PrimaryMenuStrip.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
