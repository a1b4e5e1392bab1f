using System;
using System.IO;
using System.Linq;

namespace PyrometerCommunication.Devices
{
    /// <summary>
    /// Identity of a connected device, read by <see cref="Device.LoadDeviceInfo"/>.
    /// </summary>
    [Serializable]
    public class DeviceInfo
    {
        public int FirmwareRevision { get; set; }

        public uint SerialNumber { get; set; }

        public string[] ModelStrings { get; set; } = new string[3];

        public ModelInfo ModelInfo { get; set; }

        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// Name shown to the user; the model strings joined until the program sets its own name.
        /// </summary>
        public string CorporateName { get; set; }

        /// <summary>
        /// The model strings without padding, joined by blanks.
        /// </summary>
        public string GetModelName()
        {
            return string.Join(" ", (ModelStrings ?? new string[0]).Where(s => s != null)
                .Select(s => s.Trim('\0', ' ')).Where(s => s.Length > 0));
        }

        /// <summary>
        /// Name and serial number, usable as a file name, e.g. "RATIO 2C STANDIN_12345".
        /// </summary>
        public string GetUniqueName()
        {
            string name = (string.IsNullOrEmpty(CorporateName) ? GetModelName() : CorporateName) + "_" + SerialNumber;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }
    }
}
