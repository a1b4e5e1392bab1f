/*
 * Converts relay alarm settings to and from a five-byte layout: threshold in bytes 0–1 through
 * ByteUtil's temperature conversion, hysteresis in bytes 2–3 through the Double10 conversion, and
 * a flag byte at index 4. Relay holds a fixed-size array of such alarms and selects the current
 * one by AlarmSource, while BytesToAlarm drops a leading byte before decoding.
 */
using System;
using System.Linq;

namespace PyrometerCommunication.Devices
{
    [Serializable]
    public class RelayAlarm
    {
        /// <summary>
        /// Bit values of the flag byte at index 4; other bits are ignored when reading and written
        /// as zero.
        /// </summary>
        [Flags]
        private enum Flags
        {
            AlarmActive = 0x01,
            NormallyClosed = 0x02,
            DifferenceModeActive = 0x04
        }

        public bool Active;

        /// <summary>
        /// This member is in °C if temperature/TemperatureOffset are in °C and in °F otherwise.
        /// </summary>
        private double _threshold;

        /// <summary>
        /// This member is in °C if temperature/TemperatureOffset are in °C and in °F otherwise.
        /// </summary>
        public double Hysteresis;
        public Normally Normally;
        public DifferenceMode DifferenceMode;

        /// <summary>
        /// The threshold temperature in user-requested units (°C or °F) depending on TemperatureUnit setting.
        /// </summary>
        public double Threshold
        {
            get { return _threshold; }
            set { _threshold = value; }
        }

        public override bool Equals(object otherObj)
        {
            if (otherObj == null || GetType() != otherObj.GetType())
            {
                return false;
            }
            RelayAlarm other = (RelayAlarm)otherObj;
            return Active == other.Active
                && Threshold == other.Threshold
                && Hysteresis == other.Hysteresis
                && Normally == other.Normally
                && DifferenceMode == other.DifferenceMode;
        }

        /// <summary>
        /// Built from the same five fields Equals compares, so equal alarms give equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return Tuple.Create(Active, Threshold, Hysteresis, Normally, DifferenceMode).GetHashCode();
        }

        public static RelayAlarm FromBytes(byte[] bytes)
        {
            RelayAlarm relayAlarm = new RelayAlarm();
            // The threshold is read from offset 0, and hysteresis from bytes 2 and 3, matching the
            // layout ToBytes writes.
            relayAlarm.Threshold = ByteUtil.BytesToTemperature(bytes, 0);
            relayAlarm.Hysteresis = ByteUtil.BytesToDouble10(new byte[] { bytes[2], bytes[3] });
            // Example: a flag byte of 0x05 gives Active true, Normally.Open and
            // DifferenceMode.Active.
            Flags flags = (Flags)bytes[4];
            relayAlarm.Active = flags.HasFlag(RelayAlarm.Flags.AlarmActive);
            relayAlarm.Normally = flags.HasFlag(RelayAlarm.Flags.NormallyClosed) ? Normally.Closed : Normally.Open;
            relayAlarm.DifferenceMode = flags.HasFlag(RelayAlarm.Flags.DifferenceModeActive) ? DifferenceMode.Active : DifferenceMode.Inactive;
            return relayAlarm;
        }

        public byte[] ToBytes()
        {
            byte[] result = new byte[5];
            ByteUtil.Copy(result, 0, ByteUtil.TemperatureToBytes(Threshold));
            ByteUtil.Copy(result, 2, ByteUtil.Double10ToBytes(Hysteresis));
            Flags flags = 0x00;
            if (Active)
            {
                flags |= RelayAlarm.Flags.AlarmActive;
            }
            if (Normally == Normally.Closed)
            {
                flags |= RelayAlarm.Flags.NormallyClosed;
            }
            if (DifferenceMode == DifferenceMode.Active)
            {
                flags |= RelayAlarm.Flags.DifferenceModeActive;
            }
            // Only the three known bits can be set here, so the flag byte is at most 0x07.
            result[4] = (byte)flags;
            return result;
        }
    }

    [Serializable]
    public class Relay
    {
        public int AlarmSource;

        public readonly RelayAlarm[] Alarms;

        public Relay(int alarmCount)
        {
            // Entries start as null until a caller assigns them.
            Alarms = new RelayAlarm[alarmCount];
        }

        public RelayAlarm GetCurrentAlarm()
        {
            // AlarmSource is used directly as the array index, so it must lie between 0 and
            // alarmCount − 1.
            return Alarms[Convert.ToInt32(AlarmSource)];
        }

        public static RelayAlarm BytesToAlarm(byte[] bytes)
        {
            // The first byte is skipped and the next five are decoded, so the input needs at least
            // six bytes for FromBytes to reach its flag byte.
            return RelayAlarm.FromBytes(bytes.Skip(1).Take(5).ToArray());
        }
    }
}
