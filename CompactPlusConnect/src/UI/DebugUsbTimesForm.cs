using System;
using System.Windows.Forms;

namespace CompactPlusConnect.UI
{
    /// <summary>
    /// Debug window: shows twice a second how the connected device is read, i.e. its port, whether
    /// it is reading, the cycle time estimated from the last 100 bursts and the diagram buffer
    /// position.
    /// </summary>
    public partial class DebugUsbTimesForm : Form
    {
        private readonly DataCollector dataCollector;

        public DebugUsbTimesForm(DataCollector dataCollector)
        {
            InitializeComponent();
            ApplyLanguage();
            this.dataCollector = dataCollector;
            RefreshValues();
            RefreshTimer.Start();
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(DebugUsbTimesForm).FullName);
        }

        private void RefreshValues()
        {
            if (dataCollector == null || !dataCollector.IsOpen)
            {
                PortValueLabel.Text = ReadingValueLabel.Text = CycleValueLabel.Text = BufferValueLabel.Text = "-";
                return;
            }

            PortValueLabel.Text = dataCollector.PortName;
            ReadingValueLabel.Text = dataCollector.IsReading.ToString();
            TimeSpan cycle = dataCollector.LastCycleTime();
            CycleValueLabel.Text = cycle.Ticks == 0 ? "-" : string.Format("{0:0.000} ms ({1:0.0} Hz)", cycle.TotalMilliseconds, 1000.0 / cycle.TotalMilliseconds);
            BufferValueLabel.Text = string.Format("{0} / {1}", dataCollector.GraphDataPosition, dataCollector.GraphDataLength);
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            RefreshValues();
        }

        private void DebugUsbTimesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            RefreshTimer.Stop();
        }
    }
}
