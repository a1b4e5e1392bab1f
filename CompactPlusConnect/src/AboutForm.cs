/*
 * Displays the program name, version and download link, and compares the version number published
 * at the check address with the running one. The constructor that takes the addresses first runs
 * the parameterless one, so localization and the version label are in place before the name and
 * links are set. CheckForUpdate runs from the check button, writes its outcome into the status
 * label and reports it through the installed callback. Link clicks go through OpenUrl.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    /// <summary>
    /// Shows the program name and version, links to the download page, and checks whether a newer
    /// version is offered: the text at CheckURL holds the latest version number (e.g. "2.4.1").
    /// Status lines go to the installed callback with command index 10.
    /// </summary>
    public partial class AboutForm : Form
    {
        /// <summary>
        /// Receiver for status text; this form always passes index 10, a one-element array and the
        /// message.
        /// </summary>
        public delegate void CommandReceiver(int CommandIndex, uint[] Commands, string Text);

        /// <summary>
        /// Null until InstallCallback runs; until then SendText drops every message.
        /// </summary>
        private CommandReceiver commandReceiver;

        /// <summary>
        /// All three addresses stay null with the parameterless constructor; OpenUrl then returns
        /// without doing anything.
        /// </summary>
        private string downloadURL;
        private string checkURL;
        private string softwareUpdateURL;

        public AboutForm()
        {
            InitializeComponent();
            ApplyLanguage();
            VersionValueLabel.Text = ProgramVersion().ToString();
        }

        public AboutForm(string applicationName, string downloadURL, string checkURL, string softwareUpdateURL)
            : this()
        {
            this.downloadURL = downloadURL;
            this.checkURL = checkURL;
            this.softwareUpdateURL = softwareUpdateURL;
            // Appends the name to the title already localized by ApplyLanguage in the chained
            // constructor, e.g. "About" and "Demo" give "About Demo".
            Text = Text + " " + applicationName;
            ApplicationNameLabel.Text = applicationName;
            DownloadLinkLabel.Text = downloadURL;
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(AboutForm).FullName);
        }

        public void InstallCallback(CommandReceiver receiver)
        {
            commandReceiver = receiver;
        }

        private void SendText(string text)
        {
            commandReceiver?.Invoke(10, new uint[1], text);
        }

        /// <summary>
        /// The product version of this program's file, as MainForm shows it in its title.
        /// </summary>
        private static Version ProgramVersion()
        {
            Assembly assembly = typeof(AboutForm).Assembly;
            Version version;
            // A product version such as "2.4.1+abc" is cut at '+' and parses as 2.4.1; a missing
            // or unparsable one falls back to the assembly version.
            string productVersion = FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion;
            if (productVersion != null && Version.TryParse(productVersion.Split('+')[0], out version))
                return version;
            return assembly.GetName().Version;
        }

        /// <summary>
        /// Reads the latest version from CheckURL and compares it with this program's version.
        /// </summary>
        /// <returns>true when a newer version is offered; false when up to date or the check failed.</returns>
        public bool CheckForUpdate()
        {
            Version latestVersion;
            // Hidden first so a link from an earlier check does not remain after a failed or
            // up-to-date one.
            UpdateLinkLabel.Visible = false;
            try
            {
                WebRequest request = WebRequest.Create(checkURL);
                // Ten seconds, in milliseconds; a timeout throws and ends in the catch as a failed
                // check.
                request.Timeout = 10000;
                string text;
                using (WebResponse response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    text = reader.ReadToEnd();
                }
                // Takes the first number with two to four dot-separated parts, so "Latest: 2.4.1
                // (stable)" yields "2.4.1"; a lone "3" does not match and counts as a failure.
                Match match = Regex.Match(text, @"\d+(\.\d+){1,3}");
                if (!match.Success)
                    throw new FormatException("No version number at " + checkURL);
                latestVersion = Version.Parse(match.Value);
            }
            catch (Exception ex)
            {
                StatusLabel.Text = State.Get().LocalizedString(typeof(AboutForm).FullName, "CheckFailed", "The update check failed.");
                SendText("Update check failed: " + ex.Message);
                return false;
            }

            bool newer = latestVersion > ProgramVersion();
            if (newer)
            {
                StatusLabel.Text = string.Format(State.Get().LocalizedString(typeof(AboutForm).FullName, "NewVersion", "Version {0} is available."), latestVersion);
                UpdateLinkLabel.Visible = !string.IsNullOrEmpty(softwareUpdateURL);
            }
            else
            {
                StatusLabel.Text = State.Get().LocalizedString(typeof(AboutForm).FullName, "UpToDate", "The program is up to date.");
            }
            SendText("Update check: latest " + latestVersion + ", running " + ProgramVersion());
            return newer;
        }

        private void CheckButton_Click(object sender, EventArgs e)
        {
            // The check runs on the UI thread and blocks it for up to the timeout; the wait cursor
            // shows this.
            Cursor = Cursors.WaitCursor;
            CheckForUpdate();
            Cursor = Cursors.Default;
        }

        private void DownloadLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenUrl(downloadURL);
        }

        private void UpdateLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenUrl(softwareUpdateURL);
        }

        private void OpenUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;
            try
            {
                // Failures to start, such as no handler for the address, go to the callback
                // instead of reaching the click handler.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                SendText("Could not open " + url + ": " + ex.Message);
            }
        }
    }
}
