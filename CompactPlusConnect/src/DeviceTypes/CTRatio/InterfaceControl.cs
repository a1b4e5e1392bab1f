/*
 * Edits a ratio device's communication interface settings through a mode combo box and one group
 * box of controls per mode. BindEnumsToComboBoxes has to run first. It looks at whether the device
 * is a CS Video Ratio and at its firmware revision, then fills the groupBoxes and busmode
 * dictionaries that tie each ModeComboBox index to a panel and a BusMode, and populates every
 * combo box. Fill copies a RatioConfiguration into the controls and selects a mode. Apply reads
 * the selected mode's controls back and writes them to the RatioDevice through its setters.
 * Changing the mode shows only the matching panel, and every wired control change is passed on
 * through ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Pyro;

using PyrometerCommunication;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.DeviceTypes.CTRatio
{
    public partial class InterfaceControl : UserControl
    {
        /// <summary>
        /// Raised with the original sender for every control change the designer wired up,
        /// including changes that Fill causes when it sets values in code.
        /// </summary>
        public event EventHandler ValueChanged;

        public InterfaceControl()
        {
            // Only creates and wires the controls. groupBoxes and busmode stay null until
            // BindEnumsToComboBoxes runs, so that call has to come before Fill, Apply or any mode
            // change.
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        private void InterfaceControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Drops the first character of each item's text in place, such as a leading underscore.
        /// GetComboBoxBaudRate later parses the remaining text as an integer, so every combo it
        /// reads must have gone through here. An empty item would make Substring(1) throw.
        /// </summary>
        private void RemoveunderlinefromBaudrates(ComboBox currentcombobox)
        {
            for(int i=0;i< currentcombobox.Items.Count;i++)
            {
                string baudratestring = currentcombobox.Items[i].ToString();
                currentcombobox.Items[i] = baudratestring.Substring(1);
            }
        }

        /// <summary>
        /// Sets up which modes exist for this device. For a device that is not a CS Video Ratio,
        /// indices 0 to 6 map to ModuleParameter, Rs232Internal, USBInternal, Rs422Internal,
        /// Rs485Internal, EthernetInternal and Modbus. For a CS Video Ratio with firmware 13, index
        /// 0 is Rs485, 1 is Rs422 and 2 is RS485Modbus.
        /// </summary>
        internal void BindEnumsToComboBoxes( RatioDevice ratioDevice)
        {
             
            // Set only in the branch for devices that are not CS Video Ratios, where it blanks the
            // text of the first mode entry after the combo is filled.
            var hideModul = false;
            // Next free mode index. The post-increment inside each busmode.Add makes groupBoxes
            // and busmode share the same key for a panel and its mode.
            int modeindex = 0;

            if (ratioDevice.ratioConfiguration.RatioModelInfo.IsCSVideoRatio)
            {
                // Revision 12 keeps the combo visible, but it still takes the same branch below as
                // older firmware, so its only mode is ModuleParameter.
                if (ratioDevice.ratioConfiguration.FirmwareRevision < 12)
                {
                    // CS Video Ratio does not contain mode selection so it doesn't help to show the current mode
                    ModeComboBox.Visible = false;
                }
            }
            
            
            // create new dictionary
            groupBoxes = new Dictionary<int, GroupBox>();
            // Both dictionaries are replaced before any FillComboBox call, so a
            // SelectedIndexChanged raised while filling already finds a groupBoxes dictionary.
            busmode = new Dictionary<int, BusMode>();

            // Collects the BusMode values that get no mode index in the branch taken, and is
            // handed to FillComboBox together with ModeComboBox. Mode indices are compared with
            // ModeComboBox.SelectedIndex, so the combo's entries must line up with the index order
            // built here.
            List<BusMode> modes = new List<BusMode>();

            // FILL BINDING

            if (ratioDevice.ratioConfiguration.RatioModelInfo.IsCSVideoRatio == true)
            {
                //Now only the CS Video Ratio has Modebus
                if (ratioDevice.ratioConfiguration.FirmwareRevision > 12)
                {
                    modes.Add(BusMode.ModuleParameter);
                    groupBoxes.Add(modeindex, RS485groupBox );
                    busmode.Add(modeindex++, BusMode.Rs485);
                    groupBoxes.Add(modeindex, RS422groupBox );
                    busmode.Add(modeindex++, BusMode.Rs422);
                    groupBoxes.Add(modeindex, ModbusgroupBox );
                    busmode.Add(modeindex++, BusMode.RS485Modbus);
                    modes.Add(BusMode.Rs232Internal);
                    modes.Add(BusMode.Rs422Internal);
                    modes.Add(BusMode.Rs485Internal);
                    modes.Add(BusMode.USBInternal);
                    modes.Add(BusMode.Modbus);
                    modes.Add(BusMode.EthernetInternal);
                    // In this branch the panel is not in groupBoxes, so neither the loop below nor
                    // a mode change would ever hide it.
                    Modul_groupBox_CTdev.Visible = false;
                }
                else
                {
                    groupBoxes.Add(modeindex, Modul_groupBox_CTdev);
                    busmode.Add(modeindex++, BusMode.ModuleParameter);
                    modes.Add(BusMode.Rs485);
                    modes.Add(BusMode.Rs422);
                    modes.Add(BusMode.RS485Modbus);
                    modes.Add(BusMode.Rs232Internal);
                    modes.Add(BusMode.Rs422Internal);
                    modes.Add(BusMode.Rs485Internal);
                    modes.Add(BusMode.USBInternal);
                    modes.Add(BusMode.Modbus);
                    modes.Add(BusMode.EthernetInternal);
                }
            }
            else
            {
                groupBoxes.Add(modeindex, Modul_groupBox_CTdev);
                busmode.Add(modeindex++, BusMode.ModuleParameter);
                hideModul = true;
                modes.Add(BusMode.Rs485);
                modes.Add(BusMode.Rs422);
                modes.Add(BusMode.RS485Modbus);
                groupBoxes.Add(modeindex, RS232_groupBox_CTdev);
                busmode.Add(modeindex++, BusMode.Rs232Internal);
                groupBoxes.Add(modeindex, USB_groupBox_CTdev);
                busmode.Add(modeindex++, BusMode.USBInternal);
                groupBoxes.Add(modeindex, RS422_groupBox_CTdev);
                busmode.Add(modeindex++, BusMode.Rs422Internal);
                groupBoxes.Add(modeindex, RS485_groupBox_CTdev);
                busmode.Add(modeindex++, BusMode.Rs485Internal);
                groupBoxes.Add(modeindex, Ethernet_groupBox_CTdev);
                busmode.Add(modeindex++, BusMode.EthernetInternal);
                groupBoxes.Add(modeindex, Modbus_groupBox_CTdev);
                busmode.Add(modeindex++, BusMode.Modbus);
            }

            // Stacks every mapped panel at the placeholder's position and hides it until a mode
            // change shows one. Panels outside the dictionary keep their designer position and
            // visibility.
            foreach (var group in groupBoxes)
            {
                group.Value.Visible = false;
                group.Value.Location = Designtimelocation.Location;
            }

            State.Get().FillComboBox(ModeComboBox, "CompactPlusConnect.CTRatio.Enums", modes.ToArray());
            if (hideModul == true)
            {
                // In this branch index 0 is ModuleParameter. The entry stays selectable and maps
                // to Modul_groupBox_CTdev; only its text is cleared.
                ModeComboBox.Items[0] = "";
            }

            // Each baud rate combo is stripped right after it is filled. The terminal resistor
            // combos keep their text as filled.
            State.Get().FillComboBox<RSxxBaudrate>(RS485Baudrate_combobox, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(RS485Baudrate_combobox);
            State.Get().FillComboBox<RSxxBaudrate>(RS422Baudrate_combobox, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(RS422Baudrate_combobox);
            State.Get().FillComboBox<ModbusBaudrate>(ModbusBaudrate_combobox, "CompactPlusConnect.CTRatio.Enums");
            RemoveunderlinefromBaudrates(ModbusBaudrate_combobox);
            State.Get().FillComboBox<TerminalResistorPresent>(TerminalR_RS485_combobox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<TerminalResistorPresent>(TerminalR_Modbus_combobox, "CompactPlusConnect.CTRatio.Enums");
            State.Get().FillComboBox<TerminalResistorPresent>(TerminalR_RS422_combobox, "CompactPlusConnect.CTRatio.Enums");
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
        /// Writes the selected mode's controls to the device. Most setters receive force, but some
        /// calls always pass false.
        /// </summary>
        internal void Apply(RatioDevice ratioDevice, bool force = false)
        {
            BusMode busModeSelected;

            if (ratioDevice.ratioConfiguration.RatioModelInfo.IsCSVideoRatio)
            {
                //Only from version "13" Cs Video Ratio has Modbus support
                if (ratioDevice.ratioConfiguration.FirmwareRevision < 13)
                {
                    // Do not support multiple modes yet for old Cs Video Ratios.
                    return;
                }
                //Now only the CS Video Ratio supports Modbus
                // An index with no busmode entry, such as -1 when nothing is selected, writes
                // nothing to the device.
                if (busmode.TryGetValue(ModeComboBox.SelectedIndex, out busModeSelected))
                {
                    switch (busModeSelected)
                    {
                        case BusMode.ModuleParameter:
                            ratioDevice.SetRS4xx0Modbus1Mode(0, force);
                            ratioDevice.SetMultidropAddress((byte)RS485_BaseAddress_CT.Value, force);
                            break;
                        case BusMode.Rs485:
                            ratioDevice.SetRS4xx0Modbus1Mode(0,
                                false); // This is the only way to reset a modbus connection
                            ratioDevice.SetTerminalResistorPresent(
                                (byte) TerminalR_RS485_combobox.SelectedIndex, force);
                            ratioDevice.SetMultidropAddress((byte)RS485baseaddress_numericUpDown.Value, force);
                            // Sets the high bit on the index. For example, index 3 is sent as
                            // 0x83, and Fill masks the bit off again to get 3. The Modbus baud
                            // rate is written without this bit.
                            ratioDevice.SetRS4xxBaudrate((byte) (0x80 | RS485Baudrate_combobox.SelectedIndex),
                                force);
                            break;
                        case BusMode.Rs422:
                            ratioDevice.SetRS4xx0Modbus1Mode(0,
                                false); // This is the only way to reset a modbus connection
                            ratioDevice.SetTerminalResistorPresent(
                                (byte) TerminalR_RS422_combobox.SelectedIndex, force);
                            // Address 0 is what Fill later reads as a request to select index 1,
                            // the RS422 panel.
                            ratioDevice.SetMultidropAddress(0, force);
                            ratioDevice.SetRS4xxBaudrate((byte) (0x80 | RS422Baudrate_combobox.SelectedIndex),
                                force);
                            break;
                        case BusMode.RS485Modbus:
                            ratioDevice.SetRS4xx0Modbus1Mode(1, force);
                            ratioDevice.SetTerminalResistorPresent((byte) TerminalR_Modbus_combobox.SelectedIndex,
                                force);
                            ratioDevice.SetModebusNodeID((byte) Modbus_NodeIDnumericUpDown.Value, force);
                            ratioDevice.SetModbusBaudrate((byte) ModbusBaudrate_combobox.SelectedIndex, force);
                            break;
                    }
                }
            }
            else
            {
                // This local shadows the field of the same name, so the dictionary is reached
                // through this.busmode.
                BusMode busmode;
                if (this.busmode.TryGetValue(ModeComboBox.SelectedIndex, out busmode))
                {
                    // Stored on the configuration so that Fill can select the same mode again.
                    ratioDevice.ratioConfiguration.SessionInterfaceModeSelected = busmode;

                    switch (busmode)
                    {
                        case BusMode.ModuleParameter:
                            // The multidrop address is always written with force false, while the
                            // baud rate follows force.
                            ratioDevice.SetMultidropAddress((byte) Modul_MultiDropNumericUpDown.Value, false);
                            ratioDevice.SetBaudRateConfig(
                                GetComboBoxBaudRate(ModulBaudrate_combobox_CT).FromBaudRate(), force);
                            break;
                        case BusMode.Rs232Internal:
                            ratioDevice.SetMultidropAddress(0, false);
                            ratioDevice.SetBaudRateConfig(
                                GetComboBoxBaudRate(RS232Baudrate_combobox_CT).FromBaudRate(), force);
                            break;
                        case BusMode.Rs422Internal:
                            ratioDevice.SetMultidropAddress(0, false);
                            ratioDevice.SetBaudRateConfig(
                                GetComboBoxBaudRate(RS422Baudrate_comboBox_CT).FromBaudRate(), force);
                            break;
                        case BusMode.Rs485Internal:
                            ratioDevice.SetMultidropAddress((byte) RS485_BaseAddress_CT.Value, false);
                            ratioDevice.SetBaudRateConfig(
                                GetComboBoxBaudRate(RS485Baudrate_comboBox_CT).FromBaudRate(), force);
                            break;
                        case BusMode.USBInternal:
                            ratioDevice.SetMultidropAddress(0, false);
                            ratioDevice.SetBaudRateConfig(
                                GetComboBoxBaudRate(USBBaudrate_combobox_CT).FromBaudRate(), force);
                            break;
                        // Ethernet and Modbus have no baud rate combo and always send 115200,
                        // which matches their labels' fixed text.
                        case BusMode.EthernetInternal:
                            ratioDevice.SetMultidropAddress(0, false);
                            ratioDevice.SetBaudRateConfig(BaudRate.BAUD_115200.FromBaudRate(), force);
                            break;
                        case BusMode.Modbus:
                            ratioDevice.SetMultidropAddress(0, false);
                            ratioDevice.SetBaudRateConfig(BaudRate.BAUD_115200.FromBaudRate(), force);
                            break;
                    }
                }
                return;
            }
        }
        /// <summary>
        /// Parses the selected item's text and casts it to BaudRate, so the enum value must equal
        /// the number shown: the text "115200" becomes 115200. No selection makes int.Parse throw,
        /// and non-numeric text throws a FormatException.
        /// </summary>
        protected BaudRate GetComboBoxBaudRate(ComboBox comboBox)
        {
            return (BaudRate) int.Parse((string) comboBox.SelectedItem);
        }

        /// <summary>
        /// Both bounds are inclusive. For a control with range 1 to 79, the values 0 and 80 give
        /// false and the values 1 and 79 give true. It guards the Value setter, which throws
        /// outside the range.
        /// </summary>
        private bool CheckNummricUpDownRange(NumericUpDown currentNumericUpDown, int value)
        {
            if (value < currentNumericUpDown.Minimum)
                return false;
            if (currentNumericUpDown.Maximum < value)
                return false;

            return true;
        }

        internal void Fill(RatioConfiguration ratioConfiguration)
        {
            // If the address is out of range, the control keeps its previous value.
            var multiDropAddress = ratioConfiguration.MultiDropAddress;
            if (CheckNummricUpDownRange(RS485_BaseAddress_CT, multiDropAddress))
            {
                RS485_BaseAddress_CT.Value = multiDropAddress;
            }

            if (ratioConfiguration.RatioModelInfo.IsCSVideoRatio)
            {
                //Now only the CS Video Ratio supports Modbus
                if (ratioConfiguration.FirmwareRevision > 12)
                {
                //First ratio that supports Modbus
                var currentMode = ratioConfiguration.RS4xx0Modbus1Mode;

                // Mode 0 with address 5 selects index 0, the RS485 panel. Mode 0 with address 0
                // selects index 1, RS422. Mode 1 selects index 2, Modbus. Any other mode value
                // leaves the selection unchanged.
                switch (currentMode)
                {
                    case 0:
                        if (multiDropAddress == 0)
                            ModeComboBox.SelectedIndex = 1; // So the GUI doesn't show PyroMultidrop as selected.
                        else
                            ModeComboBox.SelectedIndex = 0;
                        break;
                    case 1:
                        ModeComboBox.SelectedIndex = 2;
                        break;
                }

                ModeComboBox.Update();

                // One device value drives all three resistor combos and is used directly as the
                // index, so the enum order must match the item order.
                TerminalR_RS485_combobox.SelectedIndex = (int) ratioConfiguration.TerminalResistorPresent;
                TerminalR_Modbus_combobox.SelectedIndex = (int) ratioConfiguration.TerminalResistorPresent;
                TerminalR_RS422_combobox.SelectedIndex = (int) ratioConfiguration.TerminalResistorPresent;

                if (CheckNummricUpDownRange(RS485baseaddress_numericUpDown, ratioConfiguration.MultiDropAddress))
                {
                    RS485baseaddress_numericUpDown.Value = ratioConfiguration.MultiDropAddress;
                }

                if (CheckNummricUpDownRange(Modbus_NodeIDnumericUpDown, ratioConfiguration.ModebusNodeID))
                {
                    Modbus_NodeIDnumericUpDown.Value = ratioConfiguration.ModebusNodeID;
                }

                // Removes the high bit that Apply sets, so 0x83 becomes 3. A result past the last
                // item makes the SelectedIndex setter throw.
                var baudrate = ratioConfiguration.RS4xxBaudrate & ~0x80;

                RS422Baudrate_combobox.SelectedIndex = baudrate;
                RS485Baudrate_combobox.SelectedIndex = baudrate;
                ModbusBaudrate_combobox.SelectedIndex = ratioConfiguration.ModbusBaudrate & ~0x80;
                }
                else
                {
                    ModeComboBox.SelectedIndex = 0; // Older versions of the FW has no modes
                }
            }
            else
            {
                // The cast binds before the &, so the byte is masked. The same index goes into all
                // five combos because the configuration holds a single BaudRateConfig.
                ModulBaudrate_combobox_CT.SelectedIndex =
                    (byte) ratioConfiguration.BaudRateConfig & ~0x80;

                RS232Baudrate_combobox_CT.SelectedIndex =
                    (byte) ratioConfiguration.BaudRateConfig & ~0x80;

                RS485Baudrate_comboBox_CT.SelectedIndex =
                    (byte) ratioConfiguration.BaudRateConfig & ~0x80;

                RS422Baudrate_comboBox_CT.SelectedIndex =
                    (byte) ratioConfiguration.BaudRateConfig & ~0x80;

                USBBaudrate_combobox_CT.SelectedIndex =
                    (byte) ratioConfiguration.BaudRateConfig & ~0x80;

                // No Minimum is set on this control, so it accepts 0 to 79, while
                // RS485_BaseAddress_CT starts at 1.
                if (CheckNummricUpDownRange(Modul_MultiDropNumericUpDown, ratioConfiguration.MultiDropAddress))
                {
                    Modul_MultiDropNumericUpDown.Value = ratioConfiguration.MultiDropAddress;
                }

                if (ratioConfiguration.MultiDropAddress != 0)
                {
                    if (CheckNummricUpDownRange(RS485_BaseAddress_CT, ratioConfiguration.MultiDropAddress))
                    {
                        RS485_BaseAddress_CT.Value = ratioConfiguration.MultiDropAddress;
                    }
                }
                else
                {
                    // Address 0 is below RS485_BaseAddress_CT's minimum, so the control shows 1.
                    // Applying Rs485Internal afterwards would write 1.
                    RS485_BaseAddress_CT.Value = 1;
                }

                // Reverse lookup from mode to index. When no entry matches, FirstOrDefault returns
                // a default pair whose Key is 0, which selects the first mode. Setting
                // SelectedIndex runs the handler below, and that handler shows the matching panel.
                ModeComboBox.SelectedIndex =
                    busmode
                        .FirstOrDefault(x => x.Value.Equals(ratioConfiguration.SessionInterfaceModeSelected))
                        .Key;
            }

            ModeComboBox.Update();
        }

        /// <summary>
        /// Raises ValueChanged first, then makes visible only the panel whose key equals the
        /// selected index. An index of -1 or one with no mapping hides every mapped panel. If it
        /// runs before BindEnumsToComboBoxes, groupBoxes is null and the loop throws.
        /// </summary>
        private void ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);

            foreach (KeyValuePair<int, GroupBox> mapping in groupBoxes)
            {
                if (mapping.Key == ModeComboBox.SelectedIndex)
                    mapping.Value.Visible = true;
                else 
                    mapping.Value.Visible = false;
            }

        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            // The null check skips raising the event when there are no subscribers.
            if (ValueChanged != null)
                ValueChanged.Invoke(sender, e);
        }
    }
}
