namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Represents the MSChartExtension tool state.
    /// </summary>
    public enum MSChartExtensionToolState
    {
        /// <summary>Represents a unknown (None) state.</summary>
        Unknown,
        /// <summary>Represents a "Select" state.</summary>
        Select,
        /// <summary>Represents a "Select2" state.</summary>
        Select2,
        /// <summary>Represents a "Zoom" state.</summary>
        Zoom,
        /// <summary>Represents a "ZoomX" state.</summary>
        ZoomX,
        /// <summary>Represents a "ZoomY" state.</summary>
        ZoomY,
        /// <summary>Represents a "ZoomDialig" state.</summary>
        ZoomDialog,
        /// <summary>Represents a "Pan" state.</summary>
        Pan,
    }
}
