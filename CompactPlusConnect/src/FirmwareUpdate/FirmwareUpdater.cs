/*
 * Drives a pyrometer firmware update, either from an online catalog or from a local file, and
 * reports through the Progress event and the SetText log delegate. StartFirmwareSearch must finish
 * first, because it sets startUrl, model and latestFirmware, which StartFirmwareUpdateFromInternet
 * reads unchecked. The update puts the device into DFU mode over its serial port and runs an
 * external DfuTool.exe. It then waits for the device on the same port, writes the downloaded
 * factory defaults and restores the configuration saved before flashing. All long work runs in
 * Task.Run, so callbacks arrive on thread-pool threads.
 */
namespace CompactPlusConnect.FirmwareUpdate
{
    using PyrometerCommunication.CT;
    using PyrometerCommunication.Devices;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Ports;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;

    public class FirmwareUpdater
    {
        /// <summary>
        /// percent is an overall position: the internet update reports 0, 10, 20, 30, 40, 50, 70,
        /// 70, 75, 80, 90 and finally 100.
        /// </summary>
        public delegate void ProgressCallback(ProgressStep step, int percent, ProgressResult result);

        public delegate void SetTextDelegate(string text);

        public enum ProgressStep
        {
            SearchInInternetStarted,
            SearchInInternetFinished,
            DownloadFirmwareFile,
            DownloadFactoryDefaultsFile,
            SaveActualDeviceConfig,
            WriteFirmware,
            TrytoReOpenComport,
            WriteFactoryDefaults,
            LoadDeviceConfig,
            RestoreActualDeviceConfig,
            Finished,
        }

        public enum ProgressResult
        {
            NoResult,
            NoInternet,
            SoftwareTooOld,
            TryOpen,
            Failure,
            Success,
        }

        /// <summary>
        /// The update paths call this without a null check, so the constructor must receive a
        /// non-null delegate.
        /// </summary>
        public SetTextDelegate SetText;

        public event ProgressCallback Progress;
        public PyrometerCommunication.Devices.Device device;
        public readonly string DownloadLinksUrl;
        /// <summary>
        /// Base URL whose Config.xml was downloaded; the firmware and factory-defaults paths are
        /// combined with it.
        /// </summary>
        private string startUrl;
        private Config.Firmware latestFirmware;
        private string model;

        public FirmwareUpdater(PyrometerCommunication.Devices.Device device, string downloadLinksUrl, SetTextDelegate _setText)
        {
            this.device = device;
            this.DownloadLinksUrl = downloadLinksUrl;
            this.SetText = _setText;

        }

        public int GetCurrentRevision()
        {
            return this.device.Info.FirmwareRevision;
        }

        /// <summary>
        /// Returns 0 until a search has matched a catalog entry, and also when a search matched
        /// none.
        /// </summary>
        public int GetLatestRevision()
        {

            if (this.latestFirmware == null)
            {
                return 0;
            }
            return this.latestFirmware.LatestRevision;

        }

        /// <summary>
        /// Base URLs are tried in the order DownloadLinks returns them, and the first one serving
        /// Config.xml wins. If none does, which includes an empty list, Finished/NoInternet is
        /// reported and latestFirmware keeps its earlier value.
        /// </summary>
        public void StartFirmwareSearch(int softwareVersion)
        {
            Task.Run(() =>
            {
                if (this.Progress != null)
                {
                    this.Progress(ProgressStep.SearchInInternetStarted, 0, ProgressResult.NoResult);
                }
                string[] allStartUrls = DownloadLinks.Get(this.DownloadLinksUrl);
                byte[] configData = null;

                foreach (var item in allStartUrls)
                {

                    string configFilePath = Path.Combine(item, "Config.xml");
                    configData = this.DownloadFile(configFilePath);
                    if (configData != null)
                    {
                        this.startUrl = item;
                        break;
                    }
                }

                if (configData == null)
                {
                    if (this.Progress != null)
                    {
                        this.Progress(ProgressStep.Finished, 100, ProgressResult.NoInternet);
                    }
                    return;
                }

                // Each model string is trimmed and has its hyphens removed before concatenation,
                // and trailing NULs are cut afterwards. For example, "AB-C " and "D\0\0" give
                // "ABCD". Trim does not remove '\0', hence the separate TrimEnd.
                this.model = string.Empty;
                foreach (var item in this.device.Info.ModelStrings)
                {
                    model += item.Trim().Replace("-", "");
                }

                model = model.TrimEnd('\0');

                int rev = this.device.Info.FirmwareRevision;
                Config config = Config.Load(configData);
                // Only the high byte of ModelWord is compared with ModelByte; for example, 0x1234
                // gives 0x12.
                byte modelWord = (byte)(this.device.Info.ModelInfo.ModelWord >> 8);

                // A null match is still reported as Success, and GetLatestRevision then returns 0.
                this.latestFirmware = config.FindLatestFirmware(model, rev, modelWord);
                if (this.Progress != null)
                {
                    this.Progress(ProgressStep.SearchInInternetFinished, 0, ProgressResult.Success);
                }
            });
        }

        /// <summary>
        /// True only when DeviceScanner lists exactly one serial port, so zero ports and several
        /// ports both give false.
        /// </summary>
        public bool CheckOnlyOnePyrometerConnected()
        {
            List<string> comports = DeviceScanner.GetAvailableSerialPorts(false);
            return comports.Count == 1;
        }
        public bool CheckforDFUdevices()
        {
            return DeviceScanner.CheckforDFUdevices();
        }
        /// <summary>
        /// Returns false when the port's USB ids can't be read; otherwise returns whether the
        /// vendor id equals 0x3235.
        /// </summary>
        public bool CheckUsbSocket()
        {
            ushort vendorId;
            ushort productId;
            if (!DeviceScanner.GetVendorProductId(device.PortName, out vendorId, out productId))
            {
                return false;
            }
            return vendorId == 0x3235;
        }


        public void StartFirmwareUpdateFromInternet()
        {
            Task.Run(() =>
            {
                // Burst mode is switched off and given two seconds before anything else talks to
                // the device.
                this.SetText("TurnBuratOff");
                device.TurnBurstOff();
                Thread.Sleep(2000);

                this.SetText("FirmwareUpdater started");
                if (this.Progress != null)
                {
                    this.Progress(ProgressStep.DownloadFirmwareFile, 0, ProgressResult.NoResult);
                }
                string _firmwareFilePath = Path.Combine(this.startUrl, this.latestFirmware.File);
                byte[] firmware = this.DownloadFile(_firmwareFilePath);

                byte[] factoryDefaults = null;
                if (this.Progress != null)
                {
                    this.Progress(ProgressStep.DownloadFactoryDefaultsFile, 10, ProgressResult.NoResult);
                }

                this.SetText("Model: " + model);

                // Factory defaults are looked up by the exact model string. Without a match,
                // factoryDefaults stays null and the update stops below.
                string startUrlFactoryDefaults = this.latestFirmware.GetFactoryDefaultsPath(model);
                if (startUrlFactoryDefaults != null)
                {
                    this.SetText("Factorydefaultpath: " + startUrlFactoryDefaults);
                    startUrlFactoryDefaults = Path.Combine(this.startUrl, startUrlFactoryDefaults);
                    factoryDefaults = this.DownloadFile(startUrlFactoryDefaults);
                }
                else
                {
                    this.SetText("FactoryDefaultpath == null failure");
                }
                if (this.Progress != null)
                {
                    this.Progress(ProgressStep.SaveActualDeviceConfig, 20, ProgressResult.NoResult);
                }

                // The configuration is cloned now because ActivateDfuMode disconnects the device.
                // It is captured even when a missing file is about to abort the update.
                PyroConfig oldConfig = (PyroConfig)device.GetConfig().Clone();
                if (factoryDefaults == null || firmware == null)
                {
                    if (this.Progress != null)
                    {
                        this.Progress(ProgressStep.Finished, 0, ProgressResult.Failure);
                    }
                    return;
                }

                this.SetText("Write Firmware..");
                // The returned port is still closed. It is reused below to reach the restarted
                // device under the same port name.
                SerialPort serialPort = this.WriteFirmware(firmware);

                if (this.Progress != null)
                {
                    this.Progress(ProgressStep.WriteFactoryDefaults, 70, ProgressResult.NoResult);
                }
                bool comPortOpened = false;
                Device newDevice = null;
                // Each attempt waits one second, opens the port and, after another second, asks
                // CTDeviceDecider for a device. An open failure or a null device reports
                // TryOpen/Failure and retries, with no limit on attempts.
                while (!comPortOpened)
                {
                    Thread.Sleep(500);
                    if (this.Progress != null)
                    {
                        this.Progress(ProgressStep.TrytoReOpenComport, 75, ProgressResult.TryOpen);
                    }
                    Thread.Sleep(500);
                    comPortOpened = true;
                    try
                    {
                        serialPort.Open();

                    }
                    catch (Exception)
                    {
                        comPortOpened = false;
                        if (this.Progress != null)
                        {
                            this.Progress(ProgressStep.TrytoReOpenComport, 75, ProgressResult.Failure);
                        }

                        continue;
                    }


                    Thread.Sleep(1000);
                    newDevice = CTDeviceDecider.GetDevice(serialPort);
                    if (newDevice == null)
                    {
                        serialPort?.Close();
                        if (this.Progress != null)
                        {
                            this.Progress(ProgressStep.TrytoReOpenComport, 75, ProgressResult.Failure);
                        }
                        comPortOpened = false;
                    }

                }

                if (this.Progress != null)
                {
                    this.Progress(ProgressStep.LoadDeviceConfig, 80, ProgressResult.NoResult);
                }
                // A failed load() is only logged through SetText, and the update continues.
                newDevice.LoadDeviceInfo();
                if (!newDevice.load())
                {
                    if (newDevice != null)
                    {
                        SetText("Error occured while loading the device config after Firmware write (burstmode still on  issue ??): " + newDevice.LastError);
                    }
                }


                // SetAsFactoryDefault runs while the device holds the downloaded defaults, and
                // only after that is oldConfig applied on top.
                newDevice.LoadDeviceConfigurationFromFile(factoryDefaults);
                newDevice.SetAsFactoryDefault();


                Thread.Sleep(1000);
                // An exception from ApplyConfig does not stop the sequence; it only turns the 90%
                // step and the final result into Failure.
                bool ApplyConfigFailedDueExceptionInDevice = false;
                try
                {
                    newDevice.ApplyConfig(oldConfig);
                }
                catch (Exception exc)
                {
                    ApplyConfigFailedDueExceptionInDevice = true;
                    this.SetText(string.Format("Failed to apply Conifg due to{0}", exc.ToString()));
                }
                if (ApplyConfigFailedDueExceptionInDevice)
                {
                    this.Progress?.Invoke(ProgressStep.RestoreActualDeviceConfig, 90, ProgressResult.Failure);
                }
                else
                {
                    if (this.Progress != null)
                    {
                        this.Progress(ProgressStep.RestoreActualDeviceConfig, 90, ProgressResult.NoResult);
                    }
                }

                newDevice.SetCaliAsFactoryDefault();
                Thread.Sleep(1000);
                newDevice.Disconnect();

                // Success is reported only when ApplyConfig succeeded and Progress has
                // subscribers. Otherwise the Failure line runs, and its null-conditional call does
                // nothing when there are no subscribers.
                if (ApplyConfigFailedDueExceptionInDevice != true && Progress != null)
                {
                    Progress(ProgressStep.Finished, 100, ProgressResult.Success);
                    return;
                }
                this.Progress?.Invoke(ProgressStep.Finished, 100, ProgressResult.Failure);



            });
        }

        /// <summary>
        /// Writes the relay and alarm tree of a configuration to SetText, one line per node. A
        /// branch stops at the first null it meets, so a null Relays array logs a single line.
        /// </summary>
        private void DebugLogRelays(PyroConfig config, string context)
        {
            if (config == null)
            {
                SetText(string.Format("[DEBUG] {0}: PyroConfig ist NULL", context));
                return;
            }
            if (config.Relays == null)
            {
                SetText(string.Format("[DEBUG] {0}: Relays ist NULL", context));
                return;
            }
            SetText(string.Format("[DEBUG] {0}: Relays.Length = {1}", context, config.Relays.Length));
            for (int i = 0; i < config.Relays.Length; i++)
            {
                var relay = config.Relays[i];
                if (relay == null)
                {
                    SetText(string.Format("[DEBUG] {0}: Relay[{1}] ist NULL", context, i));
                    continue;
                }
                if (relay.Alarms == null)
                {
                    SetText(string.Format("[DEBUG] {0}: Relay[{1}].Alarms ist NULL (AlarmSource={2})", context, i, relay.AlarmSource));
                    continue;
                }
                SetText(string.Format("[DEBUG] {0}: Relay[{1}] OK - AlarmSource={2}, Alarms.Length={3}", context, i, relay.AlarmSource, relay.Alarms.Length));
                for (int j = 0; j < relay.Alarms.Length; j++)
                {
                    var alarm = relay.Alarms[j];
                    if (alarm == null)
                    {
                        SetText(string.Format("[DEBUG] {0}: Relay[{1}].Alarms[{2}] ist NULL", context, i, j));
                    }
                    else
                    {
                        SetText(string.Format("[DEBUG] {0}: Relay[{1}].Alarms[{2}] OK - Active={3}, Threshold={4}", context, i, j, alarm.Active, alarm.Threshold));
                    }
                }
            }
        }

        /// <summary>
        /// Only flashes the file: there is no reconnection, factory-defaults step or configuration
        /// restore. Success is reported as soon as WriteFirmware returns, and a read error faults
        /// the task without any Progress call.
        /// </summary>
        public void StartFirmwareUpdateFromFile(string filePath)
        {
            Task.Run(() =>
            {
                byte[] firmware = File.ReadAllBytes(filePath);
                this.WriteFirmware(firmware);

                if (this.Progress != null)
                {
                    this.Progress(ProgressStep.Finished, 100, ProgressResult.Success);
                }
            });
        }

        /// <summary>
        /// The SerialPort is created before DFU activation, so it is bound to the original port
        /// name, which the caller reopens later.
        /// </summary>
        private SerialPort WriteFirmware(byte[] firmwareText)
        {
            SerialPort serialPort = new SerialPort(device.PortName);
            this.ActivateDfuMode(serialPort);
            this.CallDfuTool(firmwareText, device.GetDeviceType());
            return serialPort;
        }

        /// <summary>
        /// The old device is disconnected first so that this method can open the port. A fixed
        /// six-byte sequence is then written, and the port is closed again after two seconds.
        /// </summary>
        private void ActivateDfuMode(SerialPort serialPort)
        {
            if (this.Progress != null)
            {
                this.Progress(ProgressStep.WriteFirmware, 30, ProgressResult.NoResult);
            }

            Thread.Sleep(2000);
            if (this.Progress != null)
            {
                this.Progress(ProgressStep.WriteFirmware, 40, ProgressResult.NoResult);
            }
            device.Disconnect();
            serialPort.Open();

            byte[] data = { 0x3F, 0x01, 0x02, 0x03, 0x06, 0x39 };
            serialPort.Write(data, 0, data.Length);

            Thread.Sleep(2000);
            serialPort.Close();
            if (this.Progress != null)
            {
                this.Progress(ProgressStep.WriteFirmware, 50, ProgressResult.NoResult);
            }
        }

        /// <summary>
        /// Device types other than the three listed leave devName empty, so the tool receives only
        /// the quoted path with a leading space. A CTxM call looks like: CTxM "&lt;temp file&gt;".
        /// </summary>
        private void CallDfuTool(byte[] firmwareText, DeviceType pyroType)
        {
            string devName = string.Empty;
            switch (pyroType)
            {
                case DeviceType.CTratio1ME:
                    {
                        devName = "CTratio";
                        break;
                    }
                case DeviceType.CTvariable1M:
                case DeviceType.CTvariable2M:
                    {
                        devName = "CTxM";
                        break;
                    }
            }
            // The firmware goes to a temp file for the tool, and the finally block deletes it even
            // if Process.Start throws.
            string filePath = Path.GetTempFileName();
            SetText("Temp firmwareFile:" + filePath);
            string argument = devName + " \"" + filePath + "\"";

            try
            {
                File.WriteAllBytes(filePath, firmwareText);
                string folderDllPath = "DfuTool";
                string currentDir = Directory.GetCurrentDirectory();
                // DfuTool\DfuTool.exe is resolved against the current working directory, not the
                // folder of the running executable.
                string exeFile = Path.Combine(currentDir, folderDllPath, "DfuTool.exe");
                Process process = Process.Start(exeFile, argument);
                process.WaitForExit();

                if (this.Progress != null)
                {
                    this.Progress(ProgressStep.WriteFirmware, 70, ProgressResult.NoResult);
                }

                // Five seconds pass after the tool exits before the caller starts reopening the
                // port.
                Thread.Sleep(5000);
            }
            finally
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Only WebException is mapped to null. Other errors, such as a path the Uri constructor
        /// rejects, propagate to the calling task.
        /// </summary>
        private byte[] DownloadFile(string ftpFilePath)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    return client.DownloadData(new Uri(ftpFilePath));
                }
            }
            catch (WebException)
            {
            }
            return null;
        }
    }
}
