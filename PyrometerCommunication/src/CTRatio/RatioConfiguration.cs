using System;
using System.Linq;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.Devices;


namespace PyrometerCommunication.CTRatio
{
    /// <summary>
    /// Configuation for the ratio pyrometer device
    /// </summary>
    [Serializable]
    public class RatioConfiguration : PyroConfig
    {
        /// <summary>
        /// Hold time value instructing the pyro to interpret hold time as infinite time.
        /// </summary>
        public const double INFINITE_HOLD_TIME = 65d;

        /// <summary>
        /// creates the field defaults
        /// </summary>
        public RatioConfiguration()
        {
            // Two outputs and three IO pins with indexes 0 to 2; Equals compares them element by
            // element, so the array lengths must match.
            Outputs = new Output[] { new Output(0), new Output(1) };
            IOPins = new IOPin[] { new IOPin(0), new IOPin(1), new IOPin(2) };
            VisualAlarm = new VisualAlarm();
            UserFieldCalibration = new FieldCalibration();
            DistiFieldCalibration = new FieldCalibration();
            DefaultDistiFieldCalibration = new FieldCalibration();
            ModelInfo = new RatioModelInfo();
            // Three model strings, each null until set.
            ModelStrings = new string[3];
            Emissivity = 1.0;
            Slope = 1.0;
            Transmission = 1.0;
            MaxAttenuation = 1.0;
            MaxAttenuationFixedValue = 0;
            CheckSum = true;
            // 168 rows, each null until filled.
            DirtyWindowTable = new byte[168][];
            SessionInterfaceModeSelected = BusMode.Default;
            TboxTIntBoundaryLow = -20;
            TboxTIntBoundaryHigh = 85;
        }

        /// <summary>
        /// gets the ratio-specific model info for this ratio
        /// </summary>
        public RatioModelInfo RatioModelInfo { get { return (RatioModelInfo)ModelInfo; } }

        /// <summary>
        /// the selectable emissivity of this device
        /// </summary>
        public double Emissivity { get; set; }

        /// <summary>
        /// the selectable slope of this device
        /// </summary>
        public double Slope { get; set; }

        /// <summary>
        /// the selectable transmission of this device
        /// </summary>
        public double Transmission { get; set; }

        /// <summary>
        /// the selectable max attenuation of this device
        /// </summary>
        public double MaxAttenuation { get; set; }

        /// <summary>
        /// the selectable max attenuation mode of this device
        /// </summary>
        public MaxAttenuationMode MaxAttenuationMode { get; set; }

        /// <summary>
        /// the selectable fixed max attenuation of this device
        /// </summary>
        public double MaxAttenuationFixedValue { get; set; }

        /// <summary>
        /// The minimum attenuation of a remote head. This value is used for temperature source 9 only.
        /// </summary>
        public double MinAttenuation { get; set; }

        /// <summary>
        /// Method used to determine the minimum attenuation in case of a remote (without stored emissivity table).
        /// </summary>
        public MaxAttenuationMode MinAttenuationMode { get; set; }

        /// <summary>
        /// The minimum attenuation in case of a remote if the minimum attenuation mode is fixed value.
        /// </summary>
        public double MinAttenuationFixedValue { get; set; }

        /// <summary>
        /// the selectable checksum-communication mode of this device
        /// </summary>
        public bool CheckSum { get; set; }

        /// <summary>
        /// the averaging time of this device
        /// in ms. from 1 to 3600000
        /// </summary>
        public double AveragingTime { get; set; }

        /// <summary>
        /// the average mode of this device
        /// </summary>
        public AverageMode AveragingMode { get; set; }

        /// <summary>
        /// the smart average threshold of this device 
        /// </summary>
        public double SmartAveragingThreshold { get; set; }

        /// <summary>
        /// the hold time/hold parameters of this device in seconds.
        /// </summary>
        public double HoldTime { get; set; }

        /// <summary>
        /// Tells whether the hold time is interpreted by the pyro as being infinite.
        /// </summary>
        public bool HoldTimeIsInfinite {
            // Exact floating-point comparison, so only a value of exactly 65 counts as infinite.
            get { return HoldTime == INFINITE_HOLD_TIME; }
        }

        /// <summary>
        /// the hold threshold of this device. A lower digit indicates a tighter threshold.
        /// </summary>
        public double HoldThreshold { get; set; }

        /// <summary>
        /// the hold hysteresis of this device in K
        /// </summary>
        public double HoldHysteresis { get; set; }

        /// <summary>
        /// the hold mode of this device
        /// </summary>
        public HoldMode HoldMode { get; set; }

        /// <summary>
        /// the outputs of this device
        /// </summary>
        public Output[] Outputs { get; set; }

        /// <summary>
        /// the multidrop address of this device
        /// </summary>
        public byte MultiDropAddress { get; set; }

        /// <summary>
        /// the mode of the rs485/rs422 interface.
        /// each bit is a toggle
        /// B0: Modbus (1) or UTC (0)
        /// B1: termination resistor enabled (1) or disabled (0)
        /// </summary>
        public byte RS4xx0Modbus1Mode { get; set; }

        /// <summary>
        /// baud rate of the rs485/rs422 interface
        /// 0..3 for rs422
        /// 0..4 for rs485
        /// </summary>
        public byte RS4xxBaudrate { get; set; }

        /// <summary>
        /// Terminal resistor present
        /// 0 : The RS485 has no Terminal resistor
        /// 1 : The RS485 has a Terminal resistor
        /// </summary>
        public byte TerminalResistorPresent { get; set; }

        /// <summary>
        /// Node ID for the Modbus interface.
        /// </summary>
        public byte ModebusNodeID { get; set; }

        /// <summary>
        /// Baudrate for the Modbus interface.
        /// </summary>
        public byte ModbusBaudrate { get; set; }

        /// <summary>
        /// the selected interface mode of this session
        /// </summary>
        public BusMode SessionInterfaceModeSelected { get; set; }

        /// <summary>
        /// the io pins of this device
        /// </summary>
        public IOPin[] IOPins { get; set; }

        /// <summary>
        /// the visual alarm of this device
        /// </summary>
        public VisualAlarm VisualAlarm { get; set; }

        /// <summary>
        /// the main display source of this device
        /// </summary>
        public Source MainDisplaySource { get; set; }

        /// <summary>
        /// the process source of this device
        /// </summary>
        public ProcessSource ProcessSource { get; set; }

        /// <summary>
        /// the user field calibration of this device
        /// </summary>
        public FieldCalibration UserFieldCalibration { get; set; }

        /// <summary>
        /// the distientative field calibration of this device
        /// </summary>
        public FieldCalibration DistiFieldCalibration { get; set; }

        /// <summary>
        /// the default distientative field calibration of this device
        /// </summary>
        public FieldCalibration DefaultDistiFieldCalibration { get; set; }

        /// <summary>
        /// the selected lock mode of the front panel
        /// </summary>
        public bool PanelLock { get; set; }

        /// <summary>
        /// the selected optical sets set number
        /// </summary>
        public byte OpticalSetNumber { get; set; }

        /// <summary>
        /// the selected focus position. If set to 99, focus is set to infinity.
        /// </summary>
        public double FocusPosition { get; set; }

        /// <summary>
        /// the selected camera filter position
        /// </summary>
        public int CameraFilterPosition { get; set; }

        /// <summary>
        /// Combines flags, so any mix of colours is possible; no argument set gives LED.None.
        /// </summary>
        public static LED GetLED(bool red, bool green, bool blue)
        {
            var result = LED.None;
            if (red) result |= LED.Red;
            if (green) result |= LED.Green;
            if (blue) result |= LED.Blue;
            return result;
        }

        public override bool Equals(object obj)
        {
            var other = obj as RatioConfiguration;
            if (other == null) return false;
            return Equals(other);
        }

        /// <summary>
        /// Only the listed fields take part; interface, calibration besides UserFieldCalibration,
        /// focus, dirty window and model data are ignored, and a null Outputs, IOPins or
        /// VisualAlarm throws.
        /// </summary>
        public bool Equals(RatioConfiguration other)
        {
            bool result = true;
            result = result && AveragingMode == other.AveragingMode;
            result = result && AveragingTime == other.AveragingTime;
            result = result && CheckSum == other.CheckSum;
            result = result && Emissivity == other.Emissivity;
            result = result && UserFieldCalibration.Equals(other.UserFieldCalibration);
            result = result && HoldHysteresis == other.HoldHysteresis;
            result = result && HoldMode == other.HoldMode;
            result = result && HoldThreshold == other.HoldThreshold;
            result = result && HoldTime == other.HoldTime;
            result = result && HoldTimeIsInfinite == other.HoldTimeIsInfinite;
            result = result && IOPins.SequenceEqual(other.IOPins);
            result = result && MainDisplaySource == other.MainDisplaySource;
            result = result && MaxAttenuationFixedValue == other.MaxAttenuationFixedValue;
            result = result && MaxAttenuationMode == other.MaxAttenuationMode;
            result = result && MultiDropAddress == other.MultiDropAddress;
            result = result && Outputs.SequenceEqual(other.Outputs);
            result = result && ProcessSource == other.ProcessSource;
            result = result && Slope == other.Slope;
            result = result && SmartAveragingThreshold == other.SmartAveragingThreshold;
            result = result && Transmission == other.Transmission;
            result = result && VisualAlarm.Equals(other.VisualAlarm);
            return result;
        }

        /// <summary>
        /// Uses the base hash while Equals compares values, so equal configurations may hash
        /// differently in dictionaries and sets.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool DirtyWindowActive { get; set; }

        public byte[][] DirtyWindowTable { get; set; }

        /// <summary>
        /// Casts any int to Source without range checks.
        /// </summary>
        public override Enum IntToAlarmSource(int alarmSourceNum)
        {
            return (Source)alarmSourceNum;
        }
    }
}
