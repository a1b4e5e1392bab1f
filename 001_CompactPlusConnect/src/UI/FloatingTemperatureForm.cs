using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CompactPlusConnect.UI
{
    /// <summary>
    /// A small window that shows the current value of one graph in large digits, e.g. on a second
    /// screen. Its place, size and state are kept in the descriptor, which State stores in the
    /// preferences so the window comes back where it was.
    /// </summary>
    public partial class FloatingTemperatureForm : Form
    {
        public GraphName Graph { get; private set; }
        public FloatingTemperatureFormDescriptor Descriptor { get; private set; }

        public FloatingTemperatureForm() : this(GraphName.TProc, new FloatingTemperatureFormDescriptor())
        {
        }

        public FloatingTemperatureForm(GraphName graph, FloatingTemperatureFormDescriptor descriptor)
        {
            InitializeComponent();
            ApplyLanguage();
            Graph = graph;
            Descriptor = descriptor;
            Text = graph.GetLocalString();
            NameLabel.Text = graph.GetLocalString();

            if (descriptor.Size.Width > 0 && descriptor.Size.Height > 0)
            {
                StartPosition = FormStartPosition.Manual;
                Location = descriptor.Location;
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
            if (values != null && values.TryGetValue(Graph, out value))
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
            StoreDescriptor();
        }

        private void FloatingTemperatureForm_Move(object sender, EventArgs e)
        {
            StoreDescriptor();
        }

        private void StoreDescriptor()
        {
            if (Descriptor == null)
                return;
            Descriptor.WindowState = WindowState;
            if (WindowState == FormWindowState.Normal)
            {
                Descriptor.Location = Location;
                Descriptor.Size = Size;
            }
        }
    }
}
