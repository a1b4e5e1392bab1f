using PyrometerCommunication.Devices;

namespace PyrometerCommunication.CTxM
{
    /// <summary>
    /// Contains ByteConverter definitions for the CTxM device. These are used in constructor calls for Command, or other constructor, with parameter <see cref="Command.converter"/>.
    /// </summary>
    internal class CTxMConverter
    {
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="ExBarrierMode"/>.
        /// </summary>
        public static readonly ByteConverter<ExBarrierMode> ExBarrierModeConverter = new ByteConverter<ExBarrierMode>(
            ByteUtil.BytesToEnum<ExBarrierMode>,
            ByteUtil.EnumToBytes<ExBarrierMode>,
            "ExBarrierModeConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="AverageMode"/>.
        /// </summary>
        public static readonly ByteConverter<AverageMode> AverageModeConverter = new ByteConverter<AverageMode>(
            ByteUtil.BytesToEnum<AverageMode>,
            ByteUtil.EnumToBytes<AverageMode>,
            "AverageModeConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="HoldMode"/>.
        /// </summary>
        public static readonly ByteConverter<HoldMode> HoldModeConverter = new ByteConverter<HoldMode>(
            ByteUtil.BytesToEnum<HoldMode>,
            ByteUtil.EnumToBytes<HoldMode>,
            "HoldModeConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="Source"/>.
        /// </summary>
        public static readonly ByteConverter<Source> SourceConverter = new ByteConverter<Source>(
            ByteUtil.BytesToEnum<Source>,
            ByteUtil.EnumToBytes<Source>,
            "SourceConverter");
        /// <summary>
        /// Same as <see cref="SourceConverter"/>, but this converter only accepts input of one byte.
        /// </summary>
        public static readonly ByteConverter<Source> OneByteSourceConverter = new ByteConverter<Source>(
            ByteUtil.BytesToEnum<Source>,
            ByteUtil.EnumToOneByte<Source>,
            "OneByteSourceConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="OutputMode"/>.
        /// </summary>
        public static readonly ByteConverter<OutputMode> OutputModeConverter = new ByteConverter<OutputMode>(
            ByteUtil.BytesToEnum<OutputMode>,
            ByteUtil.EnumToBytes<OutputMode>,
            "OutputModeConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="DifferenceMode"/>.
        /// </summary>
        public static readonly ByteConverter<DifferenceMode> DifferenceModeConverter = new ByteConverter<DifferenceMode>(
            ByteUtil.BytesToEnum<DifferenceMode>,
            ByteUtil.EnumToBytes<DifferenceMode>,
            "DifferenceModeConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="Normally"/>.
        /// </summary>
        public static readonly ByteConverter<Normally> NormallyConverter = new ByteConverter<Normally>(
            ByteUtil.BytesToEnum<Normally>,
            ByteUtil.EnumToBytes<Normally>,
            "NormallyConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="AmbientTemperatureSource"/>.
        /// </summary>
        public static readonly ByteConverter<AmbientTemperatureSource> AmbientTemperatureSourceConverter = new ByteConverter<AmbientTemperatureSource>(
            ByteUtil.BytesToEnum<AmbientTemperatureSource>,
            ByteUtil.EnumToBytes<AmbientTemperatureSource>,
            "AmbientTemperatureSourceConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="IOPinFunction"/>.
        /// </summary>
        public static readonly ByteConverter<IOPinFunction> IOPinFunctionConverter = new ByteConverter<IOPinFunction>(
            ByteUtil.BytesToEnum<IOPinFunction>,
            ByteUtil.EnumToBytes<IOPinFunction>,
            "IOPinFunctionConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="VisualAlarmMode"/>.
        /// </summary>
        public static readonly ByteConverter<VisualAlarmMode> VisualAlarmModeConverter = new ByteConverter<VisualAlarmMode>(
            ByteUtil.BytesToEnum<VisualAlarmMode>,
            ByteUtil.EnumToBytes<VisualAlarmMode>,
            "VisualAlarmModeConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="BufferEndMode"/>.
        /// </summary>
        public static readonly ByteConverter<BufferEndMode> BufferEndModeConverter = new ByteConverter<BufferEndMode>(
            ByteUtil.BytesToEnum<BufferEndMode>,
            ByteUtil.EnumToBytes<BufferEndMode>,
            "BufferEndModeConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="LED"/>.
        /// </summary>
        public static readonly ByteConverter<LED> LEDConverter = new ByteConverter<LED>(
            ByteUtil.BytesToEnum<LED>,
            ByteUtil.EnumToBytes<LED>,
            "LEDConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the enum <see cref="FieldCalibrationMode"/>.
        /// </summary>
        public static readonly ByteConverter<FieldCalibrationMode> FieldCalibrationModeConverter = new ByteConverter<FieldCalibrationMode>(
            ByteUtil.BytesToEnum<FieldCalibrationMode>,
            ByteUtil.EnumToBytes<FieldCalibrationMode>,
            "FieldCalibrationModeConverter");
        /// <summary>
        /// A <see cref="ByteConverter"/> aimed at the type <see cref="VisualAlarmEntry"/>.
        /// </summary>
        public static readonly ByteConverter<VisualAlarmEntry> VisualAlarmEntryConverter = new ByteConverter<VisualAlarmEntry>(
            CTxMByteUtil.BytesToVisualAlarmEntry,
            CTxMByteUtil.VisualAlarmEntryToBytes,
            "VisualAlarmEntryConverter");
        /// <summary>
        /// Encoding gives 30 bytes, while decoding reads 18.
        /// </summary>
        public static readonly ByteConverter<ModelInfo> ModelInfoConverter = new ByteConverter<ModelInfo>(
            CTxMByteUtil.BytesToModelInfo,
            CTxMByteUtil.ModelInfoToBytes,
            "ModelInfoConverter");

        /// <summary>
        /// The encode and decode delegates must agree on the 12-byte entry layout that
        /// BytesToMaterialTableEntry reads.
        /// </summary>
        public static readonly ByteConverter<MaterialTable.Entry> MaterialEntryConverter = new ByteConverter<MaterialTable.Entry>(
            CTxMByteUtil.BytesToMaterialTableEntry,
            CTxMByteUtil.MaterialTableEnryToBytes,
            "MaterialTableEntryConverter");
    }
}
