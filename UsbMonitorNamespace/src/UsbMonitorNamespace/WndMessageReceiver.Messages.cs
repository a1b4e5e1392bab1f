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
            NativeMethods.DEV_BROADCAST_DEVICEINTERFACE filter = new NativeMethods.DEV_BROADCAST_DEVICEINTERFACE();
            filter.dbcc_size = Marshal.SizeOf(filter);
            filter.dbcc_devicetype = NativeMethods.DBT_DEVTYP_DEVICEINTERFACE;
            try
            {
                DevNotify = NativeMethods.RegisterDeviceNotification(hwnd, &filter,
                    NativeMethods.DEVICE_NOTIFY_WINDOW_HANDLE | NativeMethods.DEVICE_NOTIFY_ALL_INTERFACE_CLASSES);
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
            if (m.Msg == NativeMethods.WM_DEVICECHANGE && m.LParam != IntPtr.Zero
                && ((int)m.WParam == NativeMethods.DBT_DEVICEARRIVAL || (int)m.WParam == NativeMethods.DBT_DEVICEREMOVECOMPLETE))
            {
                int deviceType = Marshal.ReadInt32(m.LParam, 4);
                if (deviceType == NativeMethods.DBT_DEVTYP_PORT)
                    CommandReceiverToMainForm?.Invoke((int)m.WParam, new UInt32[1] { (UInt32)deviceType }, Marshal.PtrToStringUni(m.LParam + NativeMethods.PortNameOffset));
            }
            base.WndProc(ref m);
        }
    }
}
