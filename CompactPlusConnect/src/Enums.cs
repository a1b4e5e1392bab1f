using System;

namespace CompactPlusConnect
{
    /// <summary>
    /// Where the display panel is placed relative to the chart.
    /// </summary>
    public enum ShowDisplay
    {
        OnRight,
        OnTop
    }

    public enum DeviceState
    {
        Disconnected,
        Connected,
        Measuring,
    }

    /// <summary>
    /// Specifies the communication mode of the device.
    /// </summary>
    public enum CommunicationMode
	{
		Standard,
        Burst, 
        Auto
	}

    /// <summary>
    /// Represents the mouse button state.
    /// </summary>
    public enum MouseState
    {
        None,
        Over,
        Drag,
    }

    /// <summary>
    /// Represents the type of data series which is visible on the graph or want to be plotted.
    /// </summary>
    [Flags]
    public enum GraphType
    {
        /// <summary>
        /// Each value is a separate bit, so several series can be combined with bitwise OR, for
        /// example ObjectTemperature | Attenuation gives 0x05.
        /// </summary>
        ObjectTemperature = 0x01,
        AmbientTemperature = 0x02,
        Attenuation = 0x04,
        TopTemperature = 0x08,
        BottomTemperature = 0x10,
        ArbitraryValue = 0x20,
    }

    public enum Unit
    {
        None,
        Celsius,
        Fahrenheit,
        Percent,
        Kelvin,
        mA,
        mV,
        V,
        Arb,
    }

    public enum GraphName
    {
        /// <summary>
        /// None is -1 so that TProc starts at 0 and every later name takes the next integer in
        /// declaration order; inserting a member shifts the values of all that follow.
        /// </summary>
        None = -1,
        TProc = 0,
        TRatio,
        TWB,
        TNB,
        TActRatio,
        TActWB,
        TActNB,
        Attenuation,
        THead,
        TBox,
        ActAttenuation,
        UncommittedValue,
        EpsT1,
        EpsT2,
        TActProc,
        TRawProc,
        mVIO1,
        mVIO2,
        mVIO3,
        Slope,
        TAvg,
        TAct,
        Trans,
        Eps,
        TInt,
        AmbTObject,
        AmbTBackgound,
        AmbTWindow,
        uP,
    }
}
