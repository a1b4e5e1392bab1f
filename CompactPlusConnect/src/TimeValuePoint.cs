/*
 * Immutable record of a time offset, a double value and an identifier string.
 */
namespace CompactPlusConnect
{
    using System;

    public class TimeValuePoint
    {
        public readonly TimeSpan time;
        public readonly double value;

        public readonly string FilenameIdentifer;

        public TimeValuePoint(TimeSpan time, double value, String filenameIdentifer)
        {
            this.time = time;
            this.value = value;
            this.FilenameIdentifer = filenameIdentifer;
        }

        public double getTimeInSeconds()
        {
            // Dividing as double keeps the fraction, so 15,000,000 ticks give 1.5 seconds.
            return time.Ticks / (double)TimeSpan.TicksPerSecond;
        }

        public override string ToString()
        {
            // The identifier is left out; "G" writes the time in general long form.
            return time.ToString("G") + "," + value.ToString();
        }
    }
}
