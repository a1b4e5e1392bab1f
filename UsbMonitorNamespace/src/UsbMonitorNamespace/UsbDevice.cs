/*
 * Holds one USB device's path along with its lifecycle state and device group, as public fields
 * callers set directly.
 */
namespace UsbMonitorNamespace
{
    public class UsbDevice
    {
        public enum DeviceState
        {
            Free = 0x0000,
            Connected = 0x0001,
            Acknowledged = 0x0002,
            Vanished = 0x0003,
        }

        public enum UsbDeviceGroup
        {
            CDC = 0x0000,
            UVC = 0x0001,
            Unknown = 0x0002
        }
        /// <summary>
        /// New instances start as Free and Unknown until assigned.
        /// </summary>
        public DeviceState currentDeviceState = DeviceState.Free;
        public UsbDeviceGroup currentDeviceGroup = UsbDeviceGroup.Unknown;

        public string DevicePath;

    }
}
