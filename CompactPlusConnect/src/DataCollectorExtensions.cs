/*
 * Derives one DeviceState from a collector; reading is checked first, so Measuring wins over
 * Connected.
 */
namespace CompactPlusConnect
{
  public static class DataCollectorExtensions
  {
    public static DeviceState GetDeviceState(this DataCollector dataCollector)
    {
      if (dataCollector.IsReading)
        return DeviceState.Measuring;
      if (dataCollector.IsOpen)
        return DeviceState.Connected;
      return DeviceState.Disconnected;
    }
  }
}
