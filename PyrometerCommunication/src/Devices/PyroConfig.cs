/*
 * Holds a pyrometer's configuration, including firmware, serial number, model info, relays,
 * temperature unit and baud rate. Subclasses supply the mapping from alarm source numbers. Clone
 * makes a deep copy by binary serialization and then rebuilds the Relays array by hand.
 * BaudRateConfigExtension converts between BaudRateConfig and Pyro.BaudRate in both directions.
 */
using PyrometerCommunication.CT;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;
using PyrometerCommunication.CTxM;

namespace PyrometerCommunication.Devices
{
    /// <summary>
    /// Clone serializes this object with BinaryFormatter, so every subclass and every object
    /// reachable from its fields must also be serializable, or Serialize throws
    /// SerializationException. The attribute is not inherited, so each subclass must carry it
    /// itself.
    /// </summary>
    [Serializable]
    public abstract class PyroConfig : ICloneable
    {
        public byte[] InitialBurstString;
        /// <summary>
        /// Each subclass maps a device alarm source number to its own enum type.
        /// </summary>
        public abstract Enum IntToAlarmSource(int alarmSourceNum);

        public int FirmwareRevision { get; set; }

        public uint SerialNumber { get; set; }

        public string[] ModelStrings { get; set; }

        public ModelInfo ModelInfo { get; set; }

        public double TboxTIntBoundaryLow { get; set; }

        public double TboxTIntBoundaryHigh { get; set; }

        public byte[] BurstString { get; set; }

        public bool Laser { get; set; }

        public Relay[] Relays { get; set; }

        public TemperatureUnit TemperatureUnit { get; set; }

        private BaudRateConfig baudRate;
        public BaudRateConfig BaudRateConfig
        {
            get { return baudRate; }
            set { baudRate = value; }
        }

        /// <summary>
        /// The copy comes back typed as object, as ICloneable requires, so callers must cast it to
        /// PyroConfig.
        /// </summary>
        public object Clone()
        {
            PyroConfig deepCopy;
            using (MemoryStream stream = new MemoryStream())
            {
                System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                // Rewinding is needed because Serialize leaves the stream at its end, and
                // Deserialize would otherwise find no data to read.
                stream.Position = 0;
                deepCopy = (PyroConfig)formatter.Deserialize(stream);
            }
            // The relays are then rebuilt field by field. A null relay or null alarm entry stays
            // null in the copy.
            if (Relays != null)
            {
                // This replaces the Relays array that deserialization produced. Only AlarmSource
                // and the five RelayAlarm fields are taken from the source relays, and anything
                // else in each new Relay is whatever its constructor sets.
                deepCopy.Relays = new Relay[Relays.Length];
                for (int i = 0; i < Relays.Length; i++)
                {
                    if (Relays[i] != null)
                    {
                        // A null Alarms array gives a count of 0 through the null-conditional and
                        // coalescing operators.
                        int alarmCount = Relays[i].Alarms?.Length ?? 0;
                        // A relay with a null Alarms array comes back with an empty array, not
                        // null, because Alarms is readonly and always set by the constructor.
                        Relay newRelay = new Relay(alarmCount);
                        newRelay.AlarmSource = Relays[i].AlarmSource;

                        if (Relays[i].Alarms != null)
                        {
                            for (int j = 0; j < alarmCount; j++)
                            {
                                if (Relays[i].Alarms[j] != null)
                                {
                                    newRelay.Alarms[j] = new RelayAlarm
                                    {
                                        Active = Relays[i].Alarms[j].Active,
                                        Threshold = Relays[i].Alarms[j].Threshold,
                                        Hysteresis = Relays[i].Alarms[j].Hysteresis,
                                        Normally = Relays[i].Alarms[j].Normally,
                                        DifferenceMode = Relays[i].Alarms[j].DifferenceMode
                                    };
                                }
                            }
                        }

                        deepCopy.Relays[i] = newRelay;
                    }
                }
            }

            return deepCopy;
        }
    }

    public static class BaudRateConfigExtension
    {
        /// <summary>
        /// This extension method is called as config.BaudRateConfig.ToBaudRate(). For example,
        /// Unknown maps to Baud921600, and FromBaudRate then returns Permanent921600, not Unknown.
        /// </summary>
        public static Pyro.BaudRate ToBaudRate(this BaudRateConfig baudRateConfig)
        {
            switch (baudRateConfig)
            {
                // Temporary and permanent 115200 both map to 115200. Every other value, including
                // Unknown, maps to 921600.
                case BaudRateConfig.Temporary115200:
                case BaudRateConfig.Permanent115200:
                    return Pyro.BaudRate.Baud115200;
                default:
                    return Pyro.BaudRate.Baud921600;
            }
        }
        public static BaudRateConfig FromBaudRate(this Pyro.BaudRate baudRate)
        {
            switch (baudRate)
            {
                case Pyro.BaudRate.Baud115200:
                    // The reverse mapping always gives the Permanent variant, so Temporary115200
                    // does not survive a round trip.
                    return BaudRateConfig.Permanent115200;
                case Pyro.BaudRate.Baud921600:
                    return BaudRateConfig.Permanent921600;
                default:
                    // This branch covers any Pyro.BaudRate value other than the two named cases.
                    return BaudRateConfig.Unknown;
            }
        }
    }
}
