using System.Configuration;

namespace CompactPlusConnect
{
    /// <summary>
    /// What the main window shows (View menu), kept in the preferences.
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class UISettings
    {
        public bool ShowTitle { get; set; } = true;
        public bool ShowMenu { get; set; } = true;
        public bool ShowToolBar { get; set; } = true;
        public bool ShowToolBarCaptions { get; set; } = true;
        public bool ShowStatusBar { get; set; } = true;
        public bool ShowDiagram { get; set; } = true;
        public bool AlwaysOnTop { get; set; }
        public ShowDisplay ShowDisplay { get; set; } = ShowDisplay.OnRight;
        public int DiagramSplitContainer_SplitterDistance { get; set; } = 760;
        public PeaksPerSecond PeaksPerSecond { get; set; } = new PeaksPerSecond
        {
            Show = false,
            Threshold = 500,
            Hysteresis = 10,
            Source = GraphName.TProc,
            SourceindexforFastDiagram = 0,
            ShowTriggerline = false,
            Name = "Peaks Per Second: ",
            Factor = 1,
            Unit = " 1/s",
        };
    }
}
