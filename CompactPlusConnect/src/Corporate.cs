using System;
using System.IO;
using System.Xml.Serialization;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect
{
    /// <summary>
    /// The name the program shows and its web addresses (help site, firmware download list,
    /// software check and update), read from corporate.xml beside the program; without that file
    /// the program shows a plain name and offers no web links.
    /// </summary>
    public class Corporate
    {
        public const string FileName = "corporate.xml";

        public string ApplicationName { get; set; } = "Pyrometer Connect";
        public string HelpURL { get; set; } = string.Empty;
        public string DownloadURL { get; set; } = string.Empty;
        public string CheckURL { get; set; } = string.Empty;
        public string SoftwareUpdateURL { get; set; } = string.Empty;

        /// <summary>
        /// The device name shown to the user: the device's model strings, trimmed and joined.
        /// </summary>
        public string GetPyrometerName(string[] modelStrings)
        {
            string name = new DeviceInfo { ModelStrings = modelStrings }.GetModelName();
            return name.Length > 0 ? name : "Pyrometer";
        }

        public static Corporate Load(string fileName)
        {
            if (!File.Exists(fileName))
                return new Corporate();
            try
            {
                using (var stream = File.OpenRead(fileName))
                    return (Corporate)new XmlSerializer(typeof(Corporate)).Deserialize(stream) ?? new Corporate();
            }
            catch (InvalidOperationException)
            {
                return new Corporate();
            }
        }
    }
}
