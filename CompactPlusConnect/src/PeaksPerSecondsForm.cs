using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Pyro;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect
{
    /// <summary>
    /// Sets up the peak counter of the diagram: source graph, threshold and hysteresis (in the
    /// source's displayed unit), trigger line, and how the rate is shown (name, factor, unit).
    /// Every change is written to Preferences.UI.PeaksPerSecond at once and announced through
    /// ValueChanged_Ext, so the diagram follows while the dialog is open; Cancel puts the values
    /// back that the dialog opened with.
    /// </summary>
    public partial class PeaksPerSecondsForm : Form
    {
        public event EventHandler ValueChanged_Ext;

        private readonly Device device;
        private readonly PeaksPerSecond original;
        private readonly Dictionary<GraphName, int> sourceIndexes;
        private readonly List<GraphName> sources;
        private bool loading = true;
        private bool changed;

        public PeaksPerSecondsForm() : this(null)
        {
        }

        public PeaksPerSecondsForm(Device device)
        {
            InitializeComponent();
            ApplyLanguage();
            this.device = device;

            PeaksPerSecond pps = State.Get().Preferences.UI.PeaksPerSecond;
            original = (PeaksPerSecond)pps.Clone();

            // The sources are the graphs the diagram draws, with the slot index it gives them.
            sourceIndexes = State.Get().Preferences.DeviceGraphLists.GetActiveGraphIndexes();
            GraphName[] diagramGraphs = DiagramGraphs(device);
            if (diagramGraphs != null)
                sourceIndexes = diagramGraphs.Where(sourceIndexes.ContainsKey).Select((name, slot) => new { name, slot }).ToDictionary(g => g.name, g => g.slot);
            sources = sourceIndexes.Keys.ToList();
            foreach (GraphName name in sources)
            {
                SourceComboBox.Items.Add(name.GetLocalString());
            }
            int selected = sources.IndexOf(pps.Source);
            if (SourceComboBox.Items.Count > 0)
            {
                SourceComboBox.SelectedIndex = selected >= 0 ? selected : 0;
            }
            SetBoundaries(SelectedSource());

            FormUtil.SetNumericUpDown(ThresholdNumericUpDown, pps.Threshold);
            FormUtil.SetNumericUpDown(HysteresisNumericUpDown, pps.Hysteresis);
            ShowTriggerlineCheckBox.Checked = pps.ShowTriggerline;
            NameTextBox.Text = pps.Name;
            FormUtil.SetNumericUpDown(FactorNumericUpDown, pps.Factor);
            UnitTextBox.Text = pps.Unit;
            loading = false;
        }

        /// <summary>
        /// The graphs in the order the diagram numbers them: the order a collector of the device's
        /// family reads them in (MainForm.UpdateGraphs_Finalizer); null without a device, which
        /// leaves the order of the graph options. The collector is made for a copy of the device
        /// on an idle link, since a collector takes over the bursts of its device.
        /// </summary>
        private static GraphName[] DiagramGraphs(Device device)
        {
            var idle = new CommunicatorCDC(null, null);
            if (device is RatioDevice ratio)
            {
                var copy = new RatioDevice(idle, ratio.communicationInterface) { ratioConfiguration = ratio.ratioConfiguration };
                return new CTRatio.RatioDataCollector(copy).GetMaxGraphNames();
            }
            if (device is CTxMDevice ctxm)
            {
                var copy = new CTxMDevice(idle, ctxm.communicationInterface) { ctxMConfiguration = ctxm.ctxMConfiguration };
                copy.Info.FirmwareRevision = ctxm.Info.FirmwareRevision;
                return new CTxM.CTxMDataCollector(copy).GetMaxGraphNames();
            }
            return null;
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(PeaksPerSecondsForm).FullName);
        }

        private GraphName SelectedSource()
        {
            if (SourceComboBox.SelectedIndex < 0)
                return GraphName.None;
            return sources[SourceComboBox.SelectedIndex];
        }

        /// <summary>
        /// A temperature source is limited to the device's measuring range in the shown unit.
        /// </summary>
        private void SetBoundaries(GraphName source)
        {
            Unit unit = source == GraphName.None ? Unit.None : source.GetUnit();
            ThresholdUnitLabel.Unit = unit;
            HysteresisUnitLabel.Unit = unit;

            decimal min = -100000m, max = 100000m;
            ModelInfo modelInfo = device?.GetConfig()?.ModelInfo;
            if ((unit == Unit.Celsius || unit == Unit.Fahrenheit) && modelInfo != null && modelInfo.maxTemp > modelInfo.minTemp)
            {
                min = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp);
                max = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp);
            }
            ThresholdNumericUpDown.Minimum = min;
            ThresholdNumericUpDown.Maximum = max;
            HysteresisNumericUpDown.Minimum = 0m;
            HysteresisNumericUpDown.Maximum = max - min;
        }

        private void SourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            SetBoundaries(SelectedSource());
            Control_ValueChanged(sender, e);
        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            Store(State.Get().Preferences.UI.PeaksPerSecond);
            changed = true;
            ValueChanged_Ext?.Invoke(this, EventArgs.Empty);
        }

        private void Store(PeaksPerSecond pps)
        {
            GraphName source = SelectedSource();
            if (source != GraphName.None)
            {
                pps.Source = source;
                pps.SourceindexforFastDiagram = sourceIndexes[source];
            }
            pps.Threshold = (double)ThresholdNumericUpDown.Value;
            pps.Hysteresis = (double)HysteresisNumericUpDown.Value;
            pps.ShowTriggerline = ShowTriggerlineCheckBox.Checked;
            pps.Name = NameTextBox.Text;
            pps.Factor = (double)FactorNumericUpDown.Value;
            pps.Unit = UnitTextBox.Text;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            PeaksPerSecond pps = State.Get().Preferences.UI.PeaksPerSecond;
            Store(pps);
            // The caller switches the counter on after OK; the preference follows it.
            pps.Show = true;
            DialogResult = DialogResult.OK;
        }

        private void PeaksPerSecondsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                return;

            PeaksPerSecond pps = State.Get().Preferences.UI.PeaksPerSecond;
            pps.Source = original.Source;
            pps.SourceindexforFastDiagram = original.SourceindexforFastDiagram;
            pps.Threshold = original.Threshold;
            pps.Hysteresis = original.Hysteresis;
            pps.ShowTriggerline = original.ShowTriggerline;
            pps.Name = original.Name;
            pps.Factor = original.Factor;
            pps.Unit = original.Unit;
            // The diagram already shows the edited setup, so it is told to go back as well.
            if (changed)
                ValueChanged_Ext?.Invoke(this, EventArgs.Empty);
        }
    }
}
