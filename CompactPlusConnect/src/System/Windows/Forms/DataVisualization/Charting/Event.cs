namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Represents the method that will handle the ZoomChanged or ChartCursor.PositionChanged event of a Chart class.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="cursor">The ChartCursorSender parameters for the event.</param>
    public delegate void CursorPositionChanged(Chart sender, ChartCursor cursor);

    /// <summary>
    /// Represents the method that will handle the ZoomChanged event of a Chart class.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    public delegate void ZoomChanged(Chart sender);
}
