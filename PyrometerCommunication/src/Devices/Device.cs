using Pyro;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace PyrometerCommunication.Devices
{
    /// <summary>
    /// A connected pyrometer: its link (<see cref="comm"/>), its identity (<see cref="Info"/>) and
    /// its configuration, which the family classes hold. Setters take a force flag: without it a
    /// value equal to the one in the configuration is not sent again. Every value the device
    /// answers with is stored in the configuration.
    /// </summary>
    public abstract class Device
    {
        public Communicator comm;

        public CommunicationInterface communicationInterface;

        public DeviceInfo Info { get; } = new DeviceInfo();

        /// <summary>
        /// Text of the last failed exchange with the device.
        /// </summary>
        public string LastError { get; protected set; } = string.Empty;

        /// <summary>
        /// Whether the device can stream burst frames on its own; known after LoadDeviceInfo.
        /// </summary>
        public bool HasBurstCapability { get; private set; }

        public bool IsReading { get; private set; }

        public string PortName { get { return comm.PortName; } }

        public bool IsConnected { get { return comm.CheckPortOpen(); } }

        public virtual bool IsVideo { get { return false; } }

        private readonly object readingLock = new object();
        private CommunicationMode communicationMode = CommunicationMode.Standard;
        private bool streaming;
        private bool loaded;
        private readonly double[] loopMaintenance = new double[2];

        protected Device(Communicator comm, CommunicationInterface communicationInterface)
        {
            this.comm = comm;
            this.communicationInterface = communicationInterface;
        }

        public abstract PyroConfig GetConfig();

        public abstract DeviceType GetDeviceType();

        /// <summary>
        /// Copies the present distributor field calibration, so it can be offered again later.
        /// </summary>
        public abstract void RememberLastDistiCalibration();

        protected abstract ModelInfo ReadModelInfo();

        /// <summary>
        /// The family's part of the configuration, command by command.
        /// </summary>
        protected abstract IEnumerable<ConfigEntry> FamilyEntries();

        /// <summary>
        /// Called once the identity is read, before the configuration is loaded.
        /// </summary>
        protected virtual void OnDeviceInfoLoaded()
        {
        }

        #region identity and configuration

        /// <summary>
        /// Reads firmware revision, serial number, model strings and model info into
        /// <see cref="Info"/> and the configuration, and asks the link for burst capability.
        /// </summary>
        public bool LoadDeviceInfo()
        {
            try
            {
                PyroConfig config = GetConfig();
                Info.DeviceType = GetDeviceType();
                Info.FirmwareRevision = config.FirmwareRevision = Read(DeviceCommands.FirmwareRevision);
                Info.SerialNumber = config.SerialNumber = Read(DeviceCommands.SerialNumber);
                Info.ModelStrings = config.ModelStrings = Read(DeviceCommands.ModelStrings);
                Info.ModelInfo = config.ModelInfo = ReadModelInfo();
                if (string.IsNullOrEmpty(Info.CorporateName))
                {
                    Info.CorporateName = Info.GetModelName();
                }
                HasBurstCapability = comm.GetBurstcapability();
                OnDeviceInfoLoaded();
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the whole configuration from the device. Once loaded, it is read again only with
        /// force.
        /// </summary>
        public bool load(bool force = false)
        {
            if (loaded && !force)
            {
                return true;
            }
            try
            {
                PyroConfig config = GetConfig();
                foreach (ConfigEntry entry in Entries())
                {
                    entry.Store(config, Transfer(entry.Command, entry.Command.GetBytes));
                }
                config.InitialBurstString = config.BurstString;
                loaded = true;
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes the values of the given configuration; without force only those that differ from
        /// the present one. Throws when the device does not answer.
        /// </summary>
        public void ApplyConfig(PyroConfig config, bool force = false)
        {
            PyroConfig current = GetConfig();
            foreach (ConfigEntry entry in Entries())
            {
                byte[] wanted;
                try
                {
                    wanted = entry.GetBytes(config);
                }
                catch (Exception)
                {
                    // the other configuration lacks this part (e.g. no relays)
                    continue;
                }
                if (!force && wanted.SequenceEqual(entry.GetBytes(current)))
                {
                    continue;
                }
                entry.Store(current, Transfer(entry.Command, wanted));
            }
        }

        /// <summary>
        /// Writes the configuration as lines "name=hex bytes", one per command.
        /// </summary>
        public void SaveDeviceConfigurationToFile(TextWriter writer)
        {
            PyroConfig config = GetConfig();
            writer.WriteLine("; " + Info.GetUniqueName());
            foreach (ConfigEntry entry in Entries())
            {
                writer.WriteLine(entry.Command.Name + "=" + ByteUtil.BytesToHexString(entry.GetBytes(config)));
            }
        }

        /// <summary>
        /// Writes a saved configuration to the device. False when a value is missing from the file
        /// or the device does not take it; the values found are written all the same.
        /// </summary>
        public bool LoadDeviceConfigurationFromFile(string fileName)
        {
            try
            {
                return LoadDeviceConfiguration(File.ReadAllLines(fileName));
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The same from the contents of a configuration file, e.g. downloaded factory defaults.
        /// </summary>
        public bool LoadDeviceConfigurationFromFile(byte[] fileContents)
        {
            return LoadDeviceConfiguration(Encoding.UTF8.GetString(fileContents).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private bool LoadDeviceConfiguration(IEnumerable<string> lines)
        {
            var values = new Dictionary<string, byte[]>();
            try
            {
                foreach (string line in lines.Select(l => l.Trim()))
                {
                    int separator = line.IndexOf('=');
                    if (line.StartsWith(";") || separator <= 0)
                    {
                        continue;
                    }
                    values[line.Substring(0, separator).Trim()] = ByteUtil.StringToHex(line.Substring(separator + 1).Trim());
                }

                bool complete = true;
                PyroConfig config = GetConfig();
                foreach (ConfigEntry entry in Entries())
                {
                    byte[] value;
                    if (values.TryGetValue(entry.Command.Name, out value) && value.Length == entry.Command.ParamLength)
                    {
                        entry.Store(config, Transfer(entry.Command, value));
                    }
                    else
                    {
                        complete = false;
                    }
                }
                return complete;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        private IEnumerable<ConfigEntry> Entries()
        {
            return CommonEntries().Concat(FamilyEntries()).ToList();
        }

        private IEnumerable<ConfigEntry> CommonEntries()
        {
            yield return ConfigEntry.Of<PyroConfig, byte[]>(DeviceCommands.BurstString, c => c.BurstString, (c, v) => c.BurstString = v);
            yield return ConfigEntry.Of<PyroConfig, bool>(DeviceCommands.Laser, c => c.Laser, (c, v) => c.Laser = v);
            yield return ConfigEntry.Of<PyroConfig, TemperatureUnit>(DeviceCommands.TemperatureUnit, c => c.TemperatureUnit, (c, v) => c.TemperatureUnit = v);
            yield return ConfigEntry.Of<PyroConfig, BaudRateConfig>(DeviceCommands.BaudRateConfig, c => c.BaudRateConfig, (c, v) => c.BaudRateConfig = v);
            Relay[] relays = GetConfig().Relays;
            if (relays == null)
            {
                yield break;
            }
            for (int r = 0; r < relays.Length; r++)
            {
                int relay = r;
                yield return ConfigEntry.Of<PyroConfig, int>(DeviceCommands.RelaySource[relay], c => c.Relays[relay].AlarmSource, (c, v) => c.Relays[relay].AlarmSource = v);
                for (int s = 0; s < relays[r].Alarms.Length; s++)
                {
                    int source = s;
                    yield return ConfigEntry.Of<PyroConfig, RelayAlarm>(DeviceCommands.RelayAlarm[relay << 8 | source], c => c.Relays[relay].Alarms[source], (c, v) => c.Relays[relay].Alarms[source] = v);
                }
            }
        }

        /// <summary>
        /// One command of the configuration and the configuration value it reads and writes.
        /// </summary>
        protected sealed class ConfigEntry
        {
            public readonly Command Command;
            private readonly ByteConverter converter;
            private readonly Func<PyroConfig, object> get;
            private readonly Action<PyroConfig, object> set;

            private ConfigEntry(Command command, ByteConverter converter, Func<PyroConfig, object> get, Action<PyroConfig, object> set)
            {
                Command = command;
                this.converter = converter;
                this.get = get;
                this.set = set;
            }

            public static ConfigEntry Of<TConfig, T>(Command<T> command, Func<TConfig, T> get, Action<TConfig, T> set) where TConfig : PyroConfig
            {
                return new ConfigEntry(command, command.converter, c => get((TConfig)c), (c, v) => set((TConfig)c, (T)v));
            }

            public byte[] GetBytes(PyroConfig config)
            {
                return converter.NongenericToBytes(get(config));
            }

            public void Store(PyroConfig config, byte[] answer)
            {
                set(config, converter.NongenericFromBytes(answer));
            }
        }

        #endregion

        #region exchange with the device

        /// <summary>
        /// Sends the command followed by the parameter bytes and returns the answer.
        /// </summary>
        protected byte[] Transfer(Command command, byte[] parameter)
        {
            return Transfer(comm, command, parameter);
        }

        internal static byte[] Transfer(Communicator comm, Command command, byte[] parameter)
        {
            byte[] answer = comm.Request(command.Cmd.Concat(parameter).ToArray(), command.AnswerLength, Communicator.DEFAULT_TIMEOUT);
            if (answer == null || answer.Length < command.AnswerLength)
            {
                throw new IOException(command.Name + ": no answer from the device");
            }
            return answer.Take(command.AnswerLength).ToArray();
        }

        protected internal T Read<T>(Command<T> command)
        {
            return command.converter.FromBytes(Transfer(command, command.GetBytes));
        }

        protected internal T Write<T>(Command<T> command, T value)
        {
            return command.converter.FromBytes(Transfer(command, command.converter.ToBytes(value)));
        }

        /// <summary>
        /// Reads a value and stores it; on failure returns the stored one.
        /// </summary>
        protected T Get<T>(Command<T> command, T stored, Action<T> store)
        {
            try
            {
                T value = Read(command);
                store(value);
                return value;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return stored;
            }
        }

        /// <summary>
        /// Writes a value, unless it equals the stored one and force is not set, and stores the
        /// device's answer.
        /// </summary>
        protected bool Set<T>(Command<T> command, T value, T stored, bool force, Action<T> store)
        {
            if (value == null)
            {
                return false;
            }
            try
            {
                if (!force && stored != null && command.converter.ToBytes(value).SequenceEqual(command.converter.ToBytes(stored)))
                {
                    return true;
                }
                store(Write(command, value));
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Starts an action of the device.
        /// </summary>
        protected bool Do(Command<bool> action)
        {
            try
            {
                return Write(action, true);
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        protected double GetCurrentValue(int source)
        {
            try
            {
                return Read(DeviceCommands.CurrentValue[source]);
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return double.NaN;
            }
        }

        #endregion

        #region reading

        public void SetCallbacks(Communicator.BurstCallback burstCallback, Communicator.ExceptionCallback exceptionCallback, Communicator.DeviceTimeOutCallback deviceTimeOutCallback)
        {
            comm.SetCallbacks(burstCallback, exceptionCallback, deviceTimeOutCallback);
        }

        /// <summary>
        /// Chooses polling (Standard) or the device's own stream (Burst); takes effect at once
        /// when reading.
        /// </summary>
        public void SetCommunicationMode(CommunicationMode mode, int realTimeModeDeltaInMicroseconds)
        {
            lock (readingLock)
            {
                if (mode == communicationMode)
                {
                    return;
                }
                bool wasReading = IsReading;
                StopReading();
                communicationMode = mode;
                if (wasReading)
                {
                    StartReading(realTimeModeDeltaInMicroseconds);
                }
            }
        }

        /// <summary>
        /// Starts delivering frames of the present burst string to the burst callback.
        /// </summary>
        public void StartReading(int realTimeModeDeltaInMicroseconds)
        {
            lock (readingLock)
            {
                if (IsReading)
                {
                    return;
                }
                comm.SetBurstSize(2 * GetBurstLength(GetConfig().BurstString));
                if (communicationMode == CommunicationMode.Burst && HasBurstCapability)
                {
                    try
                    {
                        Write(DeviceCommands.BurstMode, true);
                        streaming = true;
                    }
                    catch (Exception ex)
                    {
                        LastError = ex.Message;
                    }
                }
                comm.Start(streaming ? Communicator.Mode.Burst : Communicator.Mode.Polling);
                IsReading = true;
            }
        }

        public void StopReading()
        {
            lock (readingLock)
            {
                if (!IsReading)
                {
                    return;
                }
                comm.Stop();
                IsReading = false;
                if (streaming)
                {
                    streaming = false;
                    StopStream();
                }
            }
        }

        /// <summary>
        /// Stops the device's own stream, whether or not this program started it.
        /// </summary>
        public bool TurnBurstOff()
        {
            lock (readingLock)
            {
                return StopStream();
            }
        }

        private bool StopStream()
        {
            // Lets the last frames in flight arrive before the answer is awaited.
            Thread.Sleep(50);
            try
            {
                // The answer may be lost among frames sent before the device stopped.
                Write(DeviceCommands.BurstMode, false);
            }
            catch (Exception)
            {
            }
            // Those frames are dropped; then the device is asked whether it stopped.
            for (int i = 0; i < 20 && comm.ClearPortBuffers() && communicationInterface == CommunicationInterface.Ethernet; i++)
            {
            }
            try
            {
                return !Read(DeviceCommands.BurstMode);
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Number of values per frame: the entries of the burst string before the first 0x00 or
        /// 0xFF.
        /// </summary>
        public static int GetBurstLength(byte[] burstString)
        {
            if (burstString == null)
            {
                return 0;
            }
            int length = 0;
            while (length < burstString.Length && burstString[length] != 0x00 && burstString[length] != 0xFF)
            {
                length++;
            }
            return length;
        }

        public void Disconnect()
        {
            try
            {
                StopReading();
            }
            finally
            {
                comm.ClosePort();
            }
        }

        /// <summary>
        /// Closes the link of a device that stopped answering, without sending it anything.
        /// </summary>
        public void DisconnectTimeout()
        {
            lock (readingLock)
            {
                comm.Stop();
                IsReading = false;
                streaming = false;
                comm.ClosePort();
            }
        }

        public bool IsCDCportOpen()
        {
            return communicationInterface == CommunicationInterface.CDC && comm.CheckPortOpen();
        }

        #endregion

        #region settings of every family

        public bool SetBurstString(byte[] burstString, bool force = false)
        {
            return Set(DeviceCommands.BurstString, burstString, GetConfig().BurstString, force, v => GetConfig().BurstString = v);
        }

        public bool GetLaser()
        {
            return Get(DeviceCommands.Laser, GetConfig().Laser, v => GetConfig().Laser = v);
        }

        public bool SetLaser(bool laserOn, bool force = false)
        {
            return Set(DeviceCommands.Laser, laserOn, GetConfig().Laser, force, v => GetConfig().Laser = v);
        }

        public TemperatureUnit GetTemperatureUnit()
        {
            return Get(DeviceCommands.TemperatureUnit, GetConfig().TemperatureUnit, v => GetConfig().TemperatureUnit = v);
        }

        public bool SetTemperatureUnit(TemperatureUnit unit, bool force = false)
        {
            return Set(DeviceCommands.TemperatureUnit, unit, GetConfig().TemperatureUnit, force, v => GetConfig().TemperatureUnit = v);
        }

        public BaudRateConfig GetBaudRateConfig()
        {
            return Get(DeviceCommands.BaudRateConfig, GetConfig().BaudRateConfig, v => GetConfig().BaudRateConfig = v);
        }

        /// <summary>
        /// Sets the device's baud rate; a serial link follows it.
        /// </summary>
        public bool SetBaudRateConfig(BaudRateConfig baudRateConfig, bool force = false)
        {
            if (baudRateConfig == BaudRateConfig.Unknown)
            {
                return false;
            }
            if (!Set(DeviceCommands.BaudRateConfig, baudRateConfig, GetConfig().BaudRateConfig, force, v => GetConfig().BaudRateConfig = v))
            {
                return false;
            }
            if (communicationInterface == CommunicationInterface.CDC)
            {
                comm.BaudRate = baudRateConfig.ToBaudRate();
            }
            return true;
        }

        public bool SetRelaySource(int relay, int source, bool force = false)
        {
            Relay[] relays = GetConfig().Relays;
            if (relays == null)
            {
                return false;
            }
            return Set(DeviceCommands.RelaySource[relay], source, relays[relay].AlarmSource, force, v => relays[relay].AlarmSource = v);
        }

        public bool SetRelayAlarm(int relay, int source, RelayAlarm alarm, bool force = false)
        {
            Relay[] relays = GetConfig().Relays;
            if (relays == null)
            {
                return false;
            }
            return Set(DeviceCommands.RelayAlarm[relay << 8 | source], alarm, relays[relay].Alarms[source], force, v => relays[relay].Alarms[source] = v);
        }

        public double GetLoopMaintenance1()
        {
            return Get(DeviceCommands.LoopMaintenance[0], loopMaintenance[0], v => loopMaintenance[0] = v);
        }

        public double GetLoopMaintenance2()
        {
            return Get(DeviceCommands.LoopMaintenance[1], loopMaintenance[1], v => loopMaintenance[1] = v);
        }

        public bool SetLoopMaintenance1(double value, bool force = false)
        {
            return Set(DeviceCommands.LoopMaintenance[0], value, loopMaintenance[0], force, v => loopMaintenance[0] = v);
        }

        public bool SetLoopMaintenance2(double value, bool force = false)
        {
            return Set(DeviceCommands.LoopMaintenance[1], value, loopMaintenance[1], force, v => loopMaintenance[1] = v);
        }

        public bool ResetFactoryDefault()
        {
            loaded = false;
            return Do(DeviceCommands.ResetFactoryDefault);
        }

        public bool SetAsFactoryDefault()
        {
            return Do(DeviceCommands.SetAsFactoryDefault);
        }

        public bool SetCaliAsFactoryDefault()
        {
            return Do(DeviceCommands.SetCaliAsFactoryDefault);
        }

        /// <summary>
        /// Lets the device take over the distributor field calibration just written.
        /// </summary>
        public bool UpdateDistiCalibration()
        {
            return Do(DeviceCommands.UpdateDistiCalibration);
        }

        #endregion
    }
}
