/*
 * Parameter dialog for a ratio pyrometer device that shows and edits its configuration across
 * tabbed pages. The device-aware constructor stores the device, burst-to-graph map and camera
 * interface, reselects the last opened tab and drops pages or groups the device cannot use. The
 * Load handler then binds enum values to the combo boxes, loads the device configuration and
 * registers the unit labels. It also shows or hides controls by model capability, applies the
 * temperature unit and fills the controls. The isFillingDialog flag is raised before
 * InitializeComponent and stays set until the end of Load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.Integration;
using System.Xml.Linq;
using System.Xml.Serialization;
using CompactPlusConnect.UI;
using FastCameraInterface;
using FastDiagram;
using PyrometerCommunication;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.CTRatio
{
    public partial class CTRatioParameterForm : ParameterForm
    {
        /// <summary>
        /// Reports the index within the tab collection as it is now, after any pages were removed,
        /// so it can differ from the index the same page had in the designer layout.
        /// </summary>
        public int SelectedTabControlIndex { get { return ParameterTabControl.SelectedIndex; } }
        private Thread ShutDownProcess;
        private Boolean ShutDownProcess_ON;
        /// <summary>
        /// Starts as Cancel in the device constructor.
        /// </summary>
        private DialogResult currentDialogresult;
        private Thread currentCalculateSlopeProcesss;
        private Boolean currentCalculateSlopeProcess_ON;
        /// <summary>
        /// Also handed to the base constructor; supplies the configuration, model info, serial
        /// number and firmware revision read in Load.
        /// </summary>
        private RatioDevice ratioDevice;
        /// <summary>
        /// True when the device configuration has a Relays section; it decides both whether the
        /// relays group is shown and whether the relays control gets its combo boxes bound.
        /// </summary>
        private Boolean relaysSupported;
        private SmartRatioMeasurementForm currentSmartRatioMeasurementForm;
        private Dictionary<string, byte> currentLocalStringtoCommand;
        private Dictionary<string, GraphName> currentLocalStringtoGraphname;
        private byte[] InitialBurstString;
        /// <summary>
        /// Cleared at the end of the device constructor.
        /// </summary>
        private bool BursStringComposerReady;
        /// <summary>
        /// Map supplied by the caller of the device constructor, stored before InitializeComponent
        /// runs.
        /// </summary>
        Dictionary<byte, GraphName> burstToGraphName;

        private CameraInterface currentCameraInterface;

        /// <summary>
        /// Guard for AddUnitLabels: a second call would otherwise add every label to the shared
        /// lists again.
        /// </summary>
        private Boolean unitLabelsHaveBeenAdded;
        private bool smartRatioMeasurementActive;

        private IContainer components;
        private TabPage AdvancedSettingsTabPage;
        private GroupBox UsbCommunicationGroupBox;
        private CheckBox CheckSumCheckBox;
        private TabPage DisplayTabPage;
        private GroupBox VisualAlarmRangesGroupBox;
        private Panel RangePanel8;
        private CheckBox redCheckBox8;
        private CheckBox greenCheckBox8;
        private CheckBox blueCheckBox8;
        private Label TemperatureUnit2Label8;
        private NumericUpDown MaxRangeNumericUpDown8;
        private Label TemperatureUnit1Label8;
        private NumericUpDown MinRangeNumericUpdown8;
        private Panel RangePanel7;
        private CheckBox redCheckBox7;
        private CheckBox greenCheckBox7;
        private CheckBox blueCheckBox7;
        private Label TemperatureUnit2Label7;
        private NumericUpDown MaxRangeNumericUpDown7;
        private Label TemperatureUnit1Label7;
        private NumericUpDown MinRangeNumericUpdown7;
        private Panel RangePanel6;
        private CheckBox redCheckBox6;
        private CheckBox greenCheckBox6;
        private CheckBox blueCheckBox6;
        private Label TemperatureUnit2Label6;
        private NumericUpDown MaxRangeNumericUpDown6;
        private Label TemperatureUnit1Label6;
        private NumericUpDown MinRangeNumericUpdown6;
        private Panel RangePanel5;
        private CheckBox redCheckBox5;
        private CheckBox greenCheckBox5;
        private CheckBox blueCheckBox5;
        private Label TemperatureUnit2Label5;
        private NumericUpDown MaxRangeNumericUpDown5;
        private Label TemperatureUnit1Label5;
        private NumericUpDown MinRangeNumericUpdown5;
        private ComboBox VisualAlarmRangesSourceComboBox;
        private Panel RangePanel4;
        private CheckBox redCheckBox4;
        private CheckBox greenCheckBox4;
        private CheckBox blueCheckBox4;
        private Label TemperatureUnit2Label4;
        private NumericUpDown MaxRangeNumericUpDown4;
        private Label TemperatureUnit1Label4;
        private NumericUpDown MinRangeNumericUpdown4;
        private Label visualAlarmSourceLabel;
        private Panel RangePanel3;
        private CheckBox redCheckBox3;
        private CheckBox greenCheckBox3;
        private CheckBox blueCheckBox3;
        private Label TemperatureUnit2Label3;
        private NumericUpDown MaxRangeNumericUpDown3;
        private Label TemperatureUnit1Label3;
        private NumericUpDown MinRangeNumericUpdown3;
        private Panel RangePanel2;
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
        private Label MaxAttenuationLabel;
        private NumericUpDown MaxAttenuationNumericUpDown;
        private GroupBox postProcessingGroupBox;
        private ComboBox ProcessSourceComboBox;
        private Label ProcessSourceLabel;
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
        /// <summary>
        /// Its SelectedIndex is set from the caller's last page in the constructor and exposed
        /// through SelectedTabControlIndex; Load and the constructor may remove pages from it,
        /// shifting later indices down.
        /// </summary>
        private TabControl ParameterTabControl;
        private Label MaxAttenuationModeLabel;
        private ComboBox MaxAttenuationComboBox;
        private NumericUpDown FixedTRatioValueNumericUpDown;
        private GroupBox FieldCalibrationGroupBox;
        private GroupBox RatioFieldCalibrationGroupBox;
        private Label FieldCalibrationOffsetLabel;
        private Label FieldCalibrationGainLabel;
        private NumericUpDown RatioFieldCalibrationGainNumericUpDown;
        private NumericUpDown RatioFieldCalibrationOffsetNumericUpDown;
        private GroupBox BottomFieldCalibrationGroupBox;
        private Label bottomOffsetLabel;
        private Label bottomGainLabel;
        private NumericUpDown BottomFieldCalibrationGainNumericUpDown;
        private NumericUpDown BottomFieldCalibrationOffsetNumericUpDown;
        private GroupBox TopFieldCalibrationGroupBox;
        private Label TopOffsetLabel;
        private Label topGainLabel;
        private NumericUpDown TopFieldCalibrationGainNumericUpDown;
        private NumericUpDown TopFieldCalibrationOffsetNumericUpDown;
        private Panel InfoPanel;
        private Label FirmwareLabel;
        private Label FirmwareDescriptorLabel;
        private Label SerialNumberLabel;
        private Label SerialNumberDescriptorLabel;
        private Panel MaxAttenuationFixedPanel;
        private CheckBox holdInfiniteTimeCheckBox;
        private UnitLabel FixedTRatioValueUnitLabel;
        private UnitLabel smartAveragingHysteresisUnitLabel;
        private UnitLabel holdHysteresisUnitLabel;
        private UnitLabel holdThresholdUnitLabel;
        private TabPage fieldCalibrationTabPage;
        private GroupBox DistiFieldCalibrationGroupBox;
        private GroupBox ratioDistiGroupBox;
        private Label ratioOffsetDistriLabel;
        private Label ratioGainDistiLabel;
        private NumericUpDown ratioGainDistiNumericUpDown;
        private NumericUpDown ratioOffsetDistiNumericUpDown;
        private GroupBox bottomDistriGroupBox;
        private Label bottomOffsetDistiLabel;
        private Label bottomGainDistiLAbel;
        private NumericUpDown bottomGainDistiNumericUpDown;
        private NumericUpDown bottomOffsetDistiNumericUpDown;
        private GroupBox topDistiGroupBox;
        private Label topOffsetDistiLabel;
        private Label topGainDistiLabel;
        private NumericUpDown topGainDistiNumericUpDown;
        private NumericUpDown topOffsetDistiNUmericUpDown;
        private ComboBox fieldCalibrationModeComboBox;
        private Label ModeDistriLabel;
        private GroupBox p2FieldCalibrationGroupBox;
        private GroupBox p1FieldCalibrationGroupBox;
        private UnitLabel p1ActualT2UnitLabel;
        private UnitLabel p1ActualT1UnitLabel;
        private UnitLabel p1ActualRatioUnitLabel;
        private UnitLabel p1SetUnitLabel;
        private NumericUpDown DistiP2ActualT2NumericUpDown;
        private NumericUpDown DistiP2ActualT1NumericUpDown;
        private NumericUpDown DistiP2ActualRatioNumericUpDown;
        private NumericUpDown p2SetNumericUpDown;
        private UnitLabel p2ActualT2UnitLabel;
        private UnitLabel p2ActualT1UnitLabel;
        private UnitLabel p2ActualRatioUnitLabel;
        private UnitLabel p2SetUnitLabel;
        private NumericUpDown p1ActualT2NumericUpDown;
        private NumericUpDown p1ActualT1NumericUpDown;
        private NumericUpDown p1ActualRatioNumericUpDown;
        private NumericUpDown p1SetNumericUpDown;
        private Button lastValueFieldCalibrationButton;
        private Chart DistiFieldCalibrationChart;
        private GroupBox opticalSetGroupBox;
        private Label opticalSetNumberLAbel;
        private NumericUpDown opticalSetNumericUpDown;
        private GroupBox GeneralGroupBox;
        private ComboBox MainDisplaySourceComboBox;
        private Label MainDisplaySourceLoabel;
        private Button FactoryDefaultButton;
        private Button CancelParameterButton;
        private Button OKButton;
        private Button LoadConfigButton;
        private Button SaveConfigButton;
        private Button SetAsDafaultButton;
        private GroupBox RatioModeGroupBox;
        private RadioButton SmartRatioRadioButton;
        private RadioButton standardRatioRadioButton;
        private GroupBox smartGroupBox;
        private Button TeachInButton;
        private Button LoadExistingSRMDataButton;
        private GroupBox standardGroupBox;
        private TextBox emissivity2TextBox;
        private Label Emissivity2Label;
        private Label EmmissivityLabel;
        private Label SlopeLabel;
        private NumericUpDown EmissivityNumericUpDown;
        private NumericUpDown SlopeNumericUpDown;
        private Label ActualTemperatureLabel;
        private Button CalculateSlopeButton;
        private NumericUpDown ActualTemperatureNumericUpDown;
        private Chart UserFieldCalibrationChart;
        private GroupBox UserP2GroupBox;
        private NumericUpDown UserP2ActualT2NumericUpDown;
        private NumericUpDown UserP2ActualT1NumericUpDown;
        private NumericUpDown UserP2ActualRatioNumericUpDown;
        private NumericUpDown UserP2SetNumericUpDown;
        private UnitLabel UserP2ActualT2Label;
        private UnitLabel UserP2ActualT1Label;
        private UnitLabel UserP2ActualRatioLabel;
        private UnitLabel UserP2SetLabel;
        private GroupBox UserP1FieldCalGroupBox;
        private NumericUpDown UserP1ActualT2NumericUpDown;
        private NumericUpDown UserP1ActualT1NumericUpDown;
        private NumericUpDown UserP1ActualRatioNumericUpDown;
        private NumericUpDown UserP1SetNumericUpDown;
        private UnitLabel UserP1ActualT2Label;
        private UnitLabel UserP1ActualT1Label;
        private UnitLabel UserP1ActualRatioLabel;
        private UnitLabel UserP1SetLabel;
        private ComboBox UserFieldCalModeComboBox;
        private Label UserFieldCalModeLabel;
        private Label minAttnLabel;
        private Panel FixedMinAttnPanel;
        private UnitLabel FixedMinAttnTratioValueLabel;
        private NumericUpDown FixedMinAttnTRatioValueNumericUpDown;
        private Label MinAttnModeLabel;
        private ComboBox MinAttenuationComboBox;
        private NumericUpDown MinAttenuationNumericUpDown;
        private Button UserFieldCalibrationCalculateButton;
        private CheckBox UserFieldCalibrationAutoCalculateCheckbox;
        private Button DistiFieldCalibrationCalculateButton;
        private CheckBox DistiFieldCalibrationAutoCalculateCheckbox;
        private Button SetDistiFieldCalibrationAsDefaultButton;
        private Button UseCurrentValuesDistiP1Button;
        private Button UseCurrentValuesDistiP2Button;
        private Button CurrentValuesUserP2Button;
        private Button CurrentValuesUserP1Button;
        private GroupBox RelaysGroupBox;
        private RelaysControl relaysControl;
        private TabPage videoTabPage;
        private ElementHost elementHost1;
        private VideoControl videoControl;
        private GroupBox LiveDisplay;
        private UnitLabel unitLabelT2;
        private UnitLabel unitLabelT1;
        private UnitLabel unitLabelTRatio;
        private Label labelAttenuation;
        private Label labelT2;
        private Label labelT1;
        private Label labelTratio;
        private Label labelAttenuation1;
        private CompactPlusConnect.DeviceTypes.CTRatio.InterfaceControl interfaceControl1;
        private TabPage BurstStringConfiguration;
        private Label shortDescriptionlabel;
        private DataGridView BurstStringdataGridView;
        private Label composedCommandlabel;
        private TextBox ComposedCommadtextBox;
        private Label warninglabel_embeddedZeros;
        /// <summary>
        /// Hidden at the end of every Load and shown only after an accepted factory-default reset.
        /// </summary>
        private Label factoryDefaultStatus;
        private GroupBox UserInterfaceGroupBox;
        private Button PanelLockButton;
        private ImageList userlockImageList;

        /// <summary>
        /// Builds the controls and applies the translated texts without any device: the base
        /// receives null and no device fields are set.
        /// </summary>
        public CTRatioParameterForm() : base(null)
        {
            this.InitializeComponent();
            // Runs after InitializeComponent because the language texts are applied to controls
            // that must already exist.
            State.Get().ApplyLanguage(this, typeof(CTRatioParameterForm).FullName);
        }
        /// <summary>
        /// lastParameterFormPageOpened is the tab index to reopen; the device, burst map and camera
        /// interface are kept for later use by Load and the video control.
        /// </summary>
        public CTRatioParameterForm(int lastParameterFormPageOpened, RatioDevice ratioDevice, Dictionary<byte, GraphName> loc_burstToGraphName, CameraInterface loc_CameraInterface) : base(ratioDevice)
        {
            // The device and the filling flag are set before InitializeComponent, so they are
            // already in place while the designer code assigns the controls' initial values.
            this.ratioDevice = ratioDevice;
            isFillingDialog = true;
            burstToGraphName = loc_burstToGraphName;
            this.InitializeComponent();
            this.ApplyLanguages();
            currentDialogresult = DialogResult.Cancel;
            ShutDownProcess_ON = false;
            this.FormClosing += (FormClosingFunc);
            currentCameraInterface = loc_CameraInterface;
            currentCalculateSlopeProcess_ON = false;
            // Selected before any page is removed. For a CS video ratio model without IO pins, a
            // saved index of 3 first selects page 3, then after the page at position 2 is removed
            // it becomes 2, the same page in its new position; any positive index is lowered by
            // one, and 0 stays 0.
            ParameterTabControl.SelectedIndex = lastParameterFormPageOpened;
            // A null Relays entry in the device configuration means the device has no relays.
            relaysSupported = ratioDevice.GetConfig().Relays != null;
            if (relaysSupported == false)
            {
                RelaysGroupBox.Visible = false;
            }
            // Only CS video ratio models that report no IO pin lose the third page (position 2);
            // all other models keep every page at this point.
            if (ratioDevice.ratioConfiguration.RatioModelInfo.IsCSVideoRatio && !ratioDevice.ratioConfiguration.RatioModelInfo.IsIOPinAvailbale())
            {
                ParameterTabControl.TabPages.RemoveAt(2);
                if(lastParameterFormPageOpened > 0)
                {
                    ParameterTabControl.SelectedIndex = lastParameterFormPageOpened - 1;
                }
            }
            // Marked not ready at the end of construction.
            this.BursStringComposerReady = false;
        }

        /// <summary>
        /// Texts are looked up by the full type name of this form, the same key the parameterless
        /// constructor uses.
        /// </summary>
        private void ApplyLanguages()
        {
            State.Get().ApplyLanguage(this, typeof(CTRatioParameterForm).FullName);
        }
        /// <summary>
        /// Each combo box is filled from an enum type, with display texts looked up under the
        /// "CompactPlusConnect.CTRatio.Enums" key. Some enums serve two boxes: MaxAttenuationMode
        /// feeds both max and min attenuation, Source feeds the main display and visual alarm
        /// sources, and FieldCalibrationMode feeds both calibration mode boxes. Load calls this
        /// before FillDialog, so the boxes already hold their items when values are selected.
        /// </summary>
        private void BindEnumsToComboBoxes()
        {
            State.Get().FillComboBox<ProcessSource>(ProcessSourceComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<AverageMode>(AveragingModeComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<HoldMode>(HoldModeCombobox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<MaxAttenuationMode>(MaxAttenuationComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<MaxAttenuationMode>(MinAttenuationComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<Source>(MainDisplaySourceComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<Source>(VisualAlarmRangesSourceComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<FieldCalibrationMode>(fieldCalibrationModeComboBox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<FieldCalibrationMode>(UserFieldCalModeComboBox, "CompactPlusConnect.CTRatio.Enums");
            this.outputControl1.BindEnumsToComboBoxes();
            this.outputControl2.BindEnumsToComboBoxes();
            // The IO pin controls receive the model info, and the interface control receives the
            // whole device, so they can bind with model-specific data.
            RatioModelInfo modelInfo = ratioDevice.ratioConfiguration.RatioModelInfo;
            this.ioPinControl1.BindEnumsToComboBoxes(modelInfo);
            this.ioPinControl2.BindEnumsToComboBoxes(modelInfo);
            this.ioPinControl3.BindEnumsToComboBoxes(modelInfo);
            this.interfaceControl1.BindEnumsToComboBoxes(ratioDevice);
            // Skipped when the device has no relays; the relays group is hidden in that case by
            // the constructor.
            if (this.relaysSupported == true)
            {
                this.relaysControl.BindEnumsToComboBoxes<Source>();
            }
        }
        /// <summary>
        /// Registers labels into three shared lists: 16 visual alarm labels (a lower and upper unit
        /// label for each of the 8 ranges), 21 temperature labels and 2 hysteresis labels.
        /// SetFahrenheit walks the temperature and hysteresis lists, so Load calls this first;
        /// otherwise the unit would be applied to empty lists.
        /// </summary>
        private void AddUnitLabels()
        {
            if (unitLabelsHaveBeenAdded)
            { return; }
            // The flag is raised before adding, so the early return above stops any second
            // registration.
            unitLabelsHaveBeenAdded = true;
            visualAlarmUnitLabels.Add(this.TemperatureUnit1Label1);
            visualAlarmUnitLabels.Add(this.TemperatureUnit1Label2);
            visualAlarmUnitLabels.Add(this.TemperatureUnit1Label3);
            visualAlarmUnitLabels.Add(this.TemperatureUnit1Label4);
            visualAlarmUnitLabels.Add(this.TemperatureUnit1Label5);
            visualAlarmUnitLabels.Add(this.TemperatureUnit1Label6);
            visualAlarmUnitLabels.Add(this.TemperatureUnit1Label7);
            visualAlarmUnitLabels.Add(this.TemperatureUnit1Label8);
            visualAlarmUnitLabels.Add(this.TemperatureUnit2Label1);
            visualAlarmUnitLabels.Add(this.TemperatureUnit2Label2);
            visualAlarmUnitLabels.Add(this.TemperatureUnit2Label3);
            visualAlarmUnitLabels.Add(this.TemperatureUnit2Label4);
            visualAlarmUnitLabels.Add(this.TemperatureUnit2Label5);
            visualAlarmUnitLabels.Add(this.TemperatureUnit2Label6);
            visualAlarmUnitLabels.Add(this.TemperatureUnit2Label7);
            visualAlarmUnitLabels.Add(this.TemperatureUnit2Label8);
            temperatureUnitLabels.Add(this.FixedTRatioValueUnitLabel);
            temperatureUnitLabels.Add(this.holdThresholdUnitLabel);
            temperatureUnitLabels.Add(this.p1SetUnitLabel);
            temperatureUnitLabels.Add(this.p1ActualRatioUnitLabel);
            temperatureUnitLabels.Add(this.p1ActualT1UnitLabel);
            temperatureUnitLabels.Add(this.p1ActualT2UnitLabel);
            temperatureUnitLabels.Add(this.p2SetUnitLabel);
            temperatureUnitLabels.Add(this.p2ActualRatioUnitLabel);
            temperatureUnitLabels.Add(this.p2ActualT1UnitLabel);
            temperatureUnitLabels.Add(this.p2ActualT2UnitLabel);
            temperatureUnitLabels.Add(this.unitLabelTRatio);
            temperatureUnitLabels.Add(this.unitLabelT1);
            temperatureUnitLabels.Add(this.unitLabelT2);
            temperatureUnitLabels.Add(this.UserP1SetLabel);
            temperatureUnitLabels.Add(this.UserP1ActualRatioLabel);
            temperatureUnitLabels.Add(this.UserP1ActualT1Label);
            temperatureUnitLabels.Add(this.UserP1ActualT2Label);
            temperatureUnitLabels.Add(this.UserP2SetLabel);
            temperatureUnitLabels.Add(this.UserP2ActualRatioLabel);
            temperatureUnitLabels.Add(this.UserP2ActualT1Label);
            temperatureUnitLabels.Add(this.UserP2ActualT2Label);
            hysteresisUnitLabels.Add(this.holdHysteresisUnitLabel);
            hysteresisUnitLabels.Add(this.smartAveragingHysteresisUnitLabel);
        }
        /// <summary>
        /// Fills the form in a fixed order: device identity, combo items, model boundaries,
        /// configuration, unit labels, capability-based visibility, unit and values, then page
        /// removal and screen fitting. The filling flag covers every step, including the
        /// auto-calculate checkboxes near the end.
        /// </summary>
        private void ParameterForm_Load(object sender, EventArgs e)
        {
            // Raised again so the whole load runs as filling even if the flag was cleared after
            // construction; it is cleared only near the end of this method.
            isFillingDialog = true;
            this.SerialNumberLabel.Text = ratioDevice.ratioConfiguration.SerialNumber.ToString();
            this.FirmwareLabel.Text = ratioDevice.ratioConfiguration.FirmwareRevision.ToString();
            BindEnumsToComboBoxes();
            RatioModelInfo modelInfo = ratioDevice.ratioConfiguration.RatioModelInfo;
            // Model limits are adjusted before the configuration is loaded and shown.
            AdjustBoundaries(modelInfo);
            // A failed configuration read only shows a warning; the load goes on and the dialog is
            // still filled and shown.
            if (LoadPyrometerConfig() == false)
            {
                MessageBox.Show("Warning: An Error accured when reading the device configuration.");
            }
            AddUnitLabels();
            // Each group of controls depends on one model capability: optical sets show the
            // optical set group, dirty window support shows smart ratio and the slope calculation
            // controls, and min attenuation support shows all seven min attenuation controls.
            this.opticalSetGroupBox.Visible = modelInfo.HasOpticalSets();
            SmartRatioRadioButton.Visible = modelInfo.HasDirtyWindow();
            CalculateSlopeButton.Visible = modelInfo.HasDirtyWindow();
            ActualTemperatureLabel.Visible = modelInfo.HasDirtyWindow();
            ActualTemperatureNumericUpDown.Visible = modelInfo.HasDirtyWindow();
            MinAttenuationComboBox.Visible = modelInfo.HasMinAttenuation();
            MinAttenuationNumericUpDown.Visible = modelInfo.HasMinAttenuation();
            minAttnLabel.Visible = modelInfo.HasMinAttenuation();
            MinAttnModeLabel.Visible = modelInfo.HasMinAttenuation();
            FixedMinAttnPanel.Visible = modelInfo.HasMinAttenuation();
            FixedMinAttnTratioValueLabel.Visible = modelInfo.HasMinAttenuation();
            FixedMinAttnTRatioValueNumericUpDown.Visible = modelInfo.HasMinAttenuation();
            // Applied before FillDialog, with the unit taken from the user preference.
            SetFahrenheit(State.Get().Preferences.Fahrenheit);
            FillDialog(false, null);
            // With the Cali preference off, the set-as-default button is hidden and the field
            // calibration page is removed; with it on, both stay.
            this.SetAsDafaultButton.Visible = State.Get().Preferences.Cali;
            if (!State.Get().Preferences.Cali)
            {
                this.ParameterTabControl.TabPages.Remove(fieldCalibrationTabPage);
            }
            // Video devices hide the second and third IO pin groups and the general group, and
            // start the video control with the device and camera interface; other devices lose the
            // video page instead.
            if (ratioDevice.IsVideo == true)
            {
                this.IOPin3GroupBox.Visible = this.IOPin2GroupBox.Visible = this.GeneralGroupBox.Visible = false;
                videoControl.Initialize(ratioDevice, true, null, currentCameraInterface);
            }
            else
            {
                this.ParameterTabControl.TabPages.Remove(this.videoTabPage);
            }
            // reduce font size if the dialog will be too big on the screen.
            if (FormUtil.IsFullyOnScreen(this) == false)
            {
                // The font drops to 8 points, and the form is then resized and moved to the
                // largest rectangle FormUtil reports as still on screen.
                Font = new Font(Font.FontFamily, 8.0f);
                var newRct = FormUtil.BiggestRectangleStillOnScreen(this);
                Size = newRct.Size;
                Location = newRct.Location;
            }
            // Both auto-calculate checkboxes take their state from the stored preferences while
            // the filling flag is still set.
            this.UserFieldCalibrationAutoCalculateCheckbox.Checked = State.Get().Preferences.AutoCalculateUserFieldCalPoints;
            this.DistiFieldCalibrationAutoCalculateCheckbox.Checked = State.Get().Preferences.AutoCalculateDistiFieldCalPoints;
            // From here on, control changes are no longer treated as part of filling the dialog.
            isFillingDialog = false;
            // Hidden on each load, so a status from an earlier reset is never shown when the form
            // opens.
            this.factoryDefaultStatus.Visible = false;
            
        }

        /// <summary>
        /// Adds nothing to the base handler; every value change is passed on to it unchanged.
        /// </summary>
        public override void Control_ValueChanged(object sender, EventArgs e)
        {
            base.Control_ValueChanged(sender, e);
        }

        /// <summary>
        /// The base handler runs first and sets factorydefaulteresetaccepted; the status label then
        /// shows only when the reset was accepted.
        /// </summary>
        protected override void FactoryDefaultButton_Click(object sender, EventArgs e)
        {
            base.FactoryDefaultButton_Click(sender, e);
            this.factoryDefaultStatus.Visible = factorydefaulteresetaccepted;
        }

        /// <summary>
        /// Sets one unit on every label in the temperature and hysteresis lists; the visual alarm
        /// label list is not changed here. With fahrenheit true, all 23 registered labels in those
        /// two lists get Unit.Fahrenheit; with false, Unit.Celsius.
        /// </summary>
        private void SetFahrenheit(Boolean fahrenheit)
        {
            Unit unit = fahrenheit ? Unit.Fahrenheit : Unit.Celsius;
            foreach (UnitLabel label in temperatureUnitLabels)
            {
                label.Unit = unit;
            }
            // Yields the same unit as the first assignment, so hysteresis labels always match the
            // temperature labels.
            unit = fahrenheit ? Unit.Fahrenheit : Unit.Celsius;
            foreach (UnitLabel label in hysteresisUnitLabels)
            {
                label.Unit = unit;
            }
        }
    }
}
