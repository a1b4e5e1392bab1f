/*
 * Converts three record types to and from fixed-length byte arrays: visual alarm entries (7
 * bytes), material table entries (12 bytes) and model info (18 bytes read, 30 written). Each
 * To/From pair uses the same offsets. Two-byte fields go through ByteUtil helpers, and single-byte
 * fields are plain casts. The class holds no state, so the methods can be called in any order.
 */
using PyrometerCommunication.Devices;
using System;

namespace PyrometerCommunication.CTxM
{
    /// <summary>
    /// Contains some additional methods for converting between bytes and non-primitive types.
    /// </summary>
    public class CTxMByteUtil
    {
        public static byte[] VisualAlarmEntryToBytes(VisualAlarmEntry entry)
        {
            // Layout: 0 source, 1 index, 2-3 min, 4-5 max, 6 LED. Source and index are cut to one
            // byte each.
            var result = new byte[7];
            result[0] = (byte)entry.Source;
            result[1] = (byte)entry.Index;
            byte[] minRange = ByteUtil.TemperatureToBytes(entry.MinRange);
            result[2] = minRange[0];
            result[3] = minRange[1];
            byte[] maxRange = ByteUtil.TemperatureToBytes(entry.MaxRange);
            result[4] = maxRange[0];
            result[5] = maxRange[1];
            result[6] = (byte)entry.LED;
            return result;
        }

        /// <summary>
        /// The array needs at least 7 bytes, or the first missing index throws
        /// IndexOutOfRangeException. The Source and LED casts do not check their values, so an
        /// undefined byte gives an enum value with no named member rather than an error.
        /// </summary>
        public static VisualAlarmEntry BytesToVisualAlarmEntry(byte[] bytes)
        {
            var result = new VisualAlarmEntry((Source)(int)bytes[0], bytes[1]);
            // Fresh two-byte arrays are built here because this BytesToTemperature call takes only
            // an array. BytesToModelInfo uses the offset overload instead.
            result.MinRange = ByteUtil.BytesToTemperature(new[] { bytes[2], bytes[3] });
            result.MaxRange = ByteUtil.BytesToTemperature(new[] { bytes[4], bytes[5] });
            result.LED = (LED)bytes[6];
            return result;
        }

        /// <summary>
        /// Layout: 0 id, 1-2 emission, 3-4 AL2 source, 5-6 threshold, 7-8 hysteresis, 9 active, 10
        /// difference mode, 11 normally. Needs at least 12 bytes.
        /// </summary>
        public static MaterialTable.Entry BytesToMaterialTableEntry(byte[] bytes)
        {
            // AL2Source takes two bytes, but DifferenceMode and Normally take one byte each. A
            // writer must keep those widths, or every later offset shifts.
            return new MaterialTable.Entry(bytes[0])
            {
                Emission = ByteUtil.BytesToDouble1000(ByteUtil.GetTwoBytes(bytes, 1)),
                AL2Source = ByteUtil.BytesToEnum<Source>(ByteUtil.GetTwoBytes(bytes, 3)),
                Threshold = ByteUtil.BytesToTemperature(ByteUtil.GetTwoBytes(bytes, 5)),
                Hysteresis = ByteUtil.BytesToDouble1000(ByteUtil.GetTwoBytes(bytes, 7)),
                Active = ByteUtil.BytesToBool(ByteUtil.GetSubArray(bytes, 9, 1)),
                DifferenceMode = (Devices.DifferenceMode)bytes[10],
                Normally = (Devices.Normally)bytes[11]
            };
        }

        /// <summary>
        /// Writes the 12-byte layout that BytesToMaterialTableEntry reads.
        /// </summary>
        public static byte[] MaterialTableEnryToBytes(MaterialTable.Entry entry)
        {
            // The length 12 matches the highest offset read by BytesToMaterialTableEntry (11). A
            // longer record would need both methods changed together.
            var result = new byte[12];
            result[0] = (byte)entry.Number;
            ByteUtil.Copy(result, 1, ByteUtil.Double1000ToBytes(entry.Emission));
            ByteUtil.Copy(result, 3, ByteUtil.EnumToBytes(entry.AL2Source));
            ByteUtil.Copy(result, 5, ByteUtil.TemperatureToBytes(entry.Threshold));
            ByteUtil.Copy(result, 7, ByteUtil.Double1000ToBytes(entry.Hysteresis));
            // Active is written as 1 or 0 and read back through BytesToBool on a one-byte slice.
            result[9] = (byte)(entry.Active ? 1 : 0);
            result[10] = (byte)entry.DifferenceMode;
            result[11] = (byte)entry.Normally;
            return result;
        }

        /// <summary>
        /// Reads 18 bytes as nine 2-byte fields in this order. ModelInfoToBytes writes the same
        /// offsets.
        /// </summary>
        public static ModelInfo BytesToModelInfo(byte[] bytes)
        {
            // The array needs at least 18 bytes. Each helper reads the two bytes that start at the
            // given offset.
            return new ModelInfo()
            {
                ModelWord = ByteUtil.BytesToInt(bytes, 0),
                ModelFlag1 = ByteUtil.BytesToInt(bytes, 2),
                ModelFlag2 = ByteUtil.BytesToInt(bytes, 4),
                ModelFlag3 = ByteUtil.BytesToInt(bytes, 6),
                ModelFlag4 = ByteUtil.BytesToInt(bytes, 8),
                minTemp = ByteUtil.BytesToTemperature(bytes, 10),
                maxTemp = ByteUtil.BytesToTemperature(bytes, 12),
                minHeadTemp = ByteUtil.BytesToTemperature(bytes,14),
                maxHeadTemp = ByteUtil.BytesToTemperature(bytes,16)
            };
        }

        /// <summary>
        /// A round trip through BytesToModelInfo reads back the first 18 bytes, so the zero tail
        /// never reaches the ModelInfo.
        /// </summary>
        public static byte[] ModelInfoToBytes(ModelInfo modelInfo)
        {
            // Only the first 18 bytes are written. Bytes 18-29 are always zero.
            byte[] result = new byte[30];
            // Array.Copy takes exactly two bytes from each helper result. A result shorter than
            // two bytes makes Array.Copy throw ArgumentException.
            Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelWord), 0, result, 0, 2);
            Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelFlag1), 0, result, 2, 2);
            Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelFlag2), 0, result, 4, 2);
            Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelFlag3), 0, result, 6, 2);
            Array.Copy(ByteUtil.Int16ToBytes(modelInfo.ModelFlag4), 0, result, 8, 2);
            Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.minTemp), 0, result, 10, 2);
            Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.maxTemp), 0, result, 12, 2);
            Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.minHeadTemp), 0, result, 14, 2);
            Array.Copy(ByteUtil.TemperatureToBytes(modelInfo.maxHeadTemp), 0, result, 16, 2);
            return result;
        }
    }
}
