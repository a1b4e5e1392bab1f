/*
 * Makes an editing copy of each active graph's options and shows one copy at a time, picked in the
 * list box, in the settings group; every control change is written at once into the selected copy.
 * Item i of the list box, of edited and of originals is the same graph, so the three lists must
 * stay parallel. The loading flag keeps the events raised while a graph is being shown from
 * writing half-filled values back. Only OK copies the edits onto the original objects; Cancel
 * leaves them as they were.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    /// <summary>
    /// Edits the options of the active graphs (colour, line width, axis, shown in the diagram or
    /// in the value display, autorange). The dialog works on copies; OK copies them back into
    /// Preferences, from where the caller hands them to the diagram.
    /// </summary>
    public partial class GraphOptionsForm : Form
    {
        /// <summary>
        /// The objects handed out by Preferences; this form changes them only in OKButton_Click.
        /// </summary>
        private readonly List<GraphOptions> originals;
        private readonly List<GraphOptions> edited = new List<GraphOptions>();
        /// <summary>
        /// Colours behind the colour combo box entries, index for index, rebuilt for each graph
        /// shown.
        /// </summary>
        private readonly List<Color> colorItems = new List<Color>();
        /// <summary>
        /// Set while a graph's values are put into the controls, so Control_ValueChanged ignores
        /// the change events this raises.
        /// </summary>
        private bool loading;

        public GraphOptionsForm()
        {
            InitializeComponent();
            ApplyLanguage();

            AxisComboBox.Items.Add(State.Get().LocalizedString(typeof(GraphOptionsForm).FullName, "GraphOptionsForm.PrimaryAxis", "Primary Axis"));
            AxisComboBox.Items.Add(State.Get().LocalizedString(typeof(GraphOptionsForm).FullName, "GraphOptionsForm.SecondaryAxis", "Secondary Axis"));

            // Each copy is added in the same order as its original, which keeps edited[i],
            // originals[i] and list item i paired.
            originals = State.Get().Preferences.GetAllActiveGraphOptionsList();
            foreach (GraphOptions options in originals)
            {
                var copy = new GraphOptions();
                copy.CopyFrom(options);
                edited.Add(copy);
                GraphsListBox.Items.Add(options.GetStringName());
            }
            // With no active graph nothing is selected, Selected stays null and the disabled group
            // stops any editing.
            if (GraphsListBox.Items.Count > 0)
                GraphsListBox.SelectedIndex = 0;
            else
                SettingsGroupBox.Enabled = false;
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(GraphOptionsForm).FullName);
        }

        private GraphOptions Selected
        {
            // Null while the list box has no selection, which every caller checks for.
            get { return GraphsListBox.SelectedIndex < 0 ? null : edited[GraphsListBox.SelectedIndex]; }
        }

        private void GraphsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            GraphOptions options = Selected;
            if (options == null)
                return;

            loading = true;
            // Filled first because setting the combo box index raises SelectedIndexChanged;
            // loading makes that event a no-op.
            FillColors(options);
            FormUtil.SetNumericUpDown(LineWidthNumericUpDown, (decimal)options.LineWidth);
            AxisComboBox.SelectedIndex = options.PrimaryYAxis ? 0 : 1;
            ShowInGraphCheckBox.Checked = options.ShowInGraph;
            ShowInDisplayCheckBox.Checked = options.ShowInDisplay;
            AutoRangeCheckBox.Checked = options.AutoRange;
            loading = false;
        }

        /// <summary>
        /// Lists the palette, each entry drawn in its colour, plus the graph's own colour when it
        /// is not in the palette. Colours of the other graphs drawn in the diagram can't be picked,
        /// so two curves never look alike.
        /// </summary>
        private void FillColors(GraphOptions options)
        {
            colorItems.Clear();
            colorItems.AddRange(GraphOptions.GetPalette());
            // A colour outside the palette is appended as the last entry, so the graph keeps its
            // colour until another is chosen.
            if (GraphOptions.GetColorIndex(options.Color) < 0)
                colorItems.Add(options.Color);

            ColorComboBox.ClearExcludedIndices();
            ColorComboBox.Items.Clear();
            int selected = 0;
            for (int i = 0; i < colorItems.Count; i++)
            {
                // Unnamed colours show as RGB hex with alpha masked off: ARGB FF102030 shows as
                // "#102030".
                ColorComboBox.Items.Add(colorItems[i].IsNamedColor ? colorItems[i].Name : "#" + (colorItems[i].ToArgb() & 0xFFFFFF).ToString("X6"));
                ColorComboBox.SetItemColor(i, colorItems[i]);
                // Compared by ARGB value, so a named and an unnamed colour with the same value
                // still match.
                if (colorItems[i].ToArgb() == options.Color.ToArgb())
                    selected = i;
            }
            foreach (GraphOptions other in edited)
            {
                if (other == options || !other.ShowInGraph)
                    continue;
                for (int i = 0; i < colorItems.Count; i++)
                {
                    // The graph's own entry is never excluded, even when another shown graph uses
                    // the same colour.
                    if (i != selected && colorItems[i].ToArgb() == other.Color.ToArgb())
                        ColorComboBox.ExcludeIndexFromSelection(i);
                }
            }
            ColorComboBox.SelectedIndex = selected;
            ColorComboBox.InitializeLastValidIndex();
        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            GraphOptions options = Selected;
            if (loading || options == null)
                return;

            if (ColorComboBox.SelectedIndex >= 0)
                options.Color = colorItems[ColorComboBox.SelectedIndex];
            // All six values are written on every event, whichever control raised it.
            options.LineWidth = (int)LineWidthNumericUpDown.Value;
            options.PrimaryYAxis = AxisComboBox.SelectedIndex == 0;
            options.ShowInGraph = ShowInGraphCheckBox.Checked;
            options.ShowInDisplay = ShowInDisplayCheckBox.Checked;
            options.AutoRange = AutoRangeCheckBox.Checked;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Copies by index, relying on the lists being parallel as built in the constructor.
            for (int i = 0; i < originals.Count; i++)
            {
                originals[i].CopyFrom(edited[i]);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
