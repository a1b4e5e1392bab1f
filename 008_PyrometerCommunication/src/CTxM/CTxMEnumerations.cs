namespace PyrometerCommunication.CTxM
{
    public enum ObjectParamterName
    {
        Emission,
        Transmission,
        BackgroundRadiation
    }
    public enum WindowParamterName
    {
        Transmission,
        AmbientFix,
        AmbientSource
    }

    public enum _IOPins
    {
        IOpin1,
        IOPin2,
        IOPin3
    }

    /// <summary>
    /// CTxMConfiguration.IntToAlarmSource maps numbers 0 to 2 onto this enum.
    /// </summary>
    public enum Source
    {
        ProcessValue,
        TempHead,
        TempBox
    }

    public enum OutputMode
    {
        Off,
        Analog_mA,
        Analog_mV,
        Alarm_mA,
        Alarm_mV,
        TCK
    }

    public enum HoldMode
    {
        Off,
        Peak,
        Valley,
        AdvPeak,
        AdvValley
    }

    /// <summary>
    /// Explicit numbers leave 1 to 3 unused and line up with the CT entries in the CTRatio BusMode.
    /// </summary>
    public enum BusMode
    {
        Default = 0,
        RS232_CT = 4,
        USB_CT = 5,
        RS422_CT = 6,
        RS485_CT = 7,
        Ethernet_CT = 8,
        Modbus_CT = 9
    }

    public enum ExBarrierMode
    {
        Off,
        PepperlFuchs,
        Stahl,
        Custom
    }

    public enum FieldCalibrationMode
    {
        Manual,
        OnePoint,
        TwoPoint
    }

    /// <summary>
    /// Not marked [Flags], so combined values from GetLED, such as 5, print as a number.
    /// </summary>
    public enum LED
    {
        Red = 1,
        Green = 2,
        Blue = 4
    }

    public enum RSxxBaudrate
    {
        _115200 = 0,
        _921600 = 1
    }

    public enum AverageMode
    {
        Normal,
        Adaptive
    }

    public enum VisualAlarmMode
    {
        Ranges,
        Threshold
    }

    /// <summary>
    /// Numbered one after another from None = 0, so AnalogEmissivity is 8 here. Inserting a member
    /// shifts every number after it.
    /// </summary>
    public enum IOPinFunction
    {
        None = 0,
        Alarm,
        ValidLow,
        ValidHigh,
        HoldLoHi,
        HoldHiLo,
        HoldResetLow,
        HoldResetHigh,
        AnalogEmissivity,
        UncommittedValue,
        LaserOnLow,
        LaserOnHigh,
        ObjectReflectedRadiation,
        BackgroundRadiation,
        WindowsReflectedRadiation
    }

    /// <summary>
    /// The order differs from the CTRatio version, where Fixed = 0. Here Head is 0, and it is the
    /// default value of a new field.
    /// </summary>
    public enum AmbientTemperatureSource
    {
        Head,
        Fixed,
        IOPin
    }
    public enum HeaterSource
    {
        Head,
        Fixed,
        IOPin
    }
    public enum EmissionSource
    {
        Fixed,
        IOPin
    }

    public enum BufferEndMode
    {
        Stop,
        Overwrite,
    }
}
