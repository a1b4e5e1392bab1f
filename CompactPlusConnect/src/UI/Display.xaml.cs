/*
 * Shows one graph's current value as text inside a group box titled with the graph's name,
 * coloured from that graph's options.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CompactPlusConnect.UI
{
    public partial class Display : UserControl
    {
        public Display( string graphNameText, GraphOptions graphOptions )
        {
            InitializeComponent();

            groupBox.Header = graphNameText;
            // FromRgb builds a fully opaque colour from only the red, green and blue parts of the
            // option colour.
            textBlock.Foreground = new SolidColorBrush( Color.FromRgb( graphOptions.Color.R, graphOptions.Color.G, graphOptions.Color.B ) );
        }

        public void SetValue( string value )
        {
            textBlock.Text = value;
        }
    }
}
