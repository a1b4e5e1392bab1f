/*
 * Declares each command the ratio family sends beyond the shared set, pairing its opcode bytes
 * with the converter that turns the answer into a typed value, and with a name. Indexed commands
 * build their bytes and their name from an output, pin or source index, so one field stands for a
 * whole row of commands. RatioDevice binds most of these to configuration fields to read and write
 * them as a list, and calls the dynamic slope ones directly.
 */
using PyrometerCommunication.Devices;

namespace PyrometerCommunication.CTRatio
{
    /// <summary>
    /// Commands of the ratio family, besides those of <see cref="DeviceCommands"/>. Temperatures
    /// are in °C on the wire.
    /// </summary>
    public static class RatioCommands
    {
        /// <summary>
        /// The model block comes back as one 30-byte answer that RatioConverter decodes into a
        /// RatioModelInfo; RatioDevice.ReadModelInfo sends it.
        /// </summary>
        public static readonly Command<RatioModelInfo> ModelInfo = new Command<RatioModelInfo>(new byte[] { 0x05 }, RatioConverter.ModelInfoConverter, 0, 30, "ModelInfo");

        /// <summary>
        /// Single-byte opcodes with two-byte answers; Slope and MaxAttenuation are both doubles but
        /// go through different converters, so their wire encoding is set by the converter field,
        /// not by the type.
        /// </summary>
        public static readonly Command<double> Slope = new Command<double>(new byte[] { 0x20 }, ByteConverter.Decimal1000Converter, 2, "Slope");
        public static readonly Command<double> MaxAttenuation = new Command<double>(new byte[] { 0x21 }, ByteConverter.Decimal10Converter, 2, "MaxAttenuation");
        /// <summary>
        /// Min and max attenuation modes share the MaxAttenuationMode enum and its converter; only
        /// the opcode, 0x22 or 0x25, tells them apart.
        /// </summary>
        public static readonly Command<MaxAttenuationMode> MaxAttenuationMode = new Command<MaxAttenuationMode>(new byte[] { 0x22 }, RatioConverter.MaxAttenuationModeConverter, 2, "MaxAttenuationMode");
        /// <summary>
        /// Fixed values go through the temperature converter, unlike the attenuation factors beside
        /// them.
        /// </summary>
        public static readonly Command<double> MaxAttenuationFixedValue = new Command<double>(new byte[] { 0x23 }, ByteConverter.TemperatureConverter, 2, "MaxAttenuationFixedValue");
        public static readonly Command<double> MinAttenuation = new Command<double>(new byte[] { 0x24 }, ByteConverter.Decimal10Converter, 2, "MinAttenuation");
        public static readonly Command<MaxAttenuationMode> MinAttenuationMode = new Command<MaxAttenuationMode>(new byte[] { 0x25 }, RatioConverter.MaxAttenuationModeConverter, 2, "MinAttenuationMode");
        public static readonly Command<double> MinAttenuationFixedValue = new Command<double>(new byte[] { 0x26 }, ByteConverter.TemperatureConverter, 2, "MinAttenuationFixedValue");
        /// <summary>
        /// AverageMode and HoldMode each have their own enum and RatioConverter converter.
        /// </summary>
        public static readonly Command<AverageMode> AverageMode = new Command<AverageMode>(new byte[] { 0x27 }, RatioConverter.AverageModeConverter, 2, "AverageMode");
        public static readonly Command<HoldMode> HoldMode = new Command<HoldMode>(new byte[] { 0x28 }, RatioConverter.HoldModeConverter, 2, "HoldMode");

        /// <summary>
        /// The output index becomes the second opcode byte after a cast to byte, so it must stay
        /// within 0 to 255; output 1 sends 0x30 0x01 and is named OutputMode1.
        /// </summary>
        public static readonly IndexedCommand<OutputMode> OutputMode = new IndexedCommand<OutputMode>(i => new byte[] { 0x30, (byte)i }, RatioConverter.OutputModeConverter, 2, i => "OutputMode" + i);
        /// <summary>
        /// Alarm sources here answer two bytes through SourceConverter, while the display and
        /// visual alarm sources below answer one byte through OneByteSourceConverter; both decode
        /// to Source.
        /// </summary>
        public static readonly IndexedCommand<Source> AlarmSource = new IndexedCommand<Source>(i => new byte[] { 0x31, (byte)i }, RatioConverter.SourceConverter, 2, i => "AlarmSource" + i);
        public static readonly IndexedCommand<double> AlarmThreshold = new IndexedCommand<double>(i => new byte[] { 0x32, (byte)i }, ByteConverter.TemperatureConverter, 2, i => "AlarmThreshold" + i);
        /// <summary>
        /// Hysteresis goes through Decimal10Converter, not the TemperatureConverter the threshold
        /// uses, so a change to one converter does not move the other.
        /// </summary>
        public static readonly IndexedCommand<double> AlarmHysteresis = new IndexedCommand<double>(i => new byte[] { 0x33, (byte)i }, ByteConverter.Decimal10Converter, 2, i => "AlarmHysteresis" + i);
        /// <summary>
        /// Off and on values use Decimal1000Converter and are indexed by output like the rest of
        /// the alarm block.
        /// </summary>
        public static readonly IndexedCommand<double> AlarmOffValue = new IndexedCommand<double>(i => new byte[] { 0x34, (byte)i }, ByteConverter.Decimal1000Converter, 2, i => "AlarmOffValue" + i);
        public static readonly IndexedCommand<double> AlarmOnValue = new IndexedCommand<double>(i => new byte[] { 0x35, (byte)i }, ByteConverter.Decimal1000Converter, 2, i => "AlarmOnValue" + i);
        public static readonly IndexedCommand<Normally> AlarmNormally = new IndexedCommand<Normally>(i => new byte[] { 0x36, (byte)i }, RatioConverter.NormallyConverter, 2, i => "AlarmNormally" + i);
        public static readonly IndexedCommand<DifferenceMode> AlarmDifferenceMode = new IndexedCommand<DifferenceMode>(i => new byte[] { 0x37, (byte)i }, RatioConverter.DifferenceModeConverter, 2, i => "AlarmDifferenceMode" + i);

        /// <summary>
        /// Analog source, temperature span and value span per output, indexed in the same way as
        /// the alarm commands.
        /// </summary>
        public static readonly IndexedCommand<Source> AnalogSource = new IndexedCommand<Source>(i => new byte[] { 0x3C, (byte)i }, RatioConverter.SourceConverter, 2, i => "AnalogSource" + i);
        public static readonly IndexedCommand<double> AnalogTMin = new IndexedCommand<double>(i => new byte[] { 0x3D, (byte)i }, ByteConverter.TemperatureConverter, 2, i => "AnalogTMin" + i);
        public static readonly IndexedCommand<double> AnalogTMax = new IndexedCommand<double>(i => new byte[] { 0x3E, (byte)i }, ByteConverter.TemperatureConverter, 2, i => "AnalogTMax" + i);
        public static readonly IndexedCommand<double> AnalogValueMin = new IndexedCommand<double>(i => new byte[] { 0x3F, (byte)i }, ByteConverter.Decimal1000Converter, 2, i => "AnalogValueMin" + i);
        /// <summary>
        /// AnalogValueMax sits at 0x5C, away from the 0x3C to 0x3F of its siblings, so code that
        /// walks opcodes as a range would miss it.
        /// </summary>
        public static readonly IndexedCommand<double> AnalogValueMax = new IndexedCommand<double>(i => new byte[] { 0x5C, (byte)i }, ByteConverter.Decimal1000Converter, 2, i => "AnalogValueMax" + i);

        /// <summary>
        /// Unindexed one-byte commands: the answer is a single byte decoded by
        /// OneByteSourceConverter or ProcessSourceConverter.
        /// </summary>
        public static readonly Command<Source> MainDisplaySource = new Command<Source>(new byte[] { 0x38 }, RatioConverter.OneByteSourceConverter, 1, "MainDisplaySource");
        public static readonly Command<ProcessSource> ProcessSource = new Command<ProcessSource>(new byte[] { 0x39 }, RatioConverter.ProcessSourceConverter, 1, "ProcessSource");
        public static readonly Command<Source> VisualAlarmSource = new Command<Source>(new byte[] { 0x3A }, RatioConverter.OneByteSourceConverter, 1, "VisualAlarmSource");
        /// <summary>
        /// Indexed by source and entry: the bytes are 0x3B, the source's enum value cast to a byte,
        /// then the entry index; the name joins the source's enum name and the index with an
        /// underscore, as in VisualAlarmEntry plus name, underscore and 0.
        /// </summary>
        public static readonly SourceIndexedCommand<VisualAlarmEntry> VisualAlarmEntry = new SourceIndexedCommand<VisualAlarmEntry>((s, i) => new byte[] { 0x3B, (byte)s, (byte)i }, RatioConverter.VisualAlarmEntryConverter, 7, 7, (s, i) => "VisualAlarmEntry" + s + "_" + i);

        /// <summary>
        /// User calibration: offsets use TemperatureOffsetConverter and gains GainConverter;
        /// RatioDevice binds the T1 commands to the Top fields and the T2 commands to the Bottom
        /// fields of FieldCalibration.
        /// </summary>
        public static readonly Command<double> UserFieldCalibrationRatioOffset = new Command<double>(new byte[] { 0x40 }, ByteConverter.TemperatureOffsetConverter, 2, "UserFieldCalibrationRatioOffset");
        /// <summary>
        /// Gains alternate with offsets, so each even opcode from 0x40 to 0x4A is an offset and
        /// each odd one a gain.
        /// </summary>
        public static readonly Command<double> UserFieldCalibrationRatioGain = new Command<double>(new byte[] { 0x41 }, ByteConverter.GainConverter, 2, "UserFieldCalibrationRatioGain");
        public static readonly Command<double> UserFieldCalibrationT1Offset = new Command<double>(new byte[] { 0x42 }, ByteConverter.TemperatureOffsetConverter, 2, "UserFieldCalibrationT1Offset");
        public static readonly Command<double> UserFieldCalibrationT1Gain = new Command<double>(new byte[] { 0x43 }, ByteConverter.GainConverter, 2, "UserFieldCalibrationT1Gain");
        public static readonly Command<double> UserFieldCalibrationT2Offset = new Command<double>(new byte[] { 0x44 }, ByteConverter.TemperatureOffsetConverter, 2, "UserFieldCalibrationT2Offset");
        public static readonly Command<double> UserFieldCalibrationT2Gain = new Command<double>(new byte[] { 0x45 }, ByteConverter.GainConverter, 2, "UserFieldCalibrationT2Gain");
        /// <summary>
        /// The disti set mirrors the user set at opcodes 0x46 to 0x4B, in the same order of offset
        /// and gain for ratio, T1 and T2.
        /// </summary>
        public static readonly Command<double> DistiFieldCalibrationRatioOffset = new Command<double>(new byte[] { 0x46 }, ByteConverter.TemperatureOffsetConverter, 2, "DistiFieldCalibrationRatioOffset");
        public static readonly Command<double> DistiFieldCalibrationRatioGain = new Command<double>(new byte[] { 0x47 }, ByteConverter.GainConverter, 2, "DistiFieldCalibrationRatioGain");
        public static readonly Command<double> DistiFieldCalibrationT1Offset = new Command<double>(new byte[] { 0x48 }, ByteConverter.TemperatureOffsetConverter, 2, "DistiFieldCalibrationT1Offset");
        public static readonly Command<double> DistiFieldCalibrationT1Gain = new Command<double>(new byte[] { 0x49 }, ByteConverter.GainConverter, 2, "DistiFieldCalibrationT1Gain");
        public static readonly Command<double> DistiFieldCalibrationT2Offset = new Command<double>(new byte[] { 0x4A }, ByteConverter.TemperatureOffsetConverter, 2, "DistiFieldCalibrationT2Offset");
        public static readonly Command<double> DistiFieldCalibrationT2Gain = new Command<double>(new byte[] { 0x4B }, ByteConverter.GainConverter, 2, "DistiFieldCalibrationT2Gain");

        /// <summary>
        /// The optical set is a raw byte with no enum, so callers supply the device's own numbers.
        /// </summary>
        public static readonly Command<byte> OpticalSet = new Command<byte>(new byte[] { 0x4C }, ByteConverter.OneByteConverter, 1, "OpticalSet");
        /// <summary>
        /// Focus position uses Decimal10Converter, while the camera filter position goes through
        /// Int16Converter into an int.
        /// </summary>
        public static readonly Command<double> FocusPosition = new Command<double>(new byte[] { 0x4D }, ByteConverter.Decimal10Converter, 2, "FocusPosition");
        public static readonly Command<int> CameraFilterPosition = new Command<int>(new byte[] { 0x4E }, ByteConverter.Int16Converter, 2, "CameraFilterPosition");
        /// <summary>
        /// A one-byte answer decoded as a bool.
        /// </summary>
        public static readonly Command<bool> DirtyWindowActive = new Command<bool>(new byte[] { 0x4F }, ByteConverter.OneByteBoolConverter, 1, "DirtyWindowActive");

        /// <summary>
        /// Action: 1 moves the focus forward, 2 backward.
        /// </summary>
        public static readonly Command<byte> FocusMove = new Command<byte>(new byte[] { 0x50 }, ByteConverter.OneByteConverter, 1, "FocusMove");

        /// <summary>
        /// Interface settings are carried as plain bytes with no enum, so callers must pass the
        /// device's own codes; ModebusNodeID keeps its spelling in both the field and the name
        /// string.
        /// </summary>
        public static readonly Command<byte> RS4xx0Modbus1Mode = new Command<byte>(new byte[] { 0x51 }, ByteConverter.OneByteConverter, 1, "RS4xx0Modbus1Mode");
        public static readonly Command<byte> RS4xxBaudrate = new Command<byte>(new byte[] { 0x52 }, ByteConverter.OneByteConverter, 1, "RS4xxBaudrate");
        public static readonly Command<byte> TerminalResistorPresent = new Command<byte>(new byte[] { 0x54 }, ByteConverter.OneByteConverter, 1, "TerminalResistorPresent");
        public static readonly Command<byte> ModebusNodeID = new Command<byte>(new byte[] { 0x55 }, ByteConverter.OneByteConverter, 1, "ModebusNodeID");
        public static readonly Command<byte> ModbusBaudrate = new Command<byte>(new byte[] { 0x56 }, ByteConverter.OneByteConverter, 1, "ModbusBaudrate");

        /// <summary>
        /// Per-pin function and alarm settings use opcodes 0x90 to 0x94 with the pin index as
        /// second byte, named like IOPinFunction0.
        /// </summary>
        public static readonly IndexedCommand<IOPinFunction> IOPinFunction = new IndexedCommand<IOPinFunction>(i => new byte[] { 0x90, (byte)i }, RatioConverter.IOPinFunctionConverter, 2, i => "IOPinFunction" + i);
        public static readonly IndexedCommand<Source> IOPinAlarmSource = new IndexedCommand<Source>(i => new byte[] { 0x91, (byte)i }, RatioConverter.SourceConverter, 2, i => "IOPinAlarmSource" + i);
        public static readonly IndexedCommand<double> IOPinAlarmThreshold = new IndexedCommand<double>(i => new byte[] { 0x92, (byte)i }, ByteConverter.TemperatureConverter, 2, i => "IOPinAlarmThreshold" + i);
        public static readonly IndexedCommand<double> IOPinAlarmHysteresis = new IndexedCommand<double>(i => new byte[] { 0x93, (byte)i }, ByteConverter.Decimal10Converter, 2, i => "IOPinAlarmHysteresis" + i);
        /// <summary>
        /// Pin alarms reuse the Normally enum and converter of the output alarms.
        /// </summary>
        public static readonly IndexedCommand<Normally> IOPinAlarmNormally = new IndexedCommand<Normally>(i => new byte[] { 0x94, (byte)i }, RatioConverter.NormallyConverter, 2, i => "IOPinAlarmNormally" + i);

        /// <summary>
        /// Index: pin number * 256 + <see cref="CTRatio.IOPinParameter"/>; mV, °C or factors, times 1000.
        /// </summary>
        public static readonly IndexedCommand<double> IOPinParameter = new IndexedCommand<double>(i => new byte[] { 0x95, (byte)(i >> 8), (byte)i }, FourByteConverter.Double1000Converter, 4, i => "IOPin" + (i >> 8) + "_" + (CTRatio.IOPinParameter)(i & 0xFF));

        /// <summary>
        /// No configuration field is bound to the dynamic slope commands: RatioDevice keeps the
        /// reference temperature and average time in private fields and reads the two epsilon
        /// values without caching them.
        /// </summary>
        public static readonly Command<double> TRefForDynamicSlope = new Command<double>(new byte[] { 0x58 }, ByteConverter.TemperatureConverter, 2, "TRefForDynamicSlope");
        public static readonly Command<double> DynamicSlopeAverageTime = new Command<double>(new byte[] { 0x59 }, ByteConverter.Decimal1000Converter, 2, "DynamicSlopeAverageTime");
        /// <summary>
        /// The two epsilon commands are only read by RatioDevice, through Get; it never writes
        /// them.
        /// </summary>
        public static readonly Command<double> EpsilonTopForDynamicSlope = new Command<double>(new byte[] { 0x5A }, ByteConverter.Decimal1000Converter, 0, 2, "EpsilonTopForDynamicSlope");
        public static readonly Command<double> EpsilonBottomForDynamicSlope = new Command<double>(new byte[] { 0x5B }, ByteConverter.Decimal1000Converter, 0, 2, "EpsilonBottomForDynamicSlope");
    }
}
