using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace UsbMonitorNamespace
{
    public partial class WndMessageReceiver
    {
        public WndMessageReceiver()
        {
            InitializeComponent();
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Registers the window for the device-interface notices of all classes once it has a
        /// handle. COM-port notices reach every top-level window without registration.
        /// </summary>
        protected override unsafe void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            hwnd = (void*)Handle;
            Module1.DEV_BROADCAST_DEVICEINTERFACE filter = new Module1.DEV_BROADCAST_DEVICEINTERFACE();
            filter.dbcc_size = Marshal.SizeOf(filter);
            filter.dbcc_devicetype = Module1.DBT_DEVTYP_DEVICEINTERFACE;
            try
            {
                DevNotify = Module1.RegisterDeviceNotification(hwnd, &filter,
                    Module1.DEVICE_NOTIFY_WINDOW_HANDLE | Module1.DEVICE_NOTIFY_ALL_INTERFACE_CLASSES);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                // Not Windows: no device notices will arrive.
                SetText("Device notifications are not available: " + ex.Message);
            }
        }

        /// <summary>
        /// Hands each arrival and removal of a COM port to the receiver as
        /// (event, { device type }, port name).
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Module1.WM_DEVICECHANGE && m.LParam != IntPtr.Zero
                && ((int)m.WParam == Module1.DBT_DEVICEARRIVAL || (int)m.WParam == Module1.DBT_DEVICEREMOVECOMPLETE))
            {
                int deviceType = Marshal.ReadInt32(m.LParam, 4);
                if (deviceType == Module1.DBT_DEVTYP_PORT)
                    CommandReceiverToMainForm?.Invoke((int)m.WParam, new UInt32[1] { (UInt32)deviceType }, Marshal.PtrToStringUni(m.LParam + Module1.PortNameOffset));
            }
            base.WndProc(ref m);
        }
    }
}
