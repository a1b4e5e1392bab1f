using System.Linq;

namespace PyrometerCommunication.Devices
{
    /// <summary>
    /// Commands that every device family understands. A read sends the command code followed by
    /// <see cref="Command.GetBytes"/>; a write sends the code followed by the value. Either way the
    /// device answers with the value it now holds, <see cref="Command.AnswerLength"/> bytes long.
    /// Commands with a parameter length of 0 can only be read.
    /// </summary>
    public static class DeviceCommands
    {
        /// <summary>
        /// Polling request: answered with AA AA and one two-byte value per burst string entry.
        /// The same frame is streamed on its own while <see cref="BurstMode"/> is on.
        /// </summary>
        public static readonly byte[] PollCommand = { 0x53 };

        /// <summary>
        /// High byte: the family (<see cref="PyroModel"/>), low byte: the variant.
        /// </summary>
        public static readonly Command<int> ModelWord = new Command<int>(new byte[] { 0x01 }, ByteConverter.Int16Converter, 0, 2, "ModelWord");
        public static readonly Command<uint> SerialNumber = new Command<uint>(new byte[] { 0x02 }, ByteConverter.UInt32Converter, 0, 4, "SerialNumber");
        public static readonly Command<int> FirmwareRevision = new Command<int>(new byte[] { 0x03 }, ByteConverter.Int16Converter, 0, 2, "FirmwareRevision");
        public static readonly Command<string[]> ModelStrings = new Command<string[]>(new byte[] { 0x04 }, ByteConverter.ModelStringsConverter, 0, 24, "ModelStrings");

        /// <summary>
        /// 20 source numbers, one per value of a burst frame; the list ends at the first 0x00 or
        /// 0xFF.
        /// </summary>
        public static readonly Command<byte[]> BurstString = new Command<byte[]>(new byte[] { 0x06 }, ByteConverter.NoChangesConverter, 20, "BurstString");
        public static readonly Command<bool> BurstMode = new Command<bool>(new byte[] { 0x07 }, ByteConverter.OneByteBoolConverter, 1, "BurstMode");
        public static readonly Command<bool> Laser = new Command<bool>(new byte[] { 0x08 }, ByteConverter.OneByteBoolConverter, 1, "Laser");
        public static readonly Command<TemperatureUnit> TemperatureUnit = new Command<TemperatureUnit>(new byte[] { 0x09 }, ByteConverter.UnitConverter, 1, "TemperatureUnit");
        public static readonly Command<BaudRateConfig> BaudRateConfig = new Command<BaudRateConfig>(new byte[] { 0x0A }, ByteConverter.BaudrateConverter, 1, "BaudRateConfig");

        public static readonly IndexedCommand<int> RelaySource = new IndexedCommand<int>(i => new byte[] { 0x0B, (byte)i }, ByteConverter.Int16Converter, 2, i => "RelaySource" + i);

        /// <summary>
        /// Index: relay number * 256 + alarm source. Value: one leading byte, then the 5-byte alarm
        /// record of <see cref="RelayAlarm"/>.
        /// </summary>
        public static readonly IndexedCommand<RelayAlarm> RelayAlarm = new IndexedCommand<RelayAlarm>(i => new byte[] { 0x0C, (byte)(i >> 8), (byte)i },
            new ByteConverter<RelayAlarm>(Relay.BytesToAlarm, a => new byte[] { 0 }.Concat(a.ToBytes()).ToArray(), "RelayAlarmConverter"), 6, i => "RelayAlarm" + (i >> 8) + "_" + (i & 0xFF));

        /// <summary>
        /// Actions, started by writing true.
        /// </summary>
        public static readonly Command<bool> ResetFactoryDefault = new Command<bool>(new byte[] { 0x0D }, ByteConverter.OneByteBoolConverter, 1, "ResetFactoryDefault");
        public static readonly Command<bool> SetAsFactoryDefault = new Command<bool>(new byte[] { 0x0E }, ByteConverter.OneByteBoolConverter, 1, "SetAsFactoryDefault");
        public static readonly Command<bool> SetCaliAsFactoryDefault = new Command<bool>(new byte[] { 0x0F }, ByteConverter.OneByteBoolConverter, 1, "SetCaliAsFactoryDefault");
        public static readonly Command<bool> UpdateDistiCalibration = new Command<bool>(new byte[] { 0x12 }, ByteConverter.OneByteBoolConverter, 1, "UpdateDistiCalibration");

        /// <summary>
        /// The present value of a source, indexed by its burst string number; read only.
        /// </summary>
        public static readonly IndexedCommand<double> CurrentValue = new IndexedCommand<double>(i => new byte[] { 0x10, (byte)i }, ByteConverter.TemperatureConverter, 2, i => "CurrentValue" + i);

        /// <summary>
        /// Test value of an analog output (mA or mV), held while loop maintenance is open.
        /// </summary>
        public static readonly IndexedCommand<double> LoopMaintenance = new IndexedCommand<double>(i => new byte[] { 0x57, (byte)i }, FourByteConverter.Double1000Converter, 4, i => "LoopMaintenance" + i);

        public static readonly Command<byte> MultidropAddress = new Command<byte>(new byte[] { 0x11 }, ByteConverter.OneByteConverter, 1, "MultidropAddress");
        public static readonly Command<bool> PanelLock = new Command<bool>(new byte[] { 0x13 }, ByteConverter.OneByteBoolConverter, 1, "PanelLock");
        public static readonly Command<double> Emissivity = new Command<double>(new byte[] { 0x14 }, ByteConverter.Decimal1000Converter, 2, "Emissivity");
        public static readonly Command<double> AverageTime = new Command<double>(new byte[] { 0x15 }, FourByteConverter.Double1000Converter, 4, "AverageTime");
        public static readonly Command<double> SmartAveragingThreshold = new Command<double>(new byte[] { 0x16 }, ByteConverter.TemperatureConverter, 2, "SmartAveragingThreshold");
        public static readonly Command<double> HoldTime = new Command<double>(new byte[] { 0x17 }, ByteConverter.Decimal10Converter, 2, "HoldTime");
        public static readonly Command<double> HoldThreshold = new Command<double>(new byte[] { 0x18 }, ByteConverter.TemperatureConverter, 2, "HoldThreshold");
        public static readonly Command<double> HoldHysteresis = new Command<double>(new byte[] { 0x19 }, ByteConverter.Decimal10Converter, 2, "HoldHysteresis");
    }
}
