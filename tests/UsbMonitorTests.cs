/*
 * Tests the USB monitor by sending it command 10000 in the constructor and 10002 in Dispose, each
 * time waiting up to five seconds for the installed callback to report that index. Between these,
 * PortNotice builds a DEV_BROADCAST_PORT block in unmanaged memory and runs the hidden window's
 * private WndProc on that window's thread. The vanish and reconnect counters can then be checked
 * right after each notice. xUnit creates a new instance for each test, so both counters start at
 * zero.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using UsbMonitorNamespace;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The USB monitor as MainForm drives it. Windows' WM_DEVICECHANGE notices don't arrive under
    /// Mono, so the tests hand the monitor's hidden window the messages Windows would send.
    /// </summary>
    public class UsbMonitorTests : IDisposable
    {
        const int WM_DEVICECHANGE = 0x0219, DBT_DEVICEARRIVAL = 0x8000, DBT_DEVICEREMOVECOMPLETE = 0x8004, DBT_DEVTYP_PORT = 3;

        readonly UsbMonitor monitor = new UsbMonitor();
        readonly ConcurrentQueue<int> messages = new ConcurrentQueue<int>();
        /// <summary>
        /// The vanish and reconnect delegates increment these; asserts read them right after
        /// PortNotice returns.
        /// </summary>
        int vanished, reconnected;

        public UsbMonitorTests()
        {
            Assert.True(monitor.InstallCallback((index, commands, text) => messages.Enqueue(index)));
            monitor.RegisteredCDCisvanished = () => vanished++;
            monitor.RegisteredCDCisreconnected = () => reconnected++;
            monitor.Command(10000, new uint[1] { 0 }, "");
            Assert.True(WaitFor(() => messages.Contains(10000)));
        }

        public void Dispose()
        {
            monitor.Command(10002, new uint[1], "");
            Assert.True(WaitFor(() => messages.Contains(10002)));
        }

        static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 10 ms until the condition holds or 5000 ms pass.
            while (!condition() && watch.ElapsedMilliseconds < 5000)
                Thread.Sleep(10);
            // Rechecks the condition, so a success during the last sleep still counts.
            return condition();
        }

        /// <summary>Sends a COM-port arrival or removal (DEV_BROADCAST_PORT) to the monitor's window.</summary>
        void PortNotice(int deviceEvent, string port)
        {
            var window = (WndMessageReceiver)typeof(UsbMonitor).GetField("currentWndMessageReceiver", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(monitor);
            byte[] name = System.Text.Encoding.Unicode.GetBytes(port + "\0");
            // Allocates a 12-byte header followed by the UTF-16 name and its terminator; for
            // "COM7" that is 12 + 10 = 22 bytes.
            IntPtr notice = Marshal.AllocHGlobal(12 + name.Length);
            Marshal.WriteInt32(notice, 0, 12 + name.Length);
            Marshal.WriteInt32(notice, 4, DBT_DEVTYP_PORT);
            Marshal.WriteInt32(notice, 8, 0);
            Marshal.Copy(name, 0, notice + 12, name.Length);
            MethodInfo wndProc = typeof(WndMessageReceiver).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            // Invoke blocks until WndProc returns, so the memory is freed only after the window
            // has read it.
            window.Invoke(new MethodInvoker(() =>
                wndProc.Invoke(window, new object[] { Message.Create(window.Handle, WM_DEVICECHANGE, (IntPtr)deviceEvent, notice) })));
            Marshal.FreeHGlobal(notice);
        }

        [Fact]
        public void RegisteredPortIsReportedVanishedOnceAndReconnectedWhenItReturns()
        {
            Assert.False(monitor.RegisterNewCDCDevice(""));
            Assert.True(monitor.RegisterNewCDCDevice("COM7"));

            // A removal of another port and an arrival of a port that is still present must raise
            // nothing.
            PortNotice(DBT_DEVICEREMOVECOMPLETE, "COM8");
            PortNotice(DBT_DEVICEARRIVAL, "COM7");
            Assert.Equal(0, vanished + reconnected);

            PortNotice(DBT_DEVICEREMOVECOMPLETE, "COM7");
            // The second removal must not count again.
            PortNotice(DBT_DEVICEREMOVECOMPLETE, "COM7");
            Assert.Equal(1, vanished);

            // The lowercase name must still match the registered port.
            PortNotice(DBT_DEVICEARRIVAL, "com7");
            Assert.Equal(1, reconnected);
        }

        [Fact]
        public void UnregisteredPortIsNoLongerReported()
        {
            monitor.RegisterNewCDCDevice("COM3");
            monitor.Unregisterattempt();

            PortNotice(DBT_DEVICEREMOVECOMPLETE, "COM3");

            Assert.Equal(0, vanished);
        }
    }
}
