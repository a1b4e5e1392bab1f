/*
 * Declares the CTxM wire commands as static read-only instances, each joining its command bytes, a
 * converter between raw bytes and a typed value, one or two size numbers and a name. Plain Command
 * fields carry fixed bytes. IndexedCommand fields build their bytes and name from an int index,
 * and SourceIndexedCommand builds them from a Source and an int. CTxMDevice indexes these with []
 * to get one concrete command for a given output, pin, pin parameter or table slot. The indexed
 * families put the index after the leading code byte, so one declaration covers every slot. The
 * fields keep no state once they are initialised.
 */
using PyrometerCommunication.Devices;

namespace PyrometerCommunication.CTxM
{
    /// <summary>
    /// Commands of the CTxM family, besides those of <see cref="DeviceCommands"/>. Temperatures
    /// are in °C on the wire.
    /// </summary>
    public static class CTxMCommands
    {
        /// <summary>
        /// Uses the form with two numbers, 0 and then 18. HeadCode and CurrentMaterialTableEntry
        /// use the same form with 0 first, and in CTxMDevice all three are only ever passed to
        /// Read.
        /// </summary>
        public static readonly Command<ModelInfo> ModelInfo = new Command<ModelInfo>(new byte[] { 0x05 }, CTxMConverter.ModelInfoConverter, 0, 18, "ModelInfo");

        /// <summary>
        /// The number after the converter matches the converter's width: 2 for these two-byte
        /// values, 1 for the OneByte converters, 4 for FourByteConverter and 12 for a material
        /// entry. A value passed to one of these commands must fit that encoding.
        /// </summary>
        public static readonly Command<double> Transmission = new Command<double>(new byte[] { 0x60 }, ByteConverter.Decimal1000Converter, 2, "Transmission");
        public static readonly Command<AverageMode> AverageMode = new Command<AverageMode>(new byte[] { 0x61 }, CTxMConverter.AverageModeConverter, 2, "AverageMode");
        public static readonly Command<HoldMode> HoldMode = new Command<HoldMode>(new byte[] { 0x62 }, CTxMConverter.HoldModeConverter, 2, "HoldMode");

        /// <summary>
        /// IndexedCommand builds its bytes from the index at use time. OutputMode[1] sends 0x63,
        /// 0x01 and is named "OutputMode1". The (byte) cast keeps only the low 8 bits, so index 256
        /// gives the same bytes as index 0, while its name still reads "OutputMode256".
        /// </summary>
        public static readonly IndexedCommand<OutputMode> OutputMode = new IndexedCommand<OutputMode>(i => new byte[] { 0x63, (byte)i }, CTxMConverter.OutputModeConverter, 2, i => "OutputMode" + i);
        public static readonly IndexedCommand<Source> AlarmSource = new IndexedCommand<Source>(i => new byte[] { 0x64, (byte)i }, CTxMConverter.SourceConverter, 2, i => "AlarmSource" + i);
        public static readonly IndexedCommand<double> AlarmThreshold = new IndexedCommand<double>(i => new byte[] { 0x65, (byte)i }, ByteConverter.TemperatureConverter, 2, i => "AlarmThreshold" + i);
        public static readonly IndexedCommand<double> AlarmHysteresis = new IndexedCommand<double>(i => new byte[] { 0x66, (byte)i }, ByteConverter.Decimal10Converter, 2, i => "AlarmHysteresis" + i);
        /// <summary>
        /// The alarm off and on levels each come as a mA command and a mV command with different
        /// converters. CTxMDevice keeps all four in the output's CTxMAlarm and registers all four
        /// for every output.
        /// </summary>
        public static readonly IndexedCommand<double> AlarmOffValue_mA = new IndexedCommand<double>(i => new byte[] { 0x67, (byte)i }, ByteConverter.Decimal1000Converter, 2, i => "AlarmOffValue_mA" + i);
        public static readonly IndexedCommand<double> AlarmOnValue_mA = new IndexedCommand<double>(i => new byte[] { 0x68, (byte)i }, ByteConverter.Decimal1000Converter, 2, i => "AlarmOnValue_mA" + i);
        public static readonly IndexedCommand<double> AlarmOffValue_mV = new IndexedCommand<double>(i => new byte[] { 0x69, (byte)i }, ByteConverter.Decimal0p1Converter, 2, i => "AlarmOffValue_mV" + i);
        public static readonly IndexedCommand<double> AlarmOnValue_mV = new IndexedCommand<double>(i => new byte[] { 0x6A, (byte)i }, ByteConverter.Decimal0p1Converter, 2, i => "AlarmOnValue_mV" + i);
        public static readonly IndexedCommand<Normally> AlarmNormally = new IndexedCommand<Normally>(i => new byte[] { 0x6B, (byte)i }, CTxMConverter.NormallyConverter, 2, i => "AlarmNormally" + i);
        public static readonly IndexedCommand<DifferenceMode> AlarmDifferenceMode = new IndexedCommand<DifferenceMode>(i => new byte[] { 0x6C, (byte)i }, CTxMConverter.DifferenceModeConverter, 2, i => "AlarmDifferenceMode" + i);

        /// <summary>
        /// Analog scaling per output. TMin and TMax use TemperatureConverter, and the value limits
        /// again come as separate mA and mV commands, indexed by output like the alarm group above.
        /// </summary>
        public static readonly IndexedCommand<Source> AnalogSource = new IndexedCommand<Source>(i => new byte[] { 0x85, (byte)i }, CTxMConverter.SourceConverter, 2, i => "AnalogSource" + i);
        public static readonly IndexedCommand<double> AnalogTMin = new IndexedCommand<double>(i => new byte[] { 0x86, (byte)i }, ByteConverter.TemperatureConverter, 2, i => "AnalogTMin" + i);
        public static readonly IndexedCommand<double> AnalogTMax = new IndexedCommand<double>(i => new byte[] { 0x87, (byte)i }, ByteConverter.TemperatureConverter, 2, i => "AnalogTMax" + i);
        public static readonly IndexedCommand<double> AnalogValueMin_mA = new IndexedCommand<double>(i => new byte[] { 0x88, (byte)i }, ByteConverter.Decimal1000Converter, 2, i => "AnalogValueMin_mA" + i);
        public static readonly IndexedCommand<double> AnalogValueMax_mA = new IndexedCommand<double>(i => new byte[] { 0x89, (byte)i }, ByteConverter.Decimal1000Converter, 2, i => "AnalogValueMax_mA" + i);
        public static readonly IndexedCommand<double> AnalogValueMin_mV = new IndexedCommand<double>(i => new byte[] { 0x8A, (byte)i }, ByteConverter.Decimal0p1Converter, 2, i => "AnalogValueMin_mV" + i);
        public static readonly IndexedCommand<double> AnalogValueMax_mV = new IndexedCommand<double>(i => new byte[] { 0x8B, (byte)i }, ByteConverter.Decimal0p1Converter, 2, i => "AnalogValueMax_mV" + i);

        /// <summary>
        /// AL2 repeats the source, threshold, hysteresis, normally and difference-mode settings as
        /// single commands with no index and no off/on values. CTxMDevice maps them to the one
        /// CTxMConfiguration.AL2 alarm rather than to an output.
        /// </summary>
        public static readonly Command<Source> AL2Source = new Command<Source>(new byte[] { 0x6D }, CTxMConverter.SourceConverter, 2, "AL2Source");
        public static readonly Command<double> AL2Threshold = new Command<double>(new byte[] { 0x6E }, ByteConverter.TemperatureConverter, 2, "AL2Threshold");
        public static readonly Command<double> AL2Hysteresis = new Command<double>(new byte[] { 0x6F }, ByteConverter.Decimal10Converter, 2, "AL2Hysteresis");
        public static readonly Command<Normally> AL2Normally = new Command<Normally>(new byte[] { 0x70 }, CTxMConverter.NormallyConverter, 2, "AL2Normally");
        public static readonly Command<DifferenceMode> AL2DifferenceMode = new Command<DifferenceMode>(new byte[] { 0x71 }, CTxMConverter.DifferenceModeConverter, 2, "AL2DifferenceMode");

        /// <summary>
        /// Uses the read-style form with 0 first. CTxMDevice reads it only when the model info
        /// reports a head-code reader.
        /// </summary>
        public static readonly Command<int> HeadCode = new Command<int>(new byte[] { 0x72 }, ByteConverter.HeadCodeConverter, 0, 6, "HeadCode");
        /// <summary>
        /// One function selector per IO pin, indexed by pin number in the second byte.
        /// </summary>
        public static readonly IndexedCommand<IOPinFunction> IOPinFunction = new IndexedCommand<IOPinFunction>(i => new byte[] { 0x73, (byte)i }, CTxMConverter.IOPinFunctionConverter, 2, i => "IOPinFunction" + i);

        /// <summary>
        /// Pin alarms use their own command codes indexed by pin number. CTxMDevice stores them in
        /// each pin's IOAlarm, not in a CTxMAlarm.
        /// </summary>
        public static readonly IndexedCommand<Source> IOPinAlarmSource = new IndexedCommand<Source>(i => new byte[] { 0xB0, (byte)i }, CTxMConverter.SourceConverter, 2, i => "IOPinAlarmSource" + i);
        public static readonly IndexedCommand<double> IOPinAlarmThreshold = new IndexedCommand<double>(i => new byte[] { 0xB1, (byte)i }, ByteConverter.TemperatureConverter, 2, i => "IOPinAlarmThreshold" + i);
        public static readonly IndexedCommand<double> IOPinAlarmHysteresis = new IndexedCommand<double>(i => new byte[] { 0xB2, (byte)i }, ByteConverter.Decimal10Converter, 2, i => "IOPinAlarmHysteresis" + i);
        public static readonly IndexedCommand<Normally> IOPinAlarmNormally = new IndexedCommand<Normally>(i => new byte[] { 0xB3, (byte)i }, CTxMConverter.NormallyConverter, 2, i => "IOPinAlarmNormally" + i);
        public static readonly IndexedCommand<DifferenceMode> IOPinAlarmDifferenceMode = new IndexedCommand<DifferenceMode>(i => new byte[] { 0xB4, (byte)i }, CTxMConverter.DifferenceModeConverter, 2, i => "IOPinAlarmDifferenceMode" + i);

        /// <summary>
        /// Index: pin number * 256 + <see cref="CTxM.IOPinParameter"/>; mV, °C or factors, times 1000.
        /// </summary>
        public static readonly IndexedCommand<double> IOPinParameter = new IndexedCommand<double>(i => new byte[] { 0xB5, (byte)(i >> 8), (byte)i }, FourByteConverter.Double1000Converter, 4, i => "IOPin" + (i >> 8) + "_" + (CTxM.IOPinParameter)(i & 0xFF));

        /// <summary>
        /// A single byte through OneByteBoolConverter, so width 1 instead of the 2 used by most
        /// settings.
        /// </summary>
        public static readonly Command<bool> MaterialTableActive = new Command<bool>(new byte[] { 0x74 }, ByteConverter.OneByteBoolConverter, 1, "MaterialTableActive");
        /// <summary>
        /// A whole 12-byte entry per slot. CTxMDevice changes a single field by resending the full
        /// entry built from the stored one.
        /// </summary>
        public static readonly IndexedCommand<MaterialTable.Entry> MaterialTableEntry = new IndexedCommand<MaterialTable.Entry>(i => new byte[] { 0x75, (byte)i }, CTxMConverter.MaterialEntryConverter, 12, i => "MaterialTableEntry" + i);

        /// <summary>
        /// The material table entry the device uses now; read only.
        /// </summary>
        public static readonly Command<MaterialTable.Entry> CurrentMaterialTableEntry = new Command<MaterialTable.Entry>(new byte[] { 0x76 }, CTxMConverter.MaterialEntryConverter, 0, 12, "CurrentMaterialTableEntry");

        /// <summary>
        /// MainDisplaySource and VisualAlarmSource encode a Source with OneByteSourceConverter at
        /// width 1, while the alarm and analog source commands use SourceConverter at width 2. The
        /// two converters are not interchangeable between these groups.
        /// </summary>
        public static readonly Command<Source> MainDisplaySource = new Command<Source>(new byte[] { 0x77 }, CTxMConverter.OneByteSourceConverter, 1, "MainDisplaySource");
        public static readonly Command<Source> VisualAlarmSource = new Command<Source>(new byte[] { 0x78 }, CTxMConverter.OneByteSourceConverter, 1, "VisualAlarmSource");
        /// <summary>
        /// Two-part index: VisualAlarmEntry[source, 2] sends 0x79, the Source value cast to byte,
        /// then 0x02. It is named "VisualAlarmEntry" followed by the enum name of source and "_2".
        /// Both size numbers are 7.
        /// </summary>
        public static readonly SourceIndexedCommand<VisualAlarmEntry> VisualAlarmEntry = new SourceIndexedCommand<VisualAlarmEntry>((s, i) => new byte[] { 0x79, (byte)s, (byte)i }, CTxMConverter.VisualAlarmEntryConverter, 7, 7, (s, i) => "VisualAlarmEntry" + s + "_" + i);

        /// <summary>
        /// The user and distributor calibration pairs share converters, TemperatureOffsetConverter
        /// for offsets and GainConverter for gains, so both pairs hold values in the same units.
        /// </summary>
        public static readonly Command<double> UserFieldCalibrationOffset = new Command<double>(new byte[] { 0x7A }, ByteConverter.TemperatureOffsetConverter, 2, "UserFieldCalibrationOffset");
        public static readonly Command<double> UserFieldCalibrationGain = new Command<double>(new byte[] { 0x7B }, ByteConverter.GainConverter, 2, "UserFieldCalibrationGain");
        public static readonly Command<double> DistiFieldCalibrationOffset = new Command<double>(new byte[] { 0x7C }, ByteConverter.TemperatureOffsetConverter, 2, "DistiFieldCalibrationOffset");
        public static readonly Command<double> DistiFieldCalibrationGain = new Command<double>(new byte[] { 0x7D }, ByteConverter.GainConverter, 2, "DistiFieldCalibrationGain");

        /// <summary>
        /// Ambient and transmission corrections. AmbientTemperatureFix and TransmissionRadiationFix
        /// are temperatures through TemperatureConverter, while ObjectTransmission uses the same
        /// converter as Transmission.
        /// </summary>
        public static readonly Command<AmbientTemperatureSource> AmbientTemperatureSource = new Command<AmbientTemperatureSource>(new byte[] { 0x7E }, CTxMConverter.AmbientTemperatureSourceConverter, 2, "AmbientTemperatureSource");
        public static readonly Command<double> AmbientTemperatureFix = new Command<double>(new byte[] { 0x7F }, ByteConverter.TemperatureConverter, 2, "AmbientTemperatureFix");
        public static readonly Command<double> TransmissionRadiationFix = new Command<double>(new byte[] { 0x80 }, ByteConverter.TemperatureConverter, 2, "TransmissionRadiationFix");
        public static readonly Command<double> ObjectTransmission = new Command<double>(new byte[] { 0x81 }, ByteConverter.Decimal1000Converter, 2, "ObjectTransmission");

        /// <summary>
        /// Temperature model number; bit 0x80 asks for the old imaging temperature.
        /// </summary>
        public static readonly Command<byte> TempModel = new Command<byte>(new byte[] { 0x82 }, ByteConverter.OneByteConverter, 1, "TempModel");
        /// <summary>
        /// Mode and custom value are separate commands. CTxMDevice stores them in
        /// ExBarrierModeselected and ExBarrierCustomeValue.
        /// </summary>
        public static readonly Command<ExBarrierMode> ExBarrierMode = new Command<ExBarrierMode>(new byte[] { 0x83 }, CTxMConverter.ExBarrierModeConverter, 2, "ExBarrierMode");
        public static readonly Command<double> ExBarrierCustomValue = new Command<double>(new byte[] { 0x84 }, ByteConverter.Decimal1000Converter, 2, "ExBarrierCustomValue");
    }
}
