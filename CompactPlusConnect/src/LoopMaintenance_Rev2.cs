/*
 * Drives the two analog outputs of either device family through one pair of delegates, getValue
 * and setValue, taking output index 0 or 1, so reading and applying never touch the device type.
 * Each public constructor first runs the private one, which builds the control arrays, then binds
 * the delegates, sets each output's unit and upper limit, and reads the device's values. Apply
 * writes both outputs in order; OK applies and closes, and every way of closing reads the values
 * back into the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.CTxM;
using OutputMode = PyrometerCommunication.CTxM.OutputMode;

namespace CompactPlusConnect
{
    /// <summary>
    /// Loop maintenance of both device families: each analog output is driven to the test value
    /// entered here (Apply or OK), so the loop behind it can be checked. The values the device holds
    /// are read when the window opens and again when it closes.
    /// </summary>
    public class LoopMaintenance_Rev2 : Form
    {
        /// <summary>
        /// Index 0 maps to the device's first loop-maintenance call and any other index to the
        /// second.
        /// </summary>
        private const int OutputCount = 2;

        private readonly Func<int, double> getValue;
        private readonly Func<int, double, bool> setValue;

        private Label[] outputLabels;
        private NumericUpDown[] outputNumericUpDowns;
        private Label[] unitLabels;
        private Button ApplyButton;
        private Button OKButton;
        private Button CancelButton_;

        private LoopMaintenance_Rev2()
        {
            InitializeComponent();
            State.Get().ApplyLanguage(this, typeof(LoopMaintenance_Rev2).FullName);
        }

        /// <summary>
        /// The outputs of a ratio device take milliampere.
        /// </summary>
        public LoopMaintenance_Rev2(RatioDevice ratioDevice)
            : this()
        {
            getValue = i => i == 0 ? ratioDevice.GetLoopMaintenance1() : ratioDevice.GetLoopMaintenance2();
            setValue = (i, v) => i == 0 ? ratioDevice.SetLoopMaintenance1(v, false) : ratioDevice.SetLoopMaintenance2(v, false);
            for (int i = 0; i < OutputCount; i++)
            {
                SetUnit(i, "mA", 20);
            }
            ReadValues();
        }

        /// <summary>
        /// The outputs of a CTxM device take milliampere or millivolt, as their mode says.
        /// </summary>
        public LoopMaintenance_Rev2(CTxMDevice ctxMDevice)
            : this()
        {
            getValue = i => i == 0 ? ctxMDevice.GetLoopMaintenance1() : ctxMDevice.GetLoopMaintenance2();
            setValue = (i, v) => i == 0 ? ctxMDevice.SetLoopMaintenance1(v, false) : ctxMDevice.SetLoopMaintenance2(v, false);
            for (int i = 0; i < OutputCount; i++)
            {
                OutputMode mode = ctxMDevice.ctxMConfiguration.Outputs[i].Mode;
                bool millivolt = mode == OutputMode.Analog_mV || mode == OutputMode.AlarmHigh_mV;
                // A millivolt output allows up to 10000 and a milliampere output up to 20, both in
                // steps of 0.1.
                SetUnit(i, millivolt ? "mV" : "mA", millivolt ? 10000 : 20);
            }
            ReadValues();
        }

        private void SetUnit(int output, string unit, decimal maximum)
        {
            unitLabels[output].Text = unit;
            // Set before ReadValues so each value read lands in a control already bounded for its
            // unit.
            outputNumericUpDowns[output].Maximum = maximum;
        }

        private void ReadValues()
        {
            for (int i = 0; i < OutputCount; i++)
            {
                FormUtil.SetNumericUpDown(outputNumericUpDowns[i], getValue(i));
            }
        }

        private void Apply()
        {
            for (int i = 0; i < OutputCount; i++)
            {
                // Both outputs are written each time, output 0 first, even if only one value was
                // changed.
                setValue(i, (double)outputNumericUpDowns[i].Value);
            }
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            Apply();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Apply();
            // Close raises FormClosing, so the controls are refreshed from the device right after
            // the write.
            Close();
        }

        private void LoopMaintenance_Rev2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for OK, Cancel and the window's close box alike.
            ReadValues();
        }

        private void InitializeComponent()
        {
            this.outputLabels = new Label[OutputCount];
            this.outputNumericUpDowns = new NumericUpDown[OutputCount];
            this.unitLabels = new Label[OutputCount];
            this.ApplyButton = new Button();
            this.OKButton = new Button();
            this.CancelButton_ = new Button();
            this.SuspendLayout();
            for (int i = 0; i < OutputCount; i++)
            {
                this.outputLabels[i] = new Label { Name = "Output" + (i + 1) + "Label", Text = "Output " + (i + 1), AutoSize = true, Location = new Point(12, 15 + i * 28) };
                this.outputNumericUpDowns[i] = new NumericUpDown { Name = "Output" + (i + 1) + "NumericUpDown", DecimalPlaces = 1, Increment = 0.1m, Location = new Point(100, 12 + i * 28), Size = new Size(80, 20) };
                this.unitLabels[i] = new Label { Name = "Output" + (i + 1) + "UnitLabel", AutoSize = true, Location = new Point(186, 15 + i * 28) };
                this.Controls.Add(this.outputLabels[i]);
                this.Controls.Add(this.outputNumericUpDowns[i]);
                this.Controls.Add(this.unitLabels[i]);
            }
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Text = "Apply";
            this.ApplyButton.Location = new Point(12, 76);
            this.ApplyButton.Size = new Size(75, 23);
            this.ApplyButton.Click += new EventHandler(this.ApplyButton_Click);
            this.OKButton.Name = "OKButton";
            this.OKButton.Text = "OK";
            this.OKButton.Location = new Point(93, 76);
            this.OKButton.Size = new Size(75, 23);
            this.OKButton.Click += new EventHandler(this.OKButton_Click);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.Text = "Cancel";
            this.CancelButton_.DialogResult = DialogResult.Cancel;
            this.CancelButton_.Location = new Point(174, 76);
            this.CancelButton_.Size = new Size(75, 23);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new Size(262, 111);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Name = "LoopMaintenance_Rev2";
            this.Text = "Loop maintenance";
            this.FormClosing += new FormClosingEventHandler(this.LoopMaintenance_Rev2_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
