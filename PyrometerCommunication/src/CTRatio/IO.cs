using System;
using PyrometerCommunication.Devices;

namespace PyrometerCommunication.CTRatio
{
    /// <summary>
    /// IOPins object.
    /// Consists of three <see cref="IOPin"/> objects.
    /// </summary>
    [Serializable]
    public class IOPins
    {
        public IOPin IOPin1 { get; set; }

        public IOPin IOPin2 { get; set; }

        public IOPin IOPin3 { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public IOPins()
        {
            // Pin indices run from 0 to 2, while the property names run from 1 to 3.
            IOPin1 = new PyrometerCommunication.CTRatio.IOPin(0);
            IOPin2 = new PyrometerCommunication.CTRatio.IOPin(1);
            IOPin3 = new PyrometerCommunication.CTRatio.IOPin(2);
        }

        public override bool Equals(Object obj)
        {
            var ioPins = obj as IOPins;
            if (ioPins == null)
            {
                return false;
            }
            else
            {
                return (Equals(ioPins));
            }
        }

        private bool Equals(IOPins other)
        {
            // Both objects must have non-null pins, because each pin's Equals is called directly.
            return IOPin1.Equals(other.IOPin1) && IOPin2.Equals(other.IOPin2) && IOPin3.Equals(other.IOPin3);
        }

        public override int GetHashCode()
        {
            return HashUtil.GetHashCode(IOPin1, IOPin2, IOPin3);
        }
    }

    /// <summary>
    /// IOPin object.
    /// </summary>
    [Serializable]
    public class IOPin
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="index">IOPin Index</param>
        public IOPin(int index)
        {
            Index = index;
            // Alarm is always created, so Equals can call Alarm.Equals without a null check.
            Alarm = new PyrometerCommunication.CTRatio.IOAlarm();
        }

        /// <summary>
        /// Construcor.
        /// </summary>
        public IOPin()
        {
            // This constructor leaves Index at 0, the same as the first pin.
            Alarm = new PyrometerCommunication.CTRatio.IOAlarm();
        }

        /// <summary>
        /// Index of the pin.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Input function of the pin.
        /// </summary>
        public IOPinFunction Function { get; set; }

        /// <summary>
        /// Alarm output function of the pin.
        /// </summary>
        public IOAlarm Alarm { get; set; }

        /// <summary>
        /// Valid range lower threshold.
        /// </summary>
        /// <remarks>
        /// The upper limit is the lower limit + hysteresis.
        /// </remarks>
        public double ValidLowThreshold { get; set; }

        /// <summary>
        /// Valid range lower hysteresis.
        /// </summary>
        public double ValidLowHysteresis { get; set; }

        /// <summary>
        /// Valid range high threshold.
        /// </summary>
        /// <remarks>
        /// The low limit is the low limit - hysteresis.
        /// </remarks>
        public double ValidHighThreshold { get; set; }

        /// <summary>
        /// Valid range high hysteresis.
        /// </summary>
        public double ValidHighHysteresis { get; set; }

        /// <summary>
        /// Lo-Hi value hold lower threshold.
        /// </summary>
        /// <remarks>
        /// Upper limit is the lower limit + hysteresis.
        /// </remarks>
        public double HoldLoHiThreshold { get; set; }

        /// <summary>
        /// Lo-Hi value hold lower hysteresis.
        /// </summary>
        public double HoldLoHiHysteresis { get; set; }

        /// <summary>
        /// Hi-Lo value hold higher threshold.
        /// </summary>
        /// <remarks>
        /// Lower limit is the value on the higher limit - hysteresis.
        /// </remarks>
        public double HoldHiLoThreshold { get; set; }

        /// <summary>
        /// Hi-Lo value hold higher hysteresis.
        /// </summary>
        public double HoldHiLoHysteresis { get; set; }

        /// <summary>
        /// Hys-Hold function: Lower reset threshold.
        /// </summary>
        public double HoldResetLowThreshold { get; set; }

        /// <summary>
        /// Hys-Hold function: Lower reset hysteresis.
        /// </summary>
        public double HoldResetLowHysteresis { get; set; }

        /// <summary>
        /// Hys-Hold function: Higher reset threshold.
        /// </summary>
        public double HoldResetHighThreshold { get; set; }

        /// <summary>
        /// Hys-Hold function: Higher reset hysteresis.
        /// </summary>
        public double HoldResetHighHysteresis { get; set; }

        /// <summary>
        /// Analog Emissivity: Lower slope value.
        /// </summary>
        public double AnalogSlopeLow { get; set; }

        /// <summary>
        /// Analog Emissivity: Higher slope value.
        /// </summary>
        public double AnalogSlopeHigh { get; set; }

        /// <summary>
        /// Analog Emissivity: mV value for the Lower slope value.
        /// </summary>
        public double AnalogSlopemVLow { get; set; }

        /// <summary>
        /// Analog Emissivity: mV value for the Higher slope value.
        /// </summary>
        public double AnalogSlopemVHigh { get; set; }

        /// <summary>
        /// Analog Emisivity: Lower emissivity value.
        /// </summary>
        public double AnalogEmissivityLow { get; set; }

        /// <summary>
        /// Analog Emisivity: Higher emissivity value.
        /// </summary>
        public double AnalogEmissivityHigh { get; set; }

        /// <summary>
        /// Analog Emisivity: mV value for the Lower emissivity value.
        /// </summary>
        public double AnalogEmissivitymVLow { get; set; }

        /// <summary>
        /// Analog Emisivity: mV value for the Higher emissivity value.
        /// </summary>
        public double AnalogEmissivitymVHigh { get; set; }

        /// <summary>
        /// Uncommitted analog value: mV value for the Lower value.
        /// </summary>
        public double UncommittedValuemVLow { get; set; }

        /// <summary>
        /// Uncommitted analog value: mV value for the Higher value.
        /// </summary>
        public double UncommittedValuemVHigh { get; set; }

        /// <summary>
        /// Uncommitted analog value: Lower value to terminal interface.
        /// </summary>
        public double UncommittedValueLow { get; set; }

        /// <summary>
        /// Uncommitted analog value: Higher value to terminal interface.
        /// </summary>
        public double UncommittedValueHigh { get; set; }

        /// <summary>
        /// Laser Control: Lower temperature threshold where the laser turns on.
        /// </summary>
        public double LaserOnLowThreshold { get; set; }


        /// <summary>
        /// Laser Control: Lower temperature hysteresis where the laser turns on.
        /// </summary>
        public double LaserOnLowHysteresis { get; set; }

        /// <summary>
        /// Laser Control: High temperature threshold where the laser turns on.
        /// </summary>
        public double LaserOnHighThreshold { get; set; }


        /// <summary>
        /// Laser Control: High temperature hysteresis where the laser turns on.
        /// </summary>
        public double LaserOnHighHysteresis { get; set; }

        public override bool Equals(Object obj)
        {
            var ioPin = obj as IOPin;
            if (ioPin == null)
            {
                return false;
            }
            else
            {
                return (Equals(ioPin));
            }
        }

        private bool Equals(IOPin other)
        {
            bool result = true;

            // Each &= evaluates every listed field. The result is true only if all of them match.
            result &= Alarm.Equals(other.Alarm);
            result &= AnalogEmissivityHigh == other.AnalogEmissivityHigh;
            result &= AnalogEmissivityLow == other.AnalogEmissivityLow;
            result &= AnalogEmissivitymVHigh == other.AnalogEmissivitymVHigh;
            result &= AnalogEmissivitymVLow == other.AnalogEmissivitymVLow;
            result &= AnalogSlopeHigh == other.AnalogSlopeHigh;
            result &= AnalogSlopeLow == other.AnalogSlopeLow;
            result &= AnalogSlopemVHigh == other.AnalogSlopemVHigh;
            result &= AnalogSlopemVLow == other.AnalogSlopemVLow;
            result &= Function == other.Function;
            result &= HoldHiLoHysteresis == other.HoldHiLoHysteresis;
            result &= HoldHiLoThreshold == other.HoldHiLoThreshold;
            result &= HoldLoHiHysteresis == other.HoldLoHiHysteresis;
            result &= HoldLoHiThreshold == other.HoldLoHiThreshold;
            result &= HoldResetHighHysteresis == other.HoldResetHighHysteresis;
            result &= HoldResetHighThreshold == other.HoldResetHighThreshold;
            result &= HoldResetLowHysteresis == other.HoldResetLowHysteresis;
            result &= HoldResetLowThreshold == other.HoldResetLowThreshold;
            result &= Index == other.Index;
            result &= ValidHighHysteresis == other.ValidHighHysteresis;
            result &= ValidHighThreshold == other.ValidHighThreshold;
            result &= ValidLowHysteresis == other.ValidLowHysteresis;
            result &= ValidLowThreshold == other.ValidLowThreshold;
            result &= UncommittedValuemVLow == other.UncommittedValuemVLow;
            result &= UncommittedValuemVHigh == other.UncommittedValuemVHigh;
            result &= UncommittedValueLow == other.UncommittedValueLow;
            result &= UncommittedValueHigh == other.UncommittedValueHigh;
            result &= LaserOnLowThreshold == other.LaserOnLowThreshold;
            result &= LaserOnLowHysteresis == other.LaserOnLowHysteresis;
            result &= LaserOnHighThreshold == other.LaserOnHighThreshold;
            result &= LaserOnHighHysteresis == other.LaserOnHighHysteresis;

            return result;
        }

        public override int GetHashCode()
        {
            // The hash uses the same fields as Equals, so pins that compare equal get the same
            // hash.
            return HashUtil.GetHashCode(Alarm, AnalogEmissivityHigh, AnalogEmissivityLow, AnalogEmissivitymVHigh, AnalogEmissivitymVLow, AnalogSlopeHigh, AnalogSlopeLow, AnalogSlopemVHigh, AnalogSlopemVLow, Function, HoldHiLoHysteresis, HoldHiLoThreshold, HoldLoHiHysteresis, HoldLoHiThreshold, HoldResetHighHysteresis, HoldResetHighThreshold, HoldResetLowHysteresis, HoldResetLowThreshold, Index, ValidHighHysteresis, ValidHighThreshold, ValidLowHysteresis, ValidLowThreshold, UncommittedValuemVLow, UncommittedValuemVHigh, UncommittedValueLow, UncommittedValueHigh, LaserOnLowThreshold, LaserOnLowHysteresis, LaserOnHighThreshold, LaserOnHighHysteresis);
        }
    }

    /// <summary>
    /// Analog output object.
    /// </summary>
    [Serializable]
    public class AnalogOutput
    {
        /// <summary>
        /// Source distribution.
        /// </summary>
        public Source Source { get; set; }

        /// <summary>
        /// Value in mA or Volts for TMin value.
        /// </summary>
        /// <remarks>
        /// Will be replaced by the <see cref="FailSafeMinValue"/> when the fail safe function is <see cref="FailSafe.Low"/>.
        /// </remarks>
        public double ValueMin { get; set; }

        /// <summary>
        /// Value in mA or Volts for TMax value.
        /// </summary>
        /// <remarks>
        /// Replaced by the <see cref="FailSafeMaxValue"/> when the fail safe function is <see cref="FailSafe.High"/>.
        /// </remarks>
        public double ValueMax { get; set; }

        /// <summary>
        /// This public field backs TMin, so writing it directly has the same effect as setting
        /// TMin.
        /// </summary>
        public double internTMin;

        /// <summary>
        /// Value in temperature for the ValueMin value in mA or Volts.
        /// </summary>
        public double TMin {
            get
            {
                return internTMin;
            }
            set
            {
                internTMin = value;
            }
        }

        /// <summary>
        /// Value in temperature for the ValueMax value in mA or Volts.
        /// </summary>
        public double TMax { get; set; }

        /// <summary>
        /// Minimum value to be outputed in case of a fail safe condition.
        /// </summary>
        public double FailSafeMinValue { get; set; }

        /// <summary>
        /// Maximum value to be outputed in case of a fail safe condition.
        /// </summary>
        public double FailSafeMaxValue { get; set; }

        /// <summary>
        /// Temperature threshold when the <see cref="FailSafeMinValue"/> value is outputed.
        /// </summary>
        public double FailSafeMinRange { get; set; }

        /// <summary>
        /// Temperature threshold when the <see cref="FailSafeMaxValue"/> value is outputed.
        /// </summary>
        public double FailSafeMaxRange { get; set; }

        /// <summary>
        /// Enable the <see cref="FailSafeMinValue"/> feature.
        /// </summary>
        public bool FailSafeMinActive { get; set; }

        /// <summary>
        /// Enable the <see cref="FailSafeMaxValue"/> value.
        /// </summary>
        public bool FailSafeMaxActive { get; set; }

        public override bool Equals(Object obj)
        {
            var analogOutput = obj as AnalogOutput;
            if (analogOutput == null)
            {
                return false;
            }
            else
            {
                return (Equals(analogOutput));
            }
        }

        private bool Equals(AnalogOutput other)
        {
            // Each comparison becomes 1 or 0 and they are joined with a bitwise AND. The sum is
            // non-zero only if every field matches, and every field is evaluated.
            return
                ((Source == other.Source ? 1 : 0) &
                (ValueMin == other.ValueMin ? 1 : 0) &
                (ValueMax == other.ValueMax ? 1 : 0) &
                (TMin == other.TMin ? 1 : 0) &
                (TMax == other.TMax ? 1 : 0) &
                (FailSafeMinValue == other.FailSafeMinValue ? 1 : 0) &
                (FailSafeMaxValue == other.FailSafeMaxValue ? 1 : 0) &
                (FailSafeMinRange == other.FailSafeMinRange ? 1 : 0) &
                (FailSafeMaxRange == other.FailSafeMaxRange ? 1 : 0) &
                (FailSafeMinActive == other.FailSafeMinActive ? 1 : 0) &
                (FailSafeMaxActive == other.FailSafeMaxActive ? 1 : 0))
                != 0;
        }

        public override int GetHashCode()
        {
            // The fields match those in Equals but in a different order. The order changes only
            // the hash value, not its consistency with Equals.
            return HashUtil.GetHashCode(Source, ValueMin, ValueMax, TMin, TMax, FailSafeMaxActive, FailSafeMaxRange, FailSafeMaxValue, FailSafeMinActive, FailSafeMinRange, FailSafeMinValue);
        }
    }

    /// <summary>
    /// CT Ratio Alarm.
    /// Used by <see cref="Output"/>.
    /// </summary>
    [Serializable]
    public class CTRatioAlarm
    {
        /// <summary>
        /// Source distribution.
        /// </summary>
        public Source Source { get; set; }

        /// <summary>
        /// Threshold value to change in alarm value in menu units.
        /// </summary>
        /// <remarks>
        /// The <see cref="Hysteresis"/> is added to this value.
        /// </remarks>
        public double Threshold { get; set; }

        /// <summary>
        /// Hysteresis value.
        /// </summary>
        public double Hysteresis { get; set; }

        /// <summary>
        /// Low voltage/current threshold at the Low temperature range of the alarm.
        /// </summary>
        public double OffValue { get; set; }

        /// <summary>
        /// Higher voltage/curent threshold at the Hight temperature range of the alarm.
        /// </summary>
        public double OnValue { get; set; }

        /// <summary>
        /// Mode of the alarm.
        /// </summary>
        public Normally Normally { get; set; }


        public DifferenceMode DifferenceMode { get; set; }


        public override bool Equals(Object obj)
        {
            var ctRatioAlarm = obj as CTRatioAlarm;
            if (ctRatioAlarm == null)
            {
                return false;
            }
            else
            {
                return (Equals(ctRatioAlarm));
            }
        }

        private bool Equals(CTRatioAlarm other)
        {
            // The 1/0 terms are joined with bitwise AND, so every listed field must match for a
            // true result.
            return
                ((Source == other.Source ? 1 : 0) &
                (Threshold == other.Threshold ? 1 : 0) &
                (Hysteresis == other.Hysteresis ? 1 : 0) &
                (OffValue == other.OffValue ? 1 : 0) &
                (OnValue == other.OnValue ? 1 : 0) &
                (Normally == other.Normally ? 1 : 0) &
                (DifferenceMode == other.DifferenceMode ? 1 : 0))
                != 0;
        }

        public override int GetHashCode()
        {
            return HashUtil.GetHashCode(Source, Threshold, Hysteresis, OffValue, OnValue, Normally);
        }
    }

    /// <summary>
    /// Analog Out Pin.
    /// </summary>
    [Serializable]
    public class Output
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="index">Index value.</param>
        public Output(byte index)
        {
            // index is readonly, so it can only be assigned in a constructor. The parameterless
            // constructor leaves it at 0.
            this.index = index;
            Analog = new AnalogOutput();
            Alarm = new CTRatioAlarm();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Output()
        {
            // Analog and Alarm are created so that Equals and GetHashCode never start with null
            // members.
            Analog = new AnalogOutput();
            Alarm = new CTRatioAlarm();
        }

        /// <summary>
        /// Index value.
        /// </summary>
        public readonly byte index;

        /// <summary>
        /// Analog mode value.
        /// </summary>
        public OutputMode Mode { get; set; }

        /// <summary>
        /// Analog output value.
        /// </summary>
        public AnalogOutput Analog { get; set; }

        public CTRatioAlarm Alarm { get; set; }

        public override bool Equals(Object obj)
        {
            var output = obj as Output;
            if (output == null)
            {
                return false;
            }
            else
            {
                return (Equals(output));
            }
        }

        private bool Equals(Output other)
        {
            // Analog and Alarm must be non-null on this side for their Equals calls. The setters
            // allow replacing them, including with null.
            return
                ((index == other.index ? 1 : 0) &
                (Mode == other.Mode ? 1 : 0) &
                (Analog.Equals(other.Analog) ? 1 : 0) &
                (Alarm.Equals(other.Alarm) ? 1 : 0))
                != 0;
        }

        public override int GetHashCode()
        {
            // The hash includes the nested Analog and Alarm objects, so changing either one
            // changes the hash of this output.
            return HashUtil.GetHashCode(index, Mode, Analog, Alarm);
        }
    }

    /// <summary>
    /// IO Alarm.
    /// Used by the <see cref="IOPin"/> object.
    /// </summary>
    [Serializable]
    public class IOAlarm
    {
        /// <summary>
        /// The cast keeps only the low eight bits, so a Source value above 255 would wrap.
        /// </summary>
        public byte SourceByte
        {
            get
            {
                return (byte)Source;
            }
        }

        /// <summary>
        /// Source distribution.
        /// </summary>
        public Source Source { get; set; }

        /// <summary>
        /// Threshold value to turn the outout on or off.
        /// </summary>
        /// <remarks>
        /// The <see cref="Hysteresis"/> is considered once having exceed this limit.
        /// </remarks>
        public double Threshold { get; set; }

        /// <summary>
        /// Hysteresis value.
        /// </summary>
        public double Hysteresis { get; set; }

        /// <summary>
        /// Normally value of the output.
        /// </summary>
        public Normally Normally { get; set; }

        public DifferenceMode DifferenceMode { get; set; }


        public override bool Equals(Object obj)
        {
            var ioAlarm = obj as IOAlarm;
            if (ioAlarm == null)
            {
                return false;
            }
            else
            {
                return (Equals(ioAlarm));
            }
        }

        private bool Equals(IOAlarm other)
        {
            // The five 1/0 terms are joined with bitwise AND, so all five must match for a true
            // result.
            return
                ((Source == other.Source ? 1 : 0) &
                (Threshold == other.Threshold ? 1 : 0) &
                (Hysteresis == other.Hysteresis ? 1 : 0) &
                (Normally == other.Normally ? 1 : 0) &
                (DifferenceMode == other.DifferenceMode ? 1 : 0))
                != 0;
        }

        public override int GetHashCode()
        {
            return HashUtil.GetHashCode(Source, Threshold, Hysteresis, Normally);
        }
    }

    /// <summary>
    /// A snapshot of live readings. Two snapshots are equal only when every reading matches exactly
    /// as a double.
    /// </summary>
    [Serializable]
    public class CurrentValues
    {
        public double TProc { get; set; }

        public double TRatio { get; set; }

        public double T1 { get; set; }

        public double T2 { get; set; }

        public double THead { get; set; }

        public double TBox { get; set; }

        public double Attenuation { get; set; }


        public override bool Equals(Object obj)
        {
            var currentValues = obj as CurrentValues;
            if (currentValues == null)
            {
                return false;
            }
            else
            {
                return (Equals(currentValues));
            }
        }

        private bool Equals(CurrentValues other)
        {
            // All seven readings are evaluated and joined with bitwise AND. A single differing
            // reading makes the snapshots unequal.
            return
                ((TProc == other.TProc ? 1 : 0) &
                (TRatio == other.TRatio ? 1 : 0) &
                (T1 == other.T1 ? 1 : 0) &
                (T2 == other.T2 ? 1 : 0) &
                (Attenuation == other.Attenuation ? 1 : 0) &
                (THead == other.THead ? 1 : 0) &
                (TBox == other.TBox ? 1 : 0))
                != 0;
        }

        public override int GetHashCode()
        {
            return HashUtil.GetHashCode(TProc, TRatio, T1, T2, Attenuation, THead, TBox);
        }
    }
}
