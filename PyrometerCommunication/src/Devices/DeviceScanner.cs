using PyrometerCommunication.CT;
using System.IO.Ports;
using System.Management;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PyrometerCommunication.Devices
{
    /// <summary>
    /// Provides functionality for detecting and connecting to pyrometer devices over serial ports and Ethernet.
    /// </summary>
    /// <remarks>DeviceScanner enumerates available serial ports and USB hubs to discover connected pyrometer devices.
    /// It supports both serial port and Ethernet connections, filtering devices by VID/PID to ensure only compatible
    /// pyrometers are detected. The scanner is suitable for applications that need to automatically identify and connect
    /// to pyrometer hardware in industrial or laboratory environments.</remarks>
    public static class DeviceScanner
    {
        /// <summary>
        /// Gets the names of all available pyrometer serial ports on the system.
        /// </summary>
        /// <remarks>This method returns the names of serial ports that match recognized pyrometer VID/PID
        /// combinations. If <paramref name="disableVidPidFilter"/> is set to true, all available serial port names are
        /// returned, regardless of device type.</remarks>
        /// <param name="disableVidPidFilter"> If this parameter is false, only the serial ports that are of a recognized VID/PID combination for pyrometers
        /// are returned. If this parameter is true, all serial port names are returned, regardless of device type. </param>
        /// <returns>A list of serial port names that correspond to compatible pyrometer devices. The list is empty if no such ports
        /// are found.</returns>
        public static List<string> GetAvailableSerialPorts(bool disableVidPidFilter)
        {
            // With the filter off, the list comes straight from SerialPort.GetPortNames and WMI is
            // never queried, so ports appear even when WMI is unavailable.
            if (disableVidPidFilter)
            {
                return SerialPort.GetPortNames().ToList();
            }
            else
            {
                List<string> availableSerialPorts = new List<string>();

                // Each row is one accepted pair: column 0 is the USB vendor ID and column 1 the
                // product ID. A new adapter only needs a new row here.
                ushort[,] vidPidCombinations = new ushort[,]
                {
                    { 0x3235, 0x0001 },
                    { 0x3235, 0x0002 },
                    { 0x10C4, 0x834B },
                    { 0x10C4, 0x8508 }
                };

                foreach (var item in GetSerialPortInfos())
                {
                    // GetLength(0) is the number of rows (pairs), not the total element count,
                    // which would be twice as large.
                    for (int i = 0; i < vidPidCombinations.GetLength(0); i++)
                    {
                        int vid = vidPidCombinations[i, 0];
                        int pid = vidPidCombinations[i, 1];

                        if (item.VendorId == vid && item.ProductId == pid)
                        {
                            availableSerialPorts.Add(item.PortName);
                            // The break stops after the first matching pair, so a port is added at
                            // most once even if pairs are duplicated.
                            break;
                        }
                    }
                }

                return availableSerialPorts;
            }
        }

        /// <summary>
        /// Checks if there are any DFU devices connected
        /// </summary>
        /// <returns>True if there is at least one DFU device connected to the system.</returns>
        public static bool CheckforDFUdevices()
        {
            // This queries Win32_USBHub rather than Win32_PnPEntity, so it only sees devices that
            // WMI reports under that class. A missing "deviceid" property makes ToString throw,
            // and nothing here catches it.
            ManagementObjectSearcher USBSercher = new ManagementObjectSearcher("Select * From Win32_USBHub");
            foreach (ManagementObject USB in USBSercher.Get())
            {
                // The match is case-sensitive and looks for the substring anywhere in the device
                // ID. One matching device is enough to return true.
                if (USB["deviceid"].ToString().Contains("VID_0483&PID_DF11"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Represents information about a serial port, including its name and USB identifiers.
        /// </summary>
        private struct SerialPortInfo
        {
            /// <summary>
            /// The name of the serial port, such as "COM1".
            /// </summary>
            public string PortName;

            /// <summary>
            /// Vendor ID
            /// </summary>
            public ushort VendorId;

            /// <summary>
            /// Product ID
            /// </summary>
            public ushort ProductId;
        }

        /// <summary>
        /// Retrieves information about all available serial ports and their associated vendor and product identifiers.
        /// </summary>
        /// <remarks>This method attempts to enumerate serial ports using Windows Management Instrumentation
        /// (WMI). If WMI is unavailable or access is denied, device scanning will not work.</remarks>
        /// <returns>A list of SerialPortInfo objects, each containing the port name, vendor ID, and product ID for a detected serial
        /// port. If no serial ports are found, the list will be empty.</returns>
        private static List<SerialPortInfo> GetSerialPortInfos()
        {
            // The list is created before the try, so a ManagementException partway through still
            // returns the ports collected so far.
            List<SerialPortInfo> serialPortInfos = new List<SerialPortInfo>();

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    "root\\CIMV2",
                    "SELECT * FROM Win32_PnPEntity");

                foreach (ManagementObject queryObj in searcher.Get())
                {
                    object captionObj = queryObj["Caption"];
                    if (captionObj != null)
                    {
                        string caption = captionObj.ToString();
                        // Only entities whose caption contains "(COM" count as serial ports. For
                        // example, "USB Serial Device (COM5)" gives "COM5" below.
                        int comIndex = caption.IndexOf("(COM");
                        if (comIndex >= 0)
                        {
                            // Substring(comIndex + 1) drops the opening parenthesis and TrimEnd
                            // removes the trailing one. Any text after ")" would stay in the name.
                            string portName = caption.Substring(comIndex + 1).TrimEnd(')');

                            string deviceId = queryObj["deviceid"].ToString();
                            // Both markers must be present. Devices with an ID that has no
                            // VID_/PID_, such as built-in ports, are skipped.
                            int vidIndex = deviceId.IndexOf("VID_");
                            int pidIndex = deviceId.IndexOf("PID_");
                            if (vidIndex >= 0 && pidIndex >= 0)
                            {
                                // Exactly four hex digits follow each marker. For example,
                                // "VID_10C4&PID_EA60" gives 0x10C4 and 0xEA60. A shorter tail
                                // throws ArgumentOutOfRangeException, which the
                                // ManagementException catch does not handle.
                                string vidStr = deviceId.Substring(vidIndex + "VID_".Length, 4);
                                string pidStr = deviceId.Substring(pidIndex + "PID_".Length, 4);
                                ushort vendorId = ushort.Parse(vidStr, NumberStyles.HexNumber);
                                ushort productId = ushort.Parse(pidStr, NumberStyles.HexNumber);

                                serialPortInfos.Add(new SerialPortInfo
                                {
                                    PortName = portName,
                                    VendorId = vendorId,
                                    ProductId = productId
                                });
                            }
                        }
                    }
                }
            }
            catch (ManagementException)
            {
            }

            return serialPortInfos;
        }

        /// <summary>
        /// Represents a method that receives a text message for display or processing.
        /// </summary>
        /// <param name="text">The text message to be processed or displayed. Cannot be null.</param>
        public delegate void SetTextDelegate(string text);

        /// <summary>
        /// Searches for available pyrometer devices connected as serial ports and returns a list of detected devices.
        /// </summary>
        /// <remarks>If pyrometers are connected but not detected, check that the appropriate drivers are installed.
        /// There is also a possibility that
        /// the pyrometers are in a state where they do not respond to queries. This can happen if a pyrometer is in
        /// firmware download mode or if it is in a boot loop. In this case, power cycling the pyrometer(s) might help. </remarks>
        /// <param name="omitEthernet">
        /// If set to true, all ethernet connections, including those to a local pyrometer emulator, will be omitted.
        /// </param>
        /// <param name="locSetText">
        /// An optional delegate to receive status updates during the connection progress. If not specified, no status updates will be reported.
        /// </param>
        /// <param name="disableVidPidFilter">If set to true, the VID/PID filter will be disabled deactivated, and all serial ports will be considered
        /// when searching for pyrometers. This can be useful in the rare case, when a physically connected pyrometer is not detected.
        /// In this case, try to find the appropriate COM port manually, and connect to it by using the Device.Connect overload
        /// which takes a COM port name as argument.</param>
        /// <returns>A list of Device objects representing pyrometers that are currently connected and available. The list is
        /// empty if no pyrometers are detected.</returns>
        public static List<Device> GetAvailablePyrometers(bool omitEthernet, SetTextDelegate locSetText, bool disableVidPidFilter = false)
        {
            List<string> serialPorts = GetAvailableSerialPorts(disableVidPidFilter);
            List<SerialPort> serialPortList = new List<SerialPort>();

            foreach (string portName in serialPorts)
            {
                // Every candidate port is opened at 115200 baud for identification, whatever baud
                // rate the device is later configured for.
                serialPortList.Add(new SerialPort(portName, 115200));
            }

            if(locSetText != null)
            {
                locSetText("Number of COM ports found: " + serialPortList.Count.ToString());
            }
            
            List<Device> connectedPyrometers = new List<Device>();

            // Ports are probed one after another. One port failing or hanging does not skip the
            // others, but it does delay them.
            foreach (SerialPort serialPort in serialPortList)
            {
                if (locSetText != null)
                {
                    locSetText("Try to Connect: " + serialPort.PortName);
                }

                // Connect adds to connectedPyrometers itself and never throws, so this loop needs
                // no error handling.
                Connect(serialPort, connectedPyrometers, locSetText);
            }

            if (locSetText != null)
            {
                locSetText("enter Ethernet section");
            }

            if (!omitEthernet)
                {
                    // Ethernet devices are appended after all serial devices, so serial results
                    // always come first in the list.
                    ConnectEthernet(connectedPyrometers, locSetText);
                }
                
            return connectedPyrometers;
        }

        /// <summary>
        /// Establishes a connection to a serial pyrometer device and, if successful, adds the device to the specified
        /// collection of connected pyrometers.
        /// </summary>
        /// <remarks>If the connection fails at any stage—such as opening the serial port, identifying the
        /// device, or loading device information—the relevant COM port is closed and no device is added. The method does
        /// not throw exceptions on connection failure.</remarks>
        /// <param name="serialPort">The serial port instance to use for communication with the pyrometer device. The port must be configured with
        /// the correct settings for the target device.</param>
        /// <param name="connectedPyrometers">The collection to which the successfully connected pyrometer device will be added.</param>
        /// <param name="locSetText">An optional delegate that receives status or error messages during the connection process. If specified, it
        /// will be called to provide feedback about connection failures.</param>
        private static void Connect(SerialPort serialPort, List<Device> connectedPyrometers, SetTextDelegate locSetText)
        {
            try
            {
                // A port that is already in use makes Open throw, and that lands in the catch
                // below, which closes the port.
                serialPort.Open();

                var device = CTDeviceDecider.GetDevice(serialPort, locSetText); 
                if (device == null)
                {
                    ClosePort(serialPort);
                    return;
                }
                // A device that answers identification but fails LoadDeviceInfo is dropped, and
                // its port is closed so it can be retried later.
                if (!device.LoadDeviceInfo())
                {
                    ClosePort(serialPort);
                    return;
                }

                // On success the port stays open. From here it belongs to the returned Device.
                connectedPyrometers.Add(device);
            }
            catch (Exception)
            {
                if (locSetText != null)
                {
                    locSetText("Failure while Connect.");
                }
                ClosePort(serialPort);
            }
        }

        /// <summary>
        /// Searches for available pyrometer devices connected over Ethernet and adds them to the specified collection.
        /// </summary>
        /// <param name="connectedPyrometers">A list to which discovered pyrometer devices will be added. Cannot be null.</param>
        /// <param name="locSetText">An optional callback used to send status or progress messages during the discovery process. Can be null.</param>
        private static void ConnectEthernet(List<Device> connectedPyrometers, SetTextDelegate locSetText)
        {
            CTDeviceDecider.GetEthernetDevice(connectedPyrometers, locSetText); 
        }


        /// <summary>
        /// Closes the specified serial port if it is open, ignoring any exceptions that occur during the close operation.
        /// </summary>
        /// <param name="serialPort">The serial port instance to close. If the port is null or already closed, the method does nothing.</param>
        private static void ClosePort(SerialPort serialPort)
        {
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    // Close can throw if the device was unplugged mid-scan. The empty catch keeps
                    // cleanup from hiding the original failure.
                    serialPort.Close();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Attempts to retrieve the vendor and product identifiers (VID and PID) for the device associated with the
        /// specified COM port.
        /// </summary>
        /// <remarks>This method searches all available serial port devices to locate the one associated with
        /// the specified COM port. It is useful for device discovery and identification in applications that require
        /// hardware verification or configuration.</remarks>
        /// <param name="comPortName">The name of the COM port to query, such as "COM3". The name is case-sensitive and must match exactly.</param>
        /// <param name="vendorId">When this method returns, contains the vendor ID of the device associated with the specified COM port if found;
        /// otherwise, contains 0.</param>
        /// <param name="productId">When this method returns, contains the product ID of the device associated with the specified COM port if
        /// found; otherwise, contains 0.</param>
        /// <returns>true if the vendor and product identifiers were successfully retrieved for the specified COM port; otherwise,
        /// false.</returns>
        public static bool GetVendorProductId(string comPortName, out ushort vendorId, out ushort productId)
        {
            vendorId = 0;
            productId = 0;

            // Each call runs a fresh WMI query over all PnP entities. Names are compared with ==,
            // so "com3" does not match "COM3".
            foreach (var portInfo in DeviceScanner.GetSerialPortInfos())
            {
                if (portInfo.PortName == comPortName)
                {
                    vendorId = portInfo.VendorId;
                    productId = portInfo.ProductId;
                    return true;
                }
            }

            return false;
        }
    }
}
