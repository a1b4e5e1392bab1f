/*
 * Builds a FirmwareUpdater for the collector's device, shows its name and current revision, and
 * when the form is shown runs the connection checks and then starts a firmware search. Every
 * progress report from the updater ends up in OnProgress on the UI thread, which moves the
 * progress bar, sets the status text and enables Update only if the checks passed and a newer
 * revision was found. Both update buttons go through StartUpdate, which sets updateRunning. That
 * flag decides whether a Finished report ends the search or an update, and it blocks closing the
 * form until then.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using CompactPlusConnect.FirmwareUpdate;

namespace CompactPlusConnect
{
    /// <summary>
    /// Devices > Firmware update: checks the connection, searches the download server for the
    /// newest firmware of the connected model and runs the FirmwareUpdater with its steps and
    /// progress. UpdateStarted is raised before the device is touched, UpdateFinished (on the
    /// updater's thread) when the update has ended, successfully or not.
    /// </summary>
    public partial class FirmwareUpdateForm : Form
    {
        public event Action UpdateStarted;
        public event Action UpdateFinished;

        /// <summary>
        /// Section name under which every text of this form is localized.
        /// </summary>
        private const string Section = "CompactPlusConnect.FirmwareUpdateForm";

        // The text of each FirmwareUpdater.ProgressStep, in the order of its members.
        private static readonly string[] StepTexts = { "Searching for firmware...", "Search finished.", "Downloading the firmware...",
            "Downloading the factory defaults...", "Saving the device configuration...", "Writing the firmware...", "Reopening the port...",
            "Writing the factory defaults...", "Loading the device configuration...", "Restoring the device configuration...", "Finished." };

        /// <summary>
        /// Stays null when no data collector was given; Shown then only reports that no device is
        /// connected, and both update buttons keep their disabled designer state.
        /// </summary>
        private readonly FirmwareUpdater updater;
        /// <summary>
        /// Result of CheckPreconditions. It gates both update buttons and decides whether step
        /// texts may overwrite the failed-check message.
        /// </summary>
        private bool checksPassed;
        /// <summary>
        /// True from StartUpdate until OnProgress handles the Finished report of that update.
        /// </summary>
        private volatile bool updateRunning;

        public FirmwareUpdateForm(DataCollector dataCollector, string downloadLinksUrl, bool manualFirmwareUpdate, FirmwareUpdater.SetTextDelegate setText)
        {
            InitializeComponent();
            State.Get().ApplyLanguage(this, typeof(FirmwareUpdateForm).FullName);
            // Visible only with the manual update option, and still disabled until the checks pass
            // in Shown.
            FromFileButton.Visible = manualFirmwareUpdate;

            if (dataCollector != null)
            {
                updater = new FirmwareUpdater(dataCollector.GetDevice(), downloadLinksUrl, setText);
                // Subscribed before Shown starts the search, so the search reports are received.
                updater.Progress += OnProgress;
                DeviceValueLabel.Text = dataCollector.GetDevice().Info.CorporateName + " #" + dataCollector.GetDevice().Info.SerialNumber;
                CurrentRevisionValueLabel.Text = updater.GetCurrentRevision().ToString();
            }
        }

        private static string Localized(string key, string defaultText)
        {
            return State.Get().LocalizedString(Section, key, defaultText);
        }

        private void FirmwareUpdateForm_Shown(object sender, EventArgs e)
        {
            if (updater == null)
            {
                StatusLabel.Text = Localized("NoDevice", "No device connected.");
                return;
            }

            // Null means every check passed.
            string failedCheck = CheckPreconditions();
            checksPassed = failedCheck == null;
            StatusLabel.Text = checksPassed ? Localized("Searching", "Searching for firmware...") : failedCheck;
            FromFileButton.Enabled = checksPassed;

            // The search runs even when a check failed, so the latest revision is still shown;
            // Update stays disabled because OnProgress also requires checksPassed.
            updater.StartFirmwareSearch(Assembly.GetExecutingAssembly().GetName().Version.Major);
        }

        /// <summary>
        /// The update talks to the device over its USB port and puts it into DFU mode, so it needs
        /// the pyrometer's own USB socket, no second pyrometer and no device already in DFU mode.
        /// Returns the text of the first check that fails, or null.
        /// </summary>
        private string CheckPreconditions()
        {
            try
            {
                if (!updater.CheckUsbSocket())
                    return Localized("CheckUsbSocket", "The update works only with the pyrometer connected to its USB port.");
                if (!updater.CheckOnlyOnePyrometerConnected())
                    return Localized("CheckOnlyOnePyrometer", "Please connect only one pyrometer for the update.");
                // Opposite sense to the two checks above: true means a device in DFU mode is
                // present, which fails the check.
                if (updater.CheckforDFUdevices())
                    return Localized("CheckDfuDevices", "A device in firmware download mode is connected; please unplug it.");
            }
            catch (Exception ex)
            {
                // Any exception from a check counts as a failed check, with its message appended
                // to the text.
                return Localized("CheckFailed", "The connected devices could not be checked: ") + ex.Message;
            }
            return null;
        }

        private void OnProgress(FirmwareUpdater.ProgressStep step, int percent, FirmwareUpdater.ProgressResult result)
        {
            if (InvokeRequired)
            {
                // Reposts the same call to the UI thread without waiting for it, then returns.
                BeginInvoke(new FirmwareUpdater.ProgressCallback(OnProgress), step, percent, result);
                return;
            }

            // Clamps the percentage to the bar's range, e.g. 120 becomes Maximum and -5 becomes
            // Minimum, because setting Value outside the range throws.
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(percent, progressBar.Maximum));

            switch (step)
            {
                case FirmwareUpdater.ProgressStep.SearchInInternetFinished:
                    int latest = updater.GetLatestRevision();
                    // A latest revision of 0 means nothing was found for this model; Update stays
                    // disabled.
                    if (latest == 0)
                    {
                        LatestRevisionValueLabel.Text = "-";
                        StatusLabel.Text = Localized("NoFirmwareFound", "No firmware found for this model.");
                        break;
                    }
                    LatestRevisionValueLabel.Text = latest.ToString();
                    // Example: current 12 and latest 14 enable Update (if the checks passed); a
                    // latest of 12 reports up to date.
                    bool newer = latest > updater.GetCurrentRevision();
                    UpdateButton.Enabled = checksPassed && newer;
                    if (checksPassed)
                    {
                        StatusLabel.Text = newer ? Localized("NewerFirmware", "A newer firmware is available.")
                            : Localized("FirmwareUpToDate", "The firmware is up to date.");
                    }
                    break;

                case FirmwareUpdater.ProgressStep.Finished:
                    // Without a running update, Finished ends the search; the result name is the
                    // localization key.
                    if (!updateRunning)
                    {
                        // The search ended without reaching the server.
                        StatusLabel.Text = Localized(result.ToString(), result == FirmwareUpdater.ProgressResult.NoInternet
                            ? "No connection to the download server." : result.ToString());
                        break;
                    }
                    // Cleared before UpdateFinished is raised, so the form can be closed again
                    // from then on.
                    updateRunning = false;
                    ResultLabel.Text = result == FirmwareUpdater.ProgressResult.Success
                        ? Localized("UpdateSucceeded", "Firmware update finished successfully.")
                        : Localized("UpdateFailed", "Firmware update failed.");
                    StatusLabel.Text = Localized(step.ToString(), step.ToString());
                    CloseButton.Enabled = true;
                    UpdateFinished?.Invoke();
                    break;

                default:
                    if (checksPassed)
                    {
                        // StepTexts is indexed by the step's numeric value, so its order must
                        // match the ProgressStep members.
                        StatusLabel.Text = Localized(step.ToString(), StepTexts[(int)step])
                            + (result == FirmwareUpdater.ProgressResult.Failure ? " - " + Localized("Failure", "failed, retrying") : "");
                    }
                    break;
            }
        }

        /// <summary>
        /// The flag is set and the buttons are disabled before UpdateStarted and start(), so no
        /// second update can be started and the form cannot close while one runs.
        /// </summary>
        private void StartUpdate(Action start)
        {
            updateRunning = true;
            UpdateButton.Enabled = false;
            FromFileButton.Enabled = false;
            CloseButton.Enabled = false;
            ResultLabel.Text = string.Empty;
            UpdateStarted?.Invoke();
            start();
        }

        private void UpdateButton_Click(object sender, EventArgs e)
        {
            StartUpdate(updater.StartFirmwareUpdateFromInternet);
        }

        private void FromFileButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                string file = dialog.FileName;
                // The lambda runs inside StartUpdate, before the dialog is disposed.
                StartUpdate(() => updater.StartFirmwareUpdateFromFile(file));
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The window stays open while the device is being written.
        /// </summary>
        private void FirmwareUpdateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling keeps the window open; CloseButton is also disabled during the update.
            if (updateRunning)
                e.Cancel = true;
        }
    }
}
