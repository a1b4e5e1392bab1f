/*
 * Pairs of decode and encode functions for device parameter values, kept as shared static
 * instances grouped by field width: two-byte defaults in ByteConverter, and four-byte and
 * eight-byte variants in their own classes. Each ByteConverter<T> stores a FromBytes and a ToBytes
 * delegate plus a display name. The non-generic base lets callers convert values without knowing
 * T, by going through object. Most two-byte instances delegate to ByteUtil, while the four-byte
 * ones build big-endian arrays through FourByteUtil or pad a two-byte encoding with leading bytes.
 */
using PyrometerCommunication.Devices;
using System;

namespace PyrometerCommunication {
    public abstract class ByteConverter {
        /// <summary>
        /// Identity converter: both directions return the very array they were given, so caller and
        /// converter share one buffer instead of getting a copy.
        /// </summary>
        public static readonly ByteConverter<byte[]> NoChangesConverter = new ByteConverter<byte[]>(bs => bs, bs => bs, "NoChangesConverter");

        /// <summary>
        /// Two-byte temperature: the raw word minus 1000, divided by 10, so 04 B0 (1200) decodes to
        /// 20.0 and 20.0 encodes back to 04 B0.
        /// </summary>
        public static readonly ByteConverter<double> TemperatureConverter = new ByteConverter<double>(ByteUtil.BytesToTemperature, ByteUtil.TemperatureToBytes, "TemperatureConverter");

        /// <summary>
        /// Fixed-point value scaled by 10000: raw 12345 reads as 1.2345; encoding rounds
        /// value*10000 to an int and keeps its low two bytes.
        /// </summary>
        public static readonly ByteConverter<double> Decimal10000Converter = new ByteConverter<double>(ByteUtil.BytesTo10000Double, ByteUtil.Double10000ToBytes, "Decimal1000Converter");

        public static readonly ByteConverter<double> Decimal1000Converter = new ByteConverter<double>(ByteUtil.BytesToDouble1000, ByteUtil.Double1000ToBytes, "Decimal1000Converter");

        public static readonly ByteConverter<double> Decimal10Converter = new ByteConverter<double>(ByteUtil.BytesToDouble10, ByteUtil.Double10ToBytes, "Decimal10Converter");

        /// <summary>
        /// A 0.1 factor means decoding multiplies the raw value by ten (raw 25 reads as 250.0) and
        /// encoding divides by ten.
        /// </summary>
        public static readonly ByteConverter<double> Decimal0p1Converter = new ByteConverter<double>(ByteUtil.BytesToDouble0p1, ByteUtil.Double0p1ToBytes, "Decimal10Converter");

        /// <summary>
        /// Decoding accepts only raw 0 or 1 and throws for anything else; encoding writes 00 01 or
        /// 00 00.
        /// </summary>
        public static readonly ByteConverter<bool> TwoByteBoolConverter = new ByteConverter<bool>(ByteUtil.BytesToBool, ByteUtil.BoolToTwoBytes, "TwoByteBoolConverter");

        /// <summary>
        /// Same strict 0/1 decode as the two-byte form, but encodes a single byte.
        /// </summary>
        public static readonly ByteConverter<bool> OneByteBoolConverter = new ByteConverter<bool>(ByteUtil.BytesToBool, ByteUtil.BoolToOneByte, "OneByteBoolConverter");

        /// <summary>
        /// Reads only the first byte and ignores the rest; an empty array throws on the index.
        /// </summary>
        public static readonly ByteConverter<byte> OneByteConverter = new ByteConverter<byte>(bs => bs[0], b => new[] { b }, "OneByteConverter");

        /// <summary>
        /// Decodes as unsigned big-endian, so two bytes give 0 to 65535 with no sign; encoding
        /// keeps only the low 16 bits of the int.
        /// </summary>
        public static readonly ByteConverter<int> Int16Converter = new ByteConverter<int>(ByteUtil.BytesToInt, ByteUtil.Int16ToBytes, "Int16Converter");

        public static readonly ByteConverter<uint> UInt32Converter = new ByteConverter<uint>(ByteUtil.BytesToUInt32, ByteUtil.UInt32ToBytes, "UInt32Converter");

        /// <summary>
        /// Gain as a fraction of 32768: raw 16384 reads as 0.5, and 0.5 encodes back to 16384 (40
        /// 00).
        /// </summary>
        public static readonly ByteConverter<double> GainConverter = new ByteConverter<double>(ByteUtil.BytesToGain, ByteUtil.GainToBytes, "GainConverter");

        /// <summary>
        /// Unlike TemperatureConverter, this decodes the word as a signed short before removing the
        /// 1000 offset. Raw words from 0x8000 up therefore give offsets below -100, and the result
        /// is rounded to one decimal.
        /// </summary>
        public static readonly ByteConverter<double> TemperatureOffsetConverter = new ByteConverter<double>(ByteUtil.BytesToTemperatureOffset, ByteUtil.TemperatureOffsetToTwoBytes, "TemperatureOffsetConverter");

        /// <summary>
        /// Writes the enum as one byte. On read, the whole array is taken as a big-endian integer,
        /// and EnumUtil throws unless that integer is a defined member.
        /// </summary>
        public static readonly ByteConverter<BaudRateConfig> BaudrateConverter = new ByteConverter<BaudRateConfig>(ByteUtil.BytesToEnum<BaudRateConfig>, ByteUtil.EnumToByte<BaudRateConfig>, "BaudRateConverter");

        public static readonly ByteConverter<TemperatureUnit> UnitConverter = new ByteConverter<TemperatureUnit>(ByteUtil.BytesToEnum<TemperatureUnit>, ByteUtil.EnumToByte<TemperatureUnit>, "UnitConverter");

        /// <summary>
        /// Three fixed 8-byte UTF-8 fields at offsets 0, 8 and 16.
        /// </summary>
        public static readonly ByteConverter<string[]> ModelStringsConverter = new ByteConverter<string[]>(ByteUtil.BytesToModelStrings, ByteUtil.ModelStringsToBytes, "ModelStringsConverter");

        /// <summary>
        /// Six-byte field whose last four bytes carry the value; the first two are written as zero
        /// and ignored on read.
        /// </summary>
        public static readonly ByteConverter<Int32> HeadCodeConverter = new ByteConverter<Int32>(ByteUtil.BytesToHeadcode, ByteUtil.HeadcodetoBytes, "HeadCodeConverter");

        /// <summary>
        /// Untyped entry points; the generic subclass casts the object to T, so a value of another
        /// type throws InvalidCastException.
        /// </summary>
        public abstract byte[] NongenericToBytes(object o);

        public abstract object NongenericFromBytes(byte[] bytes);
    }

    /// <summary>
    /// Converters for parameters carried in four-byte big-endian fields.
    /// </summary>
    public class FourByteConverter {
        /// <summary>
        /// Any non-zero 32-bit value reads as true, unlike the two-byte bool decode, which throws
        /// for values other than 0 and 1.
        /// </summary>
        public static readonly ByteConverter<bool> BoolConverter = new ByteConverter<bool>(bytes => FourByteUtil.BytesToInt32(bytes) != 0, b => new byte[] { 0, 0, 0, (byte)(b ? 1 : 0) }, "FourByteBoolConverter");

        /// <summary>
        /// Only bytes 2 and 3 are decoded. On write, two zero bytes come first, followed by the
        /// two-byte temperature encoding.
        /// </summary>
        public static readonly ByteConverter<double> TemperatureConverter = new ByteConverter<double>(bytes => ByteUtil.BytesToTemperature(bytes, 2), temperature => new byte[] { 0, 0, ByteUtil.TemperatureToBytes(temperature)[0], ByteUtil.TemperatureToBytes(temperature)[1] }, "FourByteTemperatureConverter");

        /// <summary>
        /// Encoding truncates through the int cast instead of rounding, e.g. 1.2345 becomes 1234
        /// and reads back as 1.234.
        /// </summary>
        public static readonly ByteConverter<double> Double1000Converter = new ByteConverter<double>(bytes => FourByteUtil.BytesToInt32(bytes) / 1000.0, d => FourByteUtil.Int32ToBytes((int)(d * 1000)), name: "FourByteDouble1000Converter");

        public static readonly ByteConverter<uint> UInt32Converter = new ByteConverter<uint>(bytes => FourByteUtil.BytesToUInt32(bytes), u => FourByteUtil.UInt32ToBytes(u), "FourByteUIntConverter");

        public static readonly ByteConverter<double> Double10000Converter = new ByteConverter<double>(bytes => FourByteUtil.BytesToInt32(bytes) / 10000.0, d => FourByteUtil.Int32ToBytes((int)(d * 10000)), name: "FourByteDouble10000Converter");

        /// <summary>
        /// Same 32768 scale as the two-byte gain, but the raw value is a signed 32-bit number, so
        /// negative gains can be represented.
        /// </summary>
        public static readonly ByteConverter<double> GainConverter = new ByteConverter<double>(bytes => FourByteUtil.BytesToInt32(bytes) / 32768.0, d => FourByteUtil.Int32ToBytes((int)(d * 32768.0)), name: "FourByteGainConverter");

        /// <summary>
        /// Decodes only the low two bytes; encoding fills the upper two bytes with 00 for offsets
        /// of zero or more and FF for negative ones.
        /// </summary>
        public static readonly ByteConverter<double> TemperatureOffsetConverter = new ByteConverter<double>(bytes => ByteUtil.BytesToTemperatureOffset(new byte[] { bytes[2], bytes[3] }), ByteUtil.TemperatureOffsetToFourBytes, "FourByteTemperatureOffsetConverter");
    }

    public class EightByteConverter {
        /// <summary>
        /// Any non-zero byte makes the value true, so the host byte order used by BitConverter does
        /// not affect the result; encoding sets only the last byte.
        /// </summary>
        public static readonly ByteConverter<bool> BoolConverter = new ByteConverter<bool>(bytes => BitConverter.ToInt64(bytes, 0) != 0, b => new byte[] { 0, 0, 0, 0, 0, 0, 0, (byte)(b ? 1 : 0) }, "EightByteBoolConverter");
    }

    /// <summary>
    /// Typed converter that invokes the stored delegates directly and adds no length checks of its
    /// own.
    /// </summary>
    public class ByteConverter<T> : ByteConverter {
        public readonly Func<byte[], T> FromBytes;
        public readonly Func<T, byte[]> ToBytes;
        public readonly string name;

        public override byte[] NongenericToBytes(object o) {
            return ToBytes((T)o);
        }

        /// <summary>
        /// Boxes the typed result for callers that hold only the base type.
        /// </summary>
        public override object NongenericFromBytes(byte[] bytes) {
            return FromBytes(bytes);
        }

        public ByteConverter(Func<byte[], T> FromBytes , Func<T , byte[]> ToBytes , string name) {
            this.FromBytes = FromBytes;
            this.ToBytes = ToBytes;
            this.name = name;
        }

        public override string ToString() {
            return name;
        }
    }
}
