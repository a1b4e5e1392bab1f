using System.Configuration;

namespace CompactPlusConnect
{
    /// <summary>
    /// Name and unit the user gives the uncommitted value of each IO pin channel, and the channel
    /// whose pin is set to the user parameter (ActiveChannel).
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class UncommittedValueParameter
    {
        public string[] Name { get; set; } = { "UncommittedValue", "UncommittedValue", "UncommittedValue" };
        public string[] Unit { get; set; } = { "", "", "" };
        public int ActiveChannel { get; set; }
        public int[] ActiveChannelSelectionOverview { get; set; } = { -1, -1, -1 };
    }
}
