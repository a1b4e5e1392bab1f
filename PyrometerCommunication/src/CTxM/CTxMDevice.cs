/*
 * Drives a CTxM pyrometer by keeping a CTxMConfiguration as the local copy of its settings and
 * linking each setting to a command from CTxMCommands or DeviceCommands. FamilyEntries turns that
 * configuration into a flat list of ConfigEntry objects, one per command. The list is expanded
 * over every output, IO pin, pin parameter, material slot and visual-alarm entry, each entry with
 * a getter and setter that act on a configuration passed in later. The typed Get and Set methods
 * work one setting at a time: each hands the base class the command, the value, the cached value,
 * the force flag and a callback that writes into ctxMConfiguration. ReadModelInfo and
 * OnDeviceInfoLoaded supply the model record and, where present, the head code.
 */
using Pyro;
using PyrometerCommunication.Devices;
using System;
using System.Collections.Generic;

namespace PyrometerCommunication.CTxM
{
    /// <summary>
    /// A single-colour pyrometer of the CTxM family and its <see cref="CTxMConfiguration"/>.
    /// </summary>
    public class CTxMDevice : Device
    {
        /// <summary>
        /// Burst string number of the value read by GetTProc.
        /// </summary>
        private const int SourceTProc = 7;

        /// <summary>
        /// This is the object GetConfig returns, so the base class and every setter here work on
        /// one shared configuration. FamilyEntries also takes its loop bounds from it at the moment
        /// the list is built.
        /// </summary>
        public CTxMConfiguration ctxMConfiguration = new CTxMConfiguration();

        /// <summary>
        /// The distributor field calibration as it was when the device was selected.
        /// </summary>
        public FieldCalibration LastDistiFieldCalibration { get; private set; } = new FieldCalibration();

        /// <summary>
        /// Adds nothing to the base constructor. In C# the field initialisers above run before the
        /// base constructor, so ctxMConfiguration is already set if the base class calls GetConfig
        /// while constructing.
        /// </summary>
        public CTxMDevice(Communicator comm, CommunicationInterface communicationInterface) : base(comm, communicationInterface)
        {
        }

        public override PyroConfig GetConfig()
        {
            // Returns the live object, not a copy. Callers that edit it change the cached values
            // that the Get and Set methods below pass to the base class.
            return ctxMConfiguration;
        }

        public override DeviceType GetDeviceType()
        {
            return DeviceType.CTxM;
        }

        protected override ModelInfo ReadModelInfo()
        {
            // Uses the CTxM ModelInfo command, the read-style form declared in CTxMCommands,
            // rather than a shared DeviceCommands entry.
            return Read(CTxMCommands.ModelInfo);
        }

        protected override void OnDeviceInfoLoaded()
        {
            // Only models that report a head-code reader are asked for it. On other models
            // HeadCode keeps whatever value the configuration already held.
            if (ctxMConfiguration.ModelInfo.HasHeadcodeReader())
            {
                ctxMConfiguration.HeadCode = Read(CTxMCommands.HeadCode);
            }
        }

        public override void RememberLastDistiCalibration()
        {
            // Stores the result of Clone, cast back to FieldCalibration, rather than the
            // DistiFieldCalibration object that the Disti setters change in place. This method is
            // the only place in this class that sets LastDistiFieldCalibration.
            LastDistiFieldCalibration = (FieldCalibration)ctxMConfiguration.DistiFieldCalibration.Clone();
        }

        protected override IEnumerable<ConfigEntry> FamilyEntries()
        {
            // These settings exist once per device. Each entry pairs a command with a getter and
            // setter that act on the CTxMConfiguration given at use time, not on ctxMConfiguration
            // itself.
            var entries = new List<ConfigEntry>
            {
                E(DeviceCommands.Emissivity, c => c.Emissivity, (c, v) => c.Emissivity = v),
                E(CTxMCommands.Transmission, c => c.Transmission, (c, v) => c.Transmission = v),
                E(DeviceCommands.AverageTime, c => c.AveragingTime, (c, v) => c.AveragingTime = v),
                E(CTxMCommands.AverageMode, c => c.AveragingMode, (c, v) => c.AveragingMode = v),
                E(DeviceCommands.SmartAveragingThreshold, c => c.SmartAveragingThreshold, (c, v) => c.SmartAveragingThreshold = v),
                E(DeviceCommands.HoldTime, c => c.HoldTime, (c, v) => c.HoldTime = v),
                E(DeviceCommands.HoldThreshold, c => c.HoldThreshold, (c, v) => c.HoldThreshold = v),
                E(DeviceCommands.HoldHysteresis, c => c.HoldHysteresis, (c, v) => c.HoldHysteresis = v),
                E(CTxMCommands.HoldMode, c => c.HoldMode, (c, v) => c.HoldMode = v),
                E(CTxMCommands.AL2Source, c => c.AL2.Source, (c, v) => c.AL2.Source = v),
                E(CTxMCommands.AL2Threshold, c => c.AL2.Threshold, (c, v) => c.AL2.Threshold = v),
                E(CTxMCommands.AL2Hysteresis, c => c.AL2.Hysteresis, (c, v) => c.AL2.Hysteresis = v),
                E(CTxMCommands.AL2Normally, c => c.AL2.Normally, (c, v) => c.AL2.Normally = v),
                E(CTxMCommands.AL2DifferenceMode, c => c.AL2.DifferenceMode, (c, v) => c.AL2.DifferenceMode = v),
                E(DeviceCommands.MultidropAddress, c => c.MultiDropAddress, (c, v) => c.MultiDropAddress = v),
                E(CTxMCommands.MaterialTableActive, c => c.MaterialTable.Active, (c, v) => c.MaterialTable.Active = v),
                E(CTxMCommands.MainDisplaySource, c => c.MainDisplaySource, (c, v) => c.MainDisplaySource = v),
                E(CTxMCommands.VisualAlarmSource, c => c.VisualAlarm.Source, (c, v) => c.VisualAlarm.Source = v),
                E(CTxMCommands.UserFieldCalibrationOffset, c => c.UserFieldCalibration.Offset, (c, v) => c.UserFieldCalibration.Offset = v),
                E(CTxMCommands.UserFieldCalibrationGain, c => c.UserFieldCalibration.Gain, (c, v) => c.UserFieldCalibration.Gain = v),
                E(CTxMCommands.DistiFieldCalibrationOffset, c => c.DistiFieldCalibration.Offset, (c, v) => c.DistiFieldCalibration.Offset = v),
                E(CTxMCommands.DistiFieldCalibrationGain, c => c.DistiFieldCalibration.Gain, (c, v) => c.DistiFieldCalibration.Gain = v),
                E(DeviceCommands.PanelLock, c => c.PanelLock, (c, v) => c.PanelLock = v),
                E(CTxMCommands.AmbientTemperatureSource, c => c.AmbientTemperatureMode, (c, v) => c.AmbientTemperatureMode = v),
                E(CTxMCommands.AmbientTemperatureFix, c => c.FixedAmbientTemperature, (c, v) => c.FixedAmbientTemperature = v),
                E(CTxMCommands.TransmissionRadiationFix, c => c.TransmissionRadiationFix, (c, v) => c.TransmissionRadiationFix = v),
                E(CTxMCommands.ObjectTransmission, c => c.ObjectTransmission, (c, v) => c.ObjectTransmission = v),
                E(CTxMCommands.TempModel, c => c.tempModel, (c, v) => c.tempModel = v),
                E(CTxMCommands.ExBarrierMode, c => c.ExBarrierModeselected, (c, v) => c.ExBarrierModeselected = v),
                E(CTxMCommands.ExBarrierCustomValue, c => c.ExBarrierCustomeValue, (c, v) => c.ExBarrierCustomeValue = v),
            };
            // Adds 17 entries for each element of Outputs. The bound comes from ctxMConfiguration
            // now, while the lambdas index whatever configuration they receive later, so that
            // configuration needs at least as many outputs or the lambdas throw.
            for (int o = 0; o < ctxMConfiguration.Outputs.Length; o++)
            {
                // Copies the loop variable because a for loop's variable is shared across
                // iterations. Lambdas that captured o would all see its final value,
                // Outputs.Length, and throw IndexOutOfRangeException when run.
                int i = o;
                entries.Add(E(CTxMCommands.OutputMode[i], c => c.Outputs[i].Mode, (c, v) => c.Outputs[i].Mode = v));
                entries.Add(E(CTxMCommands.AnalogSource[i], c => c.Outputs[i].Analog.Source, (c, v) => c.Outputs[i].Analog.Source = v));
                entries.Add(E(CTxMCommands.AnalogTMin[i], c => c.Outputs[i].Analog.TMin, (c, v) => c.Outputs[i].Analog.TMin = v));
                entries.Add(E(CTxMCommands.AnalogTMax[i], c => c.Outputs[i].Analog.TMax, (c, v) => c.Outputs[i].Analog.TMax = v));
                entries.Add(E(CTxMCommands.AnalogValueMin_mA[i], c => c.Outputs[i].Analog.ValueMin_mA, (c, v) => c.Outputs[i].Analog.ValueMin_mA = v));
                entries.Add(E(CTxMCommands.AnalogValueMax_mA[i], c => c.Outputs[i].Analog.ValueMax_mA, (c, v) => c.Outputs[i].Analog.ValueMax_mA = v));
                entries.Add(E(CTxMCommands.AnalogValueMin_mV[i], c => c.Outputs[i].Analog.ValueMin_mV, (c, v) => c.Outputs[i].Analog.ValueMin_mV = v));
                entries.Add(E(CTxMCommands.AnalogValueMax_mV[i], c => c.Outputs[i].Analog.ValueMax_mV, (c, v) => c.Outputs[i].Analog.ValueMax_mV = v));
                entries.Add(E(CTxMCommands.AlarmSource[i], c => c.Outputs[i].Alarm.Source, (c, v) => c.Outputs[i].Alarm.Source = v));
                entries.Add(E(CTxMCommands.AlarmThreshold[i], c => c.Outputs[i].Alarm.Threshold, (c, v) => c.Outputs[i].Alarm.Threshold = v));
                entries.Add(E(CTxMCommands.AlarmHysteresis[i], c => c.Outputs[i].Alarm.Hysteresis, (c, v) => c.Outputs[i].Alarm.Hysteresis = v));
                entries.Add(E(CTxMCommands.AlarmOffValue_mA[i], c => c.Outputs[i].Alarm.OffValue_mA, (c, v) => c.Outputs[i].Alarm.OffValue_mA = v));
                entries.Add(E(CTxMCommands.AlarmOnValue_mA[i], c => c.Outputs[i].Alarm.OnValue_mA, (c, v) => c.Outputs[i].Alarm.OnValue_mA = v));
                entries.Add(E(CTxMCommands.AlarmOffValue_mV[i], c => c.Outputs[i].Alarm.OffValue_mV, (c, v) => c.Outputs[i].Alarm.OffValue_mV = v));
                entries.Add(E(CTxMCommands.AlarmOnValue_mV[i], c => c.Outputs[i].Alarm.OnValue_mV, (c, v) => c.Outputs[i].Alarm.OnValue_mV = v));
                entries.Add(E(CTxMCommands.AlarmNormally[i], c => c.Outputs[i].Alarm.Normally, (c, v) => c.Outputs[i].Alarm.Normally = v));
                entries.Add(E(CTxMCommands.AlarmDifferenceMode[i], c => c.Outputs[i].Alarm.DifferenceMode, (c, v) => c.Outputs[i].Alarm.DifferenceMode = v));
            }
            // Adds six function and alarm entries per pin, plus one IOPinParameter entry for every
            // value defined in the IOPinParameter enum.
            for (int p = 0; p < ctxMConfiguration.IOPins.Length; p++)
            {
                int i = p;
                entries.Add(E(CTxMCommands.IOPinFunction[i], c => c.IOPins[i].Function, (c, v) => c.IOPins[i].Function = v));
                entries.Add(E(CTxMCommands.IOPinAlarmSource[i], c => c.IOPins[i].Alarm.Source, (c, v) => c.IOPins[i].Alarm.Source = v));
                entries.Add(E(CTxMCommands.IOPinAlarmThreshold[i], c => c.IOPins[i].Alarm.Threshold, (c, v) => c.IOPins[i].Alarm.Threshold = v));
                entries.Add(E(CTxMCommands.IOPinAlarmHysteresis[i], c => c.IOPins[i].Alarm.Hysteresis, (c, v) => c.IOPins[i].Alarm.Hysteresis = v));
                entries.Add(E(CTxMCommands.IOPinAlarmNormally[i], c => c.IOPins[i].Alarm.Normally, (c, v) => c.IOPins[i].Alarm.Normally = v));
                entries.Add(E(CTxMCommands.IOPinAlarmDifferenceMode[i], c => c.IOPins[i].Alarm.DifferenceMode, (c, v) => c.IOPins[i].Alarm.DifferenceMode = v));
                // parameter needs no copy: in current C# a foreach variable is fresh in each
                // iteration, so each lambda keeps its own value.
                foreach (IOPinParameter parameter in Enum.GetValues(typeof(IOPinParameter)))
                {
                    // Shift binds tighter than |, so pin 2 with parameter value 3 gives 2 << 8 | 3
                    // = 515. The command splits that back into the bytes 2 and 3. Parameter values
                    // above 255 would spill into the pin byte.
                    entries.Add(E(CTxMCommands.IOPinParameter[i << 8 | (int)parameter], c => c.IOPins[i].Get(parameter), (c, v) => c.IOPins[i].Set(parameter, v)));
                }
            }
            // One entry per material slot, bounded by the length of the slot array in
            // ctxMConfiguration.
            for (int m = 0; m < ctxMConfiguration.MaterialTable.Entries.Length; m++)
            {
                int i = m;
                // The setter writes the slot index into v.Number before storing it, so whatever
                // entry lands in slot i carries Number i whatever it held before.
                entries.Add(E(CTxMCommands.MaterialTableEntry[i], c => c.MaterialTable.Entries[i], (c, v) => { v.Number = i; c.MaterialTable.Entries[i] = v; }));
            }
            // For each value of the Source enum, Entries[source] must hold an array. Its length
            // decides how many entries are registered for that source, and a missing array for any
            // value throws here.
            foreach (Source source in Enum.GetValues(typeof(Source)))
            {
                for (int e = 0; e < ctxMConfiguration.VisualAlarm.Entries[source].Length; e++)
                {
                    int i = e;
                    // The setter calls Copy on the stored entry instead of assigning v to the
                    // array element, so the array keeps the same entry object.
                    entries.Add(E(CTxMCommands.VisualAlarmEntry[source, i], c => c.VisualAlarm.Entries[source][i], (c, v) => c.VisualAlarm.Entries[source][i].Copy(v)));
                }
            }
            return entries;
        }

        /// <summary>
        /// Fixes the configuration type to CTxMConfiguration so the lambdas in FamilyEntries need
        /// no type annotations, while T is inferred from the command.
        /// </summary>
        private static ConfigEntry E<T>(Command<T> command, Func<CTxMConfiguration, T> get, Action<CTxMConfiguration, T> set)
        {
            return ConfigEntry.Of(command, get, set);
        }

        #region signal processing

        public double GetTProc()
        {
            // Reads the current value at burst string SourceTProc. Unlike the Get methods below,
            // it passes no cached value or store callback.
            return GetCurrentValue(SourceTProc);
        }

        public double GetEmissivity()
        {
            // Get pattern: the command, the cached value and a callback that stores a value into
            // ctxMConfiguration. The double returned is whatever the base Get returns.
            return Get(DeviceCommands.Emissivity, ctxMConfiguration.Emissivity, v => ctxMConfiguration.Emissivity = v);
        }

        public bool SetEmissivity(double emissivity, bool force = false)
        {
            // Set pattern shared by every setter: the new value, the current cached value, the
            // caller's force flag and a callback writing into ctxMConfiguration. The bool returned
            // is the base Set's result.
            return Set(DeviceCommands.Emissivity, emissivity, ctxMConfiguration.Emissivity, force, v => ctxMConfiguration.Emissivity = v);
        }

        public double GetTransmission()
        {
            // Transmission uses the CTxM command, while emissivity and averaging time go through
            // the shared DeviceCommands.
            return Get(CTxMCommands.Transmission, ctxMConfiguration.Transmission, v => ctxMConfiguration.Transmission = v);
        }

        public bool SetTransmission(double transmission, bool force = false)
        {
            return Set(CTxMCommands.Transmission, transmission, ctxMConfiguration.Transmission, force, v => ctxMConfiguration.Transmission = v);
        }

        public double GetAverageTime()
        {
            return Get(DeviceCommands.AverageTime, ctxMConfiguration.AveragingTime, v => ctxMConfiguration.AveragingTime = v);
        }

        public bool SetAverageTime(double seconds, bool force = false)
        {
            return Set(DeviceCommands.AverageTime, seconds, ctxMConfiguration.AveragingTime, force, v => ctxMConfiguration.AveragingTime = v);
        }

        public bool SetAverageMode(AverageMode mode, bool force = false)
        {
            return Set(CTxMCommands.AverageMode, mode, ctxMConfiguration.AveragingMode, force, v => ctxMConfiguration.AveragingMode = v);
        }

        public bool SetSmartAveragingThreshold(double temperature, bool force = false)
        {
            return Set(DeviceCommands.SmartAveragingThreshold, temperature, ctxMConfiguration.SmartAveragingThreshold, force, v => ctxMConfiguration.SmartAveragingThreshold = v);
        }

        public HoldMode GetHoldMode()
        {
            return Get(CTxMCommands.HoldMode, ctxMConfiguration.HoldMode, v => ctxMConfiguration.HoldMode = v);
        }

        public bool SetHoldMode(HoldMode mode, bool force = false)
        {
            return Set(CTxMCommands.HoldMode, mode, ctxMConfiguration.HoldMode, force, v => ctxMConfiguration.HoldMode = v);
        }

        public bool SetHoldTime(double seconds, bool force = false)
        {
            return Set(DeviceCommands.HoldTime, seconds, ctxMConfiguration.HoldTime, force, v => ctxMConfiguration.HoldTime = v);
        }

        public bool SetHoldThreshold(double temperature, bool force = false)
        {
            return Set(DeviceCommands.HoldThreshold, temperature, ctxMConfiguration.HoldThreshold, force, v => ctxMConfiguration.HoldThreshold = v);
        }

        public bool SetHoldHysteresis(double kelvin, bool force = false)
        {
            return Set(DeviceCommands.HoldHysteresis, kelvin, ctxMConfiguration.HoldHysteresis, force, v => ctxMConfiguration.HoldHysteresis = v);
        }

        public bool SetAmbientTemperatureSource(AmbientTemperatureSource source, bool force = false)
        {
            return Set(CTxMCommands.AmbientTemperatureSource, source, ctxMConfiguration.AmbientTemperatureMode, force, v => ctxMConfiguration.AmbientTemperatureMode = v);
        }

        public bool SetAmbientTemperatureFix(double temperature, bool force = false)
        {
            return Set(CTxMCommands.AmbientTemperatureFix, temperature, ctxMConfiguration.FixedAmbientTemperature, force, v => ctxMConfiguration.FixedAmbientTemperature = v);
        }

        public bool SetTransmissionRadiationFix(double temperature, bool force = false)
        {
            return Set(CTxMCommands.TransmissionRadiationFix, temperature, ctxMConfiguration.TransmissionRadiationFix, force, v => ctxMConfiguration.TransmissionRadiationFix = v);
        }

        public bool SetObjectTransmission(double transmission, bool force = false)
        {
            return Set(CTxMCommands.ObjectTransmission, transmission, ctxMConfiguration.ObjectTransmission, force, v => ctxMConfiguration.ObjectTransmission = v);
        }

        /// <summary>
        /// Selects the temperature model of the signal processing.
        /// </summary>
        public bool SetTempModel(int model, bool makeoldimagingTemp)
        {
            // The flag sets bit 0x80: model 3 with the flag gives 0x83, and without it 0x03. The
            // cast keeps only the low 8 bits, so model must stay within 0 to 127 for the flag bit
            // to remain separate from the model number.
            byte value = (byte)(model | (makeoldimagingTemp ? 0x80 : 0));
            // Passes true as force, unlike most setters here, which forward the caller's flag.
            return Set(CTxMCommands.TempModel, value, ctxMConfiguration.tempModel, true, v => ctxMConfiguration.tempModel = v);
        }

        public bool SetExBarrierMode(ExBarrierMode mode, bool force = false)
        {
            return Set(CTxMCommands.ExBarrierMode, mode, ctxMConfiguration.ExBarrierModeselected, force, v => ctxMConfiguration.ExBarrierModeselected = v);
        }

        public bool SetExBarrierCustomvalue(double value, bool force = false)
        {
            return Set(CTxMCommands.ExBarrierCustomValue, value, ctxMConfiguration.ExBarrierCustomeValue, force, v => ctxMConfiguration.ExBarrierCustomeValue = v);
        }

        #endregion

        #region outputs, alarms and display

        public bool SetOutputMode(int output, OutputMode mode, bool force = false)
        {
            // Fetches the output first so the callback writes into that same object. An index
            // outside Outputs throws IndexOutOfRangeException before any command is built.
            Output o = ctxMConfiguration.Outputs[output];
            return Set(CTxMCommands.OutputMode[output], mode, o.Mode, force, v => o.Mode = v);
        }

        public bool SetAnalogSource(int output, Source source, bool force = false)
        {
            // All analog setters follow this shape. a is the output's AnalogOutput, and the
            // command is picked with the same index, so the value sent and the cache updated
            // belong to one output.
            AnalogOutput a = ctxMConfiguration.Outputs[output].Analog;
            return Set(CTxMCommands.AnalogSource[output], source, a.Source, force, v => a.Source = v);
        }

        public bool SetAnalogTMin(int output, double temperature, bool force = false)
        {
            AnalogOutput a = ctxMConfiguration.Outputs[output].Analog;
            return Set(CTxMCommands.AnalogTMin[output], temperature, a.TMin, force, v => a.TMin = v);
        }

        public bool SetAnalogTMax(int output, double temperature, bool force = false)
        {
            AnalogOutput a = ctxMConfiguration.Outputs[output].Analog;
            return Set(CTxMCommands.AnalogTMax[output], temperature, a.TMax, force, v => a.TMax = v);
        }

        public bool SetAnalogValueMin_mA(int output, double value, bool force = false)
        {
            AnalogOutput a = ctxMConfiguration.Outputs[output].Analog;
            return Set(CTxMCommands.AnalogValueMin_mA[output], value, a.ValueMin_mA, force, v => a.ValueMin_mA = v);
        }

        public bool SetAnalogValueMax_mA(int output, double value, bool force = false)
        {
            AnalogOutput a = ctxMConfiguration.Outputs[output].Analog;
            return Set(CTxMCommands.AnalogValueMax_mA[output], value, a.ValueMax_mA, force, v => a.ValueMax_mA = v);
        }

        public bool SetAnalogValueMin_mV(int output, double value, bool force = false)
        {
            AnalogOutput a = ctxMConfiguration.Outputs[output].Analog;
            return Set(CTxMCommands.AnalogValueMin_mV[output], value, a.ValueMin_mV, force, v => a.ValueMin_mV = v);
        }

        public bool SetAnalogValueMax_mV(int output, double value, bool force = false)
        {
            AnalogOutput a = ctxMConfiguration.Outputs[output].Analog;
            return Set(CTxMCommands.AnalogValueMax_mV[output], value, a.ValueMax_mV, force, v => a.ValueMax_mV = v);
        }

        public bool SetAlarmSource(int output, Source source, bool force = false)
        {
            // The alarm setters work on the output's CTxMAlarm, the same type used for AL2, but
            // through the indexed commands.
            CTxMAlarm a = ctxMConfiguration.Outputs[output].Alarm;
            return Set(CTxMCommands.AlarmSource[output], source, a.Source, force, v => a.Source = v);
        }

        public bool SetAlarmThreshold(int output, double threshold, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.Outputs[output].Alarm;
            return Set(CTxMCommands.AlarmThreshold[output], threshold, a.Threshold, force, v => a.Threshold = v);
        }

        public bool SetAlarmHysteresis(int output, double hysteresis, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.Outputs[output].Alarm;
            return Set(CTxMCommands.AlarmHysteresis[output], hysteresis, a.Hysteresis, force, v => a.Hysteresis = v);
        }

        public bool SetAlarmOffValue_mA(int output, double value, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.Outputs[output].Alarm;
            return Set(CTxMCommands.AlarmOffValue_mA[output], value, a.OffValue_mA, force, v => a.OffValue_mA = v);
        }

        public bool SetAlarmOnValue_mA(int output, double value, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.Outputs[output].Alarm;
            return Set(CTxMCommands.AlarmOnValue_mA[output], value, a.OnValue_mA, force, v => a.OnValue_mA = v);
        }

        public bool SetAlarmOffValue_mV(int output, double value, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.Outputs[output].Alarm;
            return Set(CTxMCommands.AlarmOffValue_mV[output], value, a.OffValue_mV, force, v => a.OffValue_mV = v);
        }

        public bool SetAlarmOnValue_mV(int output, double value, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.Outputs[output].Alarm;
            return Set(CTxMCommands.AlarmOnValue_mV[output], value, a.OnValue_mV, force, v => a.OnValue_mV = v);
        }

        public bool SetAlarmNormally(int output, Normally normally, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.Outputs[output].Alarm;
            return Set(CTxMCommands.AlarmNormally[output], normally, a.Normally, force, v => a.Normally = v);
        }

        public bool SetAlarmDifferenceMode(int output, DifferenceMode mode, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.Outputs[output].Alarm;
            return Set(CTxMCommands.AlarmDifferenceMode[output], mode, a.DifferenceMode, force, v => a.DifferenceMode = v);
        }

        public bool SetAL2Source(Source source, bool force = false)
        {
            // AL2 is a single CTxMAlarm in the configuration, written with the unindexed AL2
            // commands. It has no off or on value setters.
            CTxMAlarm a = ctxMConfiguration.AL2;
            return Set(CTxMCommands.AL2Source, source, a.Source, force, v => a.Source = v);
        }

        public bool SetAL2Threshold(double threshold, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.AL2;
            return Set(CTxMCommands.AL2Threshold, threshold, a.Threshold, force, v => a.Threshold = v);
        }

        public bool SetAL2Hysteresis(double hysteresis, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.AL2;
            return Set(CTxMCommands.AL2Hysteresis, hysteresis, a.Hysteresis, force, v => a.Hysteresis = v);
        }

        public bool SetAL2Normally(Normally normally, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.AL2;
            return Set(CTxMCommands.AL2Normally, normally, a.Normally, force, v => a.Normally = v);
        }

        public bool SetAL2DifferenceMode(DifferenceMode mode, bool force = false)
        {
            CTxMAlarm a = ctxMConfiguration.AL2;
            return Set(CTxMCommands.AL2DifferenceMode, mode, a.DifferenceMode, force, v => a.DifferenceMode = v);
        }

        public bool SetIOPinFunction(int index, IOPinFunction function, bool syncToDevice)
        {
            IOPin pin = ctxMConfiguration.IOPins[index];
            return Set(CTxMCommands.IOPinFunction[index], function, pin.Function, true, v => pin.Function = v);
        }

        public bool SetIOPinAlarmSource(int index, Source source, bool force = false)
        {
            // Pin alarm setters use the pin's IOAlarm and commands indexed by pin number.
            IOAlarm a = ctxMConfiguration.IOPins[index].Alarm;
            return Set(CTxMCommands.IOPinAlarmSource[index], source, a.Source, force, v => a.Source = v);
        }

        public bool SetIOPinAlarmThreshold(int index, double threshold, bool force = false)
        {
            IOAlarm a = ctxMConfiguration.IOPins[index].Alarm;
            return Set(CTxMCommands.IOPinAlarmThreshold[index], threshold, a.Threshold, force, v => a.Threshold = v);
        }

        public bool SetIOPinAlarmHysteresis(int index, double hysteresis, bool force = false)
        {
            IOAlarm a = ctxMConfiguration.IOPins[index].Alarm;
            return Set(CTxMCommands.IOPinAlarmHysteresis[index], hysteresis, a.Hysteresis, force, v => a.Hysteresis = v);
        }

        public bool SetIOPinAlarmNormally(int index, Normally normally, bool force = false)
        {
            IOAlarm a = ctxMConfiguration.IOPins[index].Alarm;
            return Set(CTxMCommands.IOPinAlarmNormally[index], normally, a.Normally, force, v => a.Normally = v);
        }

        public bool SetIOPinAlarmDifferenceMode(int index, DifferenceMode mode, bool force = false)
        {
            IOAlarm a = ctxMConfiguration.IOPins[index].Alarm;
            return Set(CTxMCommands.IOPinAlarmDifferenceMode[index], mode, a.DifferenceMode, force, v => a.DifferenceMode = v);
        }

        public bool SetIOPinParameter(int index, IOPinParameter parameter, double value, bool force = false)
        {
            IOPin pin = ctxMConfiguration.IOPins[index];
            // Uses the same key as FamilyEntries: pin 1 with parameter value 2 gives 1 << 8 | 2 =
            // 258. The cached value comes from pin.Get(parameter), and the callback writes through
            // pin.Set, so all pin parameters sit behind one accessor pair.
            return Set(CTxMCommands.IOPinParameter[index << 8 | (int)parameter], value, pin.Get(parameter), force, v => pin.Set(parameter, v));
        }

        public bool SetMainDisplaySource(Source source, bool force = false)
        {
            return Set(CTxMCommands.MainDisplaySource, source, ctxMConfiguration.MainDisplaySource, force, v => ctxMConfiguration.MainDisplaySource = v);
        }

        public bool SetVisualAlarmSource(Source source, bool force = false)
        {
            // Stores into VisualAlarm.Source, the same field FamilyEntries maps to the
            // VisualAlarmSource command.
            return Set(CTxMCommands.VisualAlarmSource, source, ctxMConfiguration.VisualAlarm.Source, force, v => ctxMConfiguration.VisualAlarm.Source = v);
        }

        public bool SetVisualAlarmEntry(Source source, int index, VisualAlarmEntry entry, bool force = false)
        {
            // stored is the object held in the configuration. It is also the current value passed
            // to Set, and the callback copies into it rather than replacing it, matching the
            // FamilyEntries setter.
            VisualAlarmEntry stored = ctxMConfiguration.VisualAlarm.Entries[source][index];
            return Set(CTxMCommands.VisualAlarmEntry[source, index], entry, stored, force, v => stored.Copy(v));
        }

        public bool SetPanelLock(bool locked, bool force = false)
        {
            return Set(DeviceCommands.PanelLock, locked, ctxMConfiguration.PanelLock, force, v => ctxMConfiguration.PanelLock = v);
        }

        public bool SetMultidropAddress(byte address, bool force = false)
        {
            return Set(DeviceCommands.MultidropAddress, address, ctxMConfiguration.MultiDropAddress, force, v => ctxMConfiguration.MultiDropAddress = v);
        }

        #endregion

        #region field calibration

        public bool SetUserFieldCalibrationOffset(double offset, bool force = false)
        {
            // f is the live UserFieldCalibration, and the callback changes its Offset in place, so
            // no new FieldCalibration object is created.
            FieldCalibration f = ctxMConfiguration.UserFieldCalibration;
            return Set(CTxMCommands.UserFieldCalibrationOffset, offset, f.Offset, force, v => f.Offset = v);
        }

        public bool SetUserFieldCalibrationGain(double gain, bool force = false)
        {
            FieldCalibration f = ctxMConfiguration.UserFieldCalibration;
            return Set(CTxMCommands.UserFieldCalibrationGain, gain, f.Gain, force, v => f.Gain = v);
        }

        public bool SetDistiFieldCalibrationOffset(double offset, bool force = false)
        {
            // Changes land on the live DistiFieldCalibration through f. LastDistiFieldCalibration
            // is set only by RememberLastDistiCalibration, not by these setters.
            FieldCalibration f = ctxMConfiguration.DistiFieldCalibration;
            return Set(CTxMCommands.DistiFieldCalibrationOffset, offset, f.Offset, force, v => f.Offset = v);
        }

        public bool SetDistiFieldCalibrationGain(double gain, bool force = false)
        {
            FieldCalibration f = ctxMConfiguration.DistiFieldCalibration;
            return Set(CTxMCommands.DistiFieldCalibrationGain, gain, f.Gain, force, v => f.Gain = v);
        }

        #endregion

        #region material table

        public bool SetMaterialTableActive(bool active, bool force = false)
        {
            // The active flag lives on MaterialTable itself, apart from the per-slot entries
            // written through SetMaterialEntry.
            return Set(CTxMCommands.MaterialTableActive, active, ctxMConfiguration.MaterialTable.Active, force, v => ctxMConfiguration.MaterialTable.Active = v);
        }

        /// <summary>
        /// Reads the entry the device uses now; throws when the device does not answer.
        /// </summary>
        public MaterialTable.Entry GetCurrentMaterialTableEntry()
        {
            // The result goes straight to the caller; nothing is stored, so
            // ctxMConfiguration.MaterialTable is left as it was.
            return Read(CTxMCommands.CurrentMaterialTableEntry);
        }

        public bool SetMaterialEmission(int index, double emission, bool force = false)
        {
            // Each material setter names one field in a lambda and leaves encoding and storing to
            // SetMaterialEntry. For example, SetMaterialEmission(3, 0.95) changes only Emission of
            // slot 3, then resends the whole entry for that slot.
            return SetMaterialEntry(index, e => e.Emission = emission, force);
        }

        public bool SetMaterialSource(int index, Source source, bool force = false)
        {
            // Source goes into the entry's AL2Source field.
            return SetMaterialEntry(index, e => e.AL2Source = source, force);
        }

        public bool SetMaterialThreshold(int index, double threshold, bool force = false)
        {
            return SetMaterialEntry(index, e => e.Threshold = threshold, force);
        }

        public bool SetMaterialHysteresis(int index, double hysteresis, bool force = false)
        {
            return SetMaterialEntry(index, e => e.Hysteresis = hysteresis, force);
        }

        public bool SetMaterialAlarmActive(int index, bool active, bool force = false)
        {
            return SetMaterialEntry(index, e => e.Active = active, force);
        }

        public bool SetMaterialNormally(int index, Normally normally, bool force = false)
        {
            return SetMaterialEntry(index, e => e.Normally = normally, force);
        }

        public bool SetMaterialDifferenceMode(int index, DifferenceMode mode, bool force = false)
        {
            return SetMaterialEntry(index, e => e.DifferenceMode = mode, force);
        }

        /// <summary>
        /// An entry is written whole: a copy of the stored one with one field changed.
        /// </summary>
        private bool SetMaterialEntry(int index, Action<MaterialTable.Entry> change, bool force)
        {
            MaterialTable table = ctxMConfiguration.MaterialTable;
            // Takes the converter from the MaterialTableEntry command, so the copy passes through
            // the same encoding the device uses.
            ByteConverter<MaterialTable.Entry> converter = CTxMCommands.MaterialTableEntry.converter;
            // Encodes the stored entry and decodes it again to get the entry that change edits.
            // table.Entries[index] is still what Set receives as the current value. An index
            // outside Entries throws here.
            MaterialTable.Entry entry = converter.FromBytes(converter.ToBytes(table.Entries[index]));
            change(entry);
            // The callback writes the slot into Number and replaces the array element, as the
            // FamilyEntries setter does, so both paths store entries in the same form.
            return Set(CTxMCommands.MaterialTableEntry[index], entry, table.Entries[index], force, v => { v.Number = index; table.Entries[index] = v; });
        }

        #endregion
    }
}
