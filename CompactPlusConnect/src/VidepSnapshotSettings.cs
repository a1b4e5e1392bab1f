using System;
using System.Configuration;
using System.IO;

namespace CompactPlusConnect
{
    /// <summary>
    /// Video snapshot settings, kept in the preferences: the folder of the snapshot pictures, the
    /// text written over them, and the automatic trigger (source graph, assignment, level, edge,
    /// time and value hysteresis, trigger line, timer interval).
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class VidepSnapshotSettings
    {
        public string FilePath { get; set; } = DefaultFilePath();

        /// <summary>
        /// Documents\&lt;program&gt;\Snapshots, made here, so that the write test of SetVideoShow
        /// finds it on a fresh machine; where it may not be made (controlled folder access), that
        /// test reports it.
        /// </summary>
        private static string DefaultFilePath()
        {
            string path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), typeof(VidepSnapshotSettings).Assembly.GetName().Name, "Snapshots");
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception) { }
            return path;
        }

        /// <summary>Folder of the snapshots of the diagram file on display (null while recording).</summary>
        public string FilePath_DiagramLoaded { get; set; }

        public string SnapshotTextLayout { get; set; } = "<DATE> <TIME> <DEVNAME> #<SERNO> <VALUE:TProc>";

        public bool TriggersourceEnabled { get; set; }

        /// <summary>Graph whose value triggers; GraphName.None means the internal timer.</summary>
        public GraphName Triggersource { get; set; } = GraphName.None;

        public GraphName TriggerAssignment { get; set; } = GraphName.TProc;
        public double TriggerLevel { get; set; } = 500;

        /// <summary>0 rising edge, 1 falling edge.</summary>
        public int TriggerEdgeenum { get; set; }

        public double Timehysteresis { get; set; } = 1;
        public double Valuehysteresis { get; set; } = 5;
        public bool ShowTriggerline { get; set; }
        public int InternalTimerSourceIntervallinSeconds { get; set; } = 10;
    }
}
