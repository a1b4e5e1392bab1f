using System;
using System.IO;
using System.Windows.Forms;

namespace CompactPlusConnect.UI
{
    /// <summary>
    /// Confirms or sets up the next program instance: its name (which names its settings file and
    /// is passed as /Name=) and whether it starts by itself after this one has connected. OK
    /// stores both in the preferences, where the caller reads the name back. With setup set the
    /// dialog edits the existing entry; otherwise it asks before a new instance is started.
    /// </summary>
    public partial class CPCplusACKForm : Form
    {
        public CPCplusACKForm(string instanceName, bool setup)
        {
            InitializeComponent();
            ApplyLanguage();
            InstanceNameTextBox.Text = instanceName ?? "";
            AutoStartCheckBox.Checked = State.Get().Preferences.AutoStartnextInstance;
            QuestionLabel.Visible = !setup;
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(CPCplusACKForm).FullName);
        }

        /// <summary>
        /// The name ends up in a file name and on a command line, so it must be a plain file name
        /// without blanks.
        /// </summary>
        private static bool IsValidName(string name)
        {
            return name.Length > 1
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name.IndexOf(' ') < 0;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            string name = InstanceNameTextBox.Text.Trim();
            if (!IsValidName(name))
            {
                ErrorLabel.Visible = true;
                return;
            }
            State.Get().Preferences.StartnextInstanceName = name;
            State.Get().Preferences.AutoStartnextInstance = AutoStartCheckBox.Checked;
            DialogResult = DialogResult.OK;
            // Setup opens the dialog modeless, where DialogResult alone does not close it.
            if (!Modal)
                Close();
        }

        private void CancelButton__Click(object sender, EventArgs e)
        {
            if (!Modal)
                Close();
        }
    }
}
