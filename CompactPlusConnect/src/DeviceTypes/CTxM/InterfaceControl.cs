/*
 * Edits a device's communication interface in a WinForms panel: the bus mode, the baud rate and
 * the multidrop address. BindEnumsToComboBoxes must run first, because it builds the two
 * index-keyed maps, stacks the mode group boxes and fills the combo boxes. Fill then copies a
 * CTxMConfiguration into the editors and selects the mode last, which shows that mode's group box.
 * Apply reads the selected mode back and sends its address and baud rate to a CTxMDevice. Every
 * editor change, including changes caused by Fill, is forwarded through the ValueChanged event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PyrometerCommunication.CTxM;
using Pyro;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.DeviceTypes.CTxM
{
    /// <summary>
    /// Settings panel with one parameter group box per bus mode. Only the group box whose index
    /// matches the selected Mode item is visible, and Apply writes that mode's settings to the
    /// device.
    /// </summary>
    public class InterfaceControl : UserControl
    {
        // ==========================================================================================
        // Private Fields
        // ------------------------------------------------------------------------------------------

        private Dictionary<int, GroupBox> groupBoxes;
        /// <summary>
        /// Shares its keys with groupBoxes. Both are keyed by the item index in ModeComboBox, so
        /// the order of the Add calls must match the order of the Mode items.
        /// </summary>
        private Dictionary<int, BusMode> busmode;

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components;
        private NumericUpDown RS485_BaseAddress_CT;
        private Label RS485Addresslabel_CT;
        private GroupBox RS485groupBox;
        private ComboBox RS485Baudrate_combobox;
        private ComboBox ModeComboBox;
        private Label RS485Baudratelabel;
        private Label RS485Terminallabel;
        private ComboBox TerminalR_RS485_combobox;
        private NumericUpDown RS485baseaddress_numericUpDown;
        private Label RS485BaseaddressLabel;
        private GroupBox ModbusgroupBox;
        private NumericUpDown Modbus_NodeIDnumericUpDown;
        private Label ModbusNodeID;
        private Label ModbusTerminalRlabel;
        private ComboBox TerminalR_Modbus_combobox;
        private Label ModbusBaudratelabel;
        private GroupBox RS422groupBox;
        private ComboBox RS422Baudrate_combobox;
        private Label RS422Baudratelabel;
        private Label RS422Terminallabel;
        private ComboBox TerminalR_RS422_combobox;
        private Label ModeLabel;
        private GroupBox InterfaceGroupBox;
        private ComboBox ModbusBaudrate_combobox;
        private GroupBox RS232_groupBox_CTdev;
        private ComboBox RS232Baudrate_combobox_CT;
        private Label RS232Baudratelabel_CT;
        private GroupBox RS485_groupBox_CTdev;
        private ComboBox RS485Baudrate_comboBox_CT;
        private Label RS485Baudratelabel_CT;
        private GroupBox USB_groupBox_CTdev;
        private GroupBox Ethernet_groupBox_CTdev;
        private GroupBox Modbus_groupBox_CTdev;
        private ComboBox USBBaudrate_combobox_CT;
        private Label USBBaudratelabel_CT;
        private GroupBox Modul_groupBox_CTdev;
        private ComboBox ModulBaudrate_combobox_CT;
        private Label ModulBaudratelabel_CT;
        private Label ModulCTAddresslabel_CT;
        private NumericUpDown Modul_MultiDropNumericUpDown;
        private GroupBox RS422_groupBox_CTdev;
        private ComboBox RS422Baudrate_comboBox_CT;
        private Label RS422Baudratelabel_CT;
        private Label RS232Addresslabel_CT;
        private Label USBAddresslabel_CT;
        private Label EthernetAddresslabel_CT;
        private Label EthernetBaudratelabel_CT;
        private Label ModbusCTAddresslabel_CT;
        private Label ModbusCTBaudratelabel_CT;
        private Label RS422Addresslabel_CT;
        /// <summary>
        /// Fixed text "0". Apply sends multidrop address 0 for this mode, as it does for USB,
        /// RS422, Ethernet and Modbus, whose boxes carry the same label.
        /// </summary>
        private Label RS232_BaseAddress_CT;
        private Label USB_BaseAddress_CT;
        private Label EthernetBaudrate_CT;
        private Label Ethernet_BaseAddress_CT;
        private Label RS422_BaseAddress_CT;
        private Label Modbus_BaseAddress_CT;
        private Label ModbusBaudrate_CT;
        /// <summary>
        /// Placeholder whose Location is copied to every mode group box. That Location is relative
        /// to InterfaceGroupBox at (3, 3), while the mode boxes sit directly in this control. They
        /// therefore land at (10, 56) in the control, 3 pixels up and left of the placeholder's own
        /// spot at (13, 59).
        /// </summary>
        private GroupBox Designtimelocation;

        // ==========================================================================================
        // Public Events
        // ------------------------------------------------------------------------------------------

        public event EventHandler ValueChanged;

        // ==========================================================================================
        // Class Constuctor
        // ------------------------------------------------------------------------------------------

        public InterfaceControl()
        {
            // After construction the combo boxes are empty and groupBoxes and busmode are null, so
            // Fill and Apply both need BindEnumsToComboBoxes to have run; Fill would throw on the
            // empty combo boxes.
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        // ==========================================================================================
        // Event Handler
        // ------------------------------------------------------------------------------------------

        private void InterfaceControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Drops the first character of every item text, so "_9600" becomes "9600". It must run
        /// exactly once after each fill, because a second pass would cut a digit that int.Parse in
        /// GetComboBoxBaudRate relies on.
        /// </summary>
        private void RemoveunderlinefromBaudrates(ComboBox currentcombobox)
        {
            for (int i = 0; i < currentcombobox.Items.Count; i++)
            {
                var itemvalue = currentcombobox.Items[i].ToString();
                // Assigning Items[i] replaces the entry in place, so Count and order stay as
                // filled, which Fill relies on when it uses the baud setting as an index. An empty
                // text makes Substring(1) throw, and a one-character text becomes empty and later
                // fails int.Parse.
                currentcombobox.Items[i] = itemvalue.Substring(1);
            }
        }

        // ==========================================================================================
        // Public Methods
        // ------------------------------------------------------------------------------------------

        internal void BindEnumsToComboBoxes(CTxMDevice ctxMconfiguration)
        {
            bool firstelementisempty = false;
            int i = 0;
            groupBoxes = new Dictionary<int, GroupBox>();
            busmode = new Dictionary<int, BusMode>();
            List<BusMode> buses = new List<BusMode>();

            groupBoxes.Add(i, Modul_groupBox_CTdev);
            // The post-increment gives both maps the same key before i moves on, yielding ModulBus
            // 0, RS232 1, USB 2, RS422 3, RS485 4, Ethernet 5 and Modbus 6.
            busmode.Add(i++, BusMode.ModulBus);
            // Index 0 still maps to ModulBus. Only its displayed text is blanked further down.
            firstelementisempty = true;
            groupBoxes.Add(i, RS232_groupBox_CTdev);
            busmode.Add(i++, BusMode.RS232);
            groupBoxes.Add(i, USB_groupBox_CTdev);
            busmode.Add(i++, BusMode.USB);
            groupBoxes.Add(i, RS422_groupBox_CTdev);
            busmode.Add(i++, BusMode.RS422);
            groupBoxes.Add(i, RS485_groupBox_CTdev);
            busmode.Add(i++, BusMode.RS485);
            groupBoxes.Add(i, Ethernet_groupBox_CTdev);
            busmode.Add(i++, BusMode.Ethernet);
            groupBoxes.Add(i, Modbus_groupBox_CTdev);
            busmode.Add(i++, BusMode.Modbus);

            // All mode group boxes are stacked on the hidden placeholder's position and start
            // hidden. ModeComboBox_SelectedIndexChanged then shows exactly one of them.
            Point point = Designtimelocation.Location;
            Designtimelocation.Visible = false;
            foreach (var key in groupBoxes)
            {
                key.Value.Visible = false;
                key.Value.Location = point;
            }

            State.Get().FillComboBox<BusMode>(ModeComboBox, "CompactPlusConnect.CTRatio.Enums", buses.ToArray<BusMode>());
            // The flag is set unconditionally above, so item 0 is always blanked.
            if(firstelementisempty)
            {
                // Overwrites the item text only. Selecting index 0 still applies BusMode.ModulBus.
                ModeComboBox.Items[0] = "";
            }

            State.Get().FillComboBox<RSxxBaudrate>(RS485Baudrate_combobox, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(RS485Baudrate_combobox);
            State.Get().FillComboBox<RSxxBaudrate>(RS422Baudrate_combobox, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(RS422Baudrate_combobox);

            // These five _CT combo boxes are the ones Apply reads. Each fill is followed by
            // exactly one strip pass, so their texts parse as plain numbers in
            // GetComboBoxBaudRate.
            State.Get().FillComboBox<RSxxBaudrate>(ModulBaudrate_combobox_CT, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(ModulBaudrate_combobox_CT);
            State.Get().FillComboBox<RSxxBaudrate>(RS232Baudrate_combobox_CT, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(RS232Baudrate_combobox_CT);
            State.Get().FillComboBox<RSxxBaudrate>(RS485Baudrate_comboBox_CT, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(RS485Baudrate_comboBox_CT);
            State.Get().FillComboBox<RSxxBaudrate>(RS422Baudrate_comboBox_CT, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(RS422Baudrate_comboBox_CT);
            State.Get().FillComboBox<RSxxBaudrate>(USBBaudrate_combobox_CT, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(USBBaudrate_combobox_CT);
        }

        /// <summary>
        /// Applies the Parameters to the connected device
        /// </summary>
        internal void Apply(CTxMDevice ctxMDevice, bool force = false)
        {
            // BindEnumsToComboBoxes must have run first, otherwise busmode is null.
            BusMode value = BusMode.ModulBus;

            // With no mode selected, SelectedIndex is -1, no key matches, and nothing is written
            // to the device.
            if (busmode.TryGetValue(ModeComboBox.SelectedIndex, out value))
            {
                // Set before any device call, so the mode is recorded even if a later call throws.
                // Fill reads this property back to reselect the same item.
                ctxMDevice.ctxMConfiguration.SessionInterfaceModeSelected = value;

                switch (value)
                {
                    case BusMode.RS232:
                        // Only RS485 and ModulBus take the address from a numeric control; the
                        // other five modes send 0.
                        ctxMDevice.SetMultidropAddress(0);
                        ctxMDevice.SetBaudRateConfig(BaudRateConfigExtension.FromBaudRate(GetComboBoxBaudRate(RS232Baudrate_combobox_CT)), force);
                        break;
                    case BusMode.RS422:
                        ctxMDevice.SetMultidropAddress(0);
                        ctxMDevice.SetBaudRateConfig(BaudRateConfigExtension.FromBaudRate(GetComboBoxBaudRate(RS422Baudrate_comboBox_CT)), force);
                        break;
                    case BusMode.RS485:
                        // The control's range is 1..79, so the byte cast never truncates.
                        ctxMDevice.SetMultidropAddress((byte)RS485_BaseAddress_CT.Value);
                        ctxMDevice.SetBaudRateConfig(BaudRateConfigExtension.FromBaudRate(GetComboBoxBaudRate(RS485Baudrate_comboBox_CT)), force);
                        _ = ctxMDevice.GetConfig().BaudRateConfig;
                        break;
                    case BusMode.USB:
                        ctxMDevice.SetMultidropAddress(0);
                        ctxMDevice.SetBaudRateConfig(BaudRateConfigExtension.FromBaudRate(GetComboBoxBaudRate(USBBaudrate_combobox_CT)), force);
                        break;
                    case BusMode.Ethernet:
                        ctxMDevice.SetMultidropAddress(0);
                        // Ethernet and Modbus always use 115200, matching the fixed "115200"
                        // labels on their group boxes.
                        ctxMDevice.SetBaudRateConfig(BaudRateConfigExtension.FromBaudRate(BaudRate._115200), force);
                        _ = ctxMDevice.GetConfig().BaudRateConfig;
                        break;
                    case BusMode.Modbus:
                        ctxMDevice.SetMultidropAddress(0);
                        ctxMDevice.SetBaudRateConfig(BaudRateConfigExtension.FromBaudRate(BaudRate._115200), force);
                        break;
                    case BusMode.ModulBus:
                        // Modul_MultiDropNumericUpDown ranges over 0..79, so the cast is exact
                        // and, unlike in the RS485 branch, address 0 can be sent. Only this call
                        // passes an explicit second argument to SetMultidropAddress.
                        ctxMDevice.SetMultidropAddress((byte)Modul_MultiDropNumericUpDown.Value, false);
                        ctxMDevice.SetBaudRateConfig(BaudRateConfigExtension.FromBaudRate(GetComboBoxBaudRate(ModulBaudrate_combobox_CT)), force);
                        break;
                    // Each of the seven modes in busmode has its own case, so this branch is
                    // reached only by a BusMode value added to the map without a case.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Example: selected text "9600" parses to 9600 and becomes (BaudRate)9600, which the
        /// callers pass through FromBaudRate into SetBaudRateConfig.
        /// </summary>
        protected Pyro.BaudRate GetComboBoxBaudRate(ComboBox comboBox)
        {
            // Works only because the item text is the bare number and the BaudRate values equal
            // those numbers. With nothing selected, SelectedItem is null and int.Parse throws. The
            // cast does not check that the number is a defined BaudRate.
            return (BaudRate)int.Parse((string)comboBox.SelectedItem);
        }

        /// <summary>
        /// Bounds are inclusive. On RS485_BaseAddress_CT (1..79), 1 and 79 pass while 0 and 80
        /// fail; on Modul_MultiDropNumericUpDown (0..79), 0 passes.
        /// </summary>
        private bool CheckNummricUpDownRange(NumericUpDown currentNumericUpDown, int value)
        {
            // The int is promoted to decimal for these comparisons.
            if (value < currentNumericUpDown.Minimum)
            {
                return false;
            }
            if (value > currentNumericUpDown.Maximum)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the paramters to the control
        /// </summary>
        internal void Fill(CTxMConfiguration ctxMConfiguration)
        {
            // Uses the device's single baud setting, without the permanent bit 0x80, as the item
            // index in every baud combo box, so enum order must equal item order. Each assignment
            // also fires SelectedIndexChanged, raising ValueChanged during Fill.
            ModulBaudrate_combobox_CT.SelectedIndex = (byte)ctxMConfiguration.BaudRateConfig & ~0x80;
            // Example: a BaudRateConfig of 0x83 gives 0x83 & ~0x80 = 3, so item 3 is selected in
            // all five boxes. A result at or beyond the item count makes the SelectedIndex setter
            // throw.
            RS232Baudrate_combobox_CT.SelectedIndex = (byte)ctxMConfiguration.BaudRateConfig & ~0x80;
            RS485Baudrate_comboBox_CT.SelectedIndex = (byte)ctxMConfiguration.BaudRateConfig & ~0x80;
            RS422Baudrate_comboBox_CT.SelectedIndex = (byte)ctxMConfiguration.BaudRateConfig & ~0x80;
            USBBaudrate_combobox_CT.SelectedIndex = (byte)ctxMConfiguration.BaudRateConfig & ~0x80;

            // Assigning an out-of-range Value to a NumericUpDown throws. An out-of-range address
            // therefore leaves the previous value in place. This control's range is 0..79.
            if (CheckNummricUpDownRange(Modul_MultiDropNumericUpDown, ctxMConfiguration.MultiDropAddress))
            {
                // NumericUpDown raises ValueChanged only when the value actually differs, so
                // refilling the same address does not notify listeners.
                Modul_MultiDropNumericUpDown.Value = ctxMConfiguration.MultiDropAddress;
            }

            // RS485_BaseAddress_CT has a minimum of 1, so an address of 0 cannot be shown and is
            // displayed as 1 instead.
            if (ctxMConfiguration.MultiDropAddress != 0)
            {
                if (CheckNummricUpDownRange(RS485_BaseAddress_CT, ctxMConfiguration.MultiDropAddress))
                {
                    RS485_BaseAddress_CT.Value = ctxMConfiguration.MultiDropAddress;
                }
            }
            else
            {
                // As a result, a Fill followed by Apply in RS485 mode sends address 1 where the
                // configuration held 0.
                RS485_BaseAddress_CT.Value = 1;
            }
            // If no mode matches, FirstOrDefault yields a default pair with Key 0, which selects
            // the ModulBus item. This assignment also triggers the group box visibility update.
            ModeComboBox.SelectedIndex = busmode.FirstOrDefault(x => x.Value.Equals(ctxMConfiguration.SessionInterfaceModeSelected)).Key;
        }

        // ==========================================================================================
        // Events 
        // ------------------------------------------------------------------------------------------

        private void ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Listeners are notified before the visible group box changes.
            Control_ValueChanged(sender, e);

            // Index 0, whose item text is blank, still shows Modul_groupBox_CTdev, the box keyed
            // to ModulBus.
            foreach (var key in groupBoxes)
            {
                // A SelectedIndex of -1 matches no key and hides every group box.
                if (key.Key == ModeComboBox.SelectedIndex)
                    key.Value.Visible = true;
                else
                    key.Value.Visible = false;
            }
        }

        /// <summary>
        /// Shared handler that InitializeComponent wires to every baud and terminal combo box and
        /// every numeric control; the mode handler calls it too. It forwards the original sender,
        /// so listeners receive the inner control, not this InterfaceControl.
        /// </summary>
        private void Control_ValueChanged(Object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(sender, e);
        }

        // ==========================================================================================
        // Designer
        // ------------------------------------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Control's own Dispose disposes the child controls, so all group boxes and editors
            // are released through this call.
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit on each NumericUpDown defers range checks until EndInit, so Minimum, Maximum
        /// and Value can be set in any order. SuspendLayout batches layout until the ResumeLayout
        /// calls at the end. The mode group boxes get scattered design-time positions on a 1369 by
        /// 567 surface, which BindEnumsToComboBoxes later replaces. Because they are added to
        /// Controls before InterfaceGroupBox, they sit above it in z-order and draw over its lower
        /// part.
        /// </summary>
        private void InitializeComponent()
        {
            this.RS485_BaseAddress_CT = new System.Windows.Forms.NumericUpDown();
            this.RS485Addresslabel_CT = new System.Windows.Forms.Label();
            this.RS485groupBox = new System.Windows.Forms.GroupBox();
            this.RS485Baudrate_combobox = new System.Windows.Forms.ComboBox();
            this.RS485Baudratelabel = new System.Windows.Forms.Label();
            this.RS485Terminallabel = new System.Windows.Forms.Label();
            this.TerminalR_RS485_combobox = new System.Windows.Forms.ComboBox();
            this.RS485baseaddress_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.RS485BaseaddressLabel = new System.Windows.Forms.Label();
            this.ModbusgroupBox = new System.Windows.Forms.GroupBox();
            this.ModbusBaudrate_combobox = new System.Windows.Forms.ComboBox();
            this.Modbus_NodeIDnumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ModbusNodeID = new System.Windows.Forms.Label();
            this.ModbusTerminalRlabel = new System.Windows.Forms.Label();
            this.TerminalR_Modbus_combobox = new System.Windows.Forms.ComboBox();
            this.ModbusBaudratelabel = new System.Windows.Forms.Label();
            this.ModeComboBox = new System.Windows.Forms.ComboBox();
            this.RS422groupBox = new System.Windows.Forms.GroupBox();
            this.RS422Baudrate_combobox = new System.Windows.Forms.ComboBox();
            this.RS422Baudratelabel = new System.Windows.Forms.Label();
            this.RS422Terminallabel = new System.Windows.Forms.Label();
            this.TerminalR_RS422_combobox = new System.Windows.Forms.ComboBox();
            this.ModeLabel = new System.Windows.Forms.Label();
            this.InterfaceGroupBox = new System.Windows.Forms.GroupBox();
            this.Designtimelocation = new System.Windows.Forms.GroupBox();
            this.Modul_groupBox_CTdev = new System.Windows.Forms.GroupBox();
            this.ModulBaudrate_combobox_CT = new System.Windows.Forms.ComboBox();
            this.ModulBaudratelabel_CT = new System.Windows.Forms.Label();
            this.ModulCTAddresslabel_CT = new System.Windows.Forms.Label();
            this.Modul_MultiDropNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.RS232_groupBox_CTdev = new System.Windows.Forms.GroupBox();
            this.RS232_BaseAddress_CT = new System.Windows.Forms.Label();
            this.RS232Addresslabel_CT = new System.Windows.Forms.Label();
            this.RS232Baudrate_combobox_CT = new System.Windows.Forms.ComboBox();
            this.RS232Baudratelabel_CT = new System.Windows.Forms.Label();
            this.RS485_groupBox_CTdev = new System.Windows.Forms.GroupBox();
            this.RS485Baudrate_comboBox_CT = new System.Windows.Forms.ComboBox();
            this.RS485Baudratelabel_CT = new System.Windows.Forms.Label();
            this.USB_groupBox_CTdev = new System.Windows.Forms.GroupBox();
            this.USB_BaseAddress_CT = new System.Windows.Forms.Label();
            this.USBAddresslabel_CT = new System.Windows.Forms.Label();
            this.USBBaudrate_combobox_CT = new System.Windows.Forms.ComboBox();
            this.USBBaudratelabel_CT = new System.Windows.Forms.Label();
            this.Ethernet_groupBox_CTdev = new System.Windows.Forms.GroupBox();
            this.Ethernet_BaseAddress_CT = new System.Windows.Forms.Label();
            this.EthernetBaudrate_CT = new System.Windows.Forms.Label();
            this.EthernetAddresslabel_CT = new System.Windows.Forms.Label();
            this.EthernetBaudratelabel_CT = new System.Windows.Forms.Label();
            this.Modbus_groupBox_CTdev = new System.Windows.Forms.GroupBox();
            this.Modbus_BaseAddress_CT = new System.Windows.Forms.Label();
            this.ModbusBaudrate_CT = new System.Windows.Forms.Label();
            this.ModbusCTAddresslabel_CT = new System.Windows.Forms.Label();
            this.ModbusCTBaudratelabel_CT = new System.Windows.Forms.Label();
            this.RS422_groupBox_CTdev = new System.Windows.Forms.GroupBox();
            this.RS422_BaseAddress_CT = new System.Windows.Forms.Label();
            this.RS422Addresslabel_CT = new System.Windows.Forms.Label();
            this.RS422Baudrate_comboBox_CT = new System.Windows.Forms.ComboBox();
            this.RS422Baudratelabel_CT = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.RS485_BaseAddress_CT)).BeginInit();
            this.RS485groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RS485baseaddress_numericUpDown)).BeginInit();
            this.ModbusgroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Modbus_NodeIDnumericUpDown)).BeginInit();
            this.RS422groupBox.SuspendLayout();
            this.InterfaceGroupBox.SuspendLayout();
            this.Modul_groupBox_CTdev.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Modul_MultiDropNumericUpDown)).BeginInit();
            this.RS232_groupBox_CTdev.SuspendLayout();
            this.RS485_groupBox_CTdev.SuspendLayout();
            this.USB_groupBox_CTdev.SuspendLayout();
            this.Ethernet_groupBox_CTdev.SuspendLayout();
            this.Modbus_groupBox_CTdev.SuspendLayout();
            this.RS422_groupBox_CTdev.SuspendLayout();
            this.SuspendLayout();
            // 
            // RS485_BaseAddress_CT
            // 
            this.RS485_BaseAddress_CT.Location = new System.Drawing.Point(163, 50);
            this.RS485_BaseAddress_CT.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS485_BaseAddress_CT.Maximum = new decimal(new int[] { 79, 0, 0, 0 });
            this.RS485_BaseAddress_CT.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.RS485_BaseAddress_CT.Name = "RS485_BaseAddress_CT";
            this.RS485_BaseAddress_CT.Size = new System.Drawing.Size(76, 20);
            this.RS485_BaseAddress_CT.TabIndex = 1;
            this.RS485_BaseAddress_CT.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.RS485_BaseAddress_CT.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // RS485Addresslabel_CT
            // 
            this.RS485Addresslabel_CT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.RS485Addresslabel_CT.Location = new System.Drawing.Point(13, 51);
            this.RS485Addresslabel_CT.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.RS485Addresslabel_CT.Name = "RS485Addresslabel_CT";
            this.RS485Addresslabel_CT.Size = new System.Drawing.Size(117, 15);
            this.RS485Addresslabel_CT.TabIndex = 0;
            this.RS485Addresslabel_CT.Text = "Baseaddress:";
            // 
            // RS485groupBox
            // 
            this.RS485groupBox.Controls.Add(this.RS485Baudrate_combobox);
            this.RS485groupBox.Controls.Add(this.RS485Baudratelabel);
            this.RS485groupBox.Controls.Add(this.RS485Terminallabel);
            this.RS485groupBox.Controls.Add(this.TerminalR_RS485_combobox);
            this.RS485groupBox.Controls.Add(this.RS485baseaddress_numericUpDown);
            this.RS485groupBox.Controls.Add(this.RS485BaseaddressLabel);
            this.RS485groupBox.Location = new System.Drawing.Point(326, 27);
            this.RS485groupBox.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS485groupBox.Name = "RS485groupBox";
            this.RS485groupBox.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS485groupBox.Size = new System.Drawing.Size(278, 101);
            this.RS485groupBox.TabIndex = 10;
            this.RS485groupBox.TabStop = false;
            this.RS485groupBox.Text = "RS485";
            // 
            // RS485Baudrate_combobox
            // 
            this.RS485Baudrate_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RS485Baudrate_combobox.FormattingEnabled = true;
            this.RS485Baudrate_combobox.Location = new System.Drawing.Point(163, 45);
            this.RS485Baudrate_combobox.Name = "RS485Baudrate_combobox";
            this.RS485Baudrate_combobox.Size = new System.Drawing.Size(84, 21);
            this.RS485Baudrate_combobox.TabIndex = 15;
            this.RS485Baudrate_combobox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // RS485Baudratelabel
            // 
            this.RS485Baudratelabel.AutoSize = true;
            this.RS485Baudratelabel.Location = new System.Drawing.Point(13, 48);
            this.RS485Baudratelabel.Name = "RS485Baudratelabel";
            this.RS485Baudratelabel.Size = new System.Drawing.Size(50, 13);
            this.RS485Baudratelabel.TabIndex = 12;
            this.RS485Baudratelabel.Text = "Baudrate";
            // 
            // RS485Terminallabel
            // 
            this.RS485Terminallabel.AutoSize = true;
            this.RS485Terminallabel.Location = new System.Drawing.Point(13, 24);
            this.RS485Terminallabel.Name = "RS485Terminallabel";
            this.RS485Terminallabel.Size = new System.Drawing.Size(58, 13);
            this.RS485Terminallabel.TabIndex = 11;
            this.RS485Terminallabel.Text = "Terminal R";
            // 
            // TerminalR_RS485_combobox
            // 
            this.TerminalR_RS485_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TerminalR_RS485_combobox.FormattingEnabled = true;
            this.TerminalR_RS485_combobox.Location = new System.Drawing.Point(163, 17);
            this.TerminalR_RS485_combobox.Name = "TerminalR_RS485_combobox";
            this.TerminalR_RS485_combobox.Size = new System.Drawing.Size(84, 21);
            this.TerminalR_RS485_combobox.TabIndex = 10;
            this.TerminalR_RS485_combobox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // RS485baseaddress_numericUpDown
            // 
            this.RS485baseaddress_numericUpDown.Location = new System.Drawing.Point(163, 72);
            this.RS485baseaddress_numericUpDown.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS485baseaddress_numericUpDown.Maximum = new decimal(new int[] { 79, 0, 0, 0 });
            this.RS485baseaddress_numericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.RS485baseaddress_numericUpDown.Name = "RS485baseaddress_numericUpDown";
            this.RS485baseaddress_numericUpDown.Size = new System.Drawing.Size(84, 20);
            this.RS485baseaddress_numericUpDown.TabIndex = 8;
            this.RS485baseaddress_numericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.RS485baseaddress_numericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // RS485BaseaddressLabel
            // 
            this.RS485BaseaddressLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.RS485BaseaddressLabel.Location = new System.Drawing.Point(13, 72);
            this.RS485BaseaddressLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.RS485BaseaddressLabel.Name = "RS485BaseaddressLabel";
            this.RS485BaseaddressLabel.Size = new System.Drawing.Size(117, 15);
            this.RS485BaseaddressLabel.TabIndex = 7;
            this.RS485BaseaddressLabel.Text = "Baseaddress:";
            // 
            // ModbusgroupBox
            // 
            this.ModbusgroupBox.Controls.Add(this.ModbusBaudrate_combobox);
            this.ModbusgroupBox.Controls.Add(this.Modbus_NodeIDnumericUpDown);
            this.ModbusgroupBox.Controls.Add(this.ModbusNodeID);
            this.ModbusgroupBox.Controls.Add(this.ModbusTerminalRlabel);
            this.ModbusgroupBox.Controls.Add(this.TerminalR_Modbus_combobox);
            this.ModbusgroupBox.Controls.Add(this.ModbusBaudratelabel);
            this.ModbusgroupBox.Location = new System.Drawing.Point(326, 134);
            this.ModbusgroupBox.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ModbusgroupBox.Name = "ModbusgroupBox";
            this.ModbusgroupBox.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ModbusgroupBox.Size = new System.Drawing.Size(278, 101);
            this.ModbusgroupBox.TabIndex = 11;
            this.ModbusgroupBox.TabStop = false;
            this.ModbusgroupBox.Text = "Modbus";
            // 
            // ModbusBaudrate_combobox
            // 
            this.ModbusBaudrate_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ModbusBaudrate_combobox.FormattingEnabled = true;
            this.ModbusBaudrate_combobox.Location = new System.Drawing.Point(163, 45);
            this.ModbusBaudrate_combobox.Name = "ModbusBaudrate_combobox";
            this.ModbusBaudrate_combobox.Size = new System.Drawing.Size(75, 21);
            this.ModbusBaudrate_combobox.TabIndex = 16;
            this.ModbusBaudrate_combobox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // Modbus_NodeIDnumericUpDown
            // 
            this.Modbus_NodeIDnumericUpDown.Location = new System.Drawing.Point(163, 72);
            this.Modbus_NodeIDnumericUpDown.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Modbus_NodeIDnumericUpDown.Maximum = new decimal(new int[] { 79, 0, 0, 0 });
            this.Modbus_NodeIDnumericUpDown.Name = "Modbus_NodeIDnumericUpDown";
            this.Modbus_NodeIDnumericUpDown.Size = new System.Drawing.Size(76, 20);
            this.Modbus_NodeIDnumericUpDown.TabIndex = 5;
            this.Modbus_NodeIDnumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.Modbus_NodeIDnumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // ModbusNodeID
            // 
            this.ModbusNodeID.AutoSize = true;
            this.ModbusNodeID.Location = new System.Drawing.Point(13, 72);
            this.ModbusNodeID.Name = "ModbusNodeID";
            this.ModbusNodeID.Size = new System.Drawing.Size(47, 13);
            this.ModbusNodeID.TabIndex = 4;
            this.ModbusNodeID.Text = "Node ID";
            // 
            // ModbusTerminalRlabel
            // 
            this.ModbusTerminalRlabel.AutoSize = true;
            this.ModbusTerminalRlabel.Location = new System.Drawing.Point(13, 24);
            this.ModbusTerminalRlabel.Name = "ModbusTerminalRlabel";
            this.ModbusTerminalRlabel.Size = new System.Drawing.Size(58, 13);
            this.ModbusTerminalRlabel.TabIndex = 3;
            this.ModbusTerminalRlabel.Text = "Terminal R";
            // 
            // TerminalR_Modbus_combobox
            // 
            this.TerminalR_Modbus_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TerminalR_Modbus_combobox.FormattingEnabled = true;
            this.TerminalR_Modbus_combobox.Location = new System.Drawing.Point(163, 17);
            this.TerminalR_Modbus_combobox.Name = "TerminalR_Modbus_combobox";
            this.TerminalR_Modbus_combobox.Size = new System.Drawing.Size(76, 21);
            this.TerminalR_Modbus_combobox.TabIndex = 2;
            this.TerminalR_Modbus_combobox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // ModbusBaudratelabel
            // 
            this.ModbusBaudratelabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ModbusBaudratelabel.Location = new System.Drawing.Point(13, 48);
            this.ModbusBaudratelabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.ModbusBaudratelabel.Name = "ModbusBaudratelabel";
            this.ModbusBaudratelabel.Size = new System.Drawing.Size(117, 15);
            this.ModbusBaudratelabel.TabIndex = 0;
            this.ModbusBaudratelabel.Text = "Baudrate";
            // 
            // ModeComboBox
            // 
            this.ModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ModeComboBox.FormattingEnabled = true;
            this.ModeComboBox.Location = new System.Drawing.Point(170, 19);
            this.ModeComboBox.Name = "ModeComboBox";
            this.ModeComboBox.Size = new System.Drawing.Size(78, 21);
            this.ModeComboBox.TabIndex = 14;
            this.ModeComboBox.SelectedIndexChanged += new System.EventHandler(this.ModeComboBox_SelectedIndexChanged);
            // 
            // RS422groupBox
            // 
            this.RS422groupBox.Controls.Add(this.RS422Baudrate_combobox);
            this.RS422groupBox.Controls.Add(this.RS422Baudratelabel);
            this.RS422groupBox.Controls.Add(this.RS422Terminallabel);
            this.RS422groupBox.Controls.Add(this.TerminalR_RS422_combobox);
            this.RS422groupBox.Location = new System.Drawing.Point(326, 251);
            this.RS422groupBox.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS422groupBox.Name = "RS422groupBox";
            this.RS422groupBox.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS422groupBox.Size = new System.Drawing.Size(278, 101);
            this.RS422groupBox.TabIndex = 15;
            this.RS422groupBox.TabStop = false;
            this.RS422groupBox.Text = "RS422";
            // 
            // RS422Baudrate_combobox
            // 
            this.RS422Baudrate_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RS422Baudrate_combobox.FormattingEnabled = true;
            this.RS422Baudrate_combobox.Location = new System.Drawing.Point(163, 45);
            this.RS422Baudrate_combobox.Name = "RS422Baudrate_combobox";
            this.RS422Baudrate_combobox.Size = new System.Drawing.Size(76, 21);
            this.RS422Baudrate_combobox.TabIndex = 15;
            this.RS422Baudrate_combobox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // RS422Baudratelabel
            // 
            this.RS422Baudratelabel.AutoSize = true;
            this.RS422Baudratelabel.Location = new System.Drawing.Point(13, 48);
            this.RS422Baudratelabel.Name = "RS422Baudratelabel";
            this.RS422Baudratelabel.Size = new System.Drawing.Size(50, 13);
            this.RS422Baudratelabel.TabIndex = 12;
            this.RS422Baudratelabel.Text = "Baudrate";
            // 
            // RS422Terminallabel
            // 
            this.RS422Terminallabel.AutoSize = true;
            this.RS422Terminallabel.Location = new System.Drawing.Point(13, 24);
            this.RS422Terminallabel.Name = "RS422Terminallabel";
            this.RS422Terminallabel.Size = new System.Drawing.Size(58, 13);
            this.RS422Terminallabel.TabIndex = 11;
            this.RS422Terminallabel.Text = "Terminal R";
            // 
            // TerminalR_RS422_combobox
            // 
            this.TerminalR_RS422_combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TerminalR_RS422_combobox.FormattingEnabled = true;
            this.TerminalR_RS422_combobox.Location = new System.Drawing.Point(163, 18);
            this.TerminalR_RS422_combobox.Name = "TerminalR_RS422_combobox";
            this.TerminalR_RS422_combobox.Size = new System.Drawing.Size(76, 21);
            this.TerminalR_RS422_combobox.TabIndex = 10;
            this.TerminalR_RS422_combobox.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // ModeLabel
            // 
            this.ModeLabel.AutoSize = true;
            this.ModeLabel.Location = new System.Drawing.Point(12, 22);
            this.ModeLabel.Name = "ModeLabel";
            this.ModeLabel.Size = new System.Drawing.Size(34, 13);
            this.ModeLabel.TabIndex = 16;
            this.ModeLabel.Text = "Mode";
            // 
            // InterfaceGroupBox
            // 
            this.InterfaceGroupBox.Controls.Add(this.Designtimelocation);
            this.InterfaceGroupBox.Controls.Add(this.ModeComboBox);
            this.InterfaceGroupBox.Controls.Add(this.ModeLabel);
            this.InterfaceGroupBox.Location = new System.Drawing.Point(3, 3);
            this.InterfaceGroupBox.Name = "InterfaceGroupBox";
            this.InterfaceGroupBox.Size = new System.Drawing.Size(290, 159);
            this.InterfaceGroupBox.TabIndex = 17;
            this.InterfaceGroupBox.TabStop = false;
            this.InterfaceGroupBox.Text = "Interface";
            // 
            // Designtimelocation
            // 
            this.Designtimelocation.Location = new System.Drawing.Point(10, 56);
            this.Designtimelocation.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Designtimelocation.Name = "Designtimelocation";
            this.Designtimelocation.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Designtimelocation.Size = new System.Drawing.Size(278, 101);
            this.Designtimelocation.TabIndex = 24;
            this.Designtimelocation.TabStop = false;
            this.Designtimelocation.Text = "DesignTimeLocation";
            // 
            // Modul_groupBox_CTdev
            // 
            this.Modul_groupBox_CTdev.Controls.Add(this.ModulBaudrate_combobox_CT);
            this.Modul_groupBox_CTdev.Controls.Add(this.ModulBaudratelabel_CT);
            this.Modul_groupBox_CTdev.Controls.Add(this.ModulCTAddresslabel_CT);
            this.Modul_groupBox_CTdev.Controls.Add(this.Modul_MultiDropNumericUpDown);
            this.Modul_groupBox_CTdev.Location = new System.Drawing.Point(904, 251);
            this.Modul_groupBox_CTdev.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Modul_groupBox_CTdev.Name = "Modul_groupBox_CTdev";
            this.Modul_groupBox_CTdev.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Modul_groupBox_CTdev.Size = new System.Drawing.Size(278, 101);
            this.Modul_groupBox_CTdev.TabIndex = 23;
            this.Modul_groupBox_CTdev.TabStop = false;
            this.Modul_groupBox_CTdev.Text = "Modul Parameter";
            // 
            // ModulBaudrate_combobox_CT
            // 
            this.ModulBaudrate_combobox_CT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ModulBaudrate_combobox_CT.FormattingEnabled = true;
            this.ModulBaudrate_combobox_CT.Location = new System.Drawing.Point(163, 19);
            this.ModulBaudrate_combobox_CT.Name = "ModulBaudrate_combobox_CT";
            this.ModulBaudrate_combobox_CT.Size = new System.Drawing.Size(76, 21);
            this.ModulBaudrate_combobox_CT.TabIndex = 21;
            this.ModulBaudrate_combobox_CT.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // ModulBaudratelabel_CT
            // 
            this.ModulBaudratelabel_CT.AutoSize = true;
            this.ModulBaudratelabel_CT.Location = new System.Drawing.Point(13, 26);
            this.ModulBaudratelabel_CT.Name = "ModulBaudratelabel_CT";
            this.ModulBaudratelabel_CT.Size = new System.Drawing.Size(50, 13);
            this.ModulBaudratelabel_CT.TabIndex = 22;
            this.ModulBaudratelabel_CT.Text = "Baudrate";
            // 
            // ModulCTAddresslabel_CT
            // 
            this.ModulCTAddresslabel_CT.AutoSize = true;
            this.ModulCTAddresslabel_CT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ModulCTAddresslabel_CT.Location = new System.Drawing.Point(13, 51);
            this.ModulCTAddresslabel_CT.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.ModulCTAddresslabel_CT.Name = "ModulCTAddresslabel_CT";
            this.ModulCTAddresslabel_CT.Size = new System.Drawing.Size(71, 13);
            this.ModulCTAddresslabel_CT.TabIndex = 19;
            this.ModulCTAddresslabel_CT.Text = "Baseaddress:";
            // 
            // Modul_MultiDropNumericUpDown
            // 
            this.Modul_MultiDropNumericUpDown.Location = new System.Drawing.Point(163, 50);
            this.Modul_MultiDropNumericUpDown.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Modul_MultiDropNumericUpDown.Maximum = new decimal(new int[] { 79, 0, 0, 0 });
            this.Modul_MultiDropNumericUpDown.Name = "Modul_MultiDropNumericUpDown";
            this.Modul_MultiDropNumericUpDown.Size = new System.Drawing.Size(76, 20);
            this.Modul_MultiDropNumericUpDown.TabIndex = 20;
            this.Modul_MultiDropNumericUpDown.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // RS232_groupBox_CTdev
            // 
            this.RS232_groupBox_CTdev.Controls.Add(this.RS232_BaseAddress_CT);
            this.RS232_groupBox_CTdev.Controls.Add(this.RS232Addresslabel_CT);
            this.RS232_groupBox_CTdev.Controls.Add(this.RS232Baudrate_combobox_CT);
            this.RS232_groupBox_CTdev.Controls.Add(this.RS232Baudratelabel_CT);
            this.RS232_groupBox_CTdev.Location = new System.Drawing.Point(611, 22);
            this.RS232_groupBox_CTdev.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS232_groupBox_CTdev.Name = "RS232_groupBox_CTdev";
            this.RS232_groupBox_CTdev.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS232_groupBox_CTdev.Size = new System.Drawing.Size(278, 101);
            this.RS232_groupBox_CTdev.TabIndex = 18;
            this.RS232_groupBox_CTdev.TabStop = false;
            this.RS232_groupBox_CTdev.Text = "RS232 Modul";
            // 
            // RS232_BaseAddress_CT
            // 
            this.RS232_BaseAddress_CT.AutoSize = true;
            this.RS232_BaseAddress_CT.Location = new System.Drawing.Point(163, 51);
            this.RS232_BaseAddress_CT.Name = "RS232_BaseAddress_CT";
            this.RS232_BaseAddress_CT.Size = new System.Drawing.Size(13, 13);
            this.RS232_BaseAddress_CT.TabIndex = 20;
            this.RS232_BaseAddress_CT.Text = "0";
            // 
            // RS232Addresslabel_CT
            // 
            this.RS232Addresslabel_CT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.RS232Addresslabel_CT.Location = new System.Drawing.Point(13, 51);
            this.RS232Addresslabel_CT.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.RS232Addresslabel_CT.Name = "RS232Addresslabel_CT";
            this.RS232Addresslabel_CT.Size = new System.Drawing.Size(117, 15);
            this.RS232Addresslabel_CT.TabIndex = 19;
            this.RS232Addresslabel_CT.Text = "Baseaddress:";
            // 
            // RS232Baudrate_combobox_CT
            // 
            this.RS232Baudrate_combobox_CT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RS232Baudrate_combobox_CT.FormattingEnabled = true;
            this.RS232Baudrate_combobox_CT.Location = new System.Drawing.Point(163, 19);
            this.RS232Baudrate_combobox_CT.Name = "RS232Baudrate_combobox_CT";
            this.RS232Baudrate_combobox_CT.Size = new System.Drawing.Size(76, 21);
            this.RS232Baudrate_combobox_CT.TabIndex = 15;
            this.RS232Baudrate_combobox_CT.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // RS232Baudratelabel_CT
            // 
            this.RS232Baudratelabel_CT.AutoSize = true;
            this.RS232Baudratelabel_CT.Location = new System.Drawing.Point(13, 26);
            this.RS232Baudratelabel_CT.Name = "RS232Baudratelabel_CT";
            this.RS232Baudratelabel_CT.Size = new System.Drawing.Size(50, 13);
            this.RS232Baudratelabel_CT.TabIndex = 12;
            this.RS232Baudratelabel_CT.Text = "Baudrate";
            // 
            // RS485_groupBox_CTdev
            // 
            this.RS485_groupBox_CTdev.Controls.Add(this.RS485Baudrate_comboBox_CT);
            this.RS485_groupBox_CTdev.Controls.Add(this.RS485Baudratelabel_CT);
            this.RS485_groupBox_CTdev.Controls.Add(this.RS485_BaseAddress_CT);
            this.RS485_groupBox_CTdev.Controls.Add(this.RS485Addresslabel_CT);
            this.RS485_groupBox_CTdev.Location = new System.Drawing.Point(611, 134);
            this.RS485_groupBox_CTdev.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS485_groupBox_CTdev.Name = "RS485_groupBox_CTdev";
            this.RS485_groupBox_CTdev.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS485_groupBox_CTdev.Size = new System.Drawing.Size(278, 101);
            this.RS485_groupBox_CTdev.TabIndex = 19;
            this.RS485_groupBox_CTdev.TabStop = false;
            this.RS485_groupBox_CTdev.Text = "RS485 Modul";
            // 
            // RS485Baudrate_comboBox_CT
            // 
            this.RS485Baudrate_comboBox_CT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RS485Baudrate_comboBox_CT.FormattingEnabled = true;
            this.RS485Baudrate_comboBox_CT.Location = new System.Drawing.Point(163, 19);
            this.RS485Baudrate_comboBox_CT.Name = "RS485Baudrate_comboBox_CT";
            this.RS485Baudrate_comboBox_CT.Size = new System.Drawing.Size(76, 21);
            this.RS485Baudrate_comboBox_CT.TabIndex = 18;
            this.RS485Baudrate_comboBox_CT.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // RS485Baudratelabel_CT
            // 
            this.RS485Baudratelabel_CT.AutoSize = true;
            this.RS485Baudratelabel_CT.Location = new System.Drawing.Point(13, 26);
            this.RS485Baudratelabel_CT.Name = "RS485Baudratelabel_CT";
            this.RS485Baudratelabel_CT.Size = new System.Drawing.Size(50, 13);
            this.RS485Baudratelabel_CT.TabIndex = 18;
            this.RS485Baudratelabel_CT.Text = "Baudrate";
            // 
            // USB_groupBox_CTdev
            // 
            this.USB_groupBox_CTdev.Controls.Add(this.USB_BaseAddress_CT);
            this.USB_groupBox_CTdev.Controls.Add(this.USBAddresslabel_CT);
            this.USB_groupBox_CTdev.Controls.Add(this.USBBaudrate_combobox_CT);
            this.USB_groupBox_CTdev.Controls.Add(this.USBBaudratelabel_CT);
            this.USB_groupBox_CTdev.Location = new System.Drawing.Point(611, 371);
            this.USB_groupBox_CTdev.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.USB_groupBox_CTdev.Name = "USB_groupBox_CTdev";
            this.USB_groupBox_CTdev.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.USB_groupBox_CTdev.Size = new System.Drawing.Size(278, 101);
            this.USB_groupBox_CTdev.TabIndex = 20;
            this.USB_groupBox_CTdev.TabStop = false;
            this.USB_groupBox_CTdev.Text = "USB Modul";
            // 
            // USB_BaseAddress_CT
            // 
            this.USB_BaseAddress_CT.AutoSize = true;
            this.USB_BaseAddress_CT.Location = new System.Drawing.Point(163, 51);
            this.USB_BaseAddress_CT.Name = "USB_BaseAddress_CT";
            this.USB_BaseAddress_CT.Size = new System.Drawing.Size(13, 13);
            this.USB_BaseAddress_CT.TabIndex = 22;
            this.USB_BaseAddress_CT.Text = "0";
            // 
            // USBAddresslabel_CT
            // 
            this.USBAddresslabel_CT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.USBAddresslabel_CT.Location = new System.Drawing.Point(13, 51);
            this.USBAddresslabel_CT.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.USBAddresslabel_CT.Name = "USBAddresslabel_CT";
            this.USBAddresslabel_CT.Size = new System.Drawing.Size(117, 15);
            this.USBAddresslabel_CT.TabIndex = 21;
            this.USBAddresslabel_CT.Text = "Baseaddress:";
            // 
            // USBBaudrate_combobox_CT
            // 
            this.USBBaudrate_combobox_CT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.USBBaudrate_combobox_CT.FormattingEnabled = true;
            this.USBBaudrate_combobox_CT.Location = new System.Drawing.Point(163, 19);
            this.USBBaudrate_combobox_CT.Name = "USBBaudrate_combobox_CT";
            this.USBBaudrate_combobox_CT.Size = new System.Drawing.Size(76, 21);
            this.USBBaudrate_combobox_CT.TabIndex = 18;
            this.USBBaudrate_combobox_CT.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // USBBaudratelabel_CT
            // 
            this.USBBaudratelabel_CT.AutoSize = true;
            this.USBBaudratelabel_CT.Location = new System.Drawing.Point(13, 26);
            this.USBBaudratelabel_CT.Name = "USBBaudratelabel_CT";
            this.USBBaudratelabel_CT.Size = new System.Drawing.Size(50, 13);
            this.USBBaudratelabel_CT.TabIndex = 18;
            this.USBBaudratelabel_CT.Text = "Baudrate";
            // 
            // Ethernet_groupBox_CTdev
            // 
            this.Ethernet_groupBox_CTdev.Controls.Add(this.Ethernet_BaseAddress_CT);
            this.Ethernet_groupBox_CTdev.Controls.Add(this.EthernetBaudrate_CT);
            this.Ethernet_groupBox_CTdev.Controls.Add(this.EthernetAddresslabel_CT);
            this.Ethernet_groupBox_CTdev.Controls.Add(this.EthernetBaudratelabel_CT);
            this.Ethernet_groupBox_CTdev.Location = new System.Drawing.Point(904, 22);
            this.Ethernet_groupBox_CTdev.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Ethernet_groupBox_CTdev.Name = "Ethernet_groupBox_CTdev";
            this.Ethernet_groupBox_CTdev.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Ethernet_groupBox_CTdev.Size = new System.Drawing.Size(278, 101);
            this.Ethernet_groupBox_CTdev.TabIndex = 21;
            this.Ethernet_groupBox_CTdev.TabStop = false;
            this.Ethernet_groupBox_CTdev.Text = "Ethernet Modul";
            // 
            // Ethernet_BaseAddress_CT
            // 
            this.Ethernet_BaseAddress_CT.AutoSize = true;
            this.Ethernet_BaseAddress_CT.Location = new System.Drawing.Point(163, 51);
            this.Ethernet_BaseAddress_CT.Name = "Ethernet_BaseAddress_CT";
            this.Ethernet_BaseAddress_CT.Size = new System.Drawing.Size(13, 13);
            this.Ethernet_BaseAddress_CT.TabIndex = 24;
            this.Ethernet_BaseAddress_CT.Text = "0";
            // 
            // EthernetBaudrate_CT
            // 
            this.EthernetBaudrate_CT.AutoSize = true;
            this.EthernetBaudrate_CT.Location = new System.Drawing.Point(163, 24);
            this.EthernetBaudrate_CT.Name = "EthernetBaudrate_CT";
            this.EthernetBaudrate_CT.Size = new System.Drawing.Size(43, 13);
            this.EthernetBaudrate_CT.TabIndex = 22;
            this.EthernetBaudrate_CT.Text = "115200";
            // 
            // EthernetAddresslabel_CT
            // 
            this.EthernetAddresslabel_CT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.EthernetAddresslabel_CT.Location = new System.Drawing.Point(13, 51);
            this.EthernetAddresslabel_CT.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.EthernetAddresslabel_CT.Name = "EthernetAddresslabel_CT";
            this.EthernetAddresslabel_CT.Size = new System.Drawing.Size(117, 15);
            this.EthernetAddresslabel_CT.TabIndex = 21;
            this.EthernetAddresslabel_CT.Text = "Baseaddress:";
            // 
            // EthernetBaudratelabel_CT
            // 
            this.EthernetBaudratelabel_CT.AutoSize = true;
            this.EthernetBaudratelabel_CT.Location = new System.Drawing.Point(13, 26);
            this.EthernetBaudratelabel_CT.Name = "EthernetBaudratelabel_CT";
            this.EthernetBaudratelabel_CT.Size = new System.Drawing.Size(50, 13);
            this.EthernetBaudratelabel_CT.TabIndex = 20;
            this.EthernetBaudratelabel_CT.Text = "Baudrate";
            // 
            // Modbus_groupBox_CTdev
            // 
            this.Modbus_groupBox_CTdev.Controls.Add(this.Modbus_BaseAddress_CT);
            this.Modbus_groupBox_CTdev.Controls.Add(this.ModbusBaudrate_CT);
            this.Modbus_groupBox_CTdev.Controls.Add(this.ModbusCTAddresslabel_CT);
            this.Modbus_groupBox_CTdev.Controls.Add(this.ModbusCTBaudratelabel_CT);
            this.Modbus_groupBox_CTdev.Location = new System.Drawing.Point(904, 134);
            this.Modbus_groupBox_CTdev.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Modbus_groupBox_CTdev.Name = "Modbus_groupBox_CTdev";
            this.Modbus_groupBox_CTdev.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Modbus_groupBox_CTdev.Size = new System.Drawing.Size(278, 101);
            this.Modbus_groupBox_CTdev.TabIndex = 22;
            this.Modbus_groupBox_CTdev.TabStop = false;
            this.Modbus_groupBox_CTdev.Text = "Modbus RTU Modul";
            // 
            // Modbus_BaseAddress_CT
            // 
            this.Modbus_BaseAddress_CT.AutoSize = true;
            this.Modbus_BaseAddress_CT.Location = new System.Drawing.Point(163, 51);
            this.Modbus_BaseAddress_CT.Name = "Modbus_BaseAddress_CT";
            this.Modbus_BaseAddress_CT.Size = new System.Drawing.Size(13, 13);
            this.Modbus_BaseAddress_CT.TabIndex = 25;
            this.Modbus_BaseAddress_CT.Text = "0";
            // 
            // ModbusBaudrate_CT
            // 
            this.ModbusBaudrate_CT.AutoSize = true;
            this.ModbusBaudrate_CT.Location = new System.Drawing.Point(163, 24);
            this.ModbusBaudrate_CT.Name = "ModbusBaudrate_CT";
            this.ModbusBaudrate_CT.Size = new System.Drawing.Size(43, 13);
            this.ModbusBaudrate_CT.TabIndex = 24;
            this.ModbusBaudrate_CT.Text = "115200";
            // 
            // ModbusCTAddresslabel_CT
            // 
            this.ModbusCTAddresslabel_CT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ModbusCTAddresslabel_CT.Location = new System.Drawing.Point(13, 51);
            this.ModbusCTAddresslabel_CT.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.ModbusCTAddresslabel_CT.Name = "ModbusCTAddresslabel_CT";
            this.ModbusCTAddresslabel_CT.Size = new System.Drawing.Size(117, 15);
            this.ModbusCTAddresslabel_CT.TabIndex = 23;
            this.ModbusCTAddresslabel_CT.Text = "Baseaddress:";
            // 
            // ModbusCTBaudratelabel_CT
            // 
            this.ModbusCTBaudratelabel_CT.AutoSize = true;
            this.ModbusCTBaudratelabel_CT.Location = new System.Drawing.Point(13, 26);
            this.ModbusCTBaudratelabel_CT.Name = "ModbusCTBaudratelabel_CT";
            this.ModbusCTBaudratelabel_CT.Size = new System.Drawing.Size(50, 13);
            this.ModbusCTBaudratelabel_CT.TabIndex = 22;
            this.ModbusCTBaudratelabel_CT.Text = "Baudrate";
            // 
            // RS422_groupBox_CTdev
            // 
            this.RS422_groupBox_CTdev.Controls.Add(this.RS422_BaseAddress_CT);
            this.RS422_groupBox_CTdev.Controls.Add(this.RS422Addresslabel_CT);
            this.RS422_groupBox_CTdev.Controls.Add(this.RS422Baudrate_comboBox_CT);
            this.RS422_groupBox_CTdev.Controls.Add(this.RS422Baudratelabel_CT);
            this.RS422_groupBox_CTdev.Location = new System.Drawing.Point(611, 251);
            this.RS422_groupBox_CTdev.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS422_groupBox_CTdev.Name = "RS422_groupBox_CTdev";
            this.RS422_groupBox_CTdev.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.RS422_groupBox_CTdev.Size = new System.Drawing.Size(278, 101);
            this.RS422_groupBox_CTdev.TabIndex = 20;
            this.RS422_groupBox_CTdev.TabStop = false;
            this.RS422_groupBox_CTdev.Text = "RS422 Modul";
            // 
            // RS422_BaseAddress_CT
            // 
            this.RS422_BaseAddress_CT.AutoSize = true;
            this.RS422_BaseAddress_CT.Location = new System.Drawing.Point(163, 51);
            this.RS422_BaseAddress_CT.Name = "RS422_BaseAddress_CT";
            this.RS422_BaseAddress_CT.Size = new System.Drawing.Size(13, 13);
            this.RS422_BaseAddress_CT.TabIndex = 21;
            this.RS422_BaseAddress_CT.Text = "0";
            // 
            // RS422Addresslabel_CT
            // 
            this.RS422Addresslabel_CT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.RS422Addresslabel_CT.Location = new System.Drawing.Point(13, 51);
            this.RS422Addresslabel_CT.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.RS422Addresslabel_CT.Name = "RS422Addresslabel_CT";
            this.RS422Addresslabel_CT.Size = new System.Drawing.Size(117, 15);
            this.RS422Addresslabel_CT.TabIndex = 20;
            this.RS422Addresslabel_CT.Text = "Baseaddress:";
            // 
            // RS422Baudrate_comboBox_CT
            // 
            this.RS422Baudrate_comboBox_CT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RS422Baudrate_comboBox_CT.FormattingEnabled = true;
            this.RS422Baudrate_comboBox_CT.Location = new System.Drawing.Point(163, 19);
            this.RS422Baudrate_comboBox_CT.Name = "RS422Baudrate_comboBox_CT";
            this.RS422Baudrate_comboBox_CT.Size = new System.Drawing.Size(76, 21);
            this.RS422Baudrate_comboBox_CT.TabIndex = 18;
            this.RS422Baudrate_comboBox_CT.SelectedIndexChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // RS422Baudratelabel_CT
            // 
            this.RS422Baudratelabel_CT.AutoSize = true;
            this.RS422Baudratelabel_CT.Location = new System.Drawing.Point(13, 26);
            this.RS422Baudratelabel_CT.Name = "RS422Baudratelabel_CT";
            this.RS422Baudratelabel_CT.Size = new System.Drawing.Size(50, 13);
            this.RS422Baudratelabel_CT.TabIndex = 18;
            this.RS422Baudratelabel_CT.Text = "Baudrate";
            // 
            // InterfaceControl
            // 
            this.Controls.Add(this.RS485groupBox);
            this.Controls.Add(this.Modul_groupBox_CTdev);
            this.Controls.Add(this.RS422_groupBox_CTdev);
            this.Controls.Add(this.Modbus_groupBox_CTdev);
            this.Controls.Add(this.Ethernet_groupBox_CTdev);
            this.Controls.Add(this.USB_groupBox_CTdev);
            this.Controls.Add(this.RS485_groupBox_CTdev);
            this.Controls.Add(this.RS232_groupBox_CTdev);
            this.Controls.Add(this.RS422groupBox);
            this.Controls.Add(this.ModbusgroupBox);
            this.Controls.Add(this.InterfaceGroupBox);
            this.MinimumSize = new System.Drawing.Size(224, 159);
            this.Name = "InterfaceControl";
            this.Size = new System.Drawing.Size(1369, 567);
            this.Load += new System.EventHandler(this.InterfaceControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RS485_BaseAddress_CT)).EndInit();
            this.RS485groupBox.ResumeLayout(false);
            this.RS485groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RS485baseaddress_numericUpDown)).EndInit();
            this.ModbusgroupBox.ResumeLayout(false);
            this.ModbusgroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Modbus_NodeIDnumericUpDown)).EndInit();
            this.RS422groupBox.ResumeLayout(false);
            this.RS422groupBox.PerformLayout();
            this.InterfaceGroupBox.ResumeLayout(false);
            this.InterfaceGroupBox.PerformLayout();
            this.Modul_groupBox_CTdev.ResumeLayout(false);
            this.Modul_groupBox_CTdev.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Modul_MultiDropNumericUpDown)).EndInit();
            this.RS232_groupBox_CTdev.ResumeLayout(false);
            this.RS232_groupBox_CTdev.PerformLayout();
            this.RS485_groupBox_CTdev.ResumeLayout(false);
            this.RS485_groupBox_CTdev.PerformLayout();
            this.USB_groupBox_CTdev.ResumeLayout(false);
            this.USB_groupBox_CTdev.PerformLayout();
            this.Ethernet_groupBox_CTdev.ResumeLayout(false);
            this.Ethernet_groupBox_CTdev.PerformLayout();
            this.Modbus_groupBox_CTdev.ResumeLayout(false);
            this.Modbus_groupBox_CTdev.PerformLayout();
            this.RS422_groupBox_CTdev.ResumeLayout(false);
            this.RS422_groupBox_CTdev.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
