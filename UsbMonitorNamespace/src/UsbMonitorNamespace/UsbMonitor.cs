using System;
using System.Threading;
using System.Windows.Forms;

namespace UsbMonitorNamespace
{
    /// <summary>
    /// Watches USB plug and unplug notices through a hidden WndMessageReceiver window on a thread
    /// of its own, and tells the main form when the registered CDC device (a COM port) vanishes
    /// and when it comes back. Command 10000 starts it, 10002 stops it; both are answered with
    /// the same index from its thread.
    /// </summary>
    public class UsbMonitor
    {
        public delegate void CommandReceiver(int CommandIndex, uint[] Commands, string Text);
        public delegate void DelegateRegisteredCDCisvanished();
        public delegate void DelegateRegisteredCDCreconnected();

        public CommandReceiver CommandToMainForm;
        public DelegateRegisteredCDCisvanished RegisteredCDCisvanished;
        public DelegateRegisteredCDCreconnected RegisteredCDCisreconnected;

        private Thread UsbMonitorProcess;
        private bool UsbMonitorProcessON = false;
        private WndMessageReceiver currentWndMessageReceiver;
        private readonly ManualResetEvent WndMessageReceiverReady = new ManualResetEvent(false);

        /// <summary>
        /// The CDC device the program is connected to: Free when none is registered,
        /// Acknowledged once registered, Vanished after its removal, Connected when it is back
        /// and not yet registered again.
        /// </summary>
        private readonly UsbDevice RegisteredCDCDevice = new UsbDevice { currentDeviceGroup = UsbDevice.UsbDeviceGroup.CDC };

        public bool InstallCallback(CommandReceiver currentCommandReceiver)
        {
            CommandToMainForm = currentCommandReceiver;
            return true;
        }

        //Command 10000: monitor start   Command 10002: monitor stop
        public void Command(int CommandIndex, uint[] Commands, string Text)
        {
            if (CommandIndex == 10000 && UsbMonitorProcessON == false)
            {
                UsbMonitorProcessON = true;
                WndMessageReceiverReady.Reset();
                UsbMonitorProcess = new Thread(UsbMonitorProcessFunc);
                UsbMonitorProcess.IsBackground = true;
                UsbMonitorProcess.SetApartmentState(ApartmentState.STA);
                UsbMonitorProcess.Start();
            }
            if (CommandIndex == 10002 && UsbMonitorProcessON == true)
            {
                // The window ends the monitor thread's message loop when it closes.
                WndMessageReceiverReady.WaitOne();
                currentWndMessageReceiver.BeginInvoke(new MethodInvoker(currentWndMessageReceiver.Close));
            }
        }

        /// <summary>
        /// Registers the COM port of the connected CDC device, so that its removal and return are
        /// reported. Returns false for an empty port name.
        /// </summary>
        public bool RegisterNewCDCDevice(string port)
        {
            if (string.IsNullOrEmpty(port))
                return false;
            lock (RegisteredCDCDevice)
            {
                RegisteredCDCDevice.DevicePath = port;
                RegisteredCDCDevice.currentDeviceState = UsbDevice.DeviceState.Acknowledged;
            }
            return true;
        }

        /// <summary>
        /// Forgets the registered CDC device; its removal is no longer reported.
        /// </summary>
        public void Unregisterattempt()
        {
            lock (RegisteredCDCDevice)
            {
                RegisteredCDCDevice.DevicePath = null;
                RegisteredCDCDevice.currentDeviceState = UsbDevice.DeviceState.Free;
            }
        }

        private void UsbMonitorProcessFunc()
        {
            currentWndMessageReceiver = new WndMessageReceiver();
            currentWndMessageReceiver.InstallCallback(new WndMessageReceiver.CommandReceiver(WndMessageReceiverCallback));
            // The handle is made here, so the window and its notices belong to this thread.
            _ = currentWndMessageReceiver.Handle;
            WndMessageReceiverReady.Set();
            CommandToMainForm(10000, new uint[1], "UsbMonitor started");

            Application.Run(currentWndMessageReceiver);

            currentWndMessageReceiver.Dispose();
            UsbMonitorProcessON = false;
            CommandToMainForm(10002, new uint[1], "UsbMonitor stopped");
        }

        /// <summary>
        /// Text (10) goes on to the main form; a port arrival or removal changes the registered
        /// device's state and calls the reconnected or vanished delegate.
        /// </summary>
        private void WndMessageReceiverCallback(int CommandIndex, uint[] Commands, string Text)
        {
            if (CommandIndex == 10)
            {
                CommandToMainForm(10, Commands, Text);
                return;
            }
            if (Commands[0] != NativeMethods.DBT_DEVTYP_PORT)
                return;

            bool vanished = false;
            bool reconnected = false;
            lock (RegisteredCDCDevice)
            {
                if (!string.Equals(RegisteredCDCDevice.DevicePath, Text, StringComparison.OrdinalIgnoreCase))
                    return;
                if (CommandIndex == NativeMethods.DBT_DEVICEREMOVECOMPLETE
                    && RegisteredCDCDevice.currentDeviceState == UsbDevice.DeviceState.Acknowledged)
                {
                    RegisteredCDCDevice.currentDeviceState = UsbDevice.DeviceState.Vanished;
                    vanished = true;
                }
                else if (CommandIndex == NativeMethods.DBT_DEVICEARRIVAL
                    && RegisteredCDCDevice.currentDeviceState == UsbDevice.DeviceState.Vanished)
                {
                    RegisteredCDCDevice.currentDeviceState = UsbDevice.DeviceState.Connected;
                    reconnected = true;
                }
            }
            if (vanished)
            {
                CommandToMainForm(10, new uint[1], "Registered CDC device vanished: " + Text);
                RegisteredCDCisvanished?.Invoke();
            }
            if (reconnected)
            {
                CommandToMainForm(10, new uint[1], "Registered CDC device reconnected: " + Text);
                RegisteredCDCisreconnected?.Invoke();
            }
        }
    }
}
