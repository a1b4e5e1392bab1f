/*
 * Holds one visual alarm setup: scalar settings for source, mode, low and high limits, hysteresis
 * and the low and high normal states, plus a table of eight range-to-LED entries for every Source
 * enum value. The constructor fills that table so that equality can walk every source and indexes
 * 0 to 7 on both objects without a missing key. VisualAlarmEntry carries one range and its LED.
 * Both types compare by value, and hashing goes through HashUtil except for the entry's own
 * rounded hash.
 */
using System;
using System.Collections.Generic;
using PyrometerCommunication.Devices;

namespace PyrometerCommunication.CTRatio
{
    /// <summary>
    /// Visual alarm object.
    /// </summary>
    [Serializable]
    public class VisualAlarm
    {
        /// <summary>
        /// Constructor.
        /// Reset to default values.
        /// </summary>
        public VisualAlarm()
        {
            // Builds eight entries per Source value, each tagged with its source and an index from
            // 0 to 7, replacing the empty dictionary from the field initializer.
            Entries = new Dictionary<Source, VisualAlarmEntry[]>();
            foreach (Source source in Enum.GetValues(typeof(Source)))
            {
                var entries = new VisualAlarmEntry[8];
                for (int i = 0; i < 8; i++)
                {
                    entries[i] = new VisualAlarmEntry(source, i);
                }
                Entries.Add(source, entries);
            }
        }

        /// <summary>
        /// The setter swaps in a whole table, and Equals then expects the new one to hold every
        /// Source key with at least eight entries, or indexing throws.
        /// </summary>
        public Dictionary<Source, VisualAlarmEntry[]> Entries 
        { 
            get => entries; 
            set => entries = value; 
        }
        public Source Source { get; set; }

        public VisualAlarmMode Mode { get; set; }

        public double Low { get; set; }

        public double High { get; set; }

        public double Hysteresis { get; set; }

        public Normally LowAlarmIsNormally { get; set; }

        public Normally HighAlarmIsNormally { get; set; }

        public override bool Equals(Object obj)
        {
            var visualAlarm = obj as VisualAlarm;
            if (visualAlarm == null)
            {
                return false;
            }
            else
            {
                // The cast value is statically typed VisualAlarm, so this call binds to the
                // private typed overload rather than recursing into this method.
                return (Equals(visualAlarm));
            }
        }

        private bool Equals(VisualAlarm other)
        {
            bool result = true;

            // The &= chain keeps evaluating every field, so all entries are visited even after a
            // mismatch.
            result &= Source == other.Source;
            result &= Mode == other.Mode;
            result &= Low == other.Low;
            result &= High == other.High;
            result &= Hysteresis == other.Hysteresis;
            result &= LowAlarmIsNormally == other.LowAlarmIsNormally;
            result &= HighAlarmIsNormally == other.HighAlarmIsNormally;
            foreach (Source source in Enum.GetValues(typeof(Source)))
            {
                var myEntries = Entries[source];
                var otherEntries = other.Entries[source];
                for (int i = 0; i < 8; i++)
                {
                    // Entry equality ignores the entry's Source, so two entries with the same
                    // index, LED and ranges match even if tagged differently.
                    result &= myEntries[i].Equals(otherEntries[i]);
                }
            }
            return result;
        }

        public override int GetHashCode()
        {
            HashUtil.GetHashCode(Entries);
            return HashUtil.GetHashCode(Source, Mode, Low, High, Hysteresis, HighAlarmIsNormally, LowAlarmIsNormally, Entries);
        }

        private Dictionary<Source, VisualAlarmEntry[]> entries = new Dictionary<Source, VisualAlarmEntry[]>();
    }

    /// <summary>
    /// Visual alarm entry object.
    /// </summary>
    [Serializable]
    public class VisualAlarmEntry
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">Source</param>
        /// <param name="index">Index</param>
        public VisualAlarmEntry(Source source, int index)
        {
            Source = source;
            Index = index;
        }

        public VisualAlarmEntry()
        {
        }

        /// <summary>
        /// Only LED and the two ranges are copied, so the target keeps its own Source and Index.
        /// </summary>
        public void Copy(VisualAlarmEntry other)
        {
            LED = other.LED;
            MinRange = other.MinRange;
            MaxRange = other.MaxRange;
        }

        public override string ToString()
        {
            return $"Entry {Index} {MinRange} - {MaxRange}[{LED}]";
        }

        public Source Source { get; set; }

        public int Index { get; set; }

        public LED LED { get; set; }

        /// <summary>
        /// Lower Range of the visual alarm in menu units.
        /// </summary>
        public double MinRange { get; set; }

        /// <summary>
        /// Upper Range of the visual alarm in menu units.
        /// </summary>
        public double MaxRange { get; set; }

        public bool Equals(VisualAlarmEntry other)
        {
            // A null argument gives false through the first test before any field is read.
            return other != null && Index == other.Index && LED == other.LED && MinRange == other.MinRange && MaxRange == other.MaxRange;
        }

        public override bool Equals(object obj)
        {
            // The "as" cast yields null for a non-entry object, which the typed overload treats as
            // unequal.
            return Equals(obj as VisualAlarmEntry);
        }

        public override int GetHashCode()
        {
            var hashCode = HashUtil.HashingBase;
            hashCode = hashCode * HashUtil.HashingMultiplier ^ Index;
            hashCode = hashCode * HashUtil.HashingMultiplier ^ (int)LED;
            // Ranges are scaled by ten and truncated, so 12.34 and 12.37 both hash as 123. Equal
            // values still hash alike.
            hashCode = hashCode * HashUtil.HashingMultiplier ^ (int)(MinRange * 10);
            hashCode = hashCode * HashUtil.HashingMultiplier ^ (int)(MaxRange * 10);
            return hashCode;
        }
    }
}
