using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    /// <summary>
    /// Where a graph's floating temperature window stands, and whether it was open, kept in the
    /// preferences (DeviceGraphList.TemperatureWindowInformations).
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class TemperatureWindowInformation
    {
        public GraphName Name { get; set; }
        public Point WindowLocation { get; set; }
        public Size WindowSize { get; set; }
        public FormWindowState WindowState { get; set; }
        public bool Open { get; set; }

        public TemperatureWindowInformation()
            : this(GraphName.None)
        {
        }

        public TemperatureWindowInformation(GraphName name)
        {
            Name = name;
        }
    }
}
