using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CompactPlusConnect
{
    /// <summary>
    /// Tells the user that the system's privacy settings deny this program the camera, and opens
    /// those settings. PermissionGranted reads the same consent values the settings page writes.
    /// </summary>
    public partial class CameraPermissionForm : Form
    {
        private const string ConsentKey = @"Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\webcam";

        public CameraPermissionForm()
        {
            InitializeComponent();
            ApplyLanguage();
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(CameraPermissionForm).FullName);
        }

        /// <summary>
        /// False when camera access is denied for the machine, for the user, or for desktop
        /// programs of the user. A system without these entries (an older one) grants access.
        /// </summary>
        public static bool PermissionGranted()
        {
            return !IsDenied(Registry.LocalMachine, ConsentKey)
                && !IsDenied(Registry.CurrentUser, ConsentKey)
                && !IsDenied(Registry.CurrentUser, ConsentKey + @"\NonPackaged");
        }

        private static bool IsDenied(RegistryKey root, string path)
        {
            try
            {
                using (RegistryKey key = root.OpenSubKey(path))
                {
                    return key != null && string.Equals(key.GetValue("Value") as string, "Deny", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void OpenSettingsButton_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("ms-settings:privacy-webcam");
            }
            catch (Exception)
            {
                ErrorLabel.Visible = true;
            }
        }
    }
}
