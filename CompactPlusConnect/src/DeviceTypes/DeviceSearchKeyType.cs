/*
 * Names the two kinds of key a device search can use.
 */
namespace CompactPlusConnect.DeviceTypes
{
    internal enum DeviceSearchKeyType 
    {
        DeviceId,
        ComPortName,
    }
}
