using System;
using System.Linq;
using System.Text;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;

namespace PyrometerCommunication.Headexchange
{
    /// <summary>
    /// The calibration of the measuring head a CTxM device works with: the header values of a
    /// head calibration file and its float table, which is read and written four values at a
    /// time (a quadruple); past the end of the table the device answers NaN. Writing
    /// <see cref="Store"/> makes the device take the written calibration over.
    /// Reads and writes follow <see cref="DeviceCommands"/>: the code and the read bytes or the
    /// value; the device answers with the value it holds.
    /// </summary>
    public static class HeadCalibrationCommands
    {
        private static readonly ByteConverter<float> FloatConverter = new ByteConverter<float>(
            bytes => BitConverter.ToSingle(BigEndian(bytes.Take(4).ToArray()), 0),
            value => BigEndian(BitConverter.GetBytes(value)), "FloatConverter");

        private static readonly ByteConverter<float[]> QuadrupleConverter = new ByteConverter<float[]>(
            bytes => Enumerable.Range(0, 4).Select(i => FloatConverter.FromBytes(bytes.Skip(i * 4).Take(4).ToArray())).ToArray(),
            values => values.SelectMany(FloatConverter.ToBytes).ToArray(), "QuadrupleConverter");

        /// <summary>
        /// ASCII, padded with zeros to 16 bytes.
        /// </summary>
        private static readonly ByteConverter<string> ModelStringConverter = new ByteConverter<string>(
            bytes => Encoding.ASCII.GetString(bytes).TrimEnd('\0'),
            text => Encoding.ASCII.GetBytes((text ?? string.Empty).PadRight(16, '\0').Substring(0, 16)), "ModelStringConverter");

        public static readonly Command<int> ModelWord = new Command<int>(new byte[] { 0xA0 }, ByteConverter.Int16Converter, 2, "CaliModelWord");
        public static readonly Command<uint> HeadSerialNumber = new Command<uint>(new byte[] { 0xA1 }, FourByteConverter.UInt32Converter, 4, "CaliHeadSerialNumber");
        public static readonly Command<string> ModelString = new Command<string>(new byte[] { 0xA2 }, ModelStringConverter, 16, "CaliModelString");
        public static readonly Command<float> MinObjTemp = new Command<float>(new byte[] { 0xA3 }, FloatConverter, 4, "CaliMinObjTemp");
        public static readonly Command<float> MaxObjTemp = new Command<float>(new byte[] { 0xA4 }, FloatConverter, 4, "CaliMaxObjTemp");
        public static readonly Command<float> MinHeadTemp = new Command<float>(new byte[] { 0xA5 }, FloatConverter, 4, "CaliMinHeadTemp");
        public static readonly Command<float> MaxHeadTemp = new Command<float>(new byte[] { 0xA6 }, FloatConverter, 4, "CaliMaxHeadTemp");
        public static readonly Command<int> XtcEntries = new Command<int>(new byte[] { 0xA7 }, ByteConverter.Int16Converter, 2, "CaliXtcEntries");
        public static readonly Command<int> IrEntries = new Command<int>(new byte[] { 0xA8 }, ByteConverter.Int16Converter, 2, "CaliIrEntries");
        public static readonly Command<int> CorrEntries = new Command<int>(new byte[] { 0xA9 }, ByteConverter.Int16Converter, 2, "CaliCorrEntries");
        public static readonly Command<int> LaserTHeadMax = new Command<int>(new byte[] { 0xAA }, ByteConverter.Int16Converter, 2, "CaliLaserTHeadMax");
        public static readonly Command<int> HeadFastOffset = new Command<int>(new byte[] { 0xAB }, ByteConverter.Int16Converter, 2, "CaliHeadFastOffset");
        public static readonly Command<int> HeadType = new Command<int>(new byte[] { 0xAC }, ByteConverter.Int16Converter, 2, "CaliHeadType");
        public static readonly Command<int> MinADVavg = new Command<int>(new byte[] { 0xAD }, ByteConverter.Int16Converter, 2, "CaliMinADVavg");

        /// <summary>
        /// Index: the quadruple's number (table index / 4), two bytes.
        /// </summary>
        public static readonly IndexedCommand<float[]> Table = new IndexedCommand<float[]>(i => new byte[] { 0xAE, (byte)(i >> 8), (byte)i }, QuadrupleConverter, 16, i => "CaliTable" + i);

        /// <summary>
        /// Action, started by writing true.
        /// </summary>
        public static readonly Command<bool> Store = new Command<bool>(new byte[] { 0xAF }, ByteConverter.OneByteBoolConverter, 1, "CaliStore");

        private static byte[] BigEndian(byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }
    }

    /// <summary>
    /// Head exchange on a CTxM device with a head-code reader: the code of the head that is
    /// plugged in, and the calibration the device works with.
    /// </summary>
    public static class HeadCalibrationExtensions
    {
        /// <summary>
        /// Reads the code of the connected head and keeps it in the configuration.
        /// </summary>
        public static int GetHeadCode(this CTxMDevice device)
        {
            device.ctxMConfiguration.HeadCode = ReadCalibration(device, CTxMCommands.HeadCode);
            return device.ctxMConfiguration.HeadCode;
        }

        public static T ReadCalibration<T>(this CTxMDevice device, Command<T> command)
        {
            return device.Read(command);
        }

        /// <summary>
        /// Returns the value the device holds after the write.
        /// </summary>
        public static T WriteCalibration<T>(this CTxMDevice device, Command<T> command, T value)
        {
            return device.Write(command, value);
        }
    }
}
