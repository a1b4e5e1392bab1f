using Pyro;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace PyrometerCommunication.CT
{
    /// <summary>
    /// Tells which family a device belongs to, by the family byte of its model word, and builds
    /// the matching <see cref="Device"/>.
    /// </summary>
    public static class CTDeviceDecider
    {
        /// <summary>
        /// Identifies the device on an open serial port; null when no pyrometer answers there.
        /// </summary>
        public static Device GetDevice(SerialPort serialPort, DeviceScanner.SetTextDelegate setText = null)
        {
            var comm = new CommunicatorCDC(serialPort, DeviceCommands.PollCommand);
            Device device = Identify(comm, CommunicationInterface.CDC);
            setText?.Invoke(serialPort.PortName + ": " + (device == null ? "no pyrometer" : device.GetDeviceType().ToString()));
            return device;
        }

        /// <summary>
        /// Looks for devices on every network, connects each one found, identifies it, reads its
        /// identity and appends it to the list.
        /// </summary>
        public static void GetEthernetDevice(List<Device> devices, DeviceScanner.SetTextDelegate setText)
        {
            var found = new List<EthernetDevice>();
            var scanner = new CommunicatorEthernet(new EthernetDevice());
            scanner.ScanforDevices(found);
            scanner.DisconnectEthernet();

            EthernetDevice[] answered = found.ToArray();
            setText?.Invoke("Ethernet devices found: " + answered.Length);

            // A device that answered more than once is connected once.
            foreach (EthernetDevice ethernetDevice in answered.GroupBy(d => d.currentIPaddress + ":" + d.currentPort).Select(g => g.First()))
            {
                var comm = new CommunicatorEthernet(ethernetDevice);
                if (!comm.ConnectEthernet(ethernetDevice))
                {
                    setText?.Invoke("Connect failed: " + comm.PortName);
                    continue;
                }
                // A device that still streams (its link was lost in burst mode) would answer among
                // its frames: the stream is stopped and its frames dropped before it is identified.
                comm.Request(DeviceCommands.BurstMode.Cmd.Concat(DeviceCommands.BurstMode.converter.ToBytes(false)).ToArray(), DeviceCommands.BurstMode.AnswerLength, Communicator.DEFAULT_TIMEOUT);
                for (int i = 0; i < 20 && comm.ClearPortBuffers(); i++)
                {
                }
                Device device = Identify(comm, CommunicationInterface.Ethernet);
                if (device == null || !device.LoadDeviceInfo())
                {
                    setText?.Invoke("No pyrometer at " + comm.PortName);
                    comm.DisconnectEthernet();
                    continue;
                }
                setText?.Invoke("Connected: " + comm.PortName + " " + device.GetDeviceType());
                devices.Add(device);
            }
        }

        /// <summary>
        /// The family from the high byte of the model word; null for a silent device or one of
        /// another family.
        /// </summary>
        private static Device Identify(Communicator comm, CommunicationInterface communicationInterface)
        {
            int modelWord;
            try
            {
                byte[] answer = Device.Transfer(comm, DeviceCommands.ModelWord, DeviceCommands.ModelWord.GetBytes);
                modelWord = DeviceCommands.ModelWord.converter.FromBytes(answer);
            }
            catch (Exception)
            {
                return null;
            }

            switch ((PyroModel)(modelWord >> 8))
            {
                case PyroModel.CTratio:
                case PyroModel.CSVision:
                    return new RatioDevice(comm, communicationInterface);
                case PyroModel.CT05M:
                case PyroModel.CT1M:
                case PyroModel.CT2M:
                case PyroModel.CT3M:
                case PyroModel.CT4M:
                case PyroModel.P3:
                case PyroModel.P7:
                case PyroModel.G5:
                    return new CTxMDevice(comm, communicationInterface);
                default:
                    return null;
            }
        }
    }
}
