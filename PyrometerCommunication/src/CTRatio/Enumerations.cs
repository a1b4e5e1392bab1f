/*
 * Enumerations that name the settings of a CTRatio device: bus and baud modes, alarm, output, hold
 * and average modes, signal sources and IO pin functions. Most members take implicit values
 * counting from zero, so their numbers follow declaration order, and inserting a member shifts
 * every later one.
 */
using System;

namespace PyrometerCommunication.CTRatio
{
	public enum Checksum
	{
        No,
        Yes
	}


    /// <summary>
    /// Flags lets Red, Green and Blue combine bitwise, so Red | Blue gives 5; the lower-case names
    /// are aliases with the same bits.
    /// </summary>
    [Flags]
    public enum LED
    {
        None = 0,
        Red = 1,
        Green = 2,
        Blue = 4,
        red = Red,
        green = Green,
        blue = Blue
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
        Modbus_CT,
        /// <summary>
        /// These names alias the first nine members, so ModuleParameter equals Default (0) and
        /// EthernetInternal equals Ethernet_CT (8); Modbus_CT has no alias.
        /// </summary>
        ModuleParameter = Default,
        Rs485 = RS485,
        Rs422 = RS422,
        RS485Modbus = Modbus,
        Rs232Internal = RS232_CT,
        USBInternal = USB_CT,
        Rs422Internal = RS422_CT,
        Rs485Internal = RS485_CT,
        EthernetInternal = Ethernet_CT
    }

    public enum ModbusBaudrate
    {
        /// <summary>
        /// An identifier cannot start with a digit, hence the underscore; the underlying values are
        /// 0, 1 and 2, not the rates themselves.
        /// </summary>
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
        Accuracy
    }

    public enum HoldMode
    {
        Off,
        Peak,
        Floor,
        PeakHysteresis,
        FloorHysteresis
    }

    /// <summary>
    /// This Source has ten members. The CTxM Source has six, with TempHead = 1 where this one
    /// has TempHead = 5, so the numbers of the two do not match.
    /// </summary>
    public enum Source
    {
        ProcessValue,
        TRatio,
        T1,
        T2,
        Attenuation,
        TempHead,
        TempBox,
        PercentAnalogInput,
        PercentAnalogInputDiff,
        Custom
    }

    public enum OutputMode
    {
        Off,
        Analog,
        Alarm
    }


    public enum IOPinFunction
    {
        /// <summary>
        /// Values are given explicitly from 0x00 to 0x0E, so AnalogSlope is 8 and AnalogEmissivity
        /// is 9 here.
        /// </summary>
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
