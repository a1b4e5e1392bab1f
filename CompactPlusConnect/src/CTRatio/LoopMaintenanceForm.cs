/*
 * Lets the user write two loop-maintenance output values to a RatioDevice. Apply sends both
 * spinner values to the device, OK applies and then closes, and Cancel closes without writing.
 * Every close, whichever way it happens, reads both values back from the device. The designer
 * limits each spinner to 0–20 in steps of 0.1.
 */
using PyrometerCommunication.CTRatio;
using System;
using System.Windows.Forms;

namespace CompactPlusConnect.CTRatio
{
    public partial class LoopMaintenanceForm : Form
    {
        private RatioDevice device;

        public LoopMaintenanceForm()
        {
            InitializeComponent();
        }
        public LoopMaintenanceForm(RatioDevice device)
            : this()
        {
            this.device = device;

            ApplyLanguage();

            OutputModeLabel.Value = " 0-10 mV";
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(LoopMaintenanceForm).FullName);
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            Apply();
        }
        private void Apply()
        {
            // Each spinner's decimal value is cast to double, so 12.5 shown is sent as 12.5.
            this.device.SetLoopMaintenance1((double)this.Output1NumericUpDown.Value, false);
            this.device.SetLoopMaintenance2((double)this.Output2NumericUpDown.Value, false);
        }
        private void LoopMaintenanceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This runs on every close, including Cancel and the title-bar close button.
            this.device.GetLoopMaintenance1();
            this.device.GetLoopMaintenance2();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Apply();
            this.Close();
        }
        private void cancel_Button_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
