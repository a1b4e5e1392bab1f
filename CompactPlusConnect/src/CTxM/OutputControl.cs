/*
 * Edits one output of a CTxM device: a mode combo box picks which of three child editors (alarm,
 * analog, Tck) is shown, and the control passes load, apply and enum binding on to all of them
 * with the same output index. Child value changes and mode changes are re-raised through one
 * ValueChanged event. BindEnumsToComboBoxes must run before Fill, because Fill sets the combo
 * box's SelectedIndex, and an index outside an empty list throws.
 */
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using System;

namespace CompactPlusConnect.CTxM
{
    public partial class OutputControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised with the original child as sender, not this control, so handlers can tell which
        /// inner editor changed.
        /// </summary>
        public event EventHandler ValueChanged;

        public OutputControl()
        {
            InitializeComponent();
        }

        private void Control_ValueChanged(object sender, System.EventArgs e)
        {
            ValueChanged?.Invoke(sender, e);
        }

        private void OnTckSourceChanged(object sender, EventArgs e)
        {
            // The sender is cast to ComboBox, so TckControl must raise SourceChanged with its
            // source combo box as sender; the selected index is taken directly as a Source value.
            System.Windows.Forms.ComboBox comboBox = (System.Windows.Forms.ComboBox)sender;
            analogOutputControl.SetSource((Source)comboBox.SelectedIndex);
        }

        internal void Apply(PyrometerCommunication.CTxM.CTxMDevice ctxMDevice, int outputindex, bool force = false)
        {
            // The mode is written before the analog and alarm settings for the same output.
            ctxMDevice.SetOutputMode(outputindex, (OutputMode)ModeComboBox.SelectedIndex, force);
            analogOutputControl.Apply(ctxMDevice, outputindex, force);
            alarmOutputControl.Apply(ctxMDevice, outputindex, force);
            // The Tck editor is not written to the device; it is only reloaded from the device
            // configuration after the other writes.
            tckControl.Fill((CTxMConfiguration)ctxMDevice.GetConfig(), outputindex);
        }

        internal void BindEnumsToComboBoxes()
        {
            State.Get().FillComboBox<OutputMode>(ModeComboBox, "CompactPlusConnect.CTxM.Enums");
            analogOutputControl.BindEnumsToComboBoxes();
            alarmOutputControl.BindEnumsToComboBoxes();
            tckControl.BindEnumsToComboBoxes();
        }

        internal void Fill(CTxMConfiguration config, int outputindex)
        {
            // The enum value is used directly as the list index; when it changes,
            // ModeComboBox_SelectedIndexChanged runs and updates which editor is visible.
            ModeComboBox.SelectedIndex = (int)config.Outputs[outputindex].Mode;
            ModeComboBox.Refresh();
            analogOutputControl.Fill(config, outputindex);
            alarmOutputControl.Fill(config, outputindex);
            tckControl.Fill(config, outputindex);
        }

        private void ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control_ValueChanged(sender, e);
            // Only the editor for the chosen mode stays visible, and the alarm and analog modes
            // also switch its unit, e.g. Analog_mV shows the analog editor in mV.
            switch (ModeComboBox.SelectedIndex)
            {
                case (int)OutputMode.Disabled:
                    alarmOutputControl.Visible = false;
                    analogOutputControl.Visible = false;
                    tckControl.Visible = false;
                    break;

                case (int)OutputMode.AlarmHigh_mA:
                    alarmOutputControl.Visible = true;
                    alarmOutputControl.SetOutputUnit_mA();
                    analogOutputControl.Visible = false;
                    tckControl.Visible = false;
                    break;
                case (int)OutputMode.AlarmHigh_mV:
                    alarmOutputControl.Visible = true;
                    alarmOutputControl.SetOutputUnit_mV();
                    analogOutputControl.Visible = false;
                    tckControl.Visible = false;
                    break;
                case (int)OutputMode.Analog_mA:
                    alarmOutputControl.Visible = false;
                    analogOutputControl.Visible = true;
                    analogOutputControl.SetOutputUnit_mA();
                    tckControl.Visible = false;
                    break;

                case (int)OutputMode.Analog_mV:
                    alarmOutputControl.Visible = false;
                    analogOutputControl.Visible = true;
                    analogOutputControl.SetOutputUnit_mV();
                    tckControl.Visible = false;
                    break;

                case (int)OutputMode.Tck:
                    alarmOutputControl.Visible = false;
                    analogOutputControl.Visible = false;
                    tckControl.Visible = true;
                    break;
                default:
                    // Any index without a case, including -1 when nothing is selected, throws
                    // here.
                    throw new System.InvalidOperationException();
            }
        }

        internal void AdjustBoundaries(ModelInfo modelInfo, Output output)
        {
            // Each child gets the source from its own section of the output to set its limits.
            alarmOutputControl.AdjustBoundaries(modelInfo, output.Alarm.Source);
            analogOutputControl.AdjustBoundaries(modelInfo, output.Analog.Source);
        }
    }
}
