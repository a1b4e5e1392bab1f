using System;
using System.Runtime.InteropServices;

namespace UsbMonitorNamespace
{
    /// <summary>
    /// The user32 device-notification calls and the WM_DEVICECHANGE values that the hidden
    /// message window uses. They exist only on Windows.
    /// </summary>
    internal static unsafe class NativeMethods
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        public const int DBT_DEVTYP_PORT = 0x0003;
        public const int DBT_DEVTYP_DEVICEINTERFACE = 0x0005;
        public const uint DEVICE_NOTIFY_WINDOW_HANDLE = 0x0000;
        public const uint DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 0x0004;

        /// <summary>
        /// DEV_BROADCAST_DEVICEINTERFACE_W: the filter handed to RegisterDeviceNotification.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public char dbcc_name;
        }

        /// <summary>Offset of the name in DEV_BROADCAST_PORT_W (after size, type, reserved).</summary>
        public const int PortNameOffset = 12;

        [DllImport("user32.dll", SetLastError = true)]
        public static extern void* RegisterDeviceNotification(void* hRecipient, void* NotificationFilter, uint Flags);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int UnregisterDeviceNotification(void* Handle);
    }
}
