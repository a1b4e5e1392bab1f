/*
 * Shows one device field calibration read-only in a modal dialog and reports whether the user
 * accepted it. GetLastValues builds the form, fills its six boxes from the given calibration and
 * returns the DialogResult of the pressed button, so the caller decides what OK leads to.
 */
using System.Drawing;
using System.Windows.Forms;
using PyrometerCommunication.CTRatio;

namespace CompactPlusConnect.CTRatio
{
    /// <summary>
    /// Shows the distributor field calibration the device held when it was connected, so it can be
    /// taken over into the parameter form. OK means "use these values".
    /// </summary>
    public class LastValuesForm : Form
    {
        private Label RatioGainLabel;
        private Label RatioOffsetLabel;
        private Label TopGainLabel;
        private Label TopOffsetLabel;
        private Label BottomGainLabel;
        private Label BottomOffsetLabel;
        private TextBox RatioGainTextBox;
        private TextBox RatioOffsetTextBox;
        private TextBox TopGainTextBox;
        private TextBox TopOffsetTextBox;
        private TextBox BottomGainTextBox;
        private TextBox BottomOffsetTextBox;
        private Button OKButton;
        private Button CancelButton_;

        public LastValuesForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the language is applied to the form's
            // controls, which must already exist.
            State.Get().ApplyLanguage(this, typeof(LastValuesForm).FullName);
        }

        /// <summary>
        /// Shows the values of fc; gains as they are, offsets (Celsius differences) in the local
        /// temperature unit.
        /// </summary>
        public static DialogResult GetLastValues(FieldCalibration fc)
        {
            using (LastValuesForm form = new LastValuesForm())
            {
                form.RatioGainTextBox.Text = fc.RatioGain.ToString("0.00000");
                // Offsets go through the difference conversion, not the absolute one, because they
                // are spans of temperature rather than readings.
                form.RatioOffsetTextBox.Text = FormUtil.CelsiusDifferenceToLocalTempUnit(fc.RatioOffset).ToString("0.0");
                form.TopGainTextBox.Text = fc.TopGain.ToString("0.00000");
                form.TopOffsetTextBox.Text = FormUtil.CelsiusDifferenceToLocalTempUnit(fc.TopOffset).ToString("0.0");
                form.BottomGainTextBox.Text = fc.BottomGain.ToString("0.00000");
                form.BottomOffsetTextBox.Text = FormUtil.CelsiusDifferenceToLocalTempUnit(fc.BottomOffset).ToString("0.0");
                // The using block disposes the form once ShowDialog returns; OK or Cancel comes
                // from the buttons' DialogResult, and Enter and Escape map to them through
                // AcceptButton and CancelButton.
                return form.ShowDialog();
            }
        }

        private void InitializeComponent()
        {
            this.RatioGainLabel = new Label();
            this.RatioOffsetLabel = new Label();
            this.TopGainLabel = new Label();
            this.TopOffsetLabel = new Label();
            this.BottomGainLabel = new Label();
            this.BottomOffsetLabel = new Label();
            this.RatioGainTextBox = new TextBox();
            this.RatioOffsetTextBox = new TextBox();
            this.TopGainTextBox = new TextBox();
            this.TopOffsetTextBox = new TextBox();
            this.BottomGainTextBox = new TextBox();
            this.BottomOffsetTextBox = new TextBox();
            this.OKButton = new Button();
            this.CancelButton_ = new Button();
            this.SuspendLayout();
            Label[] labels = { RatioGainLabel, RatioOffsetLabel, TopGainLabel, TopOffsetLabel, BottomGainLabel, BottomOffsetLabel };
            string[] names = { "RatioGain", "RatioOffset", "TopGain", "TopOffset", "BottomGain", "BottomOffset" };
            string[] texts = { "Ratio gain", "Ratio offset", "Top gain", "Top offset", "Bottom gain", "Bottom offset" };
            TextBox[] boxes = { RatioGainTextBox, RatioOffsetTextBox, TopGainTextBox, TopOffsetTextBox, BottomGainTextBox, BottomOffsetTextBox };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Name = names[i] + "Label";
                labels[i].Text = texts[i];
                labels[i].Location = new Point(12, 15 + i * 28);
                labels[i].Size = new Size(110, 20);
                boxes[i].Name = names[i] + "TextBox";
                boxes[i].ReadOnly = true;
                boxes[i].Location = new Point(130, 12 + i * 28);
                boxes[i].Size = new Size(110, 20);
                this.Controls.Add(labels[i]);
                this.Controls.Add(boxes[i]);
            }
            this.OKButton.Name = "OKButton";
            this.OKButton.Text = "OK";
            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.Location = new Point(84, 185);
            this.OKButton.Size = new Size(75, 23);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Text = "Cancel";
            this.CancelButton_.DialogResult = DialogResult.Cancel;
            this.CancelButton_.Location = new Point(165, 185);
            this.CancelButton_.Size = new Size(75, 23);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new Size(254, 220);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "LastValuesForm";
            this.Text = "Last field calibration values";
            this.ResumeLayout(false);
        }
    }
}
