/*
 * Enumerations for CTxM devices that reuse several type names from the CTRatio namespace with
 * different members or numbers, so a value cast between the two namespaces can change meaning.
 * Many members are alias names sharing the value of another member, and where two names share a
 * value, Enum.ToString may return either name.
 */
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
    /// CTxMConfiguration.IntToAlarmSource maps numbers 0 to 5 onto this enum.
    /// </summary>
    public enum Source
    {
        ProcessValue,
        TempHead,
        TempBox,
        Manual,
        Bolometer,
        Ratio
    }

    public enum OutputMode
    {
        Disabled,
        Analog_mA,
        Analog_mV,
        AlarmHigh_mA,
        AlarmHigh_mV,
        Tck
    }

    public enum HoldMode
    {
        As_Output,
        Max_Hold,
        Min_Hold,
        Max_Freeze,
        Min_Freeze
    }

    public enum BusMode
    {
        /// <summary>
        /// Values jump from 0 to 4, so casting 1, 2 or 3 yields an unnamed BusMode; ModulBus is
        /// another name for Default (0).
        /// </summary>
        Default = 0,
        RS232 = 4,
        USB = 5,
        RS422 = 6,
        RS485 = 7,
        Ethernet = 8,
        Modbus = 9,
        ModulBus = Default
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
        Off,
        OnePoint,
        TwoPoints,
        Disable = Off,
        Offset = OnePoint,
        Full = TwoPoints
    }

    /// <summary>
    /// Unlike the CTRatio LED, this enum has no Flags attribute and no zero member, so default(LED)
    /// is 0 with no name.
    /// </summary>
    public enum LED
    {
        Red = 1,
        Green = 2,
        Blue = 4,
        First = Red,
        Second = Green,
        Third = Blue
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

    public enum IOPinFunction
    {
        /// <summary>
        /// Members count up from None = 0, so AnalogEmissivity is 8 here, while the CTRatio
        /// IOPinFunction puts AnalogSlope at 8 and AnalogEmissivity at 9. The short names at the
        /// end are aliases, so WC equals WindowsReflectedRadiation (14).
        /// </summary>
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
        WindowsReflectedRadiation,
        Invalid = None,
        EMMS = AnalogEmissivity,
        PC = ObjectReflectedRadiation,
        SC = BackgroundRadiation,
        WC = WindowsReflectedRadiation
    }

    /// <summary>
    /// The order differs from the CTRatio version, where Fixed = 0. Here Internal is 0, and it is the
    /// default value of a new field.
    /// </summary>
    public enum AmbientTemperatureSource
    {
        Internal,
        Fixed,
        IOPin,
        /// <summary>
        /// FixedAmbientTemperature is its own member with value 3, while FixedTemperature is an
        /// alias of Fixed (1).
        /// </summary>
        FixedAmbientTemperature,
        FixedTemperature = Fixed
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
