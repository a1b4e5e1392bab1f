// Replacement for outside code: the chart cursor type of an MS chart extension library, which no
// package registry serves. The project names it only as a parameter of the CursorPositionChanged
// delegate (System/Windows/Forms/DataVisualization/Charting/Event.cs) and uses none of its members.
// Compiled into CompactPlusConnect.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>The cursor position a chart reports when it changes.</summary>
    public class ChartCursor
    {
    }
}
