using System.ComponentModel;
using System.Windows.Forms;

namespace CompactPlusConnect.CTRatio
{
    /// <summary>
    /// Label whose shown text is always Key followed by Value, e.g. "Outputmode: 0-20 mA"; set Key
    /// and Value rather than Text, since Text is overwritten on every change.
    /// </summary>
    public class KeyValueLabel : Label
    {
        private string key = "";
        private string value = "";

        [Category("Appearance")]
        [Localizable(true)]
        public string Key
        {
            get { return this.key; }
            set
            {
                this.key = value;
                this.UpdateLabelText();
            }
        }

        [Category("Appearance")]
        public string Value
        {
            get { return this.value; }
            set
            {
                this.value = value;
                this.UpdateLabelText();
            }
        }

        private void UpdateLabelText()
        {
            this.Text = this.key + this.value;
        }
    }
}
