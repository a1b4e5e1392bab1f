using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect
{
    /// <summary>
    /// Searches for pyrometers (USB serial ports, then Ethernet) when it opens or on Search, lists
    /// the devices found and returns the one picked. Every device it found and did not return is
    /// disconnected, so its port is free for other instances.
    /// </summary>
    public partial class DeviceSelectionForm : Form
    {
        private readonly DeviceScanner.SetTextDelegate setText;
        private readonly List<Device> devices = new List<Device>();
        private readonly object closeLock = new object();
        private bool closed;

        /// <summary>
        /// The device picked with OK; null when the dialog was cancelled or nothing was found.
        /// </summary>
        private Device SelectedDevice { get; set; }

        public DeviceSelectionForm() : this(null)
        {
        }

        private DeviceSelectionForm(DeviceScanner.SetTextDelegate setText)
        {
            InitializeComponent();
            ApplyLanguage();
            this.setText = setText;
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(DeviceSelectionForm).FullName);
        }

        private static string Localized(string key, string defaultText)
        {
            return State.Get().LocalizedString(typeof(DeviceSelectionForm).FullName, key, defaultText);
        }

        /// <summary>
        /// Shows the dialog and returns the device picked, connected; null when cancelled or
        /// when no device was found.
        /// </summary>
        public static Device SelectDevice(DeviceScanner.SetTextDelegate setText)
        {
            using (var form = new DeviceSelectionForm(setText))
            {
                form.ShowDialog();
                return form.SelectedDevice;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Scan();
        }

        private void ScanButton_Click(object sender, EventArgs e)
        {
            Scan();
        }

        /// <summary>
        /// Disconnects the devices of the last search and starts a new one in the background.
        /// </summary>
        private void Scan()
        {
            DisconnectAllBut(null);
            DevicesListBox.Items.Clear();
            ScanButton.Enabled = false;
            OKButton.Enabled = false;
            StatusLabel.Text = Localized("Searching", "Searching for devices ...");

            bool allSerialPorts = AllSerialPortsCheckBox.Checked;
            Task.Run(() =>
            {
                List<Device> found;
                Exception error = null;
                try
                {
                    found = DeviceScanner.GetAvailablePyrometers(false, setText, allSerialPorts);
                }
                catch (Exception ex)
                {
                    found = new List<Device>();
                    error = ex;
                }

                lock (closeLock)
                {
                    if (!closed)
                    {
                        BeginInvoke(new Action(() => ScanFinished(found, error)));
                        return;
                    }
                }
                // The dialog was closed during the search: nobody takes these devices.
                foreach (Device device in found)
                {
                    device.Disconnect();
                }
            });
        }

        private void ScanFinished(List<Device> found, Exception error)
        {
            ScanButton.Enabled = true;
            devices.AddRange(found);

            DeviceDescriptor last = State.Get().Preferences.LastSelectedDevice;
            int selected = 0;
            foreach (Device device in devices)
            {
                if (device.PortName == last.PortName && device.GetDeviceType() == last.DeviceType)
                    selected = DevicesListBox.Items.Count;
                DevicesListBox.Items.Add(string.Format("{0} #{1} ({2})",
                    State.Get().Corporate.GetPyrometerName(device.Info.ModelStrings), device.Info.SerialNumber, device.PortName));
            }

            if (error != null)
            {
                setText?.Invoke("Device search failed: " + error.Message);
                StatusLabel.Text = Localized("SearchFailed", "The search failed: ") + error.Message;
            }
            else if (devices.Count == 0)
            {
                StatusLabel.Text = Localized("NoDeviceFound", "No device found.");
            }
            else
            {
                StatusLabel.Text = string.Format(Localized("DevicesFound", "{0} device(s) found."), devices.Count);
            }

            if (devices.Count > 0)
            {
                DevicesListBox.SelectedIndex = selected;
                OKButton.Enabled = true;
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (DevicesListBox.SelectedIndex < 0)
                return;
            SelectedDevice = devices[DevicesListBox.SelectedIndex];
            DialogResult = DialogResult.OK;
        }

        private void DevicesListBox_DoubleClick(object sender, EventArgs e)
        {
            OKButton.PerformClick();
        }

        private void DisconnectAllBut(Device keep)
        {
            foreach (Device device in devices)
            {
                if (device != keep)
                    device.Disconnect();
            }
            devices.Clear();
        }

        private void DeviceSelectionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            lock (closeLock)
            {
                closed = true;
            }
            DisconnectAllBut(SelectedDevice);
        }
    }
}
