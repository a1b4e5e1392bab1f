/*
 * Drives a ratio-family pyrometer by keeping a RatioConfiguration as a local copy of its settings
 * and routing each read or write through the base Get, Set, Read and Write helpers with a command
 * from RatioCommands or DeviceCommands. Each setter hands Set the command, the requested value,
 * the cached value, the force flag and a callback that stores into the configuration.
 * FamilyEntries builds the same pairing of command and field as a list, so the whole configuration
 * can be walked entry by entry. Once device info is loaded, OnDeviceInfoLoaded fills in a derived
 * model flag and empty relays.
 */
using Pyro;
using PyrometerCommunication.Devices;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PyrometerCommunication.CTRatio
{
    /// <summary>
    /// A two-colour (ratio) pyrometer and its <see cref="RatioConfiguration"/>.
    /// </summary>
    public class RatioDevice : Device
    {
        /// <summary>
        /// Burst string numbers of the values read by GetTRatio, GetT1 and GetT2.
        /// </summary>
        private const int SourceTRatio = 2;
        private const int SourceT1 = 3;
        private const int SourceT2 = 4;

        /// <summary>
        /// Public, mutable cache of the device settings; GetConfig hands out this same object, and
        /// every setter's callback writes into it.
        /// </summary>
        public RatioConfiguration ratioConfiguration = new RatioConfiguration();

        /// <summary>
        /// The distributor field calibration as it was when the device was selected.
        /// </summary>
        public FieldCalibration LastDistiFieldCalibration { get; private set; } = new FieldCalibration();

        /// <summary>
        /// Kept outside ratioConfiguration and outside FamilyEntries; both start at 0 and change
        /// only through the callbacks of the two dynamic slope setters.
        /// </summary>
        private double tRefForDynamicSlope;
        private double dynamicSlopeAverageTime;

        /// <summary>
        /// Adds no state of its own; the communicator and interface go to Device.
        /// </summary>
        public RatioDevice(Communicator comm, CommunicationInterface communicationInterface) : base(comm, communicationInterface)
        {
        }

        /// <summary>
        /// Returns the live configuration, not a copy, so changes made through the result land in
        /// this device's cache.
        /// </summary>
        public override PyroConfig GetConfig()
        {
            return ratioConfiguration;
        }

        /// <summary>
        /// CTDeviceDecider builds this class for the CTratio and CSVision model bytes, so both
        /// report the Ratio type.
        /// </summary>
        public override DeviceType GetDeviceType()
        {
            return DeviceType.Ratio;
        }

        /// <summary>
        /// IsVideo and HasCameraFilter both read RatioModelInfo; after OnDeviceInfoLoaded they hold
        /// the same value, since HasCameraFilter is copied from IsCSVideoRatio there.
        /// </summary>
        public override bool IsVideo { get { return ratioConfiguration.RatioModelInfo.IsCSVideoRatio; } }

        public bool HasCameraFilter { get { return ratioConfiguration.RatioModelInfo.HasCameraFilter; } }

        /// <summary>
        /// Uses the ratio-family model command, whose 30-byte answer decodes into a RatioModelInfo
        /// that is returned as the base ModelInfo type.
        /// </summary>
        protected override ModelInfo ReadModelInfo()
        {
            return Read(RatioCommands.ModelInfo);
        }

        /// <summary>
        /// Reads ratioConfiguration.RatioModelInfo, so it relies on that object being filled before
        /// this call; it only derives flags and prepares relays and sends no command of its own.
        /// </summary>
        protected override void OnDeviceInfoLoaded()
        {
            // A local alias; the assignment below changes the object held by the configuration.
            RatioModelInfo modelInfo = ratioConfiguration.RatioModelInfo;
            // The camera filter flag is not read from the device but set from the video flag, so
            // non-video models end with it false.
            modelInfo.HasCameraFilter = modelInfo.IsCSVideoRatio;
            // Relays are built only for models whose relay source can be read, and only when none
            // exist yet, so a second call keeps relays that are already configured.
            if (modelInfo.RelaySourceCanBeRead() && ratioConfiguration.Relays == null)
            {
                // One alarm slot per Source enum value: with n members, each relay gets alarms 0
                // to n−1.
                int sources = Enum.GetValues(typeof(Source)).Length;
                // The relay count is fixed at two here, and relays are not part of FamilyEntries,
                // so they are not walked with the other settings.
                ratioConfiguration.Relays = new Relay[2];
                for (int r = 0; r < ratioConfiguration.Relays.Length; r++)
                {
                    // Each relay is sized by the source count before its slots are filled in the
                    // inner loop.
                    ratioConfiguration.Relays[r] = new Relay(sources);
                    for (int s = 0; s < sources; s++)
                    {
                        // Every slot gets an object, so code that walks Alarms does not meet null
                        // entries.
                        ratioConfiguration.Relays[r].Alarms[s] = new RelayAlarm();
                    }
                }
            }
        }

        /// <summary>
        /// Takes the snapshot through Clone rather than by keeping the reference, because the disti
        /// setters change the fields of the configuration's FieldCalibration in place.
        /// </summary>
        public override void RememberLastDistiCalibration()
        {
            LastDistiFieldCalibration = (FieldCalibration)ratioConfiguration.DistiFieldCalibration.Clone();
        }

        /// <summary>
        /// Binds each command to a getter and setter on RatioConfiguration: 41 fixed entries, then
        /// 13 per output, 5 plus one per IOPinParameter member per pin, and one per visual alarm
        /// entry of each source. With two outputs and one pin, for example, that is 41 + 26 + 33 =
        /// 100 entries before the visual alarm ones. The counts follow the array lengths at the
        /// time of the call, so the configuration's arrays must already be sized.
        /// </summary>
        protected override IEnumerable<ConfigEntry> FamilyEntries()
        {
            // Fixed entries mix shared DeviceCommands with ratio commands; the list keeps the
            // order written here.
            var entries = new List<ConfigEntry>
            {
                E(DeviceCommands.Emissivity, c => c.Emissivity, (c, v) => c.Emissivity = v),
                E(RatioCommands.Slope, c => c.Slope, (c, v) => c.Slope = v),
                E(RatioCommands.MaxAttenuation, c => c.MaxAttenuation, (c, v) => c.MaxAttenuation = v),
                E(RatioCommands.MaxAttenuationMode, c => c.MaxAttenuationMode, (c, v) => c.MaxAttenuationMode = v),
                E(RatioCommands.MaxAttenuationFixedValue, c => c.MaxAttenuationFixedValue, (c, v) => c.MaxAttenuationFixedValue = v),
                E(RatioCommands.MinAttenuation, c => c.MinAttenuation, (c, v) => c.MinAttenuation = v),
                E(RatioCommands.MinAttenuationMode, c => c.MinAttenuationMode, (c, v) => c.MinAttenuationMode = v),
                E(RatioCommands.MinAttenuationFixedValue, c => c.MinAttenuationFixedValue, (c, v) => c.MinAttenuationFixedValue = v),
                E(DeviceCommands.AverageTime, c => c.AveragingTime, (c, v) => c.AveragingTime = v),
                E(RatioCommands.AverageMode, c => c.AveragingMode, (c, v) => c.AveragingMode = v),
                E(DeviceCommands.SmartAveragingThreshold, c => c.SmartAveragingThreshold, (c, v) => c.SmartAveragingThreshold = v),
                E(DeviceCommands.HoldTime, c => c.HoldTime, (c, v) => c.HoldTime = v),
                E(DeviceCommands.HoldThreshold, c => c.HoldThreshold, (c, v) => c.HoldThreshold = v),
                E(DeviceCommands.HoldHysteresis, c => c.HoldHysteresis, (c, v) => c.HoldHysteresis = v),
                E(RatioCommands.HoldMode, c => c.HoldMode, (c, v) => c.HoldMode = v),
                E(DeviceCommands.MultidropAddress, c => c.MultiDropAddress, (c, v) => c.MultiDropAddress = v),
                E(RatioCommands.RS4xx0Modbus1Mode, c => c.RS4xx0Modbus1Mode, (c, v) => c.RS4xx0Modbus1Mode = v),
                E(RatioCommands.RS4xxBaudrate, c => c.RS4xxBaudrate, (c, v) => c.RS4xxBaudrate = v),
                E(RatioCommands.TerminalResistorPresent, c => c.TerminalResistorPresent, (c, v) => c.TerminalResistorPresent = v),
                E(RatioCommands.ModebusNodeID, c => c.ModebusNodeID, (c, v) => c.ModebusNodeID = v),
                E(RatioCommands.ModbusBaudrate, c => c.ModbusBaudrate, (c, v) => c.ModbusBaudrate = v),
                E(RatioCommands.MainDisplaySource, c => c.MainDisplaySource, (c, v) => c.MainDisplaySource = v),
                E(RatioCommands.ProcessSource, c => c.ProcessSource, (c, v) => c.ProcessSource = v),
                E(RatioCommands.VisualAlarmSource, c => c.VisualAlarm.Source, (c, v) => c.VisualAlarm.Source = v),
                E(RatioCommands.UserFieldCalibrationRatioOffset, c => c.UserFieldCalibration.RatioOffset, (c, v) => c.UserFieldCalibration.RatioOffset = v),
                E(RatioCommands.UserFieldCalibrationRatioGain, c => c.UserFieldCalibration.RatioGain, (c, v) => c.UserFieldCalibration.RatioGain = v),
                E(RatioCommands.UserFieldCalibrationT1Offset, c => c.UserFieldCalibration.TopOffset, (c, v) => c.UserFieldCalibration.TopOffset = v),
                E(RatioCommands.UserFieldCalibrationT1Gain, c => c.UserFieldCalibration.TopGain, (c, v) => c.UserFieldCalibration.TopGain = v),
                E(RatioCommands.UserFieldCalibrationT2Offset, c => c.UserFieldCalibration.BottomOffset, (c, v) => c.UserFieldCalibration.BottomOffset = v),
                E(RatioCommands.UserFieldCalibrationT2Gain, c => c.UserFieldCalibration.BottomGain, (c, v) => c.UserFieldCalibration.BottomGain = v),
                E(RatioCommands.DistiFieldCalibrationRatioOffset, c => c.DistiFieldCalibration.RatioOffset, (c, v) => c.DistiFieldCalibration.RatioOffset = v),
                E(RatioCommands.DistiFieldCalibrationRatioGain, c => c.DistiFieldCalibration.RatioGain, (c, v) => c.DistiFieldCalibration.RatioGain = v),
                E(RatioCommands.DistiFieldCalibrationT1Offset, c => c.DistiFieldCalibration.TopOffset, (c, v) => c.DistiFieldCalibration.TopOffset = v),
                E(RatioCommands.DistiFieldCalibrationT1Gain, c => c.DistiFieldCalibration.TopGain, (c, v) => c.DistiFieldCalibration.TopGain = v),
                E(RatioCommands.DistiFieldCalibrationT2Offset, c => c.DistiFieldCalibration.BottomOffset, (c, v) => c.DistiFieldCalibration.BottomOffset = v),
                E(RatioCommands.DistiFieldCalibrationT2Gain, c => c.DistiFieldCalibration.BottomGain, (c, v) => c.DistiFieldCalibration.BottomGain = v),
                E(DeviceCommands.PanelLock, c => c.PanelLock, (c, v) => c.PanelLock = v),
                E(RatioCommands.OpticalSet, c => c.OpticalSetNumber, (c, v) => c.OpticalSetNumber = v),
                E(RatioCommands.FocusPosition, c => c.FocusPosition, (c, v) => c.FocusPosition = v),
                E(RatioCommands.CameraFilterPosition, c => c.CameraFilterPosition, (c, v) => c.CameraFilterPosition = v),
                E(RatioCommands.DirtyWindowActive, c => c.DirtyWindowActive, (c, v) => c.DirtyWindowActive = v),
            };
            // The loop bound is read from the configuration when the list is built, so outputs
            // added afterwards are not covered by a list built earlier.
            for (int o = 0; o < ratioConfiguration.Outputs.Length; o++)
            {
                // The copy matters: the lambdas capture i, and a for loop variable is shared
                // across iterations, so capturing o directly would leave every entry pointing at
                // index Outputs.Length, which fails when used.
                int i = o;
                // Each IndexedCommand lookup yields the command for this output's index byte,
                // which E then pairs with the field.
                entries.Add(E(RatioCommands.OutputMode[i], c => c.Outputs[i].Mode, (c, v) => c.Outputs[i].Mode = v));
                entries.Add(E(RatioCommands.AnalogSource[i], c => c.Outputs[i].Analog.Source, (c, v) => c.Outputs[i].Analog.Source = v));
                entries.Add(E(RatioCommands.AnalogTMin[i], c => c.Outputs[i].Analog.TMin, (c, v) => c.Outputs[i].Analog.TMin = v));
                entries.Add(E(RatioCommands.AnalogTMax[i], c => c.Outputs[i].Analog.TMax, (c, v) => c.Outputs[i].Analog.TMax = v));
                entries.Add(E(RatioCommands.AnalogValueMin[i], c => c.Outputs[i].Analog.ValueMin, (c, v) => c.Outputs[i].Analog.ValueMin = v));
                entries.Add(E(RatioCommands.AnalogValueMax[i], c => c.Outputs[i].Analog.ValueMax, (c, v) => c.Outputs[i].Analog.ValueMax = v));
                entries.Add(E(RatioCommands.AlarmSource[i], c => c.Outputs[i].Alarm.Source, (c, v) => c.Outputs[i].Alarm.Source = v));
                entries.Add(E(RatioCommands.AlarmThreshold[i], c => c.Outputs[i].Alarm.Threshold, (c, v) => c.Outputs[i].Alarm.Threshold = v));
                entries.Add(E(RatioCommands.AlarmHysteresis[i], c => c.Outputs[i].Alarm.Hysteresis, (c, v) => c.Outputs[i].Alarm.Hysteresis = v));
                entries.Add(E(RatioCommands.AlarmOffValue[i], c => c.Outputs[i].Alarm.OffValue, (c, v) => c.Outputs[i].Alarm.OffValue = v));
                entries.Add(E(RatioCommands.AlarmOnValue[i], c => c.Outputs[i].Alarm.OnValue, (c, v) => c.Outputs[i].Alarm.OnValue = v));
                entries.Add(E(RatioCommands.AlarmNormally[i], c => c.Outputs[i].Alarm.Normally, (c, v) => c.Outputs[i].Alarm.Normally = v));
                entries.Add(E(RatioCommands.AlarmDifferenceMode[i], c => c.Outputs[i].Alarm.DifferenceMode, (c, v) => c.Outputs[i].Alarm.DifferenceMode = v));
            }
            // Per pin: function and alarm settings first, then one entry for each IOPinParameter
            // member.
            for (int p = 0; p < ratioConfiguration.IOPins.Length; p++)
            {
                // The same per-iteration copy as for outputs, for the same reason.
                int i = p;
                entries.Add(E(RatioCommands.IOPinFunction[i], c => c.IOPins[i].Function, (c, v) => c.IOPins[i].Function = v));
                entries.Add(E(RatioCommands.IOPinAlarmSource[i], c => c.IOPins[i].Alarm.Source, (c, v) => c.IOPins[i].Alarm.Source = v));
                entries.Add(E(RatioCommands.IOPinAlarmThreshold[i], c => c.IOPins[i].Alarm.Threshold, (c, v) => c.IOPins[i].Alarm.Threshold = v));
                entries.Add(E(RatioCommands.IOPinAlarmHysteresis[i], c => c.IOPins[i].Alarm.Hysteresis, (c, v) => c.IOPins[i].Alarm.Hysteresis = v));
                entries.Add(E(RatioCommands.IOPinAlarmNormally[i], c => c.IOPins[i].Alarm.Normally, (c, v) => c.IOPins[i].Alarm.Normally = v));
                // foreach gives a fresh parameter variable per iteration, so it can be captured
                // without a copy; its getter and setter reach the IOPin property by reflection.
                foreach (IOPinParameter parameter in Enum.GetValues(typeof(IOPinParameter)))
                {
                    // The command index packs pin and parameter: pin 1 with AnalogSlopeLow (12)
                    // gives 1 << 8 | 12 = 268, sent as 0x95 0x01 0x0C.
                    entries.Add(E(RatioCommands.IOPinParameter[i << 8 | (int)parameter], c => c.IOPins[i].Get(parameter), (c, v) => c.IOPins[i].Set(parameter, v)));
                }
            }
            // One entry per source and slot; source comes from foreach and needs no copy, but the
            // slot index e does.
            foreach (Source source in Enum.GetValues(typeof(Source)))
            {
                // Each Source must have an array in VisualAlarm.Entries before this runs, since
                // its length sets the slot count.
                for (int e = 0; e < ratioConfiguration.VisualAlarm.Entries[source].Length; e++)
                {
                    int i = e;
                    // The setter copies into the stored entry instead of replacing it, so
                    // references to that entry, such as the one SetVisualAlarmEntry captures, keep
                    // seeing current values.
                    entries.Add(E(RatioCommands.VisualAlarmEntry[source, i], c => c.VisualAlarm.Entries[source][i], (c, v) => c.VisualAlarm.Entries[source][i].Copy(v)));
                }
            }
            // The list is fully built before it is returned, so callers can enumerate it more than
            // once without building it again.
            return entries;
        }

        /// <summary>
        /// Fixes the configuration type to RatioConfiguration so the lambdas above need no type
        /// annotations; T is inferred from the command.
        /// </summary>
        private static ConfigEntry E<T>(Command<T> command, Func<RatioConfiguration, T> get, Action<RatioConfiguration, T> set)
        {
            return ConfigEntry.Of(command, get, set);
        }

        #region present values and device side calculations

        /// <summary>
        /// Each reading calls GetCurrentValue with its constant; nothing is stored in the
        /// configuration, so every call asks the base class afresh.
        /// </summary>
        public double GetTRatio()
        {
            return GetCurrentValue(SourceTRatio);
        }

        public double GetT1()
        {
            return GetCurrentValue(SourceT1);
        }

        public double GetT2()
        {
            return GetCurrentValue(SourceT2);
        }

        /// <summary>
        /// Set gets the private field as cached value and stores into it; that field starts at 0
        /// and is not listed in FamilyEntries.
        /// </summary>
        public bool SetTRefForDynamicSlope(double temperature, bool force = false)
        {
            return Set(RatioCommands.TRefForDynamicSlope, temperature, tRefForDynamicSlope, force, v => tRefForDynamicSlope = v);
        }

        /// <summary>
        /// The average time uses the same private-field pattern as the reference temperature.
        /// </summary>
        public bool SetDynamicSlopeAverageTime(double seconds, bool force = false)
        {
            return Set(RatioCommands.DynamicSlopeAverageTime, seconds, dynamicSlopeAverageTime, force, v => dynamicSlopeAverageTime = v);
        }

        /// <summary>
        /// NaN is passed as the cached value and the callback discards the result, so each call
        /// goes to Get and nothing is kept on this side.
        /// </summary>
        public double GetEpsilonTopForDynamicSlope()
        {
            return Get(RatioCommands.EpsilonTopForDynamicSlope, double.NaN, v => { });
        }

        /// <summary>
        /// Same uncached read as the top epsilon, with the bottom command.
        /// </summary>
        public double GetEpsilonBottomForDynamicSlope()
        {
            return Get(RatioCommands.EpsilonBottomForDynamicSlope, double.NaN, v => { });
        }

        #endregion

        #region signal processing

        /// <summary>
        /// Get pattern: command, cached configuration value, and a callback that stores what was
        /// read back into the configuration.
        /// </summary>
        public double GetEmissivity()
        {
            return Get(DeviceCommands.Emissivity, ratioConfiguration.Emissivity, v => ratioConfiguration.Emissivity = v);
        }

        /// <summary>
        /// Set pattern used by the setters below: command, requested value, cached value, force
        /// flag, and a callback that stores into the configuration; the bool result comes from the
        /// base Set.
        /// </summary>
        public bool SetEmissivity(double emissivity, bool force = false)
        {
            return Set(DeviceCommands.Emissivity, emissivity, ratioConfiguration.Emissivity, force, v => ratioConfiguration.Emissivity = v);
        }

        /// <summary>
        /// Slope is bound to the ratio command, not a shared one, although Emissivity above uses
        /// DeviceCommands.
        /// </summary>
        public double GetSlope()
        {
            return Get(RatioCommands.Slope, ratioConfiguration.Slope, v => ratioConfiguration.Slope = v);
        }

        public bool SetSlope(double slope, bool force = false)
        {
            return Set(RatioCommands.Slope, slope, ratioConfiguration.Slope, force, v => ratioConfiguration.Slope = v);
        }

        public double GetMaxAttenuation()
        {
            return Get(RatioCommands.MaxAttenuation, ratioConfiguration.MaxAttenuation, v => ratioConfiguration.MaxAttenuation = v);
        }

        public bool SetMaxAttenuation(double attenuation, bool force = false)
        {
            return Set(RatioCommands.MaxAttenuation, attenuation, ratioConfiguration.MaxAttenuation, force, v => ratioConfiguration.MaxAttenuation = v);
        }

        /// <summary>
        /// The mode setters for max and min attenuation take the same enum type; only the command
        /// differs.
        /// </summary>
        public bool SetMaxAttenuationMode(MaxAttenuationMode mode, bool force = false)
        {
            return Set(RatioCommands.MaxAttenuationMode, mode, ratioConfiguration.MaxAttenuationMode, force, v => ratioConfiguration.MaxAttenuationMode = v);
        }

        public bool SetMaxAttenuationFixedValue(double temperature, bool force = false)
        {
            return Set(RatioCommands.MaxAttenuationFixedValue, temperature, ratioConfiguration.MaxAttenuationFixedValue, force, v => ratioConfiguration.MaxAttenuationFixedValue = v);
        }

        public bool SetMinAttenuation(double attenuation, bool force = false)
        {
            return Set(RatioCommands.MinAttenuation, attenuation, ratioConfiguration.MinAttenuation, force, v => ratioConfiguration.MinAttenuation = v);
        }

        /// <summary>
        /// Takes MaxAttenuationMode too, because the min command is declared with that enum.
        /// </summary>
        public bool SetMinAttenuationMode(MaxAttenuationMode mode, bool force = false)
        {
            return Set(RatioCommands.MinAttenuationMode, mode, ratioConfiguration.MinAttenuationMode, force, v => ratioConfiguration.MinAttenuationMode = v);
        }

        public bool SetMinAttenuationFixedValue(double temperature, bool force = false)
        {
            return Set(RatioCommands.MinAttenuationFixedValue, temperature, ratioConfiguration.MinAttenuationFixedValue, force, v => ratioConfiguration.MinAttenuationFixedValue = v);
        }

        /// <summary>
        /// The configuration field AveragingTime is bound to the shared AverageTime command from
        /// DeviceCommands.
        /// </summary>
        public double GetAverageTime()
        {
            return Get(DeviceCommands.AverageTime, ratioConfiguration.AveragingTime, v => ratioConfiguration.AveragingTime = v);
        }

        public bool SetAverageTime(double seconds, bool force = false)
        {
            return Set(DeviceCommands.AverageTime, seconds, ratioConfiguration.AveragingTime, force, v => ratioConfiguration.AveragingTime = v);
        }

        /// <summary>
        /// The configuration field is AveragingMode while the ratio command is AverageMode; both
        /// refer to the same setting.
        /// </summary>
        public bool SetAverageMode(AverageMode mode, bool force = false)
        {
            return Set(RatioCommands.AverageMode, mode, ratioConfiguration.AveragingMode, force, v => ratioConfiguration.AveragingMode = v);
        }

        public bool SetSmartAveragingThreshold(double temperature, bool force = false)
        {
            return Set(DeviceCommands.SmartAveragingThreshold, temperature, ratioConfiguration.SmartAveragingThreshold, force, v => ratioConfiguration.SmartAveragingThreshold = v);
        }

        /// <summary>
        /// Hold mode is ratio-specific, while hold time, threshold and hysteresis use shared
        /// commands.
        /// </summary>
        public HoldMode GetHoldMode()
        {
            return Get(RatioCommands.HoldMode, ratioConfiguration.HoldMode, v => ratioConfiguration.HoldMode = v);
        }

        public bool SetHoldMode(HoldMode mode, bool force = false)
        {
            return Set(RatioCommands.HoldMode, mode, ratioConfiguration.HoldMode, force, v => ratioConfiguration.HoldMode = v);
        }

        public bool SetHoldTime(double seconds, bool force = false)
        {
            return Set(DeviceCommands.HoldTime, seconds, ratioConfiguration.HoldTime, force, v => ratioConfiguration.HoldTime = v);
        }

        public bool SetHoldThreshold(double temperature, bool force = false)
        {
            return Set(DeviceCommands.HoldThreshold, temperature, ratioConfiguration.HoldThreshold, force, v => ratioConfiguration.HoldThreshold = v);
        }

        /// <summary>
        /// The parameter is named for kelvin; the value goes unchanged to the shared HoldHysteresis
        /// command.
        /// </summary>
        public bool SetHoldHysteresis(double kelvin, bool force = false)
        {
            return Set(DeviceCommands.HoldHysteresis, kelvin, ratioConfiguration.HoldHysteresis, force, v => ratioConfiguration.HoldHysteresis = v);
        }

        public ProcessSource GetProcessSource()
        {
            return Get(RatioCommands.ProcessSource, ratioConfiguration.ProcessSource, v => ratioConfiguration.ProcessSource = v);
        }

        /// <summary>
        /// ProcessSource answers one byte, unlike the two-byte sources of the outputs.
        /// </summary>
        public bool SetProcessSource(ProcessSource source, bool force = false)
        {
            return Set(RatioCommands.ProcessSource, source, ratioConfiguration.ProcessSource, force, v => ratioConfiguration.ProcessSource = v);
        }

        /// <summary>
        /// Stored as a bool and sent through the one-byte bool converter.
        /// </summary>
        public bool SetDirtyWindowActive(bool active, bool force = false)
        {
            return Set(RatioCommands.DirtyWindowActive, active, ratioConfiguration.DirtyWindowActive, force, v => ratioConfiguration.DirtyWindowActive = v);
        }

        /// <summary>
        /// The optical set number is a plain byte with no range check here.
        /// </summary>
        public bool SetOpticalSet(byte number, bool force = false)
        {
            return Set(RatioCommands.OpticalSet, number, ratioConfiguration.OpticalSetNumber, force, v => ratioConfiguration.OpticalSetNumber = v);
        }

        #endregion

        #region outputs and display

        /// <summary>
        /// Output setters index Outputs before any traffic; an index outside the array throws
        /// IndexOutOfRangeException before the device is contacted. The callback writes into the
        /// object fetched here.
        /// </summary>
        public bool SetOutputMode(int output, OutputMode mode, bool force = false)
        {
            Output o = ratioConfiguration.Outputs[output];
            return Set(RatioCommands.OutputMode[output], mode, o.Mode, force, v => o.Mode = v);
        }

        /// <summary>
        /// Analog setters fetch the output's AnalogOutput once, so the cached value and the
        /// callback refer to the same object.
        /// </summary>
        public bool SetAnalogSource(int output, Source source, bool force = false)
        {
            AnalogOutput a = ratioConfiguration.Outputs[output].Analog;
            return Set(RatioCommands.AnalogSource[output], source, a.Source, force, v => a.Source = v);
        }

        /// <summary>
        /// TMin and TMax go through the temperature converter, while ValueMin and ValueMax use
        /// Decimal1000Converter.
        /// </summary>
        public bool SetAnalogTMin(int output, double temperature, bool force = false)
        {
            AnalogOutput a = ratioConfiguration.Outputs[output].Analog;
            return Set(RatioCommands.AnalogTMin[output], temperature, a.TMin, force, v => a.TMin = v);
        }

        public bool SetAnalogTMax(int output, double temperature, bool force = false)
        {
            AnalogOutput a = ratioConfiguration.Outputs[output].Analog;
            return Set(RatioCommands.AnalogTMax[output], temperature, a.TMax, force, v => a.TMax = v);
        }

        public bool SetAnalogValueMin(int output, double value, bool force = false)
        {
            AnalogOutput a = ratioConfiguration.Outputs[output].Analog;
            return Set(RatioCommands.AnalogValueMin[output], value, a.ValueMin, force, v => a.ValueMin = v);
        }

        public bool SetAnalogValueMax(int output, double value, bool force = false)
        {
            AnalogOutput a = ratioConfiguration.Outputs[output].Analog;
            return Set(RatioCommands.AnalogValueMax[output], value, a.ValueMax, force, v => a.ValueMax = v);
        }

        /// <summary>
        /// Alarm setters work on the output's CTRatioAlarm; the same index selects both the array
        /// slot and the command's index byte, so it must also stay within 0 to 255.
        /// </summary>
        public bool SetAlarmSource(int output, Source source, bool force = false)
        {
            CTRatioAlarm a = ratioConfiguration.Outputs[output].Alarm;
            return Set(RatioCommands.AlarmSource[output], source, a.Source, force, v => a.Source = v);
        }

        public bool SetAlarmThreshold(int output, double threshold, bool force = false)
        {
            CTRatioAlarm a = ratioConfiguration.Outputs[output].Alarm;
            return Set(RatioCommands.AlarmThreshold[output], threshold, a.Threshold, force, v => a.Threshold = v);
        }

        public bool SetAlarmHysteresis(int output, double hysteresis, bool force = false)
        {
            CTRatioAlarm a = ratioConfiguration.Outputs[output].Alarm;
            return Set(RatioCommands.AlarmHysteresis[output], hysteresis, a.Hysteresis, force, v => a.Hysteresis = v);
        }

        /// <summary>
        /// Off and on values share the Decimal1000Converter of the analog value span.
        /// </summary>
        public bool SetAlarmOffValue(int output, double value, bool force = false)
        {
            CTRatioAlarm a = ratioConfiguration.Outputs[output].Alarm;
            return Set(RatioCommands.AlarmOffValue[output], value, a.OffValue, force, v => a.OffValue = v);
        }

        public bool SetAlarmOnValue(int output, double value, bool force = false)
        {
            CTRatioAlarm a = ratioConfiguration.Outputs[output].Alarm;
            return Set(RatioCommands.AlarmOnValue[output], value, a.OnValue, force, v => a.OnValue = v);
        }

        public bool SetAlarmNormally(int output, Normally normally, bool force = false)
        {
            CTRatioAlarm a = ratioConfiguration.Outputs[output].Alarm;
            return Set(RatioCommands.AlarmNormally[output], normally, a.Normally, force, v => a.Normally = v);
        }

        public bool SetAlarmDifferenceMode(int output, DifferenceMode mode, bool force = false)
        {
            CTRatioAlarm a = ratioConfiguration.Outputs[output].Alarm;
            return Set(RatioCommands.AlarmDifferenceMode[output], mode, a.DifferenceMode, force, v => a.DifferenceMode = v);
        }

        /// <summary>
        /// IO pin setters follow the output pattern, using IOPins and the 0x90 to 0x94 commands.
        /// </summary>
        public bool SetIOPinFunction(int index, IOPinFunction function, bool force = false)
        {
            IOPin pin = ratioConfiguration.IOPins[index];
            return Set(RatioCommands.IOPinFunction[index], function, pin.Function, force, v => pin.Function = v);
        }

        /// <summary>
        /// Pin alarm setters work on the pin's IOAlarm, not the CTRatioAlarm type of the outputs.
        /// </summary>
        public bool SetIOPinAlarmSource(int index, Source source, bool force = false)
        {
            IOAlarm a = ratioConfiguration.IOPins[index].Alarm;
            return Set(RatioCommands.IOPinAlarmSource[index], source, a.Source, force, v => a.Source = v);
        }

        public bool SetIOPinAlarmThreshold(int index, double threshold, bool force = false)
        {
            IOAlarm a = ratioConfiguration.IOPins[index].Alarm;
            return Set(RatioCommands.IOPinAlarmThreshold[index], threshold, a.Threshold, force, v => a.Threshold = v);
        }

        public bool SetIOPinAlarmHysteresis(int index, double hysteresis, bool force = false)
        {
            IOAlarm a = ratioConfiguration.IOPins[index].Alarm;
            return Set(RatioCommands.IOPinAlarmHysteresis[index], hysteresis, a.Hysteresis, force, v => a.Hysteresis = v);
        }

        public bool SetIOPinAlarmNormally(int index, Normally normally, bool force = false)
        {
            IOAlarm a = ratioConfiguration.IOPins[index].Alarm;
            return Set(RatioCommands.IOPinAlarmNormally[index], normally, a.Normally, force, v => a.Normally = v);
        }

        /// <summary>
        /// The cached value is read by reflection through the extension Get, and the callback
        /// writes back through the extension Set.
        /// </summary>
        public bool SetIOPinParameter(int index, IOPinParameter parameter, double value, bool force = false)
        {
            IOPin pin = ratioConfiguration.IOPins[index];
            // The pin index must fit one byte: the command uses bits 8 to 15 for the pin and 0 to
            // 7 for the parameter.
            return Set(RatioCommands.IOPinParameter[index << 8 | (int)parameter], value, pin.Get(parameter), force, v => pin.Set(parameter, v));
        }

        /// <summary>
        /// Display and visual alarm source commands answer one byte.
        /// </summary>
        public bool SetMainDisplaySource(Source source, bool force = false)
        {
            return Set(RatioCommands.MainDisplaySource, source, ratioConfiguration.MainDisplaySource, force, v => ratioConfiguration.MainDisplaySource = v);
        }

        public bool SetVisualAlarmSource(Source source, bool force = false)
        {
            return Set(RatioCommands.VisualAlarmSource, source, ratioConfiguration.VisualAlarm.Source, force, v => ratioConfiguration.VisualAlarm.Source = v);
        }

        /// <summary>
        /// Fetches the stored entry first; the callback copies the new entry's data into it,
        /// keeping the stored object in place rather than putting the caller's object into the
        /// configuration.
        /// </summary>
        public bool SetVisualAlarmEntry(Source source, int index, VisualAlarmEntry entry, bool force = false)
        {
            VisualAlarmEntry stored = ratioConfiguration.VisualAlarm.Entries[source][index];
            return Set(RatioCommands.VisualAlarmEntry[source, index], entry, stored, force, v => stored.Copy(v));
        }

        public bool SetPanelLock(bool locked, bool force = false)
        {
            return Set(DeviceCommands.PanelLock, locked, ratioConfiguration.PanelLock, force, v => ratioConfiguration.PanelLock = v);
        }

        #endregion

        #region field calibration

        /// <summary>
        /// User calibration setters: T1 maps to TopOffset and TopGain, T2 to BottomOffset and
        /// BottomGain, and FamilyEntries uses the same mapping.
        /// </summary>
        public bool SetUserFieldCalibrationRatioOffset(double offset, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.UserFieldCalibration;
            return Set(RatioCommands.UserFieldCalibrationRatioOffset, offset, f.RatioOffset, force, v => f.RatioOffset = v);
        }

        public bool SetUserFieldCalibrationRatioGain(double gain, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.UserFieldCalibration;
            return Set(RatioCommands.UserFieldCalibrationRatioGain, gain, f.RatioGain, force, v => f.RatioGain = v);
        }

        public bool SetUserFieldCalibrationT1Offset(double offset, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.UserFieldCalibration;
            return Set(RatioCommands.UserFieldCalibrationT1Offset, offset, f.TopOffset, force, v => f.TopOffset = v);
        }

        public bool SetUserFieldCalibrationT1Gain(double gain, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.UserFieldCalibration;
            return Set(RatioCommands.UserFieldCalibrationT1Gain, gain, f.TopGain, force, v => f.TopGain = v);
        }

        public bool SetUserFieldCalibrationT2Offset(double offset, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.UserFieldCalibration;
            return Set(RatioCommands.UserFieldCalibrationT2Offset, offset, f.BottomOffset, force, v => f.BottomOffset = v);
        }

        public bool SetUserFieldCalibrationT2Gain(double gain, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.UserFieldCalibration;
            return Set(RatioCommands.UserFieldCalibrationT2Gain, gain, f.BottomGain, force, v => f.BottomGain = v);
        }

        /// <summary>
        /// Disti setters change DistiFieldCalibration in place; LastDistiFieldCalibration stays as
        /// it was until RememberLastDistiCalibration runs again.
        /// </summary>
        public bool SetDistiFieldCalibrationRatioOffset(double offset, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.DistiFieldCalibration;
            return Set(RatioCommands.DistiFieldCalibrationRatioOffset, offset, f.RatioOffset, force, v => f.RatioOffset = v);
        }

        public bool SetDistiFieldCalibrationRatioGain(double gain, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.DistiFieldCalibration;
            return Set(RatioCommands.DistiFieldCalibrationRatioGain, gain, f.RatioGain, force, v => f.RatioGain = v);
        }

        public bool SetDistiFieldCalibrationT1Offset(double offset, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.DistiFieldCalibration;
            return Set(RatioCommands.DistiFieldCalibrationT1Offset, offset, f.TopOffset, force, v => f.TopOffset = v);
        }

        public bool SetDistiFieldCalibrationT1Gain(double gain, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.DistiFieldCalibration;
            return Set(RatioCommands.DistiFieldCalibrationT1Gain, gain, f.TopGain, force, v => f.TopGain = v);
        }

        public bool SetDistiFieldCalibrationT2Offset(double offset, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.DistiFieldCalibration;
            return Set(RatioCommands.DistiFieldCalibrationT2Offset, offset, f.BottomOffset, force, v => f.BottomOffset = v);
        }

        public bool SetDistiFieldCalibrationT2Gain(double gain, bool force = false)
        {
            FieldCalibration f = ratioConfiguration.DistiFieldCalibration;
            return Set(RatioCommands.DistiFieldCalibrationT2Gain, gain, f.BottomGain, force, v => f.BottomGain = v);
        }

        #endregion

        #region interfaces

        /// <summary>
        /// Interface setters pass raw bytes; no enum or range limits the values here.
        /// </summary>
        public bool SetMultidropAddress(byte address, bool force = false)
        {
            return Set(DeviceCommands.MultidropAddress, address, ratioConfiguration.MultiDropAddress, force, v => ratioConfiguration.MultiDropAddress = v);
        }

        /// <summary>
        /// The byte codes for mode and baud rate are whatever the device expects.
        /// </summary>
        public bool SetRS4xx0Modbus1Mode(byte mode, bool force = false)
        {
            return Set(RatioCommands.RS4xx0Modbus1Mode, mode, ratioConfiguration.RS4xx0Modbus1Mode, force, v => ratioConfiguration.RS4xx0Modbus1Mode = v);
        }

        public bool SetRS4xxBaudrate(byte baudrate, bool force = false)
        {
            return Set(RatioCommands.RS4xxBaudrate, baudrate, ratioConfiguration.RS4xxBaudrate, force, v => ratioConfiguration.RS4xxBaudrate = v);
        }

        public bool SetTerminalResistorPresent(byte present, bool force = false)
        {
            return Set(RatioCommands.TerminalResistorPresent, present, ratioConfiguration.TerminalResistorPresent, force, v => ratioConfiguration.TerminalResistorPresent = v);
        }

        public bool SetModebusNodeID(byte nodeId, bool force = false)
        {
            return Set(RatioCommands.ModebusNodeID, nodeId, ratioConfiguration.ModebusNodeID, force, v => ratioConfiguration.ModebusNodeID = v);
        }

        public bool SetModbusBaudrate(byte baudrate, bool force = false)
        {
            return Set(RatioCommands.ModbusBaudrate, baudrate, ratioConfiguration.ModbusBaudrate, force, v => ratioConfiguration.ModbusBaudrate = v);
        }

        #endregion

        #region video models

        /// <summary>
        /// Reads into the cache like the other getters; HasCameraFilter is not checked here.
        /// </summary>
        public int GetCameraFilterPosition()
        {
            return Get(RatioCommands.CameraFilterPosition, ratioConfiguration.CameraFilterPosition, v => ratioConfiguration.CameraFilterPosition = v);
        }

        public bool SetCameraFilterPosition(int position, bool force = false)
        {
            return Set(RatioCommands.CameraFilterPosition, position, ratioConfiguration.CameraFilterPosition, force, v => ratioConfiguration.CameraFilterPosition = v);
        }

        /// <summary>
        /// Sets an absolute position, while the start methods below move the focus with no target
        /// and touch no cache.
        /// </summary>
        public bool SetFocusPosition(double position, bool force = false)
        {
            return Set(RatioCommands.FocusPosition, position, ratioConfiguration.FocusPosition, force, v => ratioConfiguration.FocusPosition = v);
        }

        /// <summary>
        /// Both start methods share MoveFocus and differ only in the direction byte.
        /// </summary>
        public bool StartFocusMoveForward()
        {
            return MoveFocus(1);
        }

        public bool StartFocusMoveBackward()
        {
            return MoveFocus(2);
        }

        /// <summary>
        /// Writes the direction byte with the FocusMove command, which has no configuration field.
        /// </summary>
        private bool MoveFocus(byte direction)
        {
            try
            {
                // Write reports failure by throwing, so reaching the next line means the command
                // went out.
                Write(RatioCommands.FocusMove, direction);
                return true;
            }
            catch (Exception ex)
            {
                // The exception message is kept in LastError and false returned, so callers check
                // the bool and read LastError.
                LastError = ex.Message;
                return false;
            }
        }

        #endregion
    }
}
