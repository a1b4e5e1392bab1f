using PyrometerCommunication.Devices;

namespace PyrometerCommunication.CTRatio
{

    public class RatioByteUtil
    {
        public static byte[] VisualAlarmEntryToBytes(VisualAlarmEntry entry)
        {
            // Layout: source, index, min temperature (2 bytes), max temperature (2 bytes), LED; 7
            // bytes in all.
            byte[] result = new byte[7];
            result[0] = (byte)entry.Source;
            result[1] = (byte)entry.Index;
            byte[] mintemp = ByteUtil.TemperatureToBytes(entry.MinRange);
            result[2] = mintemp[0];
            result[3] = mintemp[1];
            byte[] maxtemp = ByteUtil.TemperatureToBytes(entry.MaxRange);
            result[4] = maxtemp[0];
            result[5] = maxtemp[1];
            result[6] = (byte)entry.LED;
            return result;
        }

        /// <summary>
        /// Expects at least 7 bytes in the same layout as VisualAlarmEntryToBytes.
        /// </summary>
        public static VisualAlarmEntry BytesToVisualAlarmEntry(byte[] bytes)
        {
            VisualAlarmEntry valarm = new VisualAlarmEntry(
                (Source)bytes[0], bytes[1]);
            valarm.MinRange = ByteUtil.BytesToTemperature(new byte[] { bytes[2], bytes[3] });
            valarm.MaxRange = ByteUtil.BytesToTemperature(new byte[] { bytes[4], bytes[5] });
            valarm.LED = (LED)bytes[6];
            return valarm;
        }

        /// <summary>
        /// Reads a 30-byte block of 2-byte fields; slope and emission are stored times 1000, so a
        /// raw 800 becomes a slope of 0.8.
        /// </summary>
        public static RatioModelInfo BytesToModelInfo(byte[] bytes)
        {
            RatioModelInfo modelInfo = new RatioModelInfo
            {
                ModelWord = ByteUtil.BytesToInt(bytes, 0),
                ModelFlag1 = ByteUtil.BytesToInt(bytes, 2),
                ModelFlag2 = ByteUtil.BytesToInt(bytes, 4),
                ModelFlag3 = ByteUtil.BytesToInt(bytes, 6),
                ModelFlag4 = ByteUtil.BytesToInt(bytes, 8),  
                minTemp = ByteUtil.BytesToTemperature(bytes, 10),
                maxTemp = ByteUtil.BytesToTemperature(bytes, 12),
                minHeadTemp = ByteUtil.BytesToTemperature(bytes, 14),
                maxHeadTemp = ByteUtil.BytesToTemperature(bytes, 16),
                minBottomTemp = ByteUtil.BytesToTemperature(bytes, 18),
                minTopTemp = ByteUtil.BytesToTemperature(bytes, 20),
                minSlope = DefaultIfZero(ByteUtil.BytesToInt(bytes, 22) / 1000.0, 0.8),
                maxSlope = DefaultIfZero(ByteUtil.BytesToInt(bytes, 24) / 1000.0, 1.2),
                minEmission = DefaultIfZero(ByteUtil.BytesToInt(bytes, 26) / 1000.0, 0.05),
                maxEmission = DefaultIfZero(ByteUtil.BytesToInt(bytes, 28) / 1000.0, 1.1),
            };
            // The device sends no max bottom or max top temperature; both take the overall max
            // temperature.
            modelInfo.maxBottomTemp = modelInfo.maxTemp;
            modelInfo.maxTopTemp = modelInfo.maxTemp;
            return modelInfo;
        }

        public static double DefaultIfZero(double d, double defaultValue)
        {
            return d != 0 ? d : defaultValue;
        }

        public static byte[] ModelInfoToBytes(RatioModelInfo modelInfo)
        {
            // Only the first 22 bytes are filled; slope and emission limits are not written back,
            // so bytes 22 to 29 stay zero and read back as the defaults.
            byte[] result = new byte[30];
            System.Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelWord), 0, result, 0, 2);
            System.Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelFlag1), 0, result, 2, 2);
            System.Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelFlag2), 0, result, 4, 2);
            System.Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelFlag3), 0, result, 6, 2);
            System.Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelFlag4), 0, result, 8, 2);
            System.Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.minTemp), 0, result, 10, 2);
            System.Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.maxTemp), 0, result, 12, 2);
            System.Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.minHeadTemp), 0, result, 14, 2);
            System.Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.maxHeadTemp), 0, result, 16, 2);
            System.Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.minBottomTemp), 0, result, 18, 2);
            System.Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.minTopTemp), 0, result, 20, 2);
            return result;
        }
    }

    /// <summary>
    /// converter for communication with Ratio
    /// </summary>
    public class RatioConverter
    {
        /// <summary>
        /// value:  RatioAverageMode, size: byte, range G0–G35, property name: AmbNarrowMode
        /// </summary>
        public static readonly ByteConverter<AverageMode> AverageModeConverter = 
            new ByteConverter<AverageMode>(ByteUtil.BytesToEnum<AverageMode>, ByteUtil.EnumToBytes, "AverageModeConverter");

        /// <summary>
        /// value:  RatioHoldMode, size: byte, range G0–G35, property name:  AmbHold
        /// </summary>
        public static readonly ByteConverter<HoldMode> HoldModeConverter = 
            new ByteConverter<HoldMode>(ByteUtil.BytesToEnum<HoldMode>, ByteUtil.EnumToBytes, "HoldModeConverter");
    
        /// <summary>
        /// value:  RatioTemperatureSource, size: byte, range 0–13, property name:  EmissivityCalcTempSource
        /// </summary>
        public static readonly ByteConverter<Source> SourceConverter =
            new ByteConverter<Source>(ByteUtil.BytesToEnum<Source>, ByteUtil.EnumToBytes, "SourceConverter");

        /// <summary>
        /// Uses EnumToOneByte for the write direction, while most converters here use EnumToBytes.
        /// </summary>
        public static readonly ByteConverter<ProcessSource> ProcessSourceConverter = 
            new ByteConverter<ProcessSource>(ByteUtil.BytesToEnum<ProcessSource>, ByteUtil.EnumToOneByte, "ProcessSourceConverter");

        public static readonly ByteConverter<Source> OneByteSourceConverter =
            new ByteConverter<Source>(ByteUtil.BytesToEnum<Source>, ByteUtil.EnumToOneByte, "OneByteSourceConverter");

    
        /// <summary>
        /// value:  RatioOutputMode, size: byte, range G0–G35, property name: OutAnalogMode
        /// </summary>
        public static readonly ByteConverter<OutputMode> OutputModeConverter =
            new ByteConverter<OutputMode>(ByteUtil.BytesToEnum<OutputMode>, ByteUtil.EnumToBytes, "OutputModeConverter");

        /// <summary>
        /// value:  RatioDifferenceMode, size: byte, range 1/2 property name: LogicSwitchDiffSign
        /// </summary>
        public static readonly ByteConverter<DifferenceMode> DifferenceModeConverter =
            new ByteConverter<DifferenceMode>(ByteUtil.BytesToEnum<DifferenceMode>, ByteUtil.EnumToBytes, "DifferenceModeConverter");

        /// <summary>
        /// value:  RatioNormally, size: byte, name:  RelNorm
        /// </summary>
        public static readonly ByteConverter<Normally> NormallyConverter =
            new ByteConverter<Normally>(ByteUtil.BytesToEnum<Normally>, ByteUtil.EnumToBytes, "NormallyConverter");

        /// <summary>
        /// value:  RatioAmbientTemperatureSource, size: byte, name:  SystemParamAmbTempSource
        /// </summary>
        public static readonly ByteConverter<AmbientTemperatureSource> AmbientTemperatureSourceConverter =
            new ByteConverter<AmbientTemperatureSource>(ByteUtil.BytesToEnum<AmbientTemperatureSource>, 
                ByteUtil.EnumToBytes, "AmbientTemperatureSourceConverter");

        /// <summary>
        /// value:  RatioIOPin, size: byte, range 0–1, property name: IOPinFunction
        /// </summary>
        public static readonly ByteConverter<IOPinFunction> IOPinFunctionConverter =
            new ByteConverter<IOPinFunction>(ByteUtil.BytesToEnum<IOPinFunction>, ByteUtil.EnumToBytes, "IOPinFunctionConverter");
    
        /// <summary>
        /// value:  RatioVisualAlarmMode, size: byte, range G0–G35, property name: VisualAlarmMode
        /// </summary>
        public static readonly ByteConverter<VisualAlarmMode> VisualAlarmModeConverter =
            new ByteConverter<VisualAlarmMode>(ByteUtil.BytesToEnum<VisualAlarmMode>, ByteUtil.EnumToBytes, "VisualAlarmModeConverter");

        /// <summary>
        /// value:  RatioEndOfBufferMode, size: byte, range 0–1
        /// </summary>
        public static readonly ByteConverter<BufferEndMode> BufferEndModeConverter =
            new ByteConverter<BufferEndMode>(ByteUtil.BytesToEnum<BufferEndMode>, ByteUtil.EnumToBytes, "BufferEndModeConverter");

        /// <summary>
        /// value:  RatioVisualAlarmMode, size: byte, range G0–G35, property name: VisualAlarmMode
        /// </summary>
        public static readonly ByteConverter<LED> LEDConverter =
            new ByteConverter<LED>(ByteUtil.BytesToEnum<LED>, ByteUtil.EnumToBytes, "LEDConverter");

        /// <summary>
        /// value:  RatioMaxAttenuationMode, size: byte, range G0–G35!!!, property name: MaxAttenuationMode
        /// </summary>
        public static readonly ByteConverter<MaxAttenuationMode> MaxAttenuationModeConverter =
            new ByteConverter<MaxAttenuationMode>(ByteUtil.BytesToEnum<MaxAttenuationMode>, ByteUtil.EnumToBytes, "MaxAttenuationModeConverter");

        /// <summary>
        /// value:  RatioVisualAlarmEntry, size: byte, name:  VisualAlarmEntry
        /// </summary>
        public static readonly ByteConverter<VisualAlarmEntry> VisualAlarmEntryConverter =
           new ByteConverter<VisualAlarmEntry>(RatioByteUtil.BytesToVisualAlarmEntry, RatioByteUtil.VisualAlarmEntryToBytes, "VisualAlarmEntryConverter");

        /// <summary>
        /// Reading and writing model info are not symmetric: see ModelInfoToBytes.
        /// </summary>
        public static readonly ByteConverter<RatioModelInfo> ModelInfoConverter =
           new ByteConverter<RatioModelInfo>(RatioByteUtil.BytesToModelInfo, RatioByteUtil.ModelInfoToBytes, "ModelInfoConverter");
    }

    /// <summary>
    /// a command that gets the current source as a parameter, is indexable
    /// </summary>
    public abstract class SourceIndexedCommand
    {
        /// <summary>
        /// returns a command for the given source/index
        /// </summary>
        /// <param name="source">the source</param>
        /// <param name="i">the index</param>
        public abstract Command GetCommand(Source source, int i);
    }

    /// <summary>
    /// a command that gets the current source as a parameter, is indexable
    /// </summary>
    /// <typeparam name="T">the returntype</typeparam>
    public class SourceIndexedCommand<T> : SourceIndexedCommand
    {
        /// <summary>
        /// Builds the command bytes for a source and index; it is called again on every Get.
        /// </summary>
        public readonly System.Func<Source, int, byte[]> cmd;
        public readonly int paramLength;
        public readonly int answerLength;
        public readonly byte[] getbytes;
        public readonly System.Func<Source, int, string> name;
        public readonly ByteConverter<T> converter;

        /// <summary>
        /// possibleIndexes is accepted but not stored.
        /// </summary>
        public SourceIndexedCommand(System.Func<Source, int, byte[]> cmd, ByteConverter<T> converter, int paramLength, int answerLength, byte[] getbytes,
            System.Func<Source, int, string> name, int[] possibleIndexes)
        {
            this.converter = converter;
            this.cmd = cmd;
            this.paramLength = paramLength;
            this.answerLength = answerLength;
            this.name = name;
            this.getbytes = getbytes;
        }

        public SourceIndexedCommand(System.Func<Source, int, byte[]> cmd, ByteConverter<T> converter, int paramLength, int answerLength,
            System.Func<Source, int, string> name)
        {
            this.converter = converter;
            this.cmd = cmd;
            this.paramLength = paramLength;
            this.answerLength = answerLength;
            this.name = name;
            // Without explicit getbytes, the default request bytes are derived from paramLength.
            this.getbytes = Command.DefaultGetBytes(paramLength);
        }

        public SourceIndexedCommand(System.Func<Source, int, byte[]> cmd, ByteConverter<T> converter, int paramLength, int answerLength, byte[] getbytes, 
            System.Func<Source, int, string> name)
        {
            this.converter = converter;
            this.cmd = cmd;
            this.paramLength = paramLength;
            this.answerLength = answerLength;
            this.name = name;
            this.getbytes = getbytes;
        }

        /// <summary>
        /// returns a command for the given source and index
        /// </summary>
        /// <param name="source">the source</param>
        /// <param name="i">the index</param>
        /// <returns>the indexed command</returns>
        public Command<T> Get(Source source, int i)
        {
            // Each call creates a new Command; the name is also built per source and index.
            return new Command<T>(this.cmd(source, i), this.converter, this.paramLength, this.answerLength, getbytes, this.name(source, i));
        }

        /// <summary>
        /// returns a command for the given source and index
        /// </summary>
        /// <param name="source">the source</param>
        /// <param name="index">the index</param>
        /// <returns>the indexed command</returns>
        public Command<T> this[Source source, int index]
        {
            // Same result as Get; both paths must stay in step if one changes.
            get { return new Command<T>(this.cmd(source, index), this.converter, this.paramLength, this.answerLength, getbytes, this.name(source, index)); }
        }

        /// <summary>
        /// gets the command for a given source and index
        /// if you don't need the T type, this method can be used instead of Get()
        /// </summary>
        public override Command GetCommand(Source source, int i)
        {
            return Get(source, i);
        }
    }
}
