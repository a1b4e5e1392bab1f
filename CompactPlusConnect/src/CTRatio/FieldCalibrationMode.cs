namespace CompactPlusConnect.CTRatio
{
    /// <summary>
    /// Represents the field calibration mode.
    /// </summary>
    public enum FieldCalibrationMode
    {
        /// <summary>Parameters are entered manually. The actual laser temperature value is calculated with entered parameter values.</summary>
        Manual,
        /// <summary>1-Point FC mode.</summary>
        OnePoint,
        /// <summary>2-Point FC mode.</summary>
        TwoPoint,
    }
}
