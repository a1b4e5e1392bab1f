/*
 * Holds the display and plotting settings for one graph curve and is persisted as XML through the
 * settings system. The enum Name and the Color are marked to be skipped by XML, so they are stored
 * as integers through GraphNameId and ColorAsArgb. The static palette and ColorCounter are shared
 * by every caller and hand out curve colors. The display text comes first from State.strings and
 * otherwise from GraphNameUtil.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace CompactPlusConnect
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class
        GraphOptions
    {
        private bool
            loactive;

        /// <summary>
        /// Palette positions are the indices that GetColorIndex returns and GetNextColor steps
        /// through, so reordering entries changes which color follows which.
        /// </summary>
        public static Color[]
            ColorPalette = { Color.Black,
                            Color.Blue,
                            Color.Red,
                            Color.Green,
                            Color.Gray,
                            Color.LightCoral,
                            Color.LightGreen,
                            Color.Brown,
                            Color.Violet,
                            Color.Orange,
                            Color.DarkGray,
                            Color.DarkCyan,
                            Color.DarkMagenta,
                            Color.Olive,
                            Color.Silver,
                            Color.DarkBlue,
                            Color.DarkRed,
                            Color.DarkGreen
        };

        /// <summary>
        /// Shared by all callers and only advanced by GetColor, so each call moves every caller's
        /// sequence forward.
        /// </summary>
        public static int
            ColorCounter = 0;

        public static Color
            GetColor()
        {
            // Cycles through all 18 entries, for example a counter of 19 gives 19 % 18 = 1, which
            // is Blue.
            int
                colorIndex = ColorCounter++ % GraphOptions.ColorPalette.Length;
            return GraphOptions.ColorPalette[colorIndex];
        }

        public static Color
            GetNextColor(List<GraphOptions>
                optionsList)
        {
            // determine what current indices are used
            int
                maxIndex = 0;
            // An empty list, or colors not in the palette (index -1), leave maxIndex at 0, so the
            // result is Blue.
            foreach (GraphOptions o in optionsList)
            {
                maxIndex = Math.Max(GraphOptions.GetColorIndex(o.Color), maxIndex);
            }
            // Takes the entry after the highest used index and wraps, so Black and Red in use (0
            // and 2) give Green (3), and index 17 in use wraps to Black.
            return GraphOptions.ColorPalette[
                (maxIndex + 1) % GraphOptions.ColorPalette.Length];
        }

        public static Int32
            GetColorIndex(Color color)
        {
            for (Int32
                    i = 0; i < GraphOptions.ColorPalette.Length; i++)
            {
                // Compares ARGB values because a color read back from XML is built with FromArgb,
                // and Color equality would also compare whether the color is named.
                if (GraphOptions.ColorPalette[i].ToArgb().Equals(color.ToArgb()))
                    return i;
            }
            return -1;
        }

        public static Color[]
            GetPalette()
        {
            // Returns the static array itself, so changing an element changes the palette for
            // every user.
            return GraphOptions.ColorPalette;
        }

        public GraphOptions()
        {
            Name = GraphName.TProc;
            ID = 0;
            LineWidth = 2;
            ShowInDisplay = true;
            ShowInGraph = true;
            AutoRange = true;
            Color = Color.Black;
            PrimaryYAxis = false;
            Active = false;
            FastBurst = true;
        }

        /// <summary>
        /// Color is a struct, so the copy does not share state with other.
        /// </summary>
        public void CopyFrom(GraphOptions other)
        {
            Name = other.Name;
            ID = other.ID;
            LineWidth = other.LineWidth;
            ShowInDisplay = other.ShowInDisplay;
            ShowInGraph = other.ShowInGraph;
            AutoRange = other.AutoRange;
            Color = other.Color;
            PrimaryYAxis = other.PrimaryYAxis;
            Active = other.Active;
            FastBurst = other.FastBurst;
        }

        [XmlIgnore]
        public GraphName Name
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the enum's numeric value, so renumbering GraphName members changes what saved
        /// settings load as.
        /// </summary>
        [XmlElement("GraphName")]
        public int GraphNameId
        {
            get => (int)Name;
            set => Name = (GraphName)value;
        }

        public bool ShowInDisplay
        {
            get;
            set;
        }

        public bool ShowInGraph
        {
            get;
            set;
        }

        public int LineWidth
        {
            get;
            set;
        }

        public bool PrimaryYAxis
        {
            get;
            set;
        }

        public bool AutoRange
        {
            get;
            set;
        }

        public Int32 ID
        {
            get;
            set;
        }

        public bool
            Active
        {
            get {
                return loactive;
            }
            set {
                loactive = value;
            }
        }

        public bool
            FastBurst
        {
            get;
            set;
        }

        [XmlIgnore]
        public Color Color
        {
            get;
            set;
        }

        /// <summary>
        /// A named color such as Black comes back unnamed after a save and load, with the same ARGB
        /// value.
        /// </summary>
        [XmlElement("Color")]
        public int ColorAsArgb
        {
            get => Color.ToArgb();
            set => Color = Color.FromArgb(value);
        }

        public override string ToString()
        {
            return GetStringName();
        }

        public string
            GetStringName()
        {

            // The key is the full type name of GraphName, an underscore and the member name, so an
            // entry in State.strings takes priority over GraphNameUtil's text.
            string
                type_graph = typeof(GraphName).ToString() + "_" + Name.ToString();

            if (State.strings.ContainsKey(type_graph))
            {
                return State.strings[type_graph];
            }
            else
            {
                return GraphNameUtil.GetLocalString(Name);
            };
        }
    }
}
