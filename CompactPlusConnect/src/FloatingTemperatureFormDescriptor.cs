/*
 * Plain data holder pairing two strings with a form's window state, location and size; it has no
 * behavior.
 */
namespace CompactPlusConnect
{
    using System.Drawing;
    using System.Windows.Forms;

    public class FloatingTemperatureFormDescriptor
    {
        public string DevicName;

        public string SeriesName;

        public FormWindowState WindowState { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }
    }
}
