/*
 * Stores a window's location, size and state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CompactPlusConnect
{
    public class WindowInfo : ICloneable
    {
        public object Clone()
        {
            // All three properties are value types, so the shallow copy shares nothing with the
            // original.
            return this.MemberwiseClone();
        }

        public Point Location { get; set; }
        public Size WindowSize { get; set; }
        public FormWindowState WindowState { get; set; }
    }
}
