using CompactPlusConnect.DeviceTypes;
using CompactPlusConnect.DeviceTypes.CTxM;
using CompactPlusConnect.UI;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Windows.Forms.VisualStyles;
using Button = System.Windows.Forms.Button;

namespace CompactPlusConnect.CTxM
{
    public partial class CTxMParameterForm : ParameterForm
    {
        CTxMDevice ctxMDevice;

        #region private static stuff

        private Thread ShutDownProcess;
        private bool ShutDownProcess_ON;
        private Thread currentCalculateEmissionProcess;
        private bool currentCalculateEmisivionProcess_ON;
        private double currentTActvalue;
        private System.Threading.Mutex Access_currentTActvalue;
        /// <summary>
        ///  Set_numericUpDownRequestedTemp_OK is "False" when setting the "-" Button before all inputs are read and  "True" 
        ///  when the new values are filled in and can be changed with acepting propper data of the ctxm Device
        ///  This serves to make it possible to read commnds from the 'burst sting configuration Grid we have propper data
        ///  that might not be in the right state as we are seting the fields from scrolling through the data grid
        /// </summary>
        bool Set_numericUpDownRequestedTemp_OK;
        /// <summary>
        /// currentLocalStringtoCoomand is a dictionary between the strings displayed in the Burst sting configuration
        /// the bytes needed to identify the data in the CTxM
        /// </summary>
        Dictionary<string, byte> currentLocalStringtoCommand;

        /// <summary>
        /// currentLocalStringtoGraphname is a dictionary between the strings displayed in the Burst sting configuration
        /// and the graphnames used by the DeviceTypes to selct the right index for the graph
        /// </summary>
        Dictionary<string, GraphName> currentLocalStringtoGraphname;

        /// <summary>
        ///  InitalBurstString hold the current commands the device is configured with
        /// </summary>
        byte[] InitialBurstString;

        bool BursStringComposerReady;
        bool SignalProcessing2_Tabpageactive;
        bool IsIOPin123_SyncRequired;

        #endregion

        Dictionary<byte, GraphName> burstToGraphName;

#if false
        public delegate void SetTextDelegate(Control ctrl, string txt);
#endif
        /// <summary>
        /// Log text sink; CTxMDataCollector.OpenParameterForm points it at its SetText before the
        /// form is shown, and ParameterForm_Load hands it on to the measurement setup.
        /// </summary>
        public SetTextDelegate SetText = new SetTextDelegate(
        (txt) =>
        {
        });

        /// <summary>
        /// This starts as false, meaning the unit labels have not been added yet.
        /// </summary>
        bool unitLabelsHaveBeenAdded = false;

        private System.ComponentModel.IContainer components;
        private Button SaveConfigButton;
        private Button LoadConfigButton;
        private Button FactoryDefaultButton;
        private Button OKButton;
        private Button CancelParameterButton;
        private System.Windows.Forms.Timer MaterialTableUpdateTimer;
        private TabPage AdvancedSettingsTabPage;
        private TabPage DisplayTabPage;
        private GroupBox VisualAlarmRangesGroupBox;
        private Panel panel8;
        private CheckBox redCheckBox8;
        private CheckBox greenCheckBox8;
        private CheckBox blueCheckBox8;
        private Label TemperatureUnit2Label8;
        private NumericUpDown MaxRangeNumericUpDown8;
        private Label TemperatureUnit1Label8;
        private NumericUpDown MinRangeNumericUpdown8;
        private Panel panel7;
        private CheckBox redCheckBox7;
        private CheckBox greenCheckBox7;
        private CheckBox blueCheckBox7;
        private Label TemperatureUnit2Label7;
        private NumericUpDown MaxRangeNumericUpDown7;
        private Label TemperatureUnit1Label7;
        private NumericUpDown MinRangeNumericUpdown7;
        private Panel panel6;
        private CheckBox redCheckBox6;
        private CheckBox greenCheckBox6;
        private CheckBox blueCheckBox6;
        private Label TemperatureUnit2Label6;
        private NumericUpDown MaxRangeNumericUpDown6;
        private Label TemperatureUnit1Label6;
        private NumericUpDown MinRangeNumericUpdown6;
        private Panel rangePanel5;
        private CheckBox redCheckBox5;
        private CheckBox greenCheckBox5;
        private CheckBox blueCheckBox5;
        private Label TemperatureUnit2Label5;
        private NumericUpDown MaxRangeNumericUpDown5;
        private Label TemperatureUnit1Label5;
        private NumericUpDown MinRangeNumericUpdown5;
        private ComboBox VisualAlarmRangesSourceComboBox;
        private Panel panel4;
        private CheckBox redCheckBox4;
        private CheckBox greenCheckBox4;
        private CheckBox blueCheckBox4;
        private Label TemperatureUnit2Label4;
        private NumericUpDown MaxRangeNumericUpDown4;
        private Label TemperatureUnit1Label4;
        private NumericUpDown MinRangeNumericUpdown4;
        private Label label2;
        private Panel panel3;
        private CheckBox redCheckBox3;
        private CheckBox greenCheckBox3;
        private CheckBox blueCheckBox3;
        private Label TemperatureUnit2Label3;
        private NumericUpDown MaxRangeNumericUpDown3;
        private Label TemperatureUnit1Label3;
        private NumericUpDown MinRangeNumericUpdown3;
        private Panel panel2;
        private CheckBox redCheckBox2;
        private CheckBox greenCheckBox2;
        private CheckBox blueCheckBox2;
        private Label TemperatureUnit2Label2;
        private NumericUpDown MaxRangeNumericUpDown2;
        private Label TemperatureUnit1Label2;
        private NumericUpDown MinRangeNumericUpdown2;
        private Panel RangePanel1;
        private CheckBox redCheckBox1;
        private CheckBox greenCheckBox1;
        private CheckBox blueCheckBox1;
        private Label TemperatureUnit2Label1;
        private NumericUpDown MaxRangeNumericUpDown1;
        private Label TemperatureUnit1Label1;
        private NumericUpDown MinRangeNumericUpdown1;
        private Panel HeaderPanel;
        private Label ToLabel;
        private PictureBox pictureBox3;
        private Label FromLabel;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private TabPage IOPinTabPage;
        private GroupBox IOPin3GroupBox;
        private IOPinControl ioPinControl3;
        private GroupBox IOPin1GroupBox;
        private IOPinControl ioPinControl1;
        private GroupBox IOPin2GroupBox;
        private IOPinControl ioPinControl2;
        private TabPage OutputTabPage;
        private GroupBox Output2GroupBox;
        private OutputControl outputControl2;
        private GroupBox Output1GroupBox;
        private OutputControl outputControl1;
        private TabPage SignalProcessingTabPage;
        private GroupBox EmissionGroupBox;
        private Label EmmissivityLabel;
        private Label TransmissionLabel;
        private NumericUpDown EmissivityNumericUpDown;
        private NumericUpDown TransmissionNumericUpDown;
        private GroupBox postProcessingGroupBox;
        private GroupBox AveragingGroupbox;
        private NumericUpDown SmartAveragingThresholdNumericUpDown;
        private ComboBox AveragingModeComboBox;
        private Label averagingModeLabel;
        private NumericUpDown AveragingTimeNumericUpDown;
        private Label AveragingTimeLabel;
        private GroupBox HoldGroupbox;
        private NumericUpDown HoldHysteresisNumericUpDown;
        private NumericUpDown HoldThresholdNumericUpDown;
        private NumericUpDown holdtimeNumericUpDown;
        private Label HoldtimeLabel;
        private ComboBox HoldModeCombobox;
        private Label HoldmodeLabel;
        private TabControl ParameterTabControl;
        private GroupBox FieldCalibrationGroupBox;
        private Label FieldCalibrationOffsetLabel;
        private Label FieldCalibrationGainLabel;
        private NumericUpDown UserFieldCalibrationGainNumericUpDown;
        private NumericUpDown UserFieldCalibrationOffsetNumericUpDown;
        private Panel InfoPanel;
        private Label FirmwareLabel;
        private Label FirmwareDescriptorLabel;
        private Label SerialNumberLabel;
        private Label SerialNumberDescriptorLabel;
        private CheckBox holdInfiniteTimeCheckBox;
        private Button SetAsDafaultButton;
        private UnitLabel smartAveragingHysteresisUnitLabel;
        private UnitLabel holdHysteresisUnitLabel;
        private UnitLabel holdThresholdUnitLabel;
        private TabPage fieldCalibrationTabPage;
        private GroupBox DistiFieldCalibrationGroupBox;
        private Label ratioOffsetDistriLabel;
        private Label ratioGainDistiLabel;
        private NumericUpDown DistiFieldCalibrationGainNumericUpDown;
        private NumericUpDown DistiFieldCalibrationOffsetNumericUpDown;
        private ComboBox DistiFieldCalibrationModeComboBox;
        private Label label1;
        private GroupBox p2FieldCalibrationGroupBox;
        private GroupBox p1FieldCalibrationGroupBox;
        private UnitLabel p1ActualUnitLabel;
        private UnitLabel p1SetUnitLabel;
        private NumericUpDown DistiP2ActualNumericUpDown;
        private NumericUpDown DistiFieldCalibrationP2SetNumericUpDown;
        private UnitLabel p2ActualUnitLabel;
        private UnitLabel p2SetUnitLabel;
        private NumericUpDown DistiFieldCalibrationP1ActualNumericUpDown;
        private NumericUpDown DistiFieldCalibrationP1SetNumericUpDown;
        private Button lastValueFieldCalibrationButton;
        private System.Windows.Forms.DataVisualization.Charting.Chart DistiFieldCalibrationChart;
        private GroupBox GeneralGroupBox;
        private ComboBox MainDisplaySourceComboBox;
        private Label MainDisplaySourceLoabel;
        private NumericUpDown ratioGainDistiNumericUpDown;
        private NumericUpDown p1ActualRatioNumericUpDown;
        private NumericUpDown p2ActualRatioNumericUpDown;
        private GroupBox UserInterfaceGroupBox;
        private Button PanelLockButton;
        private ImageList userlockImageList;
        private GroupBox DigitalOutputAlGroupBox;
        private ComboBox DigitalOutputNormallyComboBox;
        private NumericUpDown DigitalOutputThresholdNumericUpDown;
        private Label DigitalOutputNormallyLabel;
        private Label digitalOutputSourceLabel;
        private ComboBox DigitalOutputModeComboBox;
        private UnitLabel DigitalOutputThresholdLabel;
        private System.Windows.Forms.DataVisualization.Charting.Chart UserFieldCalChart;
        private GroupBox UserFieldCalP2GroupBox;
        private NumericUpDown DistiFieldCalibrationP2ActualNumericUpDown;
        private NumericUpDown UserFieldCalP2SetNumericUpDown;
        private UnitLabel UserFieldCalP2ActualLAbel;
        private UnitLabel UserFieldCalP2SetLabel;
        private GroupBox UserFieldCalP1GroupBox;
        private NumericUpDown UserFieldCalP1ActualNumericUpDown;
        private NumericUpDown UserFieldCalP1SetNumericUpDown;
        private UnitLabel UserFieldCalP1ActualLabel;
        private UnitLabel UserFieldCalP1SetLabel;
        private ComboBox UserFieldCalModeComboBox;
        private Label UserFieldCalModeLabel;
        private GroupBox AmbientTemperatureGroupBox;
        private UnitLabel FixedAmbientTemperatureLabel;
        private NumericUpDown FixedAmbientNumericUpDown;
        private Label AmbientTemperatureModeLabel;
        private ComboBox AmbientTemperatureModeComboBox;
        private GroupBox transmittedRatiationGroupBox;
        private Label TransmittedRatiationExternalLabel;
        private UnitLabel TransmissionRadiationFixTemperatureLabel;
        private NumericUpDown TransmissionRadiationFixTemperatureNumericUpDown;
        private NumericUpDown ObjectTransmissionNumericUpDown;
        private Label ObjectTransmssionLabel;
        private Label ExternalAmbientTemperatureLabel;
        private ComboBox DigitalOutputDifferenceModeComboBox;
        private Label DigitalOutputDifferenceModeLabel;
        private UnitLabel DigitalOutputHystereisLabel;
        private NumericUpDown DigitalOutputHysteresisNumericUpDown;
        private TabPage MaterialTableTabPage;
        private KeyPressAwareDataGridView MaterialTableDatagridView;
        private CheckBox MaterialTableActiveCheckBox;
        private TextBox CurrentMaterialTableTextBox;
        private Label CurrentMaterialTableLabel;
        private Button CalculateUserFieldCalibrationButton;
        private Button UseCurrent2UserFieldCalButton;
        private Button UseCurrent1UserFieldCalButton;
        private CheckBox AlwaysCalculateUserFieldCalibrationCheckbox;
        private Button CalculateDistiFiledCalibrationButton;
        private CheckBox AlwaysCalculateDistiFieldCalibrationCheckBox;
        private Button UseCurrent2FieldCalibrationButton;
        private Button UseCurrent1DistiFieldcalibrationButton;
        private DataGridViewTextBoxColumn MaterialSelected;
        private DataGridViewTextBoxColumn MaterialEntry;
        private DataGridViewTextBoxColumn MaterialEmission;
        private DataGridViewComboBoxColumn MaterialAl2Source;
        private DataGridViewTextBoxColumn MaterialThreshold;
        private DataGridViewTextBoxColumn MaterialHysteresis;
        private DataGridViewCheckBoxColumn MaterialActive;
        private DataGridViewComboBoxColumn MaterialNormally;
        private DataGridViewComboBoxColumn MaterialDifferenceMode;
        private Button SaveFieldCalibrationButton;
        private GroupBox RelaysGroupBox;
        private CompactPlusConnect.UI.RelaysControl relaysControl;
        private BindingSource bindingSource1;
        private TabPage BurstStringConfiguration;
        private Label warninglabel_embeddedZeros;
        private Label composedCommandlabel;
        private TextBox ComposedCommadtextBox;
        private DataGridView BurstStringdataGridView;
        private Label shortDescriptionlabel;
        private Button buttonCalcEmissivityforUserTemp;
        private UnitLabel unitLabelactualTemperature;
        private UnitLabel unitLabelrequestedTemprature;
        private Label labelDisplayActualTemperature;
        private NumericUpDown numericUpDownRequestedTemp;
        private Label labelOutofBoundsMessage;
        private Label factoryDefaultStatus;
        private CompactPlusConnect.DeviceTypes.CTxM.InterfaceControl interfaceControl1;
        private Label label_Matrialtableactive;
        private Label label_overdriven;
        private Label label_Matrialtableactive1;
        private GroupBox ExbarrierGroupBox;
        private Label ExBarrierCustomValueLabel;
        private NumericUpDown ExBarrierCustomValue;
        private Label ExBarrierModeLabel;
        private ComboBox ExBarrierModecomboBox;
        private TabPage measurementSetup;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private CompactPlusConnect.DeviceTypes.CTxM.MeasurementSetup measurementSetup1;
        private TabPage PostprocessingTabPage;
        private GroupBox postProcessingGroupBox_1;
        private GroupBox AveragingGroupbox_1;
        private UnitLabel smartAveragingHysteresisUnitLabel_1;
        private NumericUpDown SmartAveragingThresholdNumericUpDown_1;
        private ComboBox AveragingModeComboBox_1;
        private Label averagingModeLabel_1;
        private NumericUpDown AveragingTimeNumericUpDown_1;
        private Label AveragingTimeLabel_1;
        private GroupBox HoldGroupbox_1;
        private UnitLabel holdHysteresisUnitLabel_1;
        private UnitLabel holdThresholdUnitLabel_1;
        private CheckBox holdInfiniteTimeCheckBox_1;
        private NumericUpDown HoldHysteresisNumericUpDown_1;
        private NumericUpDown HoldThresholdNumericUpDown_1;
        private NumericUpDown holdtimeNumericUpDown_1;
        private Label HoldtimeLabel_1;
        private ComboBox HoldModeCombobox_1;
        private Label HoldmodeLabel_1;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// This is -1 when no tab is selected.
        /// </summary>
        public int SelectedTabControlIndex => ParameterTabControl.SelectedIndex;
        public event Action RequestTabSwitch;

        /// <summary>
        /// This needs ctxMDevice to be set, because the IO pin controls are filled from its model
        /// info. If it is called on a form built with the parameterless constructor, it will throw
        /// on the null device.
        /// </summary>
        private void BindEnumsToComboBoxes()
        {
            State.Get().FillComboBox<AverageMode>(AveragingModeComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<AverageMode>(AveragingModeComboBox_1, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<HoldMode>(HoldModeCombobox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<HoldMode>(HoldModeCombobox_1, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<Source>(MainDisplaySourceComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<Source>(VisualAlarmRangesSourceComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<FieldCalibrationMode>(DistiFieldCalibrationModeComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<FieldCalibrationMode>(UserFieldCalModeComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<Normally>(DigitalOutputNormallyComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<Source>(DigitalOutputModeComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox<DifferenceMode>(DigitalOutputDifferenceModeComboBox, "CompactPlusConnect.CTxM.Enums");
            State.Get().FillComboBox(AmbientTemperatureModeComboBox, "CompactPlusConnect.CTxM.Enums", AmbientTemperatureSource.FixedAmbientTemperature);
            State.Get().FillComboBox<ExBarrierMode>(ExBarrierModecomboBox, "CompactPlusConnect.CTxM.Enums");
            outputControl1.BindEnumsToComboBoxes();
            outputControl2.BindEnumsToComboBoxes();
            var modelInfo = ctxMDevice.ctxMConfiguration.ModelInfo;
            ioPinControl1.BindEnumsToComboBoxes(modelInfo);
            ioPinControl2.BindEnumsToComboBoxes(modelInfo);
            ioPinControl3.BindEnumsToComboBoxes(modelInfo);
            interfaceControl1.BindEnumsToComboBoxes(ctxMDevice);
            relaysControl.BindEnumsToComboBoxes<Source>();
        }

        /// <summary>
        /// This must run after ctxMDevice has been assigned, because the rows are read from its
        /// material table. The existing rows are cleared first so the grid only shows the current
        /// table.
        /// </summary>
        private void InitializeMaterialTable()
        {
            MaterialTableDatagridView.Rows.Clear();
            MaterialTableDatagridView.DataError += OnDataError;
            MaterialTableDatagridView.CellEnter += MaterialTableDatagridView_CellEnter;
            foreach (DataGridViewColumn column in MaterialTableDatagridView.Columns)
            {
                if (column is DataGridViewComboBoxColumn)
                {
                    var comboCol = column as DataGridViewComboBoxColumn;
                    {
                        if (comboCol.Name == MaterialAl2Source.Name)
                        {
                            comboCol.DataSource = Choice.GetChoices<Source>();
                            comboCol.ValueMember = "Value";
                            comboCol.DisplayMember = "Name";
                        }
                        if (comboCol.Name == MaterialDifferenceMode.Name)
                        {
                            comboCol.DataSource = Choice.GetChoices<DifferenceMode>();
                            comboCol.ValueMember = "Value";
                            comboCol.DisplayMember = "Name";

                        }
                        if (comboCol.Name == MaterialNormally.Name)
                        {
                            comboCol.DataSource = Choice.GetChoices<Normally>();
                            comboCol.ValueMember = "Value";
                            comboCol.DisplayMember = "Name";
                        }
                    }
                }
                // The unit preference is read again for every column. It is only used for the
                // threshold and hysteresis headers, which are rebuilt from scratch on each call.
                bool isFahrenheit = State.Get().Preferences.Fahrenheit;
                if (column.Name == MaterialThreshold.Name)
                {
                    // Everything after the first space is cut off before a unit is appended. This
                    // keeps a repeated call from stacking the units, as in "Threshold [°C] [°C]".
                    // The rule assumes the base header text has no space of its own, because
                    // anything after such a space would be lost.
                    if (column.HeaderText.Contains(" "))
                    {
                        column.HeaderText = column.HeaderText.Split(' ')[0];
                    }
                    // A threshold is an absolute temperature, so it is shown in °C or °F.
                    column.HeaderText = column.HeaderText + (isFahrenheit ? " [°F]" : " [°C]");
                }
                if (column.Name == MaterialHysteresis.Name)
                {
                    if (column.HeaderText.Contains(" "))
                    {
                        column.HeaderText = column.HeaderText.Split(' ')[0];
                    }
                    // A hysteresis is a temperature difference, so it is shown in K rather than °C
                    // when Celsius is chosen. With Fahrenheit the difference is labelled °F.
                    column.HeaderText = column.HeaderText + (isFahrenheit ? " [°F]" : " [K]");
                }
                // The selected and number columns are made read-only. Their contents come from the
                // device table and are not for the user to edit.
                if (column.Name == MaterialSelected.Name)
                {
                    column.ReadOnly = true;
                }
                if (column.Name == MaterialEntry.Name)
                {
                    column.ReadOnly = true;
                }
            }
            try
            {
                // If reading an entry throws, the exception is only written to debug output. The
                // rows added before the failure stay in the grid and the rest are missing, so the
                // table can show only part of the entries without any message to the user.
                foreach (var entry in ctxMDevice.ctxMConfiguration.MaterialTable.Entries)
                {
                    // The values in this array are placed by position, so their order must match
                    // the column order in the designer: selected, number, emission, AL2 source,
                    // threshold, hysteresis, active, normally, difference mode. The selected
                    // column gets an empty string. The enum values are cast to int so they can
                    // match the Value member of the combo column choices. A cell value that
                    // matches no choice raises DataError instead of being shown.
                    MaterialTableDatagridView.Rows.Add(new object[] { "", entry.Number, entry.Emission, (int)entry.AL2Source, entry.Threshold, entry.Hysteresis, entry.Active, (int)entry.Normally, (int)entry.DifferenceMode });
                }
            }catch (Exception e)
            {
                Debug.Print(e.Message);
            }
        }

        /// <summary>
        /// Having a DataError handler stops the grid from showing its own error dialog when a cell
        /// value cannot be shown or parsed, for example a combo value that is not in the list.
        /// </summary>
        public void OnDataError(object sender, DataGridViewDataErrorEventArgs args)
        {

            var DataGridViewCell = MaterialTableDatagridView.Rows[args.RowIndex].Cells[args.ColumnIndex];


            foreach (DataGridViewCell cell in MaterialTableDatagridView.Rows[args.RowIndex].Cells)
            {
            }
        }

        private void MaterialTableDatagridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (MaterialTableDatagridView.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                // The edit start is posted with BeginInvoke rather than run inside CellEnter. The
                // grid is still in the middle of changing its current cell when CellEnter fires,
                // so beginning an edit there would act on a cell that is not yet fully current.
                // Posting it lets a single click open the drop-down list without needing a second
                // click.
                MaterialTableDatagridView.BeginInvoke(new Action(delegate
                {
                    // Calling BeginEdit only when no edit is running keeps an edit that is already
                    // open from being restarted, so a value the user has picked is not lost.
                    if (!MaterialTableDatagridView.IsCurrentCellInEditMode)
                        MaterialTableDatagridView.BeginEdit(false);

                    // EditingControl is a combo editing control only when the edit actually
                    // started. The null check covers the case where BeginEdit did not open an
                    // editor, for example on a read-only cell.
                    var dataGridViewComboBoxEditingControl = MaterialTableDatagridView.EditingControl as DataGridViewComboBoxEditingControl;
                    if (dataGridViewComboBoxEditingControl != null)
                        dataGridViewComboBoxEditingControl.DroppedDown = true;
                }));



            }



        }

        /// <summary>
        /// This constructor passes null to the base and never sets ctxMDevice. It subscribes no
        /// Load, Shown or FormClosing handlers, so none of the device-dependent setup runs.
        /// </summary>
        public CTxMParameterForm() : base(null)
        {
            // The flag is raised before InitializeComponent, so anything that reads it while the
            // controls are being created treats those changes as the dialog being filled, not as
            // edits by the user.
            isFillingDialog = true;
            InitializeComponent();
            ApplyLanguage();
        }

        #region Initialize
        public CTxMParameterForm(int lastParameterFormPageOpened, CTxMDevice ctxMDevice, Dictionary<byte, GraphName> loc_burstToGraphName)
            : base(ctxMDevice)
        {
            this.ctxMDevice = ctxMDevice;
            // The flag is set before InitializeComponent for the same reason as in the other
            // constructor. ctxMDevice and burstToGraphName are assigned first so that they are
            // already present during the rest of the setup.
            isFillingDialog = true;
            burstToGraphName = loc_burstToGraphName;
            InitializeComponent();
            ApplyLanguage();

            ShutDownProcess_ON = false;
            FormClosing += FormClosingFunc;
            currentCalculateEmisivionProcess_ON = false;
            currentTActvalue = 0d;
            // A Mutex has thread affinity, so it must be released by the same thread that acquired
            // it. This matters here because the value it guards belongs with the background
            // calculation thread.
            Access_currentTActvalue = new System.Threading.Mutex();
            // The requested temperature input is treated as not ready until real device values
            // have been filled in. Changes made while the burst string grid is being scrolled are
            // therefore not taken as user input.
            Set_numericUpDownRequestedTemp_OK = false;
            labelOutofBoundsMessage.Visible = false;
            label_overdriven.Visible = false;
            ParameterTabControl.SelectedIndex = Math.Max(0, lastParameterFormPageOpened); //returns -1 if none opened so make buttonless for start
            // The current material table name field is only shown in debug mode.
            CurrentMaterialTableLabel.Visible = State.Get().Preferences.Debug;
            CurrentMaterialTableTextBox.Visible = State.Get().Preferences.Debug;
            BursStringComposerReady = false;
            // The IO pin controls start out as needing a sync, so the first load brings them in
            // line with the device.
            IsIOPin123_SyncRequired = true;



            // Each of the three branches below removes the tabs that do not apply to it and
            // subscribes Shown. In the classic branch and in the branch for models without process
            // charts, Load is subscribed to ParameterForm_Load directly. In the measurement setup
            // branch, Load is not subscribed; ParameterForm_Load runs from the Formload event of
            // measurementSetup1 instead. If Load were subscribed there as well, the form load code
            // would run twice.
            if (ctxMDevice.ctxMConfiguration.ModelInfo.HasProcesscharts())
            {

                if (State.Get().Preferences.ClassicParameterSetupenabledforCT)  //the CT15 Class parameters setup will be activated
                {
                    // In the classic setup the temperature model is set on the device before any
                    // tab is shown, so the classic controls read values that match this model.
                    ctxMDevice.SetTempModel(3, makeoldimagingTemp: false);
                    // The classic setup uses the signal processing tab, so the measurement setup
                    // and postprocessing tabs are removed. SignalProcessing2_Tabpageactive stays
                    // false to record this.
                    ParameterTabControl.TabPages.Remove(measurementSetup);
                    ParameterTabControl.TabPages.Remove(PostprocessingTabPage);
                    Load += ParameterForm_Load;
                    Shown += ParametersForm_Shown;
                    SignalProcessing2_Tabpageactive = false;

                }
                else // (State.Get().Preferences.ClassicParameterSetupenabledforCT == false)
                {
                    // In the measurement setup branch the classic signal processing tab is
                    // removed. The postprocessing tab is kept, and SignalProcessing2_Tabpageactive
                    // is set to true.
                    ParameterTabControl.TabPages.Remove(SignalProcessingTabPage);
                    // Init must come before the event subscriptions and the loaded check that
                    // follow, because the hosted setup reads the device when it loads.
                    measurementSetup1.Init(ctxMDevice);
                    // Sync requests and mode changes from the hosted setup are passed on to the IO
                    // pin handlers, so the IO pin tab stays consistent with the settings made
                    // there.
                    measurementSetup1.IOPincontrol_syncrequired += IOPinControl_Syncrequired;
                    measurementSetup1.ModeChanged += IOPinControl_ModeChanged;
                    measurementSetup1.Formload += ParameterForm_Load;
                    if (measurementSetup1.IsLoaded == true)
                    {   //if the measurementSetup1 object was already loaded before the form is shown, we call the MeasurementSetup_Loaded() method now.
                        //This can happen if ParameterDialog is used programmatically or setup_factory default function is used
                        measurementSetup1.MeasurementSetup_Loaded(null, null);
                    }
                    else
                    {
                        //if the measurementSetup1 object was not yet loaded before the form is shown, we create a callback to call the MeasurementSetup_Loaded() method.
                        measurementSetup1.Loaded += measurementSetup1.MeasurementSetup_Loaded;
                    }
                    // Tab switch requests from the hosted setup are handled by this form, because
                    // only the form owns the tab control.
                    measurementSetup1.RequestTabSwitch += MeasurementSetup_RequestTabSwitch;
                    Shown += ParametersForm_Shown;
                    SignalProcessing2_Tabpageactive = true;
                }
            }
            else
            {
                // Models without process charts get neither the measurement setup tab nor the
                // postprocessing tab, whatever the user's preference is.
                ParameterTabControl.TabPages.Remove(measurementSetup);
                ParameterTabControl.TabPages.Remove(PostprocessingTabPage);
                Load += ParameterForm_Load;
                Shown += ParametersForm_Shown;
                SignalProcessing2_Tabpageactive = false;
            }

        }

        #endregion
    }
}
