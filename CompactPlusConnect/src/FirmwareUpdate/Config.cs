/*
 * Reads the update catalog from Config.xml bytes and picks the catalog entry for a connected
 * device. Load deserializes the bytes with XmlSerializer. The finders walk FirmwareList in file
 * order and return the first matching Firmware, so the order in the XML settles ties. Each
 * Firmware pairs a file with an inclusive revision range and optional FactoryDefaults lists that
 * map model strings to a defaults file.
 */
namespace CompactPlusConnect.FirmwareUpdate
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    [Serializable]
    public class Config
    {
        public int MinSoftwareVersion;
        public Firmware[] FirmwareList;

        /// <summary>
        /// If the XML doesn't fit this field layout, Deserialize throws InvalidOperationException,
        /// and Load does not catch it.
        /// </summary>
        public static Config Load(byte[] data)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Config));
            MemoryStream stream = new MemoryStream(data);
            StreamReader reader = new StreamReader(stream);
            Config returnValue = (Config)serializer.Deserialize(reader);
            reader.Close();
            stream.Close();
            return returnValue;
        }

        /// <summary>
        /// For each entry a ModelByte match is tried first, then any FactoryDefaults model that
        /// occurs as a substring of model. Both paths also need MinRevision &lt;= curRevision &lt;=
        /// MaxRevision, so a range of 100..199 accepts 199 but not 200.
        /// </summary>
        public Firmware FindLatestFirmware(string model, int curRevision, byte ModelByte)
        {

            if (FirmwareList == null)
            {
                return null;
            }

            foreach (var item in this.FirmwareList)
            {
                if (ModelByte == item.ModelByte && item.MinRevision <= curRevision && curRevision <= item.MaxRevision)
                {
                    return item;
                }

                foreach (var FactoryDefaultsModels in item.FactoryDefaultsList ?? new FactoryDefaults[0])
                {
                    foreach (var fmodel in FactoryDefaultsModels.Models)
                    {
                        if (model.Contains(fmodel) && item.MinRevision <= curRevision && curRevision <= item.MaxRevision)
                        {
                            return item;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Revision is ignored here. For each Models item, a substring match against model is tried
        /// first and ModelByte equality second.
        /// </summary>
        public Firmware FindFirmware(string model, byte ModelByte)
        {

            if (FirmwareList == null)
            {
                return null;
            }

            foreach (var item in this.FirmwareList)
            {
                foreach (var modelItem in item.Models)
                {
                    if (model.Contains(modelItem))
                    {
                        return item;
                    }

                    if (ModelByte == item.ModelByte)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public class Firmware
        {
            public string[] Models;
            public byte ModelByte;
            public int MinRevision;
            public int MaxRevision;
            public int LatestRevision;
            public string File;
            public FactoryDefaults[] FactoryDefaultsList;


            /// <summary>
            /// Uses exact, case-sensitive equality rather than the substring test of
            /// FindLatestFirmware. Returns null when nothing matches or the list is absent.
            /// </summary>
            public string GetFactoryDefaultsPath(string model)
            {
                if (this.FactoryDefaultsList == null)
                {
                    return null;
                }

                foreach (var item in this.FactoryDefaultsList)
                {
                    foreach (var modelItem in item.Models)
                    {
                        if (model.Equals(modelItem))
                        {
                            return item.File;
                        }
                    }
                }
                return null;
            }
        }

        public class FactoryDefaults
        {
            public string[] Models;
            public string File;
        }
    }
}
