using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using NLog;
using PyrometerCommunication;

namespace CompactPlusConnect
{
    /// <summary>
    /// The program's state, one per process: the preferences of the running instance (read from
    /// and written to its settings XML under the application-data folder), the main window's
    /// position, the corporate settings, the active language file and the open floating
    /// temperature windows. Program.Main builds it with Start before the main form is created;
    /// Get returns it (or, before Start, a state with default values and no files).
    /// </summary>
    public partial class State
    {
        private static State instance;
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>Entries of the language file's "CompactPlusConnect.General" section.</summary>
        public static Dictionary<string, string> GenStrings = new Dictionary<string, string>();

        /// <summary>Entries of every section of the language file (the first one of a key wins).</summary>
        public static Dictionary<string, string> strings = new Dictionary<string, string>();

        public Preferences Preferences { get; set; }
        public Corporate Corporate { get; set; }
        public MemIniFile LanguageIni { get; private set; }
        public WindowInfo mainWindowInfo { get; set; }

        /// <summary>Name of the application-data folder and of the default instance.</summary>
        public string currentApplicationNameforInstanceUserSettings { get; private set; }

        /// <summary>The instance name: the settings XML is &lt;name&gt;.xml.</summary>
        public string currentUserSettingsXMLfileName { get; private set; }

        /// <summary>True when the program was started with /Name=&lt;instance&gt;.</summary>
        public bool userdefinedInstanceNameStart { get; private set; }

        public string currentErrorLogPathfilename { get; private set; }

        /// <summary>Set by Restore; the main form then ends through RestoreFinalizer.</summary>
        public bool restoreRequested { get; private set; }

        /// <summary>Folder of the settings XML files (the application-data folder of the program).</summary>
        public string SettingsFolder { get; private set; }

        public string SettingsFileName
        {
            get { return Path.Combine(SettingsFolder, currentUserSettingsXMLfileName + ".xml"); }
        }

        /// <summary>The log file NLog writes and the Debug menu opens.</summary>
        public string LogFileName
        {
            get { return Path.Combine(SettingsFolder, currentApplicationNameforInstanceUserSettings + ".log"); }
        }

        public static State Get()
        {
            if (instance == null)
            {
                instance = new State(null, false, null);
            }
            return instance;
        }

        /// <summary>
        /// Builds the state from the start arguments (/Name=&lt;instance&gt;, /Debug): corporate
        /// settings, the instance's preferences and window position (or defaults), the language.
        /// settingsFolder replaces the application-data folder (tests); configureLog is given the
        /// state before its settings file is read, so that what the reading logs is kept.
        /// </summary>
        public static State Start(string[] args, string settingsFolder = null, Action<State> configureLog = null)
        {
            string instanceName = null;
            bool debug = false;
            foreach (string arg in args ?? new string[0])
            {
                if (arg.StartsWith("/Name=", StringComparison.OrdinalIgnoreCase))
                {
                    instanceName = arg.Substring("/Name=".Length).Trim();
                }
                else if (string.Equals(arg, "/Debug", StringComparison.OrdinalIgnoreCase))
                {
                    debug = true;
                }
            }

            instance = new State(instanceName, debug, settingsFolder ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationName), configureLog);
            Directory.CreateDirectory(instance.SettingsFolder);
            return instance;
        }

        private static string ApplicationName
        {
            get { return typeof(State).Assembly.GetName().Name; }
        }

        private State(string instanceName, bool debug, string settingsFolder, Action<State> configureLog = null)
        {
            currentApplicationNameforInstanceUserSettings = ApplicationName;
            userdefinedInstanceNameStart = !string.IsNullOrEmpty(instanceName);
            currentUserSettingsXMLfileName = userdefinedInstanceNameStart ? instanceName : ApplicationName;
            SettingsFolder = settingsFolder ?? Path.Combine(Path.GetTempPath(), ApplicationName);
            currentErrorLogPathfilename = Path.Combine(SettingsFolder, currentUserSettingsXMLfileName + "_ErrorLog.txt");

            Corporate = Corporate.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Corporate.FileName));
            Preferences = new Preferences();
            mainWindowInfo = new WindowInfo();
            LanguageIni = new MemIniFile(string.Empty);

            if (settingsFolder == null)
            {
                return;
            }

            configureLog?.Invoke(this);
            LoadSettings();
            if (debug)
            {
                Preferences.Debug = true;
            }

            string language = Preferences.languageFileName;
            if (string.IsNullOrEmpty(language) || !SupportedLanguages.Contains(language, StringComparer.OrdinalIgnoreCase))
            {
                language = SupportedLanguages.FirstOrDefault(l => l.Equals(DefaultLanguage, StringComparison.OrdinalIgnoreCase))
                    ?? SupportedLanguages.FirstOrDefault();
            }
            if (language != null)
            {
                ReadLanguageFile(language);
                Preferences.languageFileName = language;
            }
        }

        // ------------------------------------------------------------ settings file

        /// <summary>
        /// Reads the instance's settings XML; a missing or unreadable file leaves the defaults.
        /// </summary>
        private void LoadSettings()
        {
            if (!File.Exists(SettingsFileName))
            {
                return;
            }
            try
            {
                using (var stream = File.OpenRead(SettingsFileName))
                {
                    var options = (SavedOptions)new XmlSerializer(typeof(SavedOptions)).Deserialize(stream);
                    Preferences = options.Preferences ?? new Preferences();
                    mainWindowInfo = options.MainWindowInfo ?? new WindowInfo();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Settings file " + SettingsFileName + " could not be read; defaults are used.");
                Preferences = new Preferences();
                mainWindowInfo = new WindowInfo();
            }
        }

        /// <summary>
        /// Writes preferences and main window position to the instance's settings XML.
        /// </summary>
        public void SavecurrentState()
        {
            Directory.CreateDirectory(SettingsFolder);
            var options = new SavedOptions
            {
                Preferences = Preferences,
                MainWindowInfo = mainWindowInfo,
                UserInstanceName = currentUserSettingsXMLfileName,
                SelectedDevice = Preferences.LastSelectedDevice.PortName,
            };
            string temporary = SettingsFileName + ".tmp";
            using (var stream = File.Create(temporary))
            {
                new XmlSerializer(typeof(SavedOptions)).Serialize(stream, options);
            }
            File.Copy(temporary, SettingsFileName, true);
            File.Delete(temporary);
        }

        /// <summary>
        /// Last step of closing the main window: the floating windows are closed (those open
        /// stay marked open, so they come back after the next connect) and the state is saved.
        /// </summary>
        public void FormClosingPorcessCompletion()
        {
            CloseAllFloatingTemperatureWindows();
            try
            {
                SavecurrentState();
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
            LogManager.Flush();
        }

        /// <summary>
        /// Resets the software settings: the main window is closed, and when it has shut down,
        /// RestoreFinalizer removes the settings file and starts the program anew.
        /// </summary>
        public void Restore()
        {
            restoreRequested = true;
            Form mainForm = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
            if (mainForm != null)
            {
                mainForm.Close();
            }
            else
            {
                RestoreFinalizer();
            }
        }

        public void RestoreFinalizer()
        {
            restoreRequested = false;
            if (File.Exists(SettingsFileName))
            {
                File.Delete(SettingsFileName);
            }
            Preferences = new Preferences();
            mainWindowInfo = new WindowInfo();
            if (Application.OpenForms.Count > 0)
            {
                Application.Restart();
            }
        }

        // ------------------------------------------------------------ errors

        /// <summary>
        /// Logs the exception, appends it to the instance's error log and shows its message.
        /// </summary>
        public void ShowError(Exception ex)
        {
            logger.Error(ex);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(currentErrorLogPathfilename));
                if (!File.Exists(currentErrorLogPathfilename))
                {
                    File.WriteAllText(currentErrorLogPathfilename, "This is the Error-Log of " + currentApplicationNameforInstanceUserSettings + Environment.NewLine);
                }
                File.AppendAllText(currentErrorLogPathfilename, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
            }
            catch (Exception logException)
            {
                logger.Error(logException);
            }
            MessageBox.Show(ex.Message, Corporate.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
