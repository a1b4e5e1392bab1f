using System;
using System.Drawing;
using System.Windows.Forms;
using PyrometerCommunication.CTxM;

namespace CompactPlusConnect.DeviceTypes.CTxM
{
    /// <summary>
    /// Settings of an output in thermocouple (type K) mode: only the temperature source. The TCK
    /// source is the analog source of the same output (Output.TckSource), so the owner passes a
    /// change on to its analog output control through SourceChanged, which then applies it.
    /// </summary>
    public class TckControl : UserControl
    {
        private GroupBox TckGroupBox;
        private Label SourceLabel;
        private ComboBox SourceComboBox;

        /// <summary>
        /// Raised with the source combo box as sender when the selected source changes.
        /// </summary>
        public event EventHandler SourceChanged;

        public TckControl()
        {
            InitializeComponent();
        }

        internal void BindEnumsToComboBoxes()
        {
            // Items in enum order: the owner casts SelectedIndex to Source.
            State.Get().FillComboBox<Source>(SourceComboBox, "CompactPlusConnect.CTxM.Enums");
        }

        internal void Fill(CTxMConfiguration config, int outputindex)
        {
            SourceComboBox.SelectedIndex = (int)config.Outputs[outputindex].TckSource;
        }

        private void SourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SourceChanged?.Invoke(sender, e);
        }

        private void InitializeComponent()
        {
            this.TckGroupBox = new GroupBox();
            this.SourceLabel = new Label();
            this.SourceComboBox = new ComboBox();
            this.TckGroupBox.SuspendLayout();
            this.SuspendLayout();
            this.SourceLabel.Name = "SourceLabel";
            this.SourceLabel.Text = "Source";
            this.SourceLabel.Location = new Point(10, 25);
            this.SourceLabel.Size = new Size(120, 20);
            this.SourceComboBox.Name = "SourceComboBox";
            this.SourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SourceComboBox.Location = new Point(140, 22);
            this.SourceComboBox.Size = new Size(120, 21);
            this.SourceComboBox.SelectedIndexChanged += new EventHandler(this.SourceComboBox_SelectedIndexChanged);
            this.TckGroupBox.Name = "TckGroupBox";
            this.TckGroupBox.Text = "Thermocouple output (type K)";
            this.TckGroupBox.Location = new Point(0, 0);
            this.TckGroupBox.Size = new Size(275, 60);
            this.TckGroupBox.Controls.Add(this.SourceLabel);
            this.TckGroupBox.Controls.Add(this.SourceComboBox);
            this.Controls.Add(this.TckGroupBox);
            this.Name = "TckControl";
            this.Size = new Size(280, 65);
            this.TckGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
