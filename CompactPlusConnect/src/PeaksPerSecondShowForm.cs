using System.Drawing;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    /// <summary>
    /// A window that shows the peaks-per-second reading in large digits; Title is its caption,
    /// Value the reading.
    /// </summary>
    public class PeaksPerSecondShowForm : Form
    {
        private Label valueLabel;

        public PeaksPerSecondShowForm(string title)
        {
            valueLabel = new Label
            {
                Name = "valueLabel",
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 28f, FontStyle.Bold),
            };
            Controls.Add(valueLabel);
            ClientSize = new Size(320, 100);
            Text = title;
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Value
        {
            get { return valueLabel.Text; }
            set { valueLabel.Text = value; }
        }
    }
}
