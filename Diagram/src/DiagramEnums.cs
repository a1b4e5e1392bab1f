namespace Diagram
{
    /// <summary>
    /// How an axis finds its range: Manual keeps the set range, Local fits the data in view,
    /// Global fits all data held.
    /// </summary>
    public enum ScaleMode
    {
        Manual,
        Local,
        Global
    }

    /// <summary>
    /// What happens when the data buffer is full: Stop (the main program's Slow) stops the
    /// recording, Overwrite (the main program's Circular) reuses the buffer as a ring.
    /// The main program's names come first because its settings are stored in XML by name.
    /// </summary>
    public enum MemoryMode
    {
        Slow = 0,
        Circular = 1,
        Stop = Slow,
        Overwrite = Circular
    }

    /// <summary>
    /// The two data buffers the diagram switches between.
    /// </summary>
    public enum DataBuffer
    {
        Data1 = 0,
        Data2
    }

    /// <summary>
    /// State of one data point: Invalid (never written or cleared), Valid (inserted),
    /// Interpolated (filled between two inserted points).
    /// </summary>
    public enum DataState
    {
        Invalid = 0,
        Valid,
        Interpolated
    }
}
