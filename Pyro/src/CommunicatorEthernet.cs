using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Pyro.Utils;
using System.Linq;
using System.Diagnostics;


namespace Pyro
{
    /// <summary>
    /// The class Communicator ethernet provides all communication to and from an pyro device by
    /// using the ethernet based TELNET protocol. The class connects, sends and receivces data from a pyro device.
    /// </summary>
    public class CommunicatorEthernet : Communicator
    {

        /// <summary>
        /// Two consecutive 0xAA bytes mark the start of a burst frame. Low and high byte are equal,
        /// so the order in which the two header bytes arrive does not matter.
        /// </summary>
        private const ushort BURST_HEADER = 0xAAAA; // UserBurst header

        /// <summary>
        /// State object used with the data receive method.
        /// </summary>
        public class StateObject
        {
            // State Variables
            public Socket workSocket = null;
            /// <summary>
            /// Size of one socket read. Each receive callback copies at most this many bytes into
            /// the ring buffer.
            /// </summary>
            public const int BufferSize = 256;

            /// <summary>
            /// True while the bytes after a detected header are being copied into singleBurst.
            /// </summary>
            public bool SingleBurstON;
            public int DeliveryCount;
            /// <summary>
            /// Number of bytes returned by the last EndReceive. Zero ends the receive chain because
            /// no new BeginReceive is issued.
            /// </summary>
            public int chunksize;

            /// <summary>
            /// Holds one frame. The first HeaderSize bytes are left for the header and payload
            /// starts at index HeaderSize. Sized from singleBurstSize when Start runs, so
            /// SetBurstSize must be called before Start.
            /// </summary>
            public byte[] singleBurst;
            public int singleburstcount;
            public int HeaderSize;

            /// <summary>
            /// The last two bytes seen, placed by the parity of the scan position. Their 16-bit
            /// value is compared against BURST_HEADER.
            /// </summary>
            public byte HeaderFilterLB;
            public byte HeaderFilterHB;
            public int count;

            /// <summary>
            /// Ring positions saved at the start of a callback. current_OutAddress becomes the
            /// rewind point when a frame is still incomplete.
            /// </summary>
            public int current_InAddress;
            public int current_OutAddress;


            // Receive Buffer
            public byte[] buffer = new byte[BufferSize];

            // String builder to accumulate data over multiple receives
            public StringBuilder sb = new StringBuilder();


        }

        /// <summary>
        /// Not used by the code shown.
        /// </summary>
        private enum EthernetRXmanagerstates
        {
            Init = 0,
            Wait = 1,
            Failue = 2
        }
        private StateObject state;

        /// <summary>
        /// Command to be sent to the pyro, when using burst mode.
        /// </summary>
        private readonly byte[] singleBurstCommand = new byte[] { 0x53 };

        /// <summary>
        /// Thread for receiving data via polling.
        /// </summary>
        private Thread pollingThread;

        /// <summary>
        /// Watchdog thread for burst mode. It starts the first asynchronous receive and reports a
        /// timeout when no receive callback ran for 2 seconds.
        /// </summary>
        private Thread BurstInitiatorThread;
        /// <summary>
        /// Serialises access to the ring buffer and its in/out positions between receive callbacks.
        /// </summary>
        private Mutex BurstReceiverAccess;

        /// <summary>
        /// Held for the whole send/receive round trip. This keeps one command and its reply from
        /// interleaving with another on the single TCP stream.
        /// </summary>
        private Mutex RequestAccesMutex;

        private byte[] burstBuffer;
        private int[] DebugTproc;
        private int[] DebugVref;

        /// <summary>
        /// Ring buffer write and read positions. Both wrap modulo BurstBufferSize. When they are
        /// equal, no bytes are left to parse.
        /// </summary>
        private int BurstBufferInAdress;
        private int BurstBufferOutAdress;

        private int UnidentifiedBytescollected;

        private int BurstBufferSize;
        private int CountBurstStumps;

        private bool IncompleteBurstdetected;
        private int bytescountfromlastburst;
        private bool ConsistencyCheck;

        private Stopwatch currentStopWatch = new Stopwatch();
        private long[] elapsedMilliseconds = new long[100];
        private int count_elapsedMilliseconds;

        /// <summary>
        ///  set port to which the pyro is connected
        /// </summary>
        public override String PortName
        {
            get { return currentEthernetDevice.currentIPaddress.ToString() + ": " + currentEthernetDevice.currentPort.ToString(); }
        }

        /// <summary>
        /// get/set the port open state
        /// </summary>
        public override bool PortIsOpen { get; set; }
        /// <summary>
        /// Length of a full frame including the 2 header bytes. Set by SetBurstSize as payload + 2.
        /// </summary>
        private int singleBurstSize;
        private int burstStubSize;

        /// <summary>
        /// queue for sending asynchonous requests to pyro
        /// </summary>
        private readonly TaskQueue requestQueue;

        /// <summary>
        /// callback for received burst data
        /// requirement: not null before Start() is called
        /// </summary>
        private Communicator.BurstCallback onBurst;

        /// <summary>
        /// callback for unexpected errors during polling or bursting.
        /// requirement: not null before Start() is called
        /// </summary>
        private Communicator.ExceptionCallback onException;

        /// <summary>
        /// callback for device timeouts
        /// </summary>
        private Communicator.DeviceTimeOutCallback onDeviceTimeOut;

        /// <summary>
        /// buffer for data from polling requests
        /// </summary>
        private byte[] pollingBuffer;

        /// <summary>
        /// flag to signal this thread that reading has to stop
        /// </summary>
        private bool readingActive;

        //***
        // Declarations
        //****
        private System.Net.Sockets.UdpClient receive_udpClient = null;
        public Socket client = null;
        public System.Net.IPEndPoint currentEndpoint = null;
        public System.Net.IPAddress currentipAddress = null;
        public EthernetDevice currentEthernetDevice = null;

        /// <summary>
        /// Counts consecutive request failures. It is reset to 0 by any successful exchange, by
        /// ConnectEthernet, by Start and by Stop.
        /// </summary>
        private int CountTimeOutErrors = 0;
        /// <summary>
        /// Failures tolerated before onDeviceTimeOut fires. Start sets it to 10 and Stop and
        /// ConnectEthernet reset it to 0. With 0, the callback fires from the second consecutive
        /// failure on.
        /// </summary>
        public int MaxTimeOut = 0;



        /// <summary>
        /// Constructor with the pyro device properties as argument.
        /// </summary>
        /// <param name="locdevice">Properties for the pyro to connect to.</param>
        public CommunicatorEthernet(EthernetDevice locdevice)
        {
            readingActive = false;
            currentEthernetDevice = locdevice;
            client = null;
            currentEndpoint = null;

            // create task queue for requests
            requestQueue = new TaskQueue();

            // port represented by this object starts out as closed
            PortIsOpen = false;
            CountTimeOutErrors = 0;
            MaxTimeOut = 0;

            RequestAccesMutex = new Mutex();
            BurstReceiverAccess = new Mutex();

            currentStopWatch = new Stopwatch();

            elapsedMilliseconds = new long[100];
            count_elapsedMilliseconds = 0;
        }
        /// <summary>
        /// set callbacks to be called for enabled cmmunication objects
        /// </summary>
        /// <param name="burstCallback">called when a burst has been received</param>
        /// <param name="exceptionCallback">called when an unexpected error has been occured</param>
        /// <param name="loc_onDeviceTimeOut">called when a timeout occured</param>
        public override void SetCallbacks(Communicator.BurstCallback burstCallback,
                                          Communicator.ExceptionCallback exceptionCallback, Communicator.DeviceTimeOutCallback loc_onDeviceTimeOut)
        {
            onBurst = burstCallback;
            onException = exceptionCallback;
            onDeviceTimeOut = loc_onDeviceTimeOut;
        }
        /// <summary>
        /// Finds Pyro devices on the network by broadcasting via UDP.
        /// The devices which have responded are added to the given list.
        /// Some network adapters do not expose the IPv4 Address, but only a IPv6 gateway.
        /// This function does not care and only checks for IPv4.
        /// </summary>
        /// <param name="currentListofEthernetDevices">The found Pyro devices will be added to this list.</param>
        public override void ScanforDevices(List<EthernetDevice> currentListofEthernetDevices)
        {
            TimeDebug.WriteLine("ScanforDevices");
            byte[] BroadcastString;
            BroadcastString = System.Text.Encoding.UTF8.GetBytes("IR-MODUL-BROADCAST");
            int iPport = 55555;

            // The receive socket is bound to the same port the broadcast goes to, so device
            // replies on that port are caught. ReuseAddress allows a second bind by another
            // socket.
            receive_udpClient = new UdpClient();
            //Udp should allow reuse ports
            receive_udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            receive_udpClient.ExclusiveAddressUse = false;
            //Bind to port 55555 for recieving
            receive_udpClient.Client.Bind(new IPEndPoint(IPAddress.Any, iPport));
            try
            {
                // Receiving begins before any broadcast is sent, so early replies are not lost.
                // Found devices are added to the list from the callback thread.
                receive_udpClient.BeginReceive(new AsyncCallback(UdpReceiveCallback), new object[] { receive_udpClient, currentEndpoint, currentListofEthernetDevices });
            }
            catch (Exception e)
            {
                TimeDebug.WriteLine("Exception while udpClient.BeginReceive(new -> " + e);
            }
            int count = 0;
            // Replaced per interface with that interface's IPv4 broadcast endpoint.
            currentEndpoint = new IPEndPoint(0, 0);
            foreach (System.Net.NetworkInformation.NetworkInterface netInterface in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                string ip = "";
                string mask = "";
                IPAddress currentBroadcastIP = null;
                foreach (var addrInfo in netInterface.GetIPProperties().UnicastAddresses)
                {
                    // Only the first IPv4 address of each interface is used. Interfaces without
                    // one keep currentBroadcastIP null and are skipped.
                    if (addrInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ip = addrInfo.Address.ToString();
                        mask = addrInfo.IPv4Mask.ToString();
                        currentBroadcastIP = GetBroadcastAddress(addrInfo);
                        currentEndpoint = new IPEndPoint(currentBroadcastIP, iPport);
                        break;
                    }
                }
                // ip and mask start as empty strings, never null, so only currentBroadcastIP
                // decides whether a broadcast is sent.
                if (ip != null && mask != null && currentBroadcastIP != null)
                {
                    //Connect transmit UdpCLient to specific IP port 
                    var udpClientTransmit = new System.Net.Sockets.UdpClient();
                    udpClientTransmit.EnableBroadcast = true;
                    // Bounds a blocking send on an interface that cannot transmit. A failed send
                    // is logged and the scan goes on with the next interface.
                    udpClientTransmit.Client.SendTimeout = 1000; // time-out for UDP send datagrams in milliseconds
                    TimeDebug.WriteLine("SendBrodcast to " + currentEndpoint.ToString() + " ");
                    //Send broadcast
                    try
                    {
                        udpClientTransmit.Send(BroadcastString, BroadcastString.Length, currentEndpoint);
                    }
                    catch (Exception e)
                    {
                        TimeDebug.WriteLine("Exception while  udpClient.Send(SendData -> " + e + " ");

                    }
                    udpClientTransmit.Close();
                    count++;
                }
            }
            // Replies are collected asynchronously, so this wait is the window in which devices
            // can answer before the caller reads the list.
            Thread.Sleep(2000);


        }


        /// <summary>
        /// Handles one discovery reply and re-arms the receive. Replies shorter than 39 bytes, or
        /// lacking the broadcast text, are ignored.
        /// </summary>
        void UdpReceiveCallback(IAsyncResult result)
        {
            bool DevicenotBUSY = true;

            object[] asyncState = (object[])result.AsyncState;
            UdpClient receive_udpClient = (UdpClient)asyncState[0];
            IPEndPoint receiveEndpoint = (IPEndPoint)asyncState[1];
            List<EthernetDevice> currentListofEthernetDevices = (List<EthernetDevice>)asyncState[2];

            byte[] receiveBytes = null;
            try
            {
                // Throws once the UDP client has been closed, for example by DisconnectEthernet.
                // The exception is logged and the re-arm below fails as well, which ends the loop.
                receiveBytes = receive_udpClient.EndReceive(result, ref receiveEndpoint);
            }
            catch (Exception e)
            {
                TimeDebug.WriteLine("Exception while EndReceive(resu -> " + e);
            }
            if (receiveBytes != null && receiveBytes.Length >= 39 && Encoding.UTF8.GetString(receiveBytes).Contains("IR-MODUL-BROADCAST"))
            {
                DevicenotBUSY = true;
                // Only replies longer than 44 bytes carry a busy byte at index 39. A nonzero value
                // there means the device is busy and it is not listed.
                if (receiveBytes.Length > 44)
                {
                    DevicenotBUSY = receiveBytes[39] == 0x00;
                }
                if (DevicenotBUSY)
                {

                    // The device port is big-endian in bytes 35 and 36. For example, 0x13 0x88
                    // gives 19*256+136 = 5000. Duplicate replies add duplicate entries.
                    currentListofEthernetDevices.Add(new EthernetDevice(receiveEndpoint.Address, (int)(receiveBytes[35] * 256) + receiveBytes[36]));

                }
            }
            // key is here that you have to call BeginReceive again, because Begin/EndReceive pair is "one shot" operation, therefore it will be executed only once
            try
            {
                // Begin/EndReceive is one-shot, so each reply must arm the next receive.
                receive_udpClient.BeginReceive(new AsyncCallback(UdpReceiveCallback), new object[] { receive_udpClient, receiveEndpoint, currentListofEthernetDevices });
            }
            catch (Exception exc)
            {
                TimeDebug.WriteLine("Exception while udpClient.BeginReceive(new -> " + exc);
            }
        }

        public static IPAddress GetBroadcastAddress(System.Net.NetworkInformation.UnicastIPAddressInformation unicastAddress)
        {
            return GetBroadcastAddress(unicastAddress.Address, unicastAddress.IPv4Mask);
        }
        public static IPAddress GetBroadcastAddress(IPAddress address, IPAddress mask)
        {
            uint ipAddress = BitConverter.ToUInt32(address.GetAddressBytes(), 0);
            uint ipMaskV4 = BitConverter.ToUInt32(mask.GetAddressBytes(), 0);

            uint broadCastIpAddress = ipAddress | ~ipMaskV4;

            return new IPAddress(BitConverter.GetBytes(broadCastIpAddress));
        }


        /// <summary>
        /// Blocks the caller until the queued request has finished. The mutex plus the queue keep
        /// exactly one request on the wire at a time.
        /// </summary>
        public override byte[] Request(byte[] cmd, int replySize, int timeout)
        {

            RequestAccesMutex.WaitOne();
            Task<byte[]> task = requestQueue.Enqueue(RequestFunc(cmd, replySize, timeout));
            task.Wait();
            RequestAccesMutex.ReleaseMutex();
            return task.Result;
        }

        /// <summary>
        /// Same serialisation as Request, but with the internal variant, which waits 20 ms before
        /// reading and returns null on a receive failure.
        /// </summary>
        public byte[] RequestIntern(byte[] cmd, int replySize, int timeout)
        {

            RequestAccesMutex.WaitOne();
            Task<byte[]> task = requestQueue.Enqueue(RequestFuncIntern(cmd, replySize, timeout));
            task.Wait();
            RequestAccesMutex.ReleaseMutex();
            return task.Result;
        }

        /// <summary>
        /// Establishes communication to the pyro via ethernet.
        /// </summary>
        ///  /// <param name="currentDevice">Device for open Communicator.</param>
        /// <returns>True if connection was successful, false otherwise.</returns> 
        public override bool ConnectEthernet(EthernetDevice currentDevice)
        {
            CountTimeOutErrors = 0;
            MaxTimeOut = 0;

            // A previous socket is closed before reconnecting. Only one TCP connection per
            // instance is kept.
            if (client != null)
            {
                client.Close();
            }
            // Connect to a remote device.
            currentEndpoint = new IPEndPoint(currentDevice.currentIPaddress, currentDevice.currentPort);
            // Create a TCP/IP socket.
            client = new Socket(currentDevice.currentIPaddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                client.Connect(currentEndpoint);
            }
            catch (Exception)
            {
                return false;
            }

            // A blocking Receive gives up after 100 ms, or after the timeout a request sets, and
            // throws. The request functions count this as a timeout.
            client.ReceiveTimeout = 100; // wait in milliseconds

            PortIsOpen = true;

            return true;

        }
        /// <summary>
        /// Get the information for Burst capability.
        /// </summary>
        ///  /// <returns>True if device supports burst mode</returns>
        public override bool GetBurstcapability()
        {
            List<byte> cmdArrayList = null;
            byte[] cmdInfo = new byte[30];

            cmdArrayList = new List<byte>(System.Text.Encoding.UTF8.GetBytes("IR-MODUL-INFO"));

            // Send data to the device.
            try
            {
                // The info query is sent raw, without the command framing used by requests.
                client.Send(cmdArrayList.ToArray());
            }
            catch (Exception)
            {
                return false;
            }

            // Receive the response from the device.
            int receiveLength;
            try
            {
                receiveLength = client.Receive(cmdInfo);
            }
            catch (Exception)
            {
                return false;
            }
            if (receiveLength == 0)
            {
                return false;
            }
            // The capability flag is bit 0 of byte 7 of the reply. Shorter replies count as not
            // capable.
            if ((cmdInfo != null) && (receiveLength > 6))
            { // --> Byte 7 v_INFO
                if ((cmdInfo[6] & 0x01) != 0) // (devicecmd.v_Info & 0x01) 
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// flushs the ethernet buffer
        /// </summary>
        public override bool ClearPortBuffers()
        {
            if (client != null)
            {
                TimeDebug.WriteLine("Enter  Ethenrt.ClearPortBuffer");
                byte[] receiveBytes = new byte[1000];
                try
                {
                    client.ReceiveTimeout = 100; // wait 100 ms
                    // Discards at most one read of up to 1000 bytes. If nothing arrives within 100
                    // ms the receive throws, so this returns false when the buffer was already
                    // empty.
                    client.Receive(receiveBytes);
                }
                catch (Exception)
                {
                    TimeDebug.WriteLine("Exception while Ethenrt.ClearPortBuffer");
                    return false;
                }
                TimeDebug.WriteLine("Exit  Ethernet.ClearPortBuffer");
                return true;
            }
            TimeDebug.WriteLine("Ethenrt.ClearPortBuffer client == null");
            return false;



        }

        /// <summary>
        /// closes the port to the device
        /// </summary>
        public override void DisconnectEthernet()
        {
            // Cleared first so callers checking PortIsOpen stop issuing commands before the
            // sockets go away. Close errors are ignored so both sockets are always attempted.
            PortIsOpen = false; // then no more commands to the device
            try
            {
                if (client != null)
                {
                    client.Close();
                }
            }
            catch (Exception)
            { }
            try
            {
                if (receive_udpClient != null)
                {
                    receive_udpClient.Close();
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Creates a function for sending a request asynchronously to pyro device.
        /// </summary>
        /// <param name="cmd">The command to send.</param>
        /// <param name="replySize">The expected size of the reply data.</param>
        /// <param name="timeout">time to wait for the commands reply</param>
        /// <returns>Returns a function which performs the request when called.</returns>
        private Func<byte[]> RequestFunc(byte[] cmd, int replySize, int timeout)

        {
            // Executed on the task queue. The socket send and receive block that worker until the
            // receive timeout at most.
            return () =>
            {
                int bytesReceivedLength;
                List<Byte> cmdArrayList = null;
                byte[] receiveBytes = new byte[replySize];

                cmdArrayList = new List<Byte>(System.Text.Encoding.UTF8.GetBytes("IR-MODUL-CMD"));
                cmdArrayList.AddRange(cmd);
                // Trailer after the command: 0x00, requested reply length, 0x00, 0x32. The length
                // goes out as one byte, so only its low 8 bits reach the device; 300 would be sent
                // as 44.
                cmdArrayList.AddRange(new byte[] { (byte)0x00, (byte)replySize, (byte)0x00, (byte)0x32 });
                bytesReceivedLength = 0;

                // Send data to the device.
                try
                {
                    client.Send(cmdArrayList.ToArray());
                }
                catch (Exception)
                {
                    // The callback fires only after more than MaxTimeOut consecutive failures, and
                    // then again on each further failure until a success resets the count.
                    if (CountTimeOutErrors > MaxTimeOut && onDeviceTimeOut != null)
                    {
                        onDeviceTimeOut();
                    }
                    CountTimeOutErrors++;
                    // On failure the caller gets a zero-filled array of replySize bytes, not null.
                    return new byte[replySize];
                }


                if (replySize != 0)
                {
                    // Receive the response from the device.
                    try
                    {
                        client.ReceiveTimeout = timeout;
                        bytesReceivedLength = client.Receive(receiveBytes);
                    }
                    catch (Exception)
                    {
                        if (CountTimeOutErrors > MaxTimeOut && onDeviceTimeOut != null)
                        {
                            onDeviceTimeOut();
                        }
                        CountTimeOutErrors++;

                        // Cannot be true here because this block only runs when replySize is
                        // nonzero.
                        if (replySize == 0)
                        {
                            return null;
                        }
                        return new byte[replySize];
                    }

                    // return only actual data read from the socket
                    pollingBuffer = new byte[bytesReceivedLength];
                    Array.Copy(receiveBytes, pollingBuffer, bytesReceivedLength);
                    CountTimeOutErrors = 0;
                    return pollingBuffer;

                }

                CountTimeOutErrors = 0;
                return null;

            };
        }



        /// <summary>
        /// Creates a function for sending an internal request asynchronously to pyro device.
        /// </summary>
        /// <param name="cmd">The command to send.</param>
        /// <param name="replySize">The expected size of the reply data.</param>
        /// <param name="timeout">time to wait for the commands reply</param>
        /// <returns>Returns a function which performs the request when called.</returns>
        private Func<byte[]> RequestFuncIntern(byte[] cmd, int replySize, int timeout)

        {
            return () =>
            {
                int bytesReceivedLength;
                List<byte> cmdArrayList = null;
                byte[] receiveBytes = new byte[replySize];

                cmdArrayList = new List<byte>(System.Text.Encoding.UTF8.GetBytes("IR-MODUL-CMD"));
                cmdArrayList.AddRange(cmd);
                cmdArrayList.AddRange(new byte[] { (byte)0x00, (byte)replySize, (byte)0x00, (byte)0x32 });


                bytesReceivedLength = 0;

                // Send data to the device.
                try
                {
                    client.Send(cmdArrayList.ToArray());
                }
                catch (Exception)
                {
                    if (CountTimeOutErrors > MaxTimeOut && onDeviceTimeOut != null)
                    {
                        onDeviceTimeOut();
                    }
                    CountTimeOutErrors++;
                    return new byte[replySize];
                }


                // A zero reply size means the command expects no answer. Null is returned without
                // a read and the error count is not reset.
                if (replySize == 0)
                {// send only command without reply;
                    return null;
                }

                // give device reaction time
                Thread.Sleep(20);
                // Receive the response from the device.
                try
                {
                    client.ReceiveTimeout = timeout;
                    bytesReceivedLength = client.Receive(receiveBytes);
                }
                catch (Exception)
                {
                    if (CountTimeOutErrors > MaxTimeOut && onDeviceTimeOut != null)
                    {
                        onDeviceTimeOut();
                    }
                    CountTimeOutErrors++;
                    // Unlike RequestFunc, a receive failure here yields null. PollingLoop relies
                    // on the null check to skip the frame.
                    return null;
                }

                // return only actual data read from the socket
                CountTimeOutErrors = 0;
                pollingBuffer = new byte[bytesReceivedLength];
                Array.Copy(receiveBytes, pollingBuffer, bytesReceivedLength);

                return pollingBuffer;
            };






        }





        /// <summary>
        /// Starts receiving data using the given mode.
        /// </summary>
        /// <param name="newMode">Mode to be used: polling or burst.</param>
        public override void Start(Communicator.Mode newMode)
        {
            CountTimeOutErrors = 0;
            // While reading is running, 10 consecutive request failures are tolerated before
            // onDeviceTimeOut fires.
            MaxTimeOut = 10;
            // A second Start is ignored while reading is active. readingActive is set by the
            // started thread, so two Start calls in quick succession can both get past this check.
            if (!readingActive)
            {
                if (newMode == Communicator.Mode.Polling)
                {
                    TimeDebug.WriteLine("Ethernet Start : PollingMode ");
                    pollingThread = new Thread(PollingLoop)
                    {
                        Name = "Polling thread",
                    };
                    // the flag will be set by the polling thread when it starts
                    pollingThread.Start();
                }
                else
                {
                    TimeDebug.WriteLine("Ethernet Start : BurstMode ");

                    // Ring buffer of 256000 bytes. A frame that has not been completed is
                    // rescanned from its header on each new receive.
                    BurstBufferSize = 256000;
                    burstBuffer = new byte[BurstBufferSize];
                    BurstBufferInAdress = 0;
                    BurstBufferOutAdress = 0;
                    UnidentifiedBytescollected = 0;


                    IncompleteBurstdetected = false;
                    ConsistencyCheck = false;
                    currentStopWatch = new Stopwatch();

                    CountBurstStumps = 0;
                    bytescountfromlastburst = 0;
                    DebugTproc = new int[10000];
                    DebugVref = new int[10000];

                    // Create the state object.
                    state = new StateObject();
                    state.workSocket = client;
                    // singleBurstSize comes from SetBurstSize. If it was never called the array is
                    // empty and the first payload byte write throws.
                    state.singleBurst = new byte[singleBurstSize];
                    state.HeaderSize = 2;
                    burstStubSize = 0;
                    currentStopWatch.Start();

                    // Two callbacks alternate. Each re-arms the receive with the other one.
                    OnEthernetDataReceivedDelegate1 = new AsyncCallback(OnEthernetDataReceived1);
                    OnEthernetDataReceivedDelegate2 = new AsyncCallback(OnEthernetDataReceived2);

                    BurstInitiatorThread = new Thread(BurstModeController);
                    BurstInitiatorThread.Start();
                }
            }
        }
        private void BurstModeController()
        {
            readingActive = true;
            BurstFrameCounter = 0;
            // The first receive starts here, so readingActive is already true when callbacks run.
            client.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0, OnEthernetDataReceivedDelegate1, state);

            // Ends with its burst session: Stop clears BurstInitiatorThread, so a later polling
            // session, which sets readingActive again, is not watched.
            while (readingActive && BurstInitiatorThread == Thread.CurrentThread)
            {
                int lastBurstConterValue = BurstFrameCounter;
                // Watchdog: if no receive callback ran during a 2 second window, the device is
                // reported as timed out. onDeviceTimeOut must be set in burst mode.
                Thread.Sleep(2000); // wait 2 seconds
                if (lastBurstConterValue == BurstFrameCounter && BurstInitiatorThread == Thread.CurrentThread)
                {
                    onDeviceTimeOut();
                }

            }
        }


        private int BurstFrameCounter;

        private AsyncCallback OnEthernetDataReceivedDelegate1;
        private AsyncCallback OnEthernetDataReceivedDelegate2;

        /// <summary>
        /// Appends the received chunk to the ring buffer, then scans from the read position. Each
        /// complete frame goes to onBurst. DeliveryCount restarts at 0 for every chunk.
        /// </summary>
        private void OnEthernetDataReceived1(IAsyncResult ar)
        {
            BurstFrameCounter++;


            // Retrieve the state object and the client socket 
            // from the asynchronous state object.


            ((StateObject)ar.AsyncState).chunksize = 0;
            // Read data from the remote device.
            try
            {
                ((StateObject)ar.AsyncState).chunksize = ((StateObject)ar.AsyncState).workSocket.EndReceive(ar);
            }
            catch (Exception e)
            {
                // Stops reading and reports on another thread. No further receive is issued, so
                // the chain ends here.
                OnException(e);
                return;
            }
            // Zero bytes means the peer closed the connection. No receive is re-armed and only the
            // watchdog notices.
            if (((StateObject)ar.AsyncState).chunksize > 0)
            {
                BurstReceiverAccess.WaitOne();
                //Deliver burst
                ((StateObject)ar.AsyncState).DeliveryCount = 0;
                ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                ((StateObject)ar.AsyncState).current_InAddress = BurstBufferInAdress;

                ((StateObject)ar.AsyncState).count = 0;


                // The ring has no overflow check. More than BurstBufferSize unparsed bytes would
                // overwrite unread data.
                while (((StateObject)ar.AsyncState).count < ((StateObject)ar.AsyncState).chunksize)
                {
                    burstBuffer[BurstBufferInAdress] = ((StateObject)ar.AsyncState).buffer[((StateObject)ar.AsyncState).count];
                    BurstBufferInAdress = BurstBufferInAdress + 1;
                    BurstBufferInAdress = BurstBufferInAdress % BurstBufferSize;

                    ((StateObject)ar.AsyncState).count = ((StateObject)ar.AsyncState).count + 1;
                }


                ((StateObject)ar.AsyncState).current_OutAddress = BurstBufferOutAdress;

                ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                ((StateObject)ar.AsyncState).singleburstcount = 0;
                ((StateObject)ar.AsyncState).SingleBurstON = false;

                ((StateObject)ar.AsyncState).count = 0;

                // Scans at most one full ring per chunk. Header parity uses the scan counter, but
                // with equal header bytes any two consecutive 0xAA bytes match.
                while (((StateObject)ar.AsyncState).count < BurstBufferSize)
                {
                    // All received bytes are consumed. If a frame is half copied, reading rewinds
                    // to just before its header so the whole frame is parsed again once more data
                    // arrives.
                    if (BurstBufferOutAdress == BurstBufferInAdress)
                    {
                        if (((StateObject)ar.AsyncState).SingleBurstON)
                        {
                            BurstBufferOutAdress = ((StateObject)ar.AsyncState).current_OutAddress;
                            break;
                        }


                        break;
                    }

                    if (((StateObject)ar.AsyncState).SingleBurstON)
                    {
                        ((StateObject)ar.AsyncState).singleBurst[((StateObject)ar.AsyncState).singleburstcount + ((StateObject)ar.AsyncState).HeaderSize] = burstBuffer[BurstBufferOutAdress];

                        // Header tracking continues inside the payload, so a 0xAA 0xAA pair in the
                        // data restarts the frame.
                        if (((StateObject)ar.AsyncState).count % 2 == 0)
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterLB = burstBuffer[BurstBufferOutAdress];
                        }
                        else
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterHB = burstBuffer[BurstBufferOutAdress];
                        }
                        ((StateObject)ar.AsyncState).singleburstcount++;

                        //single burst complete *****************
                        if ((((StateObject)ar.AsyncState).HeaderFilterLB + (ushort)(((StateObject)ar.AsyncState).HeaderFilterHB << 8)) == BURST_HEADER)
                        {
                            //start new single burst by recieving header
                            ((StateObject)ar.AsyncState).singleburstcount = 0;
                            ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                            ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                            ((StateObject)ar.AsyncState).SingleBurstON = true;
                        }

                        // A frame is complete when singleBurstSize - 2 payload bytes follow the
                        // header. The 2 header bytes in singleBurst are never written here.
                        if (((StateObject)ar.AsyncState).singleburstcount == (singleBurstSize - ((StateObject)ar.AsyncState).HeaderSize))
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                            ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                            ((StateObject)ar.AsyncState).singleburstcount = 0;

                            ((StateObject)ar.AsyncState).SingleBurstON = false;

                            // onBurst runs while the ring mutex is held and on the socket callback
                            // thread. A slow handler delays the next receive.
                            onBurst(((StateObject)ar.AsyncState).singleBurst, ((StateObject)ar.AsyncState).DeliveryCount, singleBurstSize);
                            ((StateObject)ar.AsyncState).DeliveryCount++;


                        }
                    }



                    if (((StateObject)ar.AsyncState).SingleBurstON == false)
                    {
                        if (((StateObject)ar.AsyncState).count % 2 == 0)
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterLB = burstBuffer[BurstBufferOutAdress];
                        }
                        else
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterHB = burstBuffer[BurstBufferOutAdress];
                        }
                        // A header was found. The rewind point is set to the position before its
                        // first byte. When the read position is 0, it wraps to the ring's end.
                        if ((((StateObject)ar.AsyncState).HeaderFilterLB + (ushort)(((StateObject)ar.AsyncState).HeaderFilterHB << 8)) == BURST_HEADER)
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                            ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                            ((StateObject)ar.AsyncState).SingleBurstON = true;
                            ((StateObject)ar.AsyncState).current_OutAddress = BurstBufferOutAdress;
                            ((StateObject)ar.AsyncState).current_OutAddress = ((StateObject)ar.AsyncState).current_OutAddress - 1;
                            ((StateObject)ar.AsyncState).current_OutAddress = (((StateObject)ar.AsyncState).current_OutAddress + BurstBufferSize) % BurstBufferSize;
                        }
                    }

                    BurstBufferOutAdress = BurstBufferOutAdress + 1;
                    BurstBufferOutAdress = BurstBufferOutAdress % BurstBufferSize;

                    ((StateObject)ar.AsyncState).count = ((StateObject)ar.AsyncState).count + 1;

                }
                // Released before re-arming, so the next callback can take the mutex.
                BurstReceiverAccess.ReleaseMutex();
                // Get the rest of the data.
                if (readingActive)
                ((StateObject)ar.AsyncState).workSocket.BeginReceive(((StateObject)ar.AsyncState).buffer, 0, StateObject.BufferSize, 0,
                                                                     OnEthernetDataReceivedDelegate2, ((StateObject)ar.AsyncState));
                // Recreated each time, so each re-arm uses a new delegate instance of the same
                // method.
                OnEthernetDataReceivedDelegate1 = new AsyncCallback(OnEthernetDataReceived1);
            }

        }
        /// <summary>
        /// Same processing as OnEthernetDataReceived1. It differs only in re-arming with the other
        /// delegate.
        /// </summary>
        private void OnEthernetDataReceived2(IAsyncResult ar)
        {
            BurstFrameCounter++;


            // Retrieve the state object and the client socket 
            // from the asynchronous state object.


            ((StateObject)ar.AsyncState).chunksize = 0;
            // Read data from the remote device.
            try
            {
                ((StateObject)ar.AsyncState).chunksize = ((StateObject)ar.AsyncState).workSocket.EndReceive(ar);
            }
            catch (Exception e)
            {
                OnException(e);
                return;
            }
            if (((StateObject)ar.AsyncState).chunksize > 0)
            {
                BurstReceiverAccess.WaitOne();
                //Deliver burst
                ((StateObject)ar.AsyncState).DeliveryCount = 0;
                ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                ((StateObject)ar.AsyncState).current_InAddress = BurstBufferInAdress;

                ((StateObject)ar.AsyncState).count = 0;


                while (((StateObject)ar.AsyncState).count < ((StateObject)ar.AsyncState).chunksize)
                {
                    burstBuffer[BurstBufferInAdress] = ((StateObject)ar.AsyncState).buffer[((StateObject)ar.AsyncState).count];
                    BurstBufferInAdress = BurstBufferInAdress + 1;
                    BurstBufferInAdress = BurstBufferInAdress % BurstBufferSize;

                    ((StateObject)ar.AsyncState).count = ((StateObject)ar.AsyncState).count + 1;
                }


                ((StateObject)ar.AsyncState).current_OutAddress = BurstBufferOutAdress;

                ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                ((StateObject)ar.AsyncState).singleburstcount = 0;
                ((StateObject)ar.AsyncState).SingleBurstON = false;

                ((StateObject)ar.AsyncState).count = 0;

                while (((StateObject)ar.AsyncState).count < BurstBufferSize)
                {
                    // Same rewind rule as in the first callback. An unfinished frame is parsed
                    // again in full on the next chunk.
                    if (BurstBufferOutAdress == BurstBufferInAdress)
                    {
                        if (((StateObject)ar.AsyncState).SingleBurstON)
                        {
                            BurstBufferOutAdress = ((StateObject)ar.AsyncState).current_OutAddress;
                            break;
                        }


                        break;
                    }

                    if (((StateObject)ar.AsyncState).SingleBurstON)
                    {
                        ((StateObject)ar.AsyncState).singleBurst[((StateObject)ar.AsyncState).singleburstcount + ((StateObject)ar.AsyncState).HeaderSize] = burstBuffer[BurstBufferOutAdress];

                        if (((StateObject)ar.AsyncState).count % 2 == 0)
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterLB = burstBuffer[BurstBufferOutAdress];
                        }
                        else
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterHB = burstBuffer[BurstBufferOutAdress];
                        }
                        ((StateObject)ar.AsyncState).singleburstcount++;

                        //single burst complete *****************
                        if ((((StateObject)ar.AsyncState).HeaderFilterLB + (ushort)(((StateObject)ar.AsyncState).HeaderFilterHB << 8)) == BURST_HEADER)
                        {
                            //start new single burst by recieving header
                            ((StateObject)ar.AsyncState).singleburstcount = 0;
                            ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                            ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                            ((StateObject)ar.AsyncState).SingleBurstON = true;
                        }

                        // Frame complete at singleBurstSize - 2 payload bytes, as in the first
                        // callback.
                        if (((StateObject)ar.AsyncState).singleburstcount == (singleBurstSize - ((StateObject)ar.AsyncState).HeaderSize))
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                            ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                            ((StateObject)ar.AsyncState).singleburstcount = 0;

                            ((StateObject)ar.AsyncState).SingleBurstON = false;

                            onBurst(((StateObject)ar.AsyncState).singleBurst, ((StateObject)ar.AsyncState).DeliveryCount, singleBurstSize);
                            ((StateObject)ar.AsyncState).DeliveryCount++;


                        }
                    }



                    if (((StateObject)ar.AsyncState).SingleBurstON == false)
                    {
                        if (((StateObject)ar.AsyncState).count % 2 == 0)
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterLB = burstBuffer[BurstBufferOutAdress];
                        }
                        else
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterHB = burstBuffer[BurstBufferOutAdress];
                        }
                        // Header start. The rewind point is one byte before the header, as in the
                        // first callback.
                        if ((((StateObject)ar.AsyncState).HeaderFilterLB + (ushort)(((StateObject)ar.AsyncState).HeaderFilterHB << 8)) == BURST_HEADER)
                        {
                            ((StateObject)ar.AsyncState).HeaderFilterLB = (byte)0;
                            ((StateObject)ar.AsyncState).HeaderFilterHB = (byte)0;
                            ((StateObject)ar.AsyncState).SingleBurstON = true;
                            ((StateObject)ar.AsyncState).current_OutAddress = BurstBufferOutAdress;
                            ((StateObject)ar.AsyncState).current_OutAddress = ((StateObject)ar.AsyncState).current_OutAddress - 1;
                            ((StateObject)ar.AsyncState).current_OutAddress = (((StateObject)ar.AsyncState).current_OutAddress + BurstBufferSize) % BurstBufferSize;
                        }
                    }

                    BurstBufferOutAdress = BurstBufferOutAdress + 1;
                    BurstBufferOutAdress = BurstBufferOutAdress % BurstBufferSize;

                    ((StateObject)ar.AsyncState).count = ((StateObject)ar.AsyncState).count + 1;

                }
                BurstReceiverAccess.ReleaseMutex();
                // Get the rest of the data.
                if (readingActive)
                ((StateObject)ar.AsyncState).workSocket.BeginReceive(((StateObject)ar.AsyncState).buffer, 0, StateObject.BufferSize, 0,
                                                                      OnEthernetDataReceivedDelegate1, ((StateObject)ar.AsyncState));
                OnEthernetDataReceivedDelegate2 = new AsyncCallback(OnEthernetDataReceived2);
            }

        }



        /// <summary>
        /// Adds the 2-byte header to the payload size. For example, a 40-byte payload gives 42-byte
        /// frames. Takes effect for burst mode on the next Start.
        /// </summary>
        public override void SetBurstSize(int burstSize)
        {
            singleBurstSize = burstSize + 2;


        }

        /// <summary>
        /// target of polling thread
        /// </summary>
        private void PollingLoop()
        {
            // begin new polling process
            readingActive = true;

            try
            {
                // Each request is sent via the internal variant, so it shares the request mutex
                // with Request calls from other threads.
                while (readingActive)
                {
                    byte[] ret = RequestIntern(singleBurstCommand, singleBurstSize, DEFAULT_TIMEOUT);

                    // header 
                    if ((ret != null) && ((ret[0] + (ushort)(ret[1] << 8)) == BURST_HEADER))
                    {
                        onBurst(ret, 0, singleBurstSize);
                    }
                    // 9 ms sleep plus the 20 ms device wait and transfer time set the actual poll
                    // interval.
                    Thread.Sleep(9);//10 ms polling
                }

            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        /// <summary>
        /// Stops data receiving.
        /// </summary>
        public override void Stop()
        {
            CountTimeOutErrors = 0;
            MaxTimeOut = 0;
            BurstInitiatorThread = null;
            if (readingActive)
            {
                // Only clears the flag. The polling loop and the watchdog exit on their next
                // check, and a receive already issued still completes.
                readingActive = false;

            }
        }

        /// <summary>
        /// Closes the port to the pyro device.
        /// </summary>
        public override void ClosePort()
        {
            DisconnectEthernet();
        }

        /// <summary>
        /// returns the open state/portisopen flag of the port_object
        /// </summary>
        public override bool CheckPortOpen()
        {
            return PortIsOpen;
        }

        /// <summary>
        /// Stops receiving and executes the given callback function asynchronously.
        /// </summary>
        /// <param name="ex">Exception to be handed as argument to the callback function.</param>
        private void OnException(Exception ex)
        {
            // Runs Stop and the callback off the socket or polling thread, so the handler can
            // block or call back into this object without stalling I/O callbacks.
            Task.Run((Action)(() =>
            {
                this.Stop();
                this.onException?.Invoke(ex);
            }));
        }
    }


}
