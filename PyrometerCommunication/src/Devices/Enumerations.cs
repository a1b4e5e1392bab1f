/*
 * Enumerations shared across device types: temperature units, communication modes, model codes,
 * baud rate settings and device kinds.
 */
namespace PyrometerCommunication.Devices
{
    public enum TemperatureUnit
    {
        Fahrenheit,
        Celsius
    }
	
    public enum DifferenceMode
    {
        Inactive,
        Active,
    }
    

    public enum CommunicationMode
    {
        Standard,
        Burst
    }
    
    /// <summary>
    /// Backed by byte, so each model code fits in one byte, from 0x10 to 0x80.
    /// </summary>
    public enum PyroModel : byte
    {
        CTratio = 0x10,
        CT05M = 0x20,
        CT1M = 0x21,
        CT2M = 0x22,
        CT3M = 0x23,
        CT4M = 0x24,
        P3 = 0x25,
        P7 = 0x26,
        G5 = 0x2A,
        CTLT = 0x40,
        CTLTF = 0x41,
        CSVision = 0x80
    }

    public enum BaudRateConfig
    {
        /// <summary>
        /// Each Permanent value is its Temporary counterpart with bit 0x80 set, so 0x80 | 0x01
        /// gives Permanent921600 (0x81); Unknown (-1) lies outside both groups.
        /// </summary>
        Unknown = -1,
        Temporary115200 = 0x00,
        Temporary921600 = 0x01,
        Permanent115200 = 0x80,
        Permanent921600 = 0x81,
    }

    public enum DeviceType 
    {
        CTRatio,
        CTxM,
        CTLT,
        None = 100,
        CTratio1ME = CTRatio,
        Ratio = CTRatio,
        pyrometer = CTRatio,
        CTvariable1M = CTxM,
        /// <summary>
        /// CTvariable1M aliases CTxM (1), while CTvariable2M, CT and CacheF take their own values
        /// 101 to 103, after None (100).
        /// </summary>
        CTvariable2M = 101,
        CT = 102,
        CacheF = 103
    }


    public enum CommunicationInterface 
    {
        CDC,
        Ethernet,
        ETH = Ethernet
    }

    public enum YesNo
    {
        No,
        Yes
    }

    public enum Normally
    {
        Open,
        Closed
    }


}
