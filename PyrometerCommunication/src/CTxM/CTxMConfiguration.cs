/*
 * Holds the full settings of one CTxM sensor as a serializable object graph and gives its parts
 * value-based equality. CTxMConfiguration extends PyroConfig and owns the nested objects: two
 * Outputs, each with an AnalogOutput and a CTxMAlarm, three IOPins, each with an IOAlarm, a
 * VisualAlarm with its VisualAlarmEntry arrays, field calibrations, a MaterialTable, current
 * readings, and window and object parameters. Its default constructor builds all of them, and
 * several Equals methods rely on those instances being present. Most classes pair an
 * Equals(object) override with a typed overload, and the outer Equals calls the nested Equals
 * methods through object.Equals. Hash codes are built by HashUtil over a list of fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PyrometerCommunication.Devices;

namespace PyrometerCommunication.CTxM
{
   /// <summary>
   /// Settings for one CTxM sensor; the default constructor fills every nested object so that no
   /// member starts out null.
   /// </summary>
   [Serializable]
    public class CTxMConfiguration : PyroConfig
    {
        /// <summary>
        /// Hold time that the class treats as "hold forever"; a hold time equal to this value reads
        /// as infinite.
        /// </summary>
        public const double INFINITE_HOLD_TIME = 65.0;

        /// <summary>
        /// Runs the PyroConfig constructor first, then fills the CTxM members; properties not
        /// assigned here, such as HoldTime, AveragingTime, MultiDropAddress and HeadCode, keep
        /// their type defaults of 0, and enum properties start at their member numbered 0.
        /// </summary>
        public CTxMConfiguration() : base()
        {
            // Two outputs with indexes 0 and 1; Equals reads Outputs[0] and Outputs[1], so the
            // array must keep at least two entries.
            Outputs = new Output[] { new Output(0), new Output(1) };
            // Standalone alarm, held apart from the Alarm that each Output owns.
            AL2 = new CTxMAlarm();
            // Three input pins with indexes 0, 1 and 2.
            IOPins = new IOPin[] { new IOPin(0), new IOPin(1), new IOPin(2) };
            // The VisualAlarm constructor fills 8 entries for every Source value, and
            // VisualAlarm.Equals indexes those arrays without any check.
            VisualAlarm = new VisualAlarm();
            // Three separate instances, each with Offset 0 and Gain 1, so a change to one
            // calibration does not reach the other two.
            UserFieldCalibration = new FieldCalibration();
            DistiFieldCalibration = new FieldCalibration();
            DefaultDistiFieldCalibration = new FieldCalibration();
            ModelInfo = new ModelInfo();
            // Three slots, each starting as null.
            ModelStrings = new string[3];
            // Fixed 20-byte buffer, starting with all bytes zero.
            BurstString = new byte[20];
            // TProc, THead and TBox all start at 0.
            CurrentValues = new CurrentValues();
            // Emissivity and transmission start at 1.0, so neither one scales the reading until it
            // is set.
            Emissivity = 1.0;
            Transmission = 1.0;
            // The MaterialTable constructor creates 8 entries numbered 0 to 7, all with Active
            // false.
            MaterialTable = new MaterialTable();
            // CheckSum takes part in Equals, so a configuration that switches it off no longer
            // equals a fresh one.
            CheckSum = true;
            // BusMode.Default is 0, the same number as the ModulBus alias, so the two cannot be
            // told apart once set.
            SessionInterfaceModeSelected = BusMode.Default;
            // WindowParamter fields start at 0, and AmbientSource starts at Internal, its member
            // numbered 0.
            windowParamter = new WindowParamter();
            // ObjectParamter sets heatersource to Fixed; its numeric fields start at 0.
            objectParamter = new ObjectParamter();
            // Default bounds for the box temperature: -20 to 85.
            TboxTIntBoundaryLow = -20;
            TboxTIntBoundaryHigh = 85;
            
        }


        public double Emissivity { get; set; }

        public double Transmission { get; set; }

        public bool CheckSum { get; set; }

        public double AveragingTime { get; set; }
        public AverageMode AveragingMode { get; set; }
        public double SmartAveragingThreshold { get; set; }

        /// <summary>
        /// Starts at 0, so a new configuration is finite until HoldTime is set to exactly
        /// INFINITE_HOLD_TIME.
        /// </summary>
        public double HoldTime { get; set; }
        /// <summary>
        /// True only for an exact match with INFINITE_HOLD_TIME; 64.9 or 65.0001 count as finite.
        /// </summary>
        public bool HoldTimeIsInfinite
        {
            get
            {
                // The comparison uses double ==, so a value reached by arithmetic, for example
                // 64.99999999, reads as finite.
                return HoldTime == INFINITE_HOLD_TIME;
            }
        }
        public double HoldThreshold { get; set; }
        public double HoldHysteresis { get; set; }
        public HoldMode HoldMode { get; set; }

        public Output[] Outputs { get; set; }

        public CTxMAlarm AL2 { get; set; }

        /// <summary>
        /// One byte, so the address range is 0 to 255.
        /// </summary>
        public byte MultiDropAddress { get; set; }

        public BusMode SessionInterfaceModeSelected { get; set; } 

        public int HeadCode { get; set; }

        /// <summary>
        /// Equals compares these element by element through IOPin.Equals, in order, so the same
        /// pins in a different order are not equal.
        /// </summary>
        public IOPin[] IOPins { get; set; }

        public MaterialTable MaterialTable { get; set; }

        public VisualAlarm VisualAlarm { get; set; }

        public Source MainDisplaySource { get; set; }

        public FieldCalibration UserFieldCalibration { get; set; }
        public FieldCalibration DistiFieldCalibration { get; set; }
        public FieldCalibration DefaultDistiFieldCalibration { get; set; }

        public CurrentValues CurrentValues { get; set; }

        public bool PanelLock { get; set; }

        /// <summary>
        /// Defaults to Internal because that member is numbered 0.
        /// </summary>
        public AmbientTemperatureSource AmbientTemperatureMode { get; set; }

        public double FixedAmbientTemperature { get; set; }

        public double TransmissionRadiationFix { get; set; }

        public double ObjectTransmission { get; set; }

        public byte tempModel { get; set; }

        public WindowParamter windowParamter { get; set; }

        public ObjectParamter objectParamter { get; set; }

        /// <summary>
        /// Defaults to Off, the member numbered 0.
        /// </summary>
        public ExBarrierMode ExBarrierModeselected { get; set; }

        public double ExBarrierCustomeValue { get; set; }

        /// <summary>
        /// Builds a colour mask from three flags. Each flag sets a different bit, so XOR works like
        /// OR here. Example: red and blue give 1 ^ 4 = 5; no flags give 0.
        /// </summary>
        public static LED GetLED(bool red, bool green, bool blue)
        {
            // 0 is no named LED member; it is what the method returns when all three flags are
            // false.
            LED retVal = 0;

            if (red)
            {
                // Each flag is tested once and the three bits are disjoint, so the XOR only ever
                // sets a bit and never clears one.
                retVal ^= LED.Red;
            }

            if (green)
            {
                retVal ^= LED.Green;
            }

            if (blue)
            {
                retVal ^= LED.Blue;
            }

            // Example: green alone gives 2, which is LED.Green and also its alias LED.Second.
            return retVal;
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null argument and for any other type, so both
            // cases return false instead of throwing.
            CTxMConfiguration lpObj = obj as CTxMConfiguration;

            if (lpObj == null)
            {
                return false;
            }

            // Because lpObj is typed as CTxMConfiguration, overload resolution picks the typed
            // Equals and not this override again.
            return Equals(lpObj);
        }

        /// <summary>
        /// Combines the results with bitwise AND, so every comparison runs and there is no
        /// short-circuit. Throws if other is null, because Outputs is read on both sides.
        /// </summary>
        public bool Equals(CTxMConfiguration other)
        {
            // Not every property takes part. Transmission is compared, but the other calibrations,
            // AL2, the current values, the material table, the bus mode and the window and object
            // parameters are not.
            int retVal = (1 & ((this.AveragingMode == other.AveragingMode) ? 1 : 0)
                               & ((this.AveragingTime == other.AveragingTime) ? 1 : 0)
                               & ((this.CheckSum == other.CheckSum) ? 1 : 0)
                               & ((this.Emissivity == other.Emissivity) ? 1 : 0)
                               & (CalibrationEquals(this.UserFieldCalibration, other.UserFieldCalibration) ? 1 : 0)
                               & ((this.HoldHysteresis == other.HoldHysteresis) ? 1 : 0)
                               & ((this.HoldMode == other.HoldMode) ? 1 : 0)
                               & ((this.HoldThreshold == other.HoldThreshold) ? 1 : 0)
                               & ((this.HoldTime == other.HoldTime) ? 1 : 0)
                               & ((this.HoldTimeIsInfinite == other.HoldTimeIsInfinite) ? 1 : 0)
                               & ((this.IOPins == other.IOPins || (this.IOPins != null && other.IOPins != null && this.IOPins.SequenceEqual(other.IOPins))) ? 1 : 0)
                               & ((this.MainDisplaySource == other.MainDisplaySource) ? 1 : 0)
                               & ((this.MultiDropAddress == other.MultiDropAddress) ? 1 : 0)
                               & (object.Equals(this.Outputs[0], other.Outputs[0]) ? 1 : 0)
                               & (object.Equals(this.Outputs[1], other.Outputs[1]) ? 1 : 0)
                               & ((this.SmartAveragingThreshold == other.SmartAveragingThreshold) ? 1 : 0)
                               & ((this.Transmission == other.Transmission) ? 1 : 0)
                               & (object.Equals(this.VisualAlarm, other.VisualAlarm) ? 1 : 0)
                               & ((this.PanelLock == other.PanelLock) ? 1 : 0));
            // Any term that is 0 makes the whole AND 0. Example: configurations that differ only
            // in PanelLock give 1 & ... & 0 = 0, so the result is false.
            return retVal != 0;
        }

        /// <summary>
        /// Compares only Offset and Gain, with exact double ==; two null calibrations count as
        /// equal, and a single null does not.
        /// </summary>
        private static bool CalibrationEquals(FieldCalibration a, FieldCalibration b)
        {
            if (a == null || b == null)
            {
                // At least one side is null here, so the reference check is true only when both
                // are null.
                return a == b;
            }

            return a.Offset == b.Offset && a.Gain == b.Gain;
        }

        /// <summary>
        /// Uses the base hash, not the fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Maps a raw number to the CTxM Source enum. Numbers outside the defined values pass
        /// through without any check.
        /// </summary>
        public override Enum IntToAlarmSource(int alarmSourceNum)
        {
            // The number is cast and then boxed as Enum. Example: 1 gives Source.TempHead, and 5
            // gives Source.Ratio.
            return ((Source)alarmSourceNum);
        }
    }

    /// <summary>
    /// Linear correction; Offset 0 and Gain 1 leave the value unchanged.
    /// </summary>
    [Serializable]
    public class FieldCalibration : ICloneable
    {
        public double Offset { get; set; }

        public double Gain { get; set; }

        public FieldCalibration()
        {
            Offset = 0.0;
            Gain = 1.0;
        }

        /// <summary>
        /// Shallow copy is enough because both fields are value types.
        /// </summary>
        public object Clone()
        {
            // Returns an independent instance, so changing the clone leaves the original as it
            // was.
            return new FieldCalibration() { Offset = this.Offset, Gain = this.Gain };
        }
    }

    /// <summary>
    /// Colour alarm: each Source value has a fixed array of 8 range entries.
    /// </summary>
    [Serializable]
    public class VisualAlarm
    {
        public VisualAlarm()
        {
            // Replaces the empty dictionary from the field initializer, so the filled dictionary
            // is the one that Entries returns.
            Entries = new Dictionary<Source, VisualAlarmEntry[]>();
            // Every Source value gets a key up front, so the indexer in Equals never misses for a
            // value that is defined.
            foreach (Source l_source in Enum.GetValues(typeof(Source)))
            {
                // Source has six members, so a new VisualAlarm holds 6 arrays of 8, which is 48
                // entries. Each entry is built with the parameterless constructor, so its Source
                // and Index stay at ProcessValue and 0.
                VisualAlarmEntry[] l_entries = new VisualAlarmEntry[8];
                for (int i = 0; i < 8; i++)
                {
                    l_entries[i] = new VisualAlarmEntry();
                }
                // Add throws on a duplicate key; Source has no aliases, so each value is added
                // once.
                Entries.Add(l_source, l_entries);
            }
        }


        public VisualAlarmMode Mode { get; set; }
        public double Low { get; set; }
        public double High { get; set; }
        public double Hysteresis { get; set; }

        private Dictionary<Source, VisualAlarmEntry[]> entries = new Dictionary<Source, VisualAlarmEntry[]>();
        public Dictionary<Source, VisualAlarmEntry[]> Entries
        {
            get
            {
                return entries;
            }
            set
            {
                // Stores the reference it is given and makes no copy, so later changes to the
                // caller's dictionary show through here.
                entries = value;
            }
        }

        public Normally LowAlarmIsNormally { get; set; }
        public Normally HighAlarmIsNormally { get; set; }
        public Source Source { get; set; }


        public override bool Equals(object obj)
        {
            VisualAlarm lpObj = obj as VisualAlarm;

            if (lpObj == null)
            {
                return false;
            }

            return Equals(lpObj);
        }

        /// <summary>
        /// Compares Source, Mode, Low, High, Hysteresis, the Normally settings and all 8 entries
        /// per source.
        /// </summary>
        private bool Equals(VisualAlarm other)
        {
            // The &= on bool does not short-circuit, so every field and every entry is compared
            // even after a mismatch.
            bool retVal = true;

            retVal &= Source == other.Source;
            retVal &= Mode == other.Mode;
            retVal &= Low == other.Low;
            retVal &= High == other.High;
            retVal &= Hysteresis == other.Hysteresis;
            retVal &= LowAlarmIsNormally == other.LowAlarmIsNormally;
            retVal &= HighAlarmIsNormally == other.HighAlarmIsNormally;

            // Loops over the Source values and not over the dictionary keys, so extra keys in
            // either dictionary are ignored.
            foreach (Source source in Enum.GetValues(typeof(Source)))
            {
                // Throws KeyNotFoundException if Entries was replaced by a dictionary that lacks a
                // Source key, and throws if an array has fewer than 8 elements.
                VisualAlarmEntry[] entryarray = Entries[source];
                VisualAlarmEntry[] otherentryarray = other.Entries[source];

                // Only indexes 0 to 7 are compared; elements past the eighth in a longer array do
                // not count.
                for (int i = 0; i < 8; i++)
                {
                    // Entries are compared with the Equals override of VisualAlarmEntry.
                    retVal &= object.Equals(entryarray[i], otherentryarray[i]);
                }
            }

            return retVal;
        }

        public override int GetHashCode()
        {
            // The result of this call is discarded.
            HashUtil.GetHashCode<Source, VisualAlarmEntry[]>(Entries);

            return HashUtil.GetHashCode(
                 Source,
                 Mode,
                 Low,
                 High,
                 Hysteresis,
                 HighAlarmIsNormally,
                 LowAlarmIsNormally,
                 Entries
             );
        }

    }

    /// <summary>
    /// One colour range: an LED mask shown for values from MinRange to MaxRange.
    /// </summary>
    [Serializable]
    public class VisualAlarmEntry
    {
        /// <summary>
        /// The VisualAlarm constructor does not use this overload, so its entries keep the default
        /// Source and Index.
        /// </summary>
        public VisualAlarmEntry(Source source, int index)
        {
            this.Source = source;
            this.Index = index;
        }

        /// <summary>
        /// Leaves LED at 0, with no colour bit set, and both ranges at 0.
        /// </summary>
        public VisualAlarmEntry()
        {
        }

        public Source Source { get; set; }

        public int Index { get; set; }

        public LED LED { get; set; }

        public double MinRange { get; set; }

        public double MaxRange { get; set; }


        /// <summary>
        /// Copies only the LED and the range. Source and Index stay as they are.
        /// </summary>
        public void Copy(VisualAlarmEntry other)
        {
            // Reads other directly, so a null argument throws NullReferenceException.
            this.LED = other.LED;
            this.MinRange = other.MinRange;
            this.MaxRange = other.MaxRange;
        }

        public override string ToString()
        {
            // double.ToString() without arguments uses the current culture. Example: MinRange 10
            // and MaxRange 20.5 give "Entry 10 - 20.5", or "20,5" under a culture that uses a
            // comma.
            return "Entry " + MinRange.ToString() + " - " + MaxRange.ToString();
        }

        /// <summary>
        /// Source and Index do not count toward equality. The single &amp; operators evaluate all
        /// three comparisons.
        /// </summary>
        public bool Equals(VisualAlarmEntry other)
        {
            // & binds tighter than &&, so this reads as other != null && (all three comparisons);
            // the null check still runs first and guards them.
            return (other != null && LED == other.LED & MinRange == other.MinRange & MaxRange == other.MaxRange);
        }

        public override bool Equals(object obj)
        {
            // The as cast turns null and any non-entry argument into null, which the typed
            // overload answers with false.
            return Equals(obj as VisualAlarmEntry);
        }

        /// <summary>
        /// FNV-style hash over the LED and the ranges at 0.1 resolution. Example: MinRange 12.37
        /// becomes 123. Values that truncate to the same tenth hash alike, which stays consistent
        /// with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            // In unchecked context the multiplications wrap on overflow instead of throwing, even
            // in a build that checks arithmetic.
            unchecked
            {
                int hash = HashUtil.HashingBase;
                hash = (hash * HashUtil.HashingMultiplier) ^ (int)LED;
                // The int cast truncates toward zero. Example: -12.37 * 10 = -123.7 becomes -123,
                // and 12.37 becomes 123.
                hash = (hash * HashUtil.HashingMultiplier) ^ ((int)(MinRange * 10));
                hash = (hash * HashUtil.HashingMultiplier) ^ ((int)(MaxRange * 10));

                return hash;
            }
        }


    }

    /// <summary>
    /// Public fields rather than properties; Emission, Transmission and BackgroundRadiation start
    /// at 0.
    /// </summary>
    [Serializable]
    public class ObjectParamter
    {
        /// <summary>
        /// Marker value for the background source, which isBackgoundSentinel matches within 1e-6.
        /// </summary>
        public const double BackgroundHeadasourceSentinel = -100;

        public double Emission;
        public double Transmission;
        public double BackgroundRadiation;
        public HeaterSource heatersource;

        public ObjectParamter()
        {
            heatersource = HeaterSource.Fixed;
        }

        /// <summary>
        /// Absolute tolerance of 1e-6. Example: -100.0000005 matches -100.
        /// </summary>
        public static bool AreEqual(double a, double b)
        {
            // The tolerance is absolute, not relative to the size of the numbers. Example: 1e-7
            // and 0 count as equal.
            double epsilon = 0.000001;
            // The test is strict, so a difference of exactly 1e-6 counts as unequal; NaN on either
            // side gives false because every comparison with NaN is false.
            return (Math.Abs(a - b) < epsilon);
        }


        /// <summary>
        /// Example: -99.9999999 matches and returns true, while -99.99 returns false.
        /// </summary>
        public static bool isBackgoundSentinel(double value)
        {
            return (AreEqual(value, BackgroundHeadasourceSentinel));
        }

    }

    /// <summary>
    /// Public fields; Transmission and AmbientFix start at 0 and AmbientSource starts at Internal.
    /// </summary>
    [Serializable]
    public class WindowParamter
    {
        public double Transmission;
        public double AmbientFix;
        public AmbientTemperatureSource AmbientSource;



        /// <summary>
        /// Switches on the value argument rather than on the parameter name.
        /// </summary>
        private void Set(WindowParamterName loc_windowParamterName, object value)
        {
            if (value is WindowParamterName)
            {
                switch ((WindowParamterName)value)
                {
                    case WindowParamterName.Transmission:
                        Transmission = Convert.ToDouble(value);
                        break;

                    case WindowParamterName.AmbientFix:
                        AmbientFix = Convert.ToDouble(value);
                        break;

                    case WindowParamterName.AmbientSource:
                        AmbientSource = (AmbientTemperatureSource)value;
                        break;
                }
            }

        }


        /// <summary>
        /// Returns the boxed field for a known name and null for any other value.
        /// </summary>
        private object Get(WindowParamterName loc_windowParamterName)
        {
            // The result is boxed, so a caller must unbox it to double or to
            // AmbientTemperatureSource to match the name it asked for.
            switch (loc_windowParamterName)
            {
                case WindowParamterName.Transmission:
                    return Transmission;


                case WindowParamterName.AmbientFix:
                    return AmbientFix;


                case WindowParamterName.AmbientSource:
                    return AmbientSource;

                default:
                    return null;
            }
        }
    }


    /// <summary>
    /// Three fixed pins, built with indexes 0, 1 and 2.
    /// </summary>
    [Serializable]
    public class IOPins
    {
        /// <summary>
        /// Builds pins with indexes 0, 1 and 2, the same indexes as the IOPin array that
        /// CTxMConfiguration builds.
        /// </summary>
        public IOPins()
        {
            IOPin1 = new IOPin(0);
            IOPin2 = new IOPin(1);
            IOPin3 = new IOPin(2);
        }

        public IOPin IOPin1 { get; set; }

        public IOPin IOPin2 { get; set; }

        public IOPin IOPin3 { get; set; }

        public override bool Equals(object obj)
        {
            IOPins lpObj = obj as IOPins;

            if (lpObj == null)
            {
                return false;
            }

            return Equals(lpObj);
        }

        /// <summary>
        /// Throws if a pin on this side is null.
        /// </summary>
        private bool Equals(IOPins other)
        {
            // The typed IOPin overload is private to IOPin, so these calls go to Equals(object); a
            // null pin on the other side gives false. The && chain stops at the first unequal pin.
            return IOPin1.Equals(other.IOPin1)
                && IOPin2.Equals(other.IOPin2)
                && IOPin3.Equals(other.IOPin3);
        }

        public override int GetHashCode()
        {
            return HashUtil.GetHashCode(
                IOPin1, IOPin2, IOPin3
            );
        }
    }

    [Serializable]
    public class IOPin
    {
        public int Index { get; set; }

        /// <summary>
        /// Defaults to None, the member numbered 0, which IsInput treats as an input.
        /// </summary>
        public IOPinFunction Function { get; set; }

        public IOAlarm Alarm { get; set; }

        public double ValidLowThreshold { get; set; }
        public double ValidLowHysteresis { get; set; }

        public double ValidHighThreshold { get; set; }
        public double ValidHighHysteresis { get; set; }

        public double HoldLoHiThreshold { get; set; }
        public double HoldLoHiHysteresis { get; set; }

        public double HoldHiLoThreshold { get; set; }
        public double HoldHiLoHysteresis { get; set; }

        public double HoldResetLowThreshold { get; set; }
        public double HoldResetLowHysteresis { get; set; }

        public double HoldResetHighThreshold { get; set; }
        public double HoldResetHighHysteresis { get; set; }

        public double AnalogEmissivityLow { get; set; }
        public double AnalogEmissivityHigh { get; set; }

        public double AnalogEmissivitymVLow { get; set; }
        public double AnalogEmissivitymVHigh { get; set; }

        public double UncommittedValuemVLow { get; set; }
        public double UncommittedValuemVHigh { get; set; }

        public double UncommittedValueLow { get; set; }
        public double UncommittedValueHigh { get; set; }

        public double LaserOnLowThreshold { get; set; }
        public double LaserOnLowHysteresis { get; set; }

        public double LaserOnHighThreshold { get; set; }
        public double LaserOnHighHysteresis { get; set; }

        public double ObjectAmbientRadiationmVLow { get; set; }
        public double ObjectAmbientRadiationmVHigh { get; set; }

        public double WindowAmbientRadiationmVLow { get; set; }
        public double WindowAmbientRadiationmVHigh { get; set; }

        public double WindowAmbientRadiationLow { get; set; }
        public double WindowAmbientRadiationHigh { get; set; }

        public double ObjectAmbientRadiationLow { get; set; }
        public double ObjectAmbientRadiationHigh { get; set; }

        public double AnalogBackgroundRadiationmVLow { get; set; }
        public double AnalogBackgroundRadiationmVHigh { get; set; }

        public double AnalogBackgroundRadiationLow { get; set; }
        public double AnalogBackgroundRadiationHigh { get; set; }

        /// <summary>
        /// Every constructor creates Alarm, because Equals and GetHashCode dereference it.
        /// </summary>
        public IOPin(int index)
        {
            Index = index;
            Alarm = new IOAlarm();
        }

        public IOPin()
        {
            // Index stays 0 with this constructor.
            Alarm = new IOAlarm();
        }

        public override bool Equals(object obj)
        {
            IOPin lpObj = obj as IOPin;

            if (lpObj == null)
            {
                return false;
            }

            return Equals(lpObj);
        }

        /// <summary>
        /// Compares the alarm, the function, the index, the valid and hold thresholds, the
        /// analog emissivity values and the uncommitted and laser scalings. The radiation
        /// scalings do not take part.
        /// </summary>
        private bool Equals(IOPin other)
        {
            bool retVal = true;

            // The && chain stops at the first mismatch. IOAlarm's typed overload is private, so
            // this.Alarm.Equals(other.Alarm) goes through Equals(object), which returns false when
            // other.Alarm is null.
            retVal &=
                      (this.Alarm.Equals(other.Alarm))
                &&     (AnalogEmissivityHigh == other.AnalogEmissivityHigh)
                &&     (AnalogEmissivityLow == other.AnalogEmissivityLow)
                &&     (AnalogEmissivitymVHigh == other.AnalogEmissivitymVHigh)
                &&     (AnalogEmissivitymVLow == other.AnalogEmissivitymVLow)
                &&     (Function == other.Function)
                &&     (HoldHiLoHysteresis == other.HoldHiLoHysteresis)
                &&     (HoldHiLoThreshold == other.HoldHiLoThreshold)
                &&     (HoldLoHiHysteresis == other.HoldLoHiHysteresis)
                &&     (HoldLoHiThreshold == other.HoldLoHiThreshold)
                &&     (HoldResetHighHysteresis == other.HoldResetHighHysteresis)
                &&     (HoldResetHighThreshold == other.HoldResetHighThreshold)
                &&     (HoldResetLowHysteresis == other.HoldResetLowHysteresis)
                &&     (HoldResetLowThreshold == other.HoldResetLowThreshold)
                &&     (Index == other.Index)
                &&     (ValidHighHysteresis == other.ValidHighHysteresis)
                &&     (ValidHighThreshold == other.ValidHighThreshold)
                &&     (ValidLowHysteresis == other.ValidLowHysteresis)
                &&     (ValidLowThreshold == other.ValidLowThreshold)
                &&     (UncommittedValuemVLow == other.UncommittedValuemVLow)
                &&     (UncommittedValuemVHigh == other.UncommittedValuemVHigh)
                &&     (UncommittedValueLow == other.UncommittedValueLow)
                &&     (UncommittedValueHigh == other.UncommittedValueHigh)
                &&     (LaserOnLowThreshold == other.LaserOnLowThreshold)
                &&     (LaserOnLowHysteresis == other.LaserOnLowHysteresis)
                &&     (LaserOnHighThreshold == other.LaserOnHighThreshold)
                &&     (LaserOnHighHysteresis == other.LaserOnHighHysteresis)
            ;

            return retVal;
        }

        public override int GetHashCode()
        {
            // Hashes a subset of the fields that Equals compares. Pins that differ only in
            // uncommitted or laser values collide, but pins that are equal still hash alike.
            return HashUtil.GetHashCode(
                Alarm,
                AnalogEmissivityHigh,
                AnalogEmissivityLow,
                AnalogEmissivitymVHigh,
                AnalogEmissivitymVLow,
                Function,
                HoldHiLoHysteresis,
                HoldHiLoThreshold,
                HoldLoHiHysteresis,
                HoldLoHiThreshold,
                HoldResetHighHysteresis,
                HoldResetHighThreshold,
                HoldResetLowHysteresis,
                HoldResetLowThreshold,
                Index,
                ValidHighHysteresis,
                ValidHighThreshold,
                ValidLowHysteresis,
                ValidLowThreshold
             );
        }

    }


    /// <summary>
    /// Scaling for one analog output; every number starts at 0, both fail-safe flags start false
    /// and Source starts at ProcessValue.
    /// </summary>
    [Serializable]
    public class AnalogOutput
    {
        public Source Source { get; set; }

        public double ValueMin_mA { get; set; }

        public double ValueMax_mA { get; set; }

        public double ValueMin_mV { get; set; }

        public double ValueMax_mV { get; set; }

        public double TMin { get; set; }

        public double TMax { get; set; }

        public double FailSafeMinValue_mA { get; set; }

        public double FailSafeMaxValue_mA { get; set; }

        public double FailSafeMinValue_mV { get; set; }

        public double FailSafeMaxValue_mV { get; set; }

        public double FailSafeMinRange { get; set; }

        public double FailSafeMaxRange { get; set; }

        public bool FailSafeMinActive { get; set; }

        public bool FailSafeMaxActive { get; set; }

        public override bool Equals(object obj)
        {
            AnalogOutput lpObj = obj as AnalogOutput;

            if (lpObj == null)
            {
                return false;
            }

            return Equals(lpObj);
        }

        private bool Equals(AnalogOutput other)
        {
            // The ints are ANDed bitwise, so all fifteen comparisons run, and the result is
            // nonzero only when every one of them gives 1.
            return ((1
                     & ((this.Source == other.Source) ? 1 : 0)
                     & ((this.ValueMin_mA == other.ValueMin_mA) ? 1 : 0)
                     & ((this.ValueMax_mA == other.ValueMax_mA) ? 1 : 0)
                     & ((this.ValueMin_mV == other.ValueMin_mV) ? 1 : 0)
                     & ((this.ValueMax_mV == other.ValueMax_mV) ? 1 : 0)
                     & ((this.TMin == other.TMin) ? 1 : 0)
                     & ((this.TMax == other.TMax) ? 1 : 0)
                     & ((this.FailSafeMinValue_mA == other.FailSafeMinValue_mA) ? 1 : 0)
                     & ((this.FailSafeMaxValue_mA == other.FailSafeMaxValue_mA) ? 1 : 0)
                     & ((this.FailSafeMinValue_mV == other.FailSafeMinValue_mV) ? 1 : 0)
                     & ((this.FailSafeMaxValue_mV == other.FailSafeMaxValue_mV) ? 1 : 0)
                     & ((this.FailSafeMinRange == other.FailSafeMinRange) ? 1 : 0)
                     & ((this.FailSafeMaxRange == other.FailSafeMaxRange) ? 1 : 0)
                     & ((this.FailSafeMinActive == other.FailSafeMinActive) ? 1 : 0)
                     & ((this.FailSafeMaxActive == other.FailSafeMaxActive) ? 1 : 0)) != 0);
        }

        public override int GetHashCode()
        {
            // The fields are listed in a different order than in Equals; that order changes the
            // hash value but not whether equal outputs hash alike.
            return HashUtil.GetHashCode(
                Source,
                ValueMin_mA,
                ValueMax_mA,
                ValueMin_mV,
                ValueMax_mV,
                TMin,
                TMax,
                FailSafeMaxActive,
                FailSafeMaxRange,
                FailSafeMaxValue_mA,
                FailSafeMaxValue_mV,
                FailSafeMinActive,
                FailSafeMinRange,
                FailSafeMinValue_mA,
                FailSafeMinValue_mV
            );
        }
    }


    /// <summary>
    /// Threshold alarm used by each Output and, in CTxMConfiguration, as AL2; every number starts
    /// at 0.
    /// </summary>
    [Serializable]
    public class CTxMAlarm
    {
        public Source Source { get; set; }

        public double Threshold { get; set; }

        public double Hysteresis { get; set; }

        public double OffValue_mA { get; set; }

        public double OnValue_mA { get; set; }

        public double OffValue_mV { get; set; }

        public double OnValue_mV { get; set; }

        public Normally Normally { get; set; }

        public DifferenceMode DifferenceMode { get; set; }

        public override bool Equals(object obj)
        {
            CTxMAlarm lpObj = obj as CTxMAlarm;

            if (lpObj == null)
            {
                return false;
            }

            return Equals(lpObj);
        }

        private bool Equals(CTxMAlarm other)
        {
            // All nine comparisons run, and any single mismatch makes the AND 0, which returns
            // false.
            return ((1
                     & ((this.Source == other.Source) ? 1 : 0)
                     & ((this.Threshold == other.Threshold) ? 1 : 0)
                     & ((this.Hysteresis == other.Hysteresis) ? 1 : 0)
                     & ((this.OffValue_mA == other.OffValue_mA) ? 1 : 0)
                     & ((this.OnValue_mA == other.OnValue_mA) ? 1 : 0)
                     & ((this.OffValue_mV == other.OffValue_mV) ? 1 : 0)
                     & ((this.OnValue_mV == other.OnValue_mV) ? 1 : 0)
                     & ((this.Normally == other.Normally) ? 1 : 0)
                     & ((this.DifferenceMode == other.DifferenceMode) ? 1 : 0)) != 0);
        }

        public override int GetHashCode()
        {
            return HashUtil.GetHashCode(
                Source,
                Threshold,
                Hysteresis,
                OffValue_mA,
                OnValue_mA,
                OffValue_mV,
                OnValue_mV,
                Normally,
                DifferenceMode
            );
        }
    }

    [Serializable]
    public class Output
    {
        /// <summary>
        /// Assigned only in a constructor and part of Equals, so Outputs[0] and Outputs[1] are
        /// never equal to each other, even with identical settings.
        /// </summary>
        public readonly byte index;

        public OutputMode Mode { get; set; }

        public AnalogOutput Analog { get; set; }

        public CTxMAlarm Alarm { get; set; }

        /// <summary>
        /// Alias for Analog.Source; it throws if Analog has been set to null.
        /// </summary>
        public Source TckSource
        {
            get
            {
                // Reads through to the AnalogOutput, so setting TckSource also changes
                // Analog.Source and the result of AnalogOutput.Equals.
                return Analog.Source;
            }

            set
            {
                Analog.Source = value;
            }
        }

        public Output(byte index)
        {
            this.index = index;
            // Each Output owns its own AnalogOutput and CTxMAlarm, so the two outputs share no
            // nested object.
            Analog = new AnalogOutput();
            Alarm = new CTxMAlarm();
        }


        /// <summary>
        /// With this constructor, index stays 0.
        /// </summary>
        public Output()
        {
            Analog = new AnalogOutput();
            Alarm = new CTxMAlarm();
        }


        public override bool Equals(object obj)
        {
            Output lpObj = obj as Output;

            if (lpObj == null)
            {
                return false;
            }

            return Equals(lpObj);
        }

        private bool Equals(Output other)
        {
            // Analog and Alarm are compared with their Equals overrides.
            return ((1
                     & ((this.index == other.index) ? 1 : 0)
                     & ((this.Mode == other.Mode) ? 1 : 0)
                     & (object.Equals(this.Analog, other.Analog) ? 1 : 0)
                     & (object.Equals(this.Alarm, other.Alarm) ? 1 : 0)) != 0);
        }

        public override int GetHashCode()
        {
            // Analog and Alarm are hashed through their own GetHashCode overrides, which cover the
            // same fields their Equals overrides compare.
            return HashUtil.GetHashCode(
                index,
                Mode,
                Analog,
                Alarm
            );
        }
    }

    /// <summary>
    /// Alarm settings for an input pin.
    /// </summary>
    [Serializable]
    public class IOAlarm
    {
        public byte SourceByte
        {
            get
            {
                // Raw Source number truncated to one byte.
                return (byte)(int)Source;
            }
        }

        public Source Source { get; set; }

        public double Threshold { get; set; }

        public double Hysteresis { get; set; }

        public Normally Normally { get; set; }

        public DifferenceMode DifferenceMode { get; set; }

        public override bool Equals(object obj)
        {
            IOAlarm lpObj = obj as IOAlarm;

            if (lpObj == null)
            {
                return false;
            }

            return Equals(lpObj);
        }

        private bool Equals(IOAlarm other)
        {
            // All five comparisons run; a mismatch in any of them returns false.
            return ((1 & ((this.Source == other.Source) ? 1 : 0)
                        & ((this.Threshold == other.Threshold) ? 1 : 0)
                        & ((this.Hysteresis == other.Hysteresis) ? 1 : 0)
                        & ((this.Normally == other.Normally) ? 1 : 0)
                        & ((this.DifferenceMode == other.DifferenceMode) ? 1 : 0)) != 0);
        }

        public override int GetHashCode()
        {
            return HashUtil.GetHashCode(
                Source,
                Threshold,
                Hysteresis,
                Normally,
                DifferenceMode
            );
        }
    }

    /// <summary>
    /// Latest readings; Equals and the hash compare all three with exact double ==.
    /// </summary>
    [Serializable]
    public class CurrentValues
    {
        public double TProc { get; set; }

        public double THead { get; set; }

        public double TBox { get; set; }

        public override bool Equals(object obj)
        {
            CurrentValues lpObj = obj as CurrentValues;

            if (lpObj == null)
            {
                return false;
            }

            return Equals(lpObj);
        }

        private bool Equals(CurrentValues other)
        {
            return ((1 & ((this.TProc == other.TProc) ? 1 : 0)
                               & ((this.THead == other.THead) ? 1 : 0)
                               & ((this.TBox == other.TBox) ? 1 : 0)) != 0);
        }

        public override int GetHashCode()
        {
            return HashUtil.GetHashCode(
                TProc,
                THead,
                TBox
            );
        }
    }

    /// <summary>
    /// Table of exactly ENTRYY_COUNT material entries, numbered from 0 up.
    /// </summary>
    [Serializable]
    public class MaterialTable
    {
        public const int ENTRYY_COUNT = 8;

        public MaterialTable()
        {
            // The array length is fixed at ENTRYY_COUNT, but the Entries setter accepts an array
            // of any length afterwards.
            this.Entries = new Entry[ENTRYY_COUNT];

            for (int i = 0; i < ENTRYY_COUNT; i++)
            {
                // Number is set to the array position, so entry i carries Number i, from 0 to 7.
                this.Entries[i] = new Entry(i);
            }
        }


        public bool Active { get; set; }

        public Entry[] Entries { get; set; }

        [Serializable]
        public class Entry
        {
            /// <summary>
            /// This is the only constructor, so every Entry is given a number when it is created.
            /// </summary>
            public Entry(int number)
            {
                this.Number = number;
            }


            public int Number { get; set; }

            public double Emission { get; set; }

            public Source AL2Source { get; set; }

            public double Threshold { get; set; }

            public double Hysteresis { get; set; }

            public bool Active { get; set; }

            public Normally Normally { get; set; }

            public DifferenceMode DifferenceMode { get; set; }
        }
    }

    /// <summary>
    /// Extension methods called on enum values, for example function.IsInput().
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Every function except Alarm counts as an input, including None.
        /// </summary>
        public static bool IsInput(this IOPinFunction function)
        {
            // Enum aliases share numbers, so EMMS, PC, SC and WC give the same answers as
            // AnalogEmissivity and the radiation members, and Invalid is an input just as None is.
            if (function == IOPinFunction.Alarm)
                return false;
            return true;
        }
    }
}
