/*
 * Big-endian conversions between raw device byte arrays and numeric, boolean, enum, string and hex
 * values. Most two-byte encoders go through Int16ToBytes, which keeps the low 16 bits of an int.
 * Most decoders go through BytesToInt, which reads one to three bytes as unsigned and four bytes
 * as a signed big-endian integer. Scaled values are multiplied or divided by a fixed factor, and
 * temperatures are stored as value*10+1000. FourByteUtil supplies the 32-bit big-endian helpers
 * that FourByteConverter uses.
 */
using System;
using System.Text;

namespace PyrometerCommunication {
    public class ByteUtil {
        /// <summary>
        /// The raw value comes from BytesToInt, so a two-byte input is unsigned and the result runs
        /// from 0 to just under 2 (65535/32768).
        /// </summary>
        public static double BytesToGain(byte[] bytes) {
            return BytesToInt(bytes) / 32768.0;
        }

        public static byte[] GainToBytes(double gain) {
            // Convert.ToInt32 rounds the product to the nearest int, and only its low 16 bits are
            // kept.
            return Int16ToBytes(Convert.ToInt32(gain * 32768.0));
        }

        // Gibt 0 bei ungültiger Länge (< oder > 6). Gibt sonst 0-FFFFFFFF
        public static int BytesToHeadcode(byte[] bytes) {
            if (bytes == null) {
                return 0;
            }

            if (bytes.Length != 6) {
                return 0;
            }

            // Bytes 0 and 1 are skipped, and bytes 2 to 5 form a big-endian value; a set top bit
            // in byte 2 makes the int negative. Example: 00 00 00 01 02 03 gives 0x00010203 =
            // 66051.
            int ret = bytes[5];
            ret += bytes[4] << 8;
            ret += bytes[3] << 16;
            ret += bytes[2] << 24;
            return ret;
        }

        //In 6-Byte Array speichern
        public static byte[] HeadcodetoBytes(Int32 headcode)
        {
            // The two leading bytes are always zero, which matches BytesToHeadcode reading the
            // value from offset 2.
            byte aa = 0;
            byte bb = 0;
            byte cc = (byte)(headcode >> 24 & 0xff);
            byte dd = (byte)(headcode >> 16 & 0xff);
            byte ee = (byte)(headcode >> 8 & 0xff);
            byte ff = (byte)(headcode & 0xff);

            return new byte[] { aa, bb, cc, dd, ee, ff };
        }

        /// <summary>
        /// Only 0 and 1 are accepted; any other raw value, e.g. 00 02, throws ArgumentException.
        /// </summary>
        public static bool BytesToBool(byte[] bytes) {
            int i = BytesToInt(bytes);
            if (i == 0) {
                return false;
            }

            if (i == 1) {
                return true;
            }

            throw new ArgumentException();
        }

        public static double BytesToTemperature(byte[] bytes) {
            if (bytes.Length != 2) {
                throw new ArgumentException("expected bytes.length 2 but was " + bytes.Length);
            }

            // The word is unsigned, so the readable range is -100.0 (raw 0) to 6453.5 (raw 65535).
            int i = (bytes[0] * 256) + bytes[1];
            i -= 1000;
            return i / 10.0;
        }

        /// <summary>
        /// Reads the word at position and position+1 inside a longer buffer, e.g. position 2 in a
        /// four-byte field.
        /// </summary>
        public static double BytesToTemperature(byte[] bytes, int position) {
            if (bytes.Length < position + 1) {
                throw new ArgumentException();
            }

            int i = (bytes[position] * 256) + bytes[position + 1];
            i -= 1000;
            return i / 10.0;
        }

        /// <summary>
        /// Clears the top bit of bytes[position] in the caller's own array before decoding, so the
        /// buffer stays changed after the call.
        /// </summary>
        public static double BytesToTemperature_removeTestBit(byte[] bytes, int position) {
            if (bytes.Length < position + 1) {
                throw new ArgumentException();
            }

            bytes[position] &= 0b01111111; //nimmt in das höchstwertigste Bit eine nichtexistente Null
            int i = (bytes[position] * 256) + bytes[position + 1];
            i -= 1000;
            return i / 10.0;
        }

        /// <summary>
        /// Throws ArgumentException if the number read is not a defined member of T.
        /// </summary>
        public static T BytesToEnum<T>(byte[] bytes) {
            return EnumUtil.Get<T>(BytesToInt(bytes));
        }

        /// <summary>
        /// Lengths 1 to 3 give non-negative results; length 4 is read as a signed 32-bit value, so
        /// FF FF FF FF gives -1; longer input throws.
        /// </summary>
        public static int BytesToInt(byte[] bytes) {
            if (bytes.Length == 0) {
                throw new ArgumentException();
            }

            if (bytes.Length == 1) {
                return bytes[0];
            }

            if (bytes.Length == 2) {
                return bytes[0] * 256 + bytes[1];
            }

            if (bytes.Length == 3) {
                return bytes[0] * 65536 + bytes[1] * 256 + bytes[2];
            }

            if (bytes.Length == 4) {
                // BitConverter follows host byte order, so on little-endian hosts a reversed copy
                // is decoded; this keeps the input big-endian and leaves the caller's array
                // untouched.
                if (BitConverter.IsLittleEndian) {
                    byte[] newArray = new byte[bytes.Length];
                    Array.Copy(bytes, newArray, bytes.Length);
                    Array.Reverse(newArray);
                    return BitConverter.ToInt32(newArray, 0);
                } else {
                    return BitConverter.ToInt32(bytes, 0);
                }
            }
            throw new ArgumentException("Excepted bytes.Length to be at most 4 but was " + bytes.Length);
        }

        public static byte[] TemperatureToBytes(double temperature) {
            // Example: 20.0 becomes 20*10+1000 = 1200, then 04 B0.
            return Int16ToBytes(Convert.ToInt32((temperature * 10) + 1000));
        }

        public static byte[] TemperatureOffsetToTwoBytes(double tempOffset) {
            if (Math.Round(tempOffset, 1) == -100.1)// Kommazahlen problematisch wegen Genauigkeit, deshalb nur eine Stelle verwenden
            {
                // Worked through: -100.1 becomes -100.2, which gives raw -2 and the bytes FF FE;
                // BytesToTemperatureOffset reads those back as -100.2.
                tempOffset -= 0.1;
            }

            return TemperatureToBytes(tempOffset);
        }

        public static byte[] TemperatureOffsetToFourBytes(double tempOffset) {
            // The fill byte follows the sign of the offset, not of the raw word: -5.0 gives raw
            // 950 and the bytes FF FF 03 B6, and the four-byte decoder reads back only 03 B6.
            byte mostSignificateByte = tempOffset >= 0 ? (byte)0 : (byte)255;

            var temperatureOffsetBytes = TemperatureOffsetToTwoBytes(tempOffset);
            return new byte[] { mostSignificateByte, mostSignificateByte, temperatureOffsetBytes[0], temperatureOffsetBytes[1] };
        }

        public static double BytesToTemperatureOffset(byte[] bytes) {
            // The word is cast to short, so FF FE gives (-2 - 1000) / 10 = -100.2.
            return Math.Round(((short)((bytes[0] << 8) | bytes[1]) - 1000) / 10.0, 1);
        }

        /// <summary>
        /// Int16ToBytes calls this after putting a four-byte int into big-endian order, which
        /// leaves the low two bytes.
        /// </summary>
        private static byte[] CutTheFirstTwoBytes(byte[] bytes) {
            if (bytes.Length < 2) {
                throw new ArgumentException();
            }

            byte[] result = new byte[bytes.Length - 2];
            Array.Copy(bytes, 2, result, 0, bytes.Length - 2);
            return result;
        }

        /// <summary>
        /// Same copy as the GetSubArray extension; it throws ArgumentException when the run would
        /// end past the array.
        /// </summary>
        public static byte[] GetSubArray(byte[] array, int startIndex, int length) {
            if (startIndex + length > array.Length) {
                throw new ArgumentException();
            }
            byte[] subArray = new byte[length];
            for (int i = 0; i < length; i++) {
                subArray[i] = array[i + startIndex];
            }
            return subArray;
        }

        public static byte[] GetTwoBytes(byte[] array, int startIndex) {
            return GetSubArray(array, startIndex, 2);
        }

        /// <summary>
        /// Convert.ToInt32 rounds the decimal product before the low 16 bits are kept; the
        /// single-argument form uses a factor of 1000, so 1.5m becomes 1500, then 05 DC.
        /// </summary>
        public static byte[] DecimalToBytes(decimal d , int multiplier) {
            return Int16ToBytes(Convert.ToInt32(d * multiplier));
        }

        public static byte[] DecimalToBytes(decimal d) {
            return DecimalToBytes(d , 1000);
        }

        public static byte[] DoubleToBytes(double d, int multiplier) {
            return Int16ToBytes(Convert.ToInt32(d * multiplier));
        }

        /// <summary>
        /// Fractional factor used by Double0p1ToBytes: 250.0 * 0.1 rounds to 25, which gives 00 19.
        /// </summary>
        public static byte[] DoubleToBytes(double d, double multiplier) {
            return Int16ToBytes(Convert.ToInt32(d * multiplier));
        }

        public static byte[] DoubleToBytes(double d) {
            return DoubleToBytes(d, 1000);
        }

        public static byte[] Double10ToBytes(double d) {
            return DoubleToBytes(d, 10);
        }

        public static byte[] Double0p1ToBytes(double d) {
            return DoubleToBytes(d, 0.1);
        }

        public static byte[] Double1000ToBytes(double d) {
            return DoubleToBytes(d, 1000);
        }

        public static byte[] Double10000ToBytes(double d) {
            return DoubleToBytes(d, 10000);
        }

        /// <summary>
        /// Division is done in decimal, so raw 1234 with multiplier 1000 gives exactly 1.234.
        /// </summary>
        public static decimal BytesToDecimal(byte[] bytes, int multiplier) {
            return (decimal)BytesToInt(bytes) / (decimal)multiplier;
        }

        public static double BytesToDouble0p1(byte[] bytes) {
            return BytesToDouble(bytes, 0.1);
        }

        public static double BytesToDouble10(byte[] bytes) {
            return BytesToDouble(bytes, 10);
        }

        public static double BytesToDouble1000(byte[] bytes) {
            return BytesToDouble(bytes, 1000);
        }

        public static double BytesTo10000Double(byte[] bytes) {
            return BytesToDouble(bytes, 10000);
        }

        public static double BytesToDouble(byte[] bytes, int multiplier) {
            return BytesToInt(bytes) / (double)multiplier;
        }

        public static double BytesToDouble(byte[] bytes, double multiplier) {
            return BytesToInt(bytes) / multiplier;
        }

        /// <summary>
        /// Reads byteNumber bytes from offset as a big-endian number, advancing the offset
        /// parameter itself. Example: offset 1 and byteNumber 2 over 00 01 F4 give 500 /
        /// multiplier.
        /// </summary>
        public static double BytesToDouble(byte[] bytes, int offset, int byteNumber, int multiplier) {
            int total = 0;
            for (int j = offset + byteNumber; offset < j; offset++) {
                total <<= 8;
                total |= bytes[offset];
            }
            return total / (double)multiplier;
        }

        /// <summary>
        /// Hysteresis is stored in tenths: raw 25 gives 2.5.
        /// </summary>
        public static decimal BytesToHysteresis(byte[] bytes) {
            return BytesToDecimal(bytes, 10);
        }

        public static decimal BytesToDecimal(byte[] bytes) {
            return BytesToDecimal(bytes, 1000);
        }

        public static byte[] BoolToTwoBytes(bool b) {
            // false yields a new zeroed array of the same length as the true form.
            return b ? new byte[] { 0, 1 } : new byte[2];
        }

        public static byte[] BoolToOneByte(bool b) {
            return b ? new byte[] { 1 } : new byte[1];
        }

        public static byte[] ByteToBytes(byte b) {
            return new byte[] { b };
        }

        /// <summary>
        /// Puts the int into big-endian order and keeps its low 16 bits. Examples: 1200 gives 00 00
        /// 04 B0, then 04 B0; -2 gives FF FE.
        /// </summary>
        public static byte[] Int16ToBytes(int i) {
            byte[] tmp = BitConverter.GetBytes(i);

            if (BitConverter.IsLittleEndian) {
                Array.Reverse(tmp);
            }

            tmp = CutTheFirstTwoBytes(tmp);

            return tmp;
        }

        /// <summary>
        /// Four bytes, most significant first, on any host byte order.
        /// </summary>
        public static byte[] UInt32ToBytes(uint i) {
            byte[] tmp = BitConverter.GetBytes(i);

            if (BitConverter.IsLittleEndian) {
                System.Array.Reverse(tmp);
            }


            return tmp;
        }

        /// <summary>
        /// Accepts plain hex and the dash-separated form from BytesToHexString, e.g. "0A-FF" gives
        /// 0A FF. An odd digit count throws ArgumentException, and non-hex characters make
        /// byte.Parse throw FormatException.
        /// </summary>
        public static byte[] StringToHex(string hexString) {
            if (hexString.Contains("-")) {
                hexString = hexString.Replace("-" , "");
            }

            if (hexString.Length % 2 != 0) {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The binary key cannot have an odd number of digits: {0}", hexString));
            }

            var HexAsBytes = new byte[hexString.Length / 2];
            for (int index = 0; index < HexAsBytes.Length; index++) {
                string byteValue = hexString.Substring(index * 2, 2);
                HexAsBytes[index] = byte.Parse(byteValue, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
            }

            return HexAsBytes;
        }

        /// <summary>
        /// Null gives an empty string; otherwise the result is dash-separated pairs such as
        /// "04-B0".
        /// </summary>
        public static string BytesToHexString(byte[] bytes) {
            if (bytes == null) {
                return "";
            }

            return BitConverter.ToString(bytes);
        }

        public static string BytesToHexString(byte[] bytes , int start , int count) {
            if (bytes == null) {
                return "";
            }

            return BitConverter.ToString(bytes , start , count);
        }

        /// <summary>
        /// Unsigned two-byte big-endian word at offset p.
        /// </summary>
        public static int BytesToInt(byte[] bytes, int p) {
            if (bytes.Length < p + 2) {
                throw new ArgumentException();
            }

            return (bytes[p] * 256) + bytes[p + 1];
        }

        /// <summary>
        /// Shifts each byte into place, most significant first, so 00 00 01 00 gives 256; any
        /// length other than 4 throws.
        /// </summary>
        public static uint BytesToUInt32(byte[] bytes) {
            if (bytes.Length != 4) {
                throw new ArgumentOutOfRangeException("Expected bytes.Length be 4, but was " + bytes.Length);
            }

            UInt32 result = 0;
            for (int i = 0; i < 4; i++) {
                UInt32 b = bytes[i];
                b = b << 8 * (3 - i); // BigEndian
                result = result + b;
            }

            return result;
        }

        /// <summary>
        /// Same decoding, starting at startIndex inside a longer buffer.
        /// </summary>
        public static uint BytesToUInt32(byte[] bytes , int startIndex) {
            if (bytes.Length < 4 + startIndex) {
                throw new ArgumentOutOfRangeException("Expected bytes.Length be less than 4 + " + startIndex + " , but was " + bytes.Length);
            }

            UInt32 result = 0;
            for (int i = startIndex; i < 4 + startIndex ; i++) {
                UInt32 b = bytes[i];
                b = b << 8 * (3 - (i - startIndex)); // BigEndian
                result = result + b;
            }

            return result;
        }

        /// <summary>
        /// Unboxes to int, so the object must be a boxed int or an enum whose underlying type is
        /// int; the value is then cut to two bytes.
        /// </summary>
        public static byte[] EnumToBytes(object e) {
            return Int16ToBytes((int)e);
        }

        /// <summary>
        /// Writes one byte; ToByte throws OverflowException for enum values outside 0 to 255.
        /// </summary>
        public static byte[] EnumToByte<T>(T e) where T : struct, IConvertible {
            return ByteToBytes(e.ToByte(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Two-byte form; ToInt16 throws OverflowException outside the short range.
        /// </summary>
        public static byte[] EnumToBytes<T>(T e) where T : struct, IConvertible {
            return Int16ToBytes(e.ToInt16(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static byte[] EnumToOneByte<T>(T e) where T : struct, IConvertible {
            byte b = e.ToByte(System.Globalization.CultureInfo.InvariantCulture);
            return new byte[] { b };
        }

        /// <summary>
        /// Overwrites target in place from startIndex, and throws if source would run past the end.
        /// </summary>
        public static void Copy(byte[] target, int startIndex, byte[] source) {
            if (startIndex + source.Length > target.Length) {
                throw new ArgumentException("Target Length To Small");
            }

            for (int i = 0; i < source.Length; i++) {
                target[i + startIndex] = source[i];
            }
        }

        /// <summary>
        /// Input needs at least 24 bytes. Each 8-byte field is decoded as-is, so zero padding stays
        /// in the strings as '\0' characters.
        /// </summary>
        public static string[] BytesToModelStrings(byte[] bytes) {
            var ret = new string[3];
            ret[0] = Encoding.UTF8.GetString(bytes , 0 , 8);
            ret[1] = Encoding.UTF8.GetString(bytes , 8 , 8);
            ret[2] = Encoding.UTF8.GetString(bytes , 16 , 8);
            return ret;
        }

        public static byte[] ModelStringsToBytes(string[] modelStrings) {
            // Output is 30 bytes with fields at 0, 8 and 16, and bytes 24 to 29 stay zero. Each
            // string's UTF-8 form needs at least 8 bytes or Array.Copy throws, and bytes past the
            // eighth are dropped.
            byte[] bytes = new byte[30];
            Array.Copy(Encoding.UTF8.GetBytes(modelStrings[0]), 0, bytes, 0, 8);
            Array.Copy(Encoding.UTF8.GetBytes(modelStrings[1]), 0, bytes, 8, 8);
            Array.Copy(Encoding.UTF8.GetBytes(modelStrings[2]), 0, bytes, 16, 8);
            return bytes;
        }

        /// <summary>
        /// Splits a 16-bit value, e.g. 0x04B0 gives low byte 0xB0 and high byte 0x04.
        /// </summary>
        public static byte LowByte(ushort value) {
            return (byte)(value & 0x00ff);
        }

        public static byte HighByte(ushort value) {
            return (byte)(value >> 8);
        }
    }

    /// <summary>
    /// Four-byte big-endian helpers used by FourByteConverter.
    /// </summary>
    public class FourByteUtil {
        public static Int32 BytesToInt32(byte[] bytes) {
            // The result is signed, so a set top bit in bytes[0] makes it negative. There is no
            // length check: only the first four bytes are read, and shorter input throws.
            return bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3];
        }

        public static byte[] Int32ToBytes(int i) {
            // Each cast to byte keeps the low 8 bits of the shifted value, e.g. 1234 gives 00 00
            // 04 D2.
            return new[] { (byte)(i >> 24), (byte)(i >> 16), (byte)(i >> 8), (byte)i };
        }

        public static bool BytesToBool(byte[] bytes) {
            // Only 0 and 1 are accepted; for anything else, the exception message shows the bytes
            // in hex.
            switch (BytesToInt32(bytes)) {
            case 0:
                return false;

            case 1:
                return true;

            default:
                throw new ArgumentException("Can't convert " + ByteUtil.BytesToHexString(bytes) + " to bool.");
            }
        }

        public static byte[] BoolToByte(bool b) {
            return new byte[] { 0, 0, 0, (byte)(b ? 1 : 0) };
        }

        public static uint BytesToUInt32(byte[] bytes) {
            if (bytes.Length != 4) {
                throw new ArgumentOutOfRangeException("Expected bytes.Length be 4, but was " + bytes.Length);
            }

            UInt32 result = 0;
            for (int i = 0; i < 4; i++) {
                UInt32 b = bytes[i];
                b = b << 8 * (3 - i); // BigEndian
                result = result + b;
            }

            return result;
        }

        public static byte[] UInt32ToBytes(uint i) {
            byte[] tmp = BitConverter.GetBytes(i);

            if (BitConverter.IsLittleEndian) {
                System.Array.Reverse(tmp);
            }

            return tmp;
        }
    }
}
