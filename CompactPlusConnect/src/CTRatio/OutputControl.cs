using PyrometerCommunication.CTRatio;
using System;
using System.Windows.Forms;

namespace CompactPlusConnect.CTRatio
{
    /// <summary>
    /// Represents a control that is capable of display all the settings of all outputs of an ratio device. The general properties (Mode) will be on this
    /// control while analog and alarm specific settings are encapsulated on others.
    /// </summary>
    public partial class OutputControl : UserControl
    {
        /// <summary>
        /// Event appears when any setting is changed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Constructs an new instance of this type.
        /// </summary>
        public OutputControl()
        {
            InitializeComponent();
        }  
        
        /// <summary>
        /// Event handler which handles the value changed event of all sub controls to call the OutputControl.ValueChanged event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The directly passed EventArgs.</param>
        private void Control_ValueChanged(object sender, EventArgs e)
        {
            // The original sender is passed on, so subscribers get the sub-control or the combobox
            // as sender, not this control.
            ValueChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Applies all configured settings to the given device on the given output. With force=true all settings will be sent. Otherwise only settings which
        /// differ to the settings of the given device will be sent to the device.
        /// </summary>
        /// <param name="ratioDevice">The device to configure.</param>
        /// <param name="outputindex">The index of the output on the given device to configure.</param>
        /// <param name="force">Indicates whether always send settings even unchanged or not.</param>
        /// <exception cref="System.IO.IOException">An I/O error occurred communicating with the device.</exception>
        internal void Apply(RatioDevice ratioDevice, int outputindex, bool force = false)
        {
            // The selected index is cast to OutputMode, which relies on the same item order that
            // BindEnumsToComboBoxes fills in.
            ratioDevice.SetOutputMode(outputindex, (OutputMode)this.ModeComboBox.SelectedIndex, force);

            // Both sub-controls are applied whatever the mode is, including the one that is
            // hidden.
            analogOutputControl.Apply(ratioDevice, outputindex, force);
            alarmOutputControl.Apply(ratioDevice, outputindex, force);
        }

        /// <summary>
        /// Binds all data of the belonging enums to the configured comboboxes as both, display information and items.
        /// </summary>
        internal void BindEnumsToComboBoxes()
        {
            State.Get().FillComboBox<OutputMode>(this.ModeComboBox, "CompactPlusConnect.CTRatio.Enums");

            alarmOutputControl.BindEnumsToComboBoxes();
            analogOutputControl.BindEnumsToComboBoxes();
        }

        /// <summary>
        /// Applies all settings contained in the given configuration to the controls setting the data to UI.
        /// </summary>        
        /// <param name="ratioConfiguration">The configuration with data to apply.</param>
        /// <param name="outputindex">The zero based index of the ouput the given configuration belongs to.</param>
        internal void Fill(RatioConfiguration ratioConfiguration, int outputindex)
        {
            // Setting SelectedIndex raises SelectedIndexChanged when the index differs, so filling
            // also raises ValueChanged and updates which sub-control is visible.
            // BindEnumsToComboBoxes must run first, or an index past the item count throws
            // ArgumentOutOfRangeException.
            this.ModeComboBox.SelectedIndex = (int)ratioConfiguration.Outputs[outputindex].Mode;            

            this.analogOutputControl.Fill(ratioConfiguration, outputindex);
            this.alarmOutputControl.Fill(ratioConfiguration, outputindex);
        }        

        /// <summary>
        /// Event handler which handles the selected index changed event of the mode combobox to update the UI. It will hide and show the alarm and analog
        /// sub-controls related to the selected output mode depending. Additionally it will call the OutputControl.ValueChanged event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The directly passed EventArgs.</param>
        /// <exception cref="System.InvalidOperationException">On invalid output mode in the mode combobox.</exception>
        private void ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ValueChanged fires before the visibility switch, so it is raised even when the mode
            // is invalid and the switch throws.
            Control_ValueChanged(sender, e);

            // The index maps straight onto OutputMode, so the combobox items must keep the enum's
            // numeric order. An index of -1 (nothing selected) ends in the default branch and
            // throws.
            switch ((OutputMode)this.ModeComboBox.SelectedIndex)
            {
                case OutputMode.Off: this.alarmOutputControl.Visible = false; this.analogOutputControl.Visible = false; break;
                case OutputMode.Analog: this.alarmOutputControl.Visible = false; this.analogOutputControl.Visible = true; break;
                case OutputMode.Alarm: this.alarmOutputControl.Visible = true; this.analogOutputControl.Visible = false; break;
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Configures all sub-controls so that all comboboxes will only contain items allowed for the given sensor.
        /// </summary>
        /// <param name="modelInfo">The model to configure the sub-controls for.</param>
        /// <param name="output">The output to configure the sub-controls for.</param>
        internal void AdjustBoundaries(RatioModelInfo modelInfo, PyrometerCommunication.CTRatio.Output output)
        {
            // Each sub-control is limited by the source of its own part of the output.
            this.alarmOutputControl.AdjustBoundaries(modelInfo, output.Alarm.Source);
            this.analogOutputControl.AdjustBoundaries(modelInfo, output.Analog.Source);
        }
    }
}
