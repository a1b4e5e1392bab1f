using System;

namespace PyrometerCommunication.CTRatio
{
	public enum Checksum
	{
        No,
        Yes
	}


    /// <summary>
    /// Bit values, so the colours combine: Red | Blue = 5.
    /// </summary>
    [Flags]
    public enum LED
    {
        Red = 1,
        Green = 2,
        Blue = 4
    }


    public enum BusMode
    {
        Default,
        RS485,
        RS422,
        Modbus,
        RS232_CT,
        USB_CT,
        RS422_CT,
        RS485_CT,
        Ethernet_CT,
        Modbus_CT

    }

    /// <summary>
    /// Declaration order gives the numbers: _9600 = 0, _19200 = 1 and _115200 = 2. Inserting a
    /// member in between shifts those that follow.
    /// </summary>
    public enum ModbusBaudrate
    {
        _9600,
        _19200,
        _115200
    }


    public enum RSxxBaudrate
    {
        _115200,
        _921600
    }

    public enum AmbientTemperatureSource
    {
        Fixed,
        Head,
        ExtmV
    }

    public enum TerminalResistorPresent
    {
        No,
        Yes
    }

    public enum VisualAlarmMode
    {
        Ranges,
        Threshold
    }

    public enum AverageMode
    {
        Normal,
        Adaptive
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
    /// This Source has seven members. The CTxM Source has three, with TempHead = 1 where this one
    /// has TempHead = 5, so the numbers of the two do not match.
    /// </summary>
    public enum Source
    {
        ProcessValue,
        TempRatio,
        T1,
        T2,
        Attenuation,
        TempHead,
        TempBox
    }

    public enum OutputMode
    {
        Off,
        Analog,
        Alarm
    }


    /// <summary>
    /// Explicit codes. In the CTxM IOPinFunction, the numbers from AnalogEmissivity onward differ
    /// from these.
    /// </summary>
    public enum IOPinFunction
    {
        None = 0,
        Alarm = 0x01,
        ValidLow = 0x02,
        ValidHigh = 0x03,
        HoldLoHi = 0x04,
        HoldHiLo = 0x05,
        HoldResetLow = 0x06,
        HoldResetHigh = 0x07,
        AnalogSlope = 0x08,
        AnalogEmissivity = 0x09,
        UncommittedValue = 0x0A,
        LaserOnLow = 0x0B,
        LaserOnHigh = 0x0C,
        SRMerror_no = 0x0D,
        SRMerror_nc = 0x0E
    }

    public enum ProcessSource
    {
        TRatio,
        TWB,
        TNB
    }


    public enum BufferEndMode
    {
        Stop,
        Overwrite,
    }

    public enum MaxAttenuationMode
    {
        Fixed,
        LastValidValue,
    }
}
