using System;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    /// <summary>
    /// Edits the measurement settings it is given in place: communication mode, diagram time step,
    /// buffer size and memory mode; the real-time delta goes into the fast settings, where it is
    /// read. Nothing is written before OK, so the caller can compare the buffer settings it read
    /// beforehand.
    /// </summary>
    public partial class MeasurementForm : Form
    {
        private readonly MeasurementSettings settings;

        public MeasurementForm()
        {
            InitializeComponent();
            ApplyLanguage();
            State.Get().FillComboBox<CommunicationMode>(CommunicationModeComboBox, "CompactPlusConnect.General");
            foreach (var item in MeasurementSettings.DiagramIndextoString)
            {
                ResolutionComboBox.Items.Add(item.Value);
            }
        }

        /// <param name="currentSamplingInterval">The cycle the diagram measured last, in ms; shown only.</param>
        public MeasurementForm(double currentSamplingInterval, MeasurementSettings settings)
            : this()
        {
            this.settings = settings;
            CurrentCycleValueLabel.Text = string.Format("{0:0.00} ms", currentSamplingInterval);

            CommunicationModeComboBox.SelectedIndex = (int)settings.CommunicationMode;
            ResolutionComboBox.SelectedIndex = MeasurementSettings.DiagramResolutionToIndex[settings.DiagramResolution];
            FormUtil.SetNumericUpDown(MaxDataPointsNumericUpDown, (decimal)settings.MaxDataPoints);
            MemoryModeComboBox.SelectedIndex = settings.MemoryMode == Diagram.MemoryMode.Circular ? 1 : 0;
            FormUtil.SetNumericUpDown(RealTimeDeltaNumericUpDown, (decimal)State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec);
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(MeasurementForm).FullName);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (settings != null)
            {
                settings.CommunicationMode = (CommunicationMode)CommunicationModeComboBox.SelectedIndex;
                settings.DiagramResolution = MeasurementSettings.DiagramIndexToResolution(ResolutionComboBox.SelectedIndex);
                settings.MaxDataPoints = (int)MaxDataPointsNumericUpDown.Value;
                settings.MemoryMode = MemoryModeComboBox.SelectedIndex == 1 ? Diagram.MemoryMode.Circular : Diagram.MemoryMode.Slow;
                State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec = (int)RealTimeDeltaNumericUpDown.Value;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
