/*
 * Keeps a caption and a value, and rebuilds the label's Text from both whenever either one is set.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace CompactPlusConnect.UI
{
    /// <summary>
    /// Status bar label that shows a caption (Key) followed by a value, e.g. "Peaks: 12.3 1/s".
    /// </summary>
    public class KeyValueStatusLabel : ToolStripStatusLabel
    {
        private string key;
        private string value;

        [Category("Appearance")]
        [Localizable(true)]
        public string Key
        {
            get { return key; }
            set
            {
                key = value;
                UpdateText();
            }
        }

        [Category("Appearance")]
        public string Value
        {
            get { return value; }
            set
            {
                this.value = value;
                UpdateText();
            }
        }

        private void UpdateText()
        {
            // The parts are joined with no separator, so the caption carries its own (Key "Peaks:
            // " plus Value "12.3 1/s"); a null part counts as empty.
            Text = (key ?? string.Empty) + (value ?? string.Empty);
        }
    }
}
