/*
 * Shows a device's stored gain and offset in a small modal dialog and returns the dialog result.
 * GetLastValues builds the form, fills its two read-only boxes, picks the offset's unit and shows
 * it. The form is disposed when the call returns.
 */
using System.Drawing;
using System.Windows.Forms;
using PyrometerCommunication.CTxM;

namespace CompactPlusConnect.CTxM
{
    /// <summary>
    /// Shows the distributor field calibration the device held when it was connected, so it can be
    /// taken over into the parameter form. OK means "use these values".
    /// </summary>
    public class LastValuesForm : Form
    {
        private Label GainLabel;
        private Label OffsetLabel;
        private TextBox GainTextBox;
        private TextBox OffsetTextBox;
        private UnitLabel OffsetUnitLabel;
        private Button OKButton;
        private Button CancelButton_;

        public LastValuesForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the controls whose texts it replaces already
            // exist.
            State.Get().ApplyLanguage(this, typeof(LastValuesForm).FullName);
        }

        /// <summary>
        /// Shows the gain of fc as it is and its offset (a Celsius difference) in the local
        /// temperature unit.
        /// </summary>
        public static DialogResult GetLastValues(FieldCalibration fc)
        {
            using (LastValuesForm form = new LastValuesForm())
            {
                // Five decimals with the current culture's separator, so a gain of 1 shows as
                // 1.00000.
                form.GainTextBox.Text = fc.Gain.ToString("0.00000");
                form.OffsetTextBox.Text = FormUtil.CelsiusDifferenceToLocalTempUnit(fc.Offset).ToString("0.0");
                // The label shows Kelvin for non-Fahrenheit users because a Celsius difference
                // equals a Kelvin difference.
                form.OffsetUnitLabel.Unit = State.Get().Preferences.Fahrenheit ? Unit.Fahrenheit : Unit.Kelvin;
                return form.ShowDialog();
            }
        }

        private void InitializeComponent()
        {
            this.GainLabel = new Label();
            this.OffsetLabel = new Label();
            this.GainTextBox = new TextBox();
            this.OffsetTextBox = new TextBox();
            this.OffsetUnitLabel = new UnitLabel();
            this.OKButton = new Button();
            this.CancelButton_ = new Button();
            this.SuspendLayout();
            this.GainLabel.Name = "GainLabel";
            this.GainLabel.Text = "Gain";
            this.GainLabel.Location = new Point(12, 15);
            this.GainLabel.Size = new Size(110, 20);
            this.GainTextBox.Name = "GainTextBox";
            this.GainTextBox.ReadOnly = true;
            this.GainTextBox.Location = new Point(130, 12);
            this.GainTextBox.Size = new Size(110, 20);
            this.OffsetLabel.Name = "OffsetLabel";
            this.OffsetLabel.Text = "Offset";
            this.OffsetLabel.Location = new Point(12, 43);
            this.OffsetLabel.Size = new Size(110, 20);
            this.OffsetTextBox.Name = "OffsetTextBox";
            this.OffsetTextBox.ReadOnly = true;
            this.OffsetTextBox.Location = new Point(130, 40);
            this.OffsetTextBox.Size = new Size(110, 20);
            this.OffsetUnitLabel.Name = "OffsetUnitLabel";
            this.OffsetUnitLabel.Unit = Unit.Kelvin;
            this.OffsetUnitLabel.Location = new Point(246, 43);
            this.OffsetUnitLabel.Size = new Size(40, 20);
            this.OKButton.Name = "OKButton";
            this.OKButton.Text = "OK";
            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.Location = new Point(130, 75);
            this.OKButton.Size = new Size(75, 23);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Text = "Cancel";
            this.CancelButton_.DialogResult = DialogResult.Cancel;
            this.CancelButton_.Location = new Point(211, 75);
            this.CancelButton_.Size = new Size(75, 23);
            this.Controls.Add(this.GainLabel);
            this.Controls.Add(this.GainTextBox);
            this.Controls.Add(this.OffsetLabel);
            this.Controls.Add(this.OffsetTextBox);
            this.Controls.Add(this.OffsetUnitLabel);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new Size(298, 110);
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
