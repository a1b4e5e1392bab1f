using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    /// <summary>
    /// Chooses which values the device sends in each burst. The list holds every value the device
    /// can send, checked where the current burst string has it; the chosen names keep the list's
    /// order. At least one value must stay checked.
    /// </summary>
    public partial class BurstStringForm : Form
    {
        public class Result
        {
            public bool Success { get; set; }
            public GraphName[] Names { get; set; }
        }

        private readonly GraphName[] available;

        private BurstStringForm(GraphName[] current, GraphName[] available)
        {
            InitializeComponent();
            ApplyLanguage();
            this.available = available;
            foreach (GraphName name in available)
            {
                GraphNamesCheckedListBox.Items.Add(name.GetLocalString(), current.Contains(name));
            }
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(BurstStringForm).FullName);
        }

        /// <summary>
        /// The checked names after OK, in the order of the list.
        /// </summary>
        private GraphName[] Names
        {
            get
            {
                var names = new List<GraphName>();
                for (int i = 0; i < available.Length; i++)
                {
                    if (GraphNamesCheckedListBox.GetItemChecked(i))
                        names.Add(available[i]);
                }
                return names.ToArray();
            }
        }

        /// <summary>
        /// Shows the dialog; Success is false when it was cancelled.
        /// </summary>
        public static Result Get(GraphName[] current, GraphName[] available)
        {
            using (var form = new BurstStringForm(current, available))
            {
                bool ok = form.ShowDialog() == DialogResult.OK;
                return new Result { Success = ok, Names = ok ? form.Names : current };
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (Names.Length == 0)
            {
                ErrorLabel.Visible = true;
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
