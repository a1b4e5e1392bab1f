using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CompactPlusConnect.UI
{
    /// <summary>
    /// A small window that shows the current value of one graph in large digits, e.g. on a second
    /// screen. It opens where the descriptor says (State keeps the place in the preferences).
    /// </summary>
    public partial class FloatingTemperatureForm : Form
    {
        private readonly GraphName graph;

        public FloatingTemperatureForm(GraphName graph, FloatingTemperatureFormDescriptor descriptor)
        {
            InitializeComponent();
            ApplyLanguage();
            this.graph = graph;
            Text = graph.GetLocalString();
            NameLabel.Text = graph.GetLocalString();

            // A window never placed before opens where it was asked for (DataCollector.OpenTemperatureWindow).
            if (descriptor.Location != Point.Empty)
            {
                StartPosition = FormStartPosition.Manual;
                Location = descriptor.Location;
            }
            if (descriptor.Size.Width > 0 && descriptor.Size.Height > 0)
            {
                Size = descriptor.Size;
                if (descriptor.WindowState != FormWindowState.Minimized)
                    WindowState = descriptor.WindowState;
            }
            ScaleValueFont();
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(FloatingTemperatureForm).FullName);
        }

        /// <summary>
        /// Shows the value (with its unit) as the main window formats it; may be called from any thread.
        /// </summary>
        public void SetValue(string value)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new Action<string>(SetValue), value);
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            ValueLabel.Text = value;
        }

        /// <summary>
        /// Takes this window's graph out of the values the main window publishes
        /// (MainForm.CurrentValuesUpdated); other graphs are ignored.
        /// </summary>
        public void OnCurrentValuesUpdated(Dictionary<GraphName, string> values)
        {
            string value;
            if (values != null && values.TryGetValue(graph, out value))
                SetValue(value);
        }

        private void ScaleValueFont()
        {
            float height = Math.Max(8f, ValueLabel.ClientSize.Height * 0.5f);
            float byWidth = Math.Max(8f, ValueLabel.ClientSize.Width / 6f);
            ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, Math.Min(height, byWidth), FontStyle.Bold, GraphicsUnit.Pixel);
        }

        private void FloatingTemperatureForm_Resize(object sender, EventArgs e)
        {
            ScaleValueFont();
        }
    }
}
