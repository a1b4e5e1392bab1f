using System.Globalization;
using System.Windows.Forms;

namespace CompactPlusConnect.Util
{
    /// <summary>
    /// Asks for one number. OK is accepted only when the entry is a number between Minimum and
    /// Maximum; otherwise the error text is shown and the dialog stays open.
    /// </summary>
    public partial class GetValueForm : Form
    {
        public double Minimum { get; set; } = double.MinValue;
        public double Maximum { get; set; } = double.MaxValue;

        /// <summary>
        /// The accepted number; valid after the dialog closed with OK.
        /// </summary>
        public double Value { get; private set; }

        public GetValueForm()
        {
            InitializeComponent();
            ApplyLanguage();
        }

        public GetValueForm(string caption, string prompt, double value, double minimum, double maximum)
            : this()
        {
            Text = caption;
            PromptLabel.Text = prompt;
            Minimum = minimum;
            Maximum = maximum;
            Value = value;
            ValueTextBox.Text = value.ToString(CultureInfo.CurrentCulture);
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(GetValueForm).FullName);
        }

        private void OKButton_Click(object sender, System.EventArgs e)
        {
            double value;
            if (!double.TryParse(ValueTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                || value < Minimum || value > Maximum)
            {
                ErrorLabel.Visible = true;
                return;
            }
            Value = value;
            DialogResult = DialogResult.OK;
        }
    }
}
