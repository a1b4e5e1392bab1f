namespace CompactPlusConnect
{
    using System.Configuration;

    /// <summary>
    /// Class for storing options between sessions.
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class SavedOptions
    {
        /// <summary>
        /// Gets or sets the last used device.
        /// </summary>
        public string SelectedDevice
        {
            // Stored by name; an empty string means no device has been stored yet.
            get
            {
                return selectedDevice;
            }

            set
            {
                selectedDevice = value;
            }
        }

        /// <summary>
        /// Gets or sets preferences between sessions.
        /// </summary>
        public Preferences Preferences
        {
            // Never null after construction, so a fresh instance has default preferences.
            get
            {
                return preferences;
            }

            set
            {
                preferences = value;
            }
        }

        /// <summary>
        /// Gets or sets window information for the main window.
        /// </summary>
        public WindowInfo MainWindowInfo
        {
            get
            {
                return mainWindowInfo;
            }

            set
            {
                mainWindowInfo = value;
            }
        }

        /// <summary>
        /// Revision of the stored options.
        /// </summary>
        public int Revision = 1;
        
        /// <summary>
        /// Stores the last used user.
        /// </summary>
        public string UserInstanceName = string.Empty;

        /// <summary>
        /// Stores internal information for SelectedDevice.
        /// </summary>
        private string selectedDevice = "";

        /// <summary>
        /// Stores internal information for Preferences.
        /// </summary>
        private Preferences preferences = new Preferences();

        /// <summary>
        /// Stores internal information for MainWindowInfo.
        /// </summary>
        private WindowInfo mainWindowInfo = new WindowInfo();
    }
}
