/*
 * Tests the CTxM head-exchange path. It checks that a calibration file is read and written back
 * line for line, and that four-value blocks from the device are copied into a calibration table.
 * It drives the Headexchanger window through a read and a write against the pyro-ctxm device
 * listed in stubs/standins.txt, and checks which codes that window reports to its callback and
 * from which thread. The UI tests click real buttons and run the WinForms message loop until a
 * condition holds or a time limit passes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using CompactPlusConnect;
using CompactPlusConnect.CTxM;
using CompactPlusConnect.HeadCaliexchange;
using CompactPlusConnect.UI;
using PyrometerCommunication.CT;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the collection of NetworkToolTests, whose definition disables parallel runs, so these
    /// tests never run alongside the network tool tests against the same devices.
    /// </summary>
    [Collection("Network stand-in")]
    public class HeadExchangeTests
    {
        // One entry of each table: 3 + 8 + 7 = 18 table lines after the nine header lines.
        internal static readonly string[] CalibrationFileLines =
        {
            "1 4660", "31337 HEAD-3X75", "-50 120", "975.5 60", "-20 3", "85 2", "1", "1", "1",
            "0.5", "1.25", "-3", "100", "200.5", "300", "400", "500", "600", "700", "800",
            "0.001", "0.002", "0.003", "0.004", "0.005", "0.006", "0.007"
        };

        /// <summary>
        /// The file is parsed and then saved. Every line must come back as the same text, so each
        /// number has to be formatted exactly as it was written.
        /// </summary>
        [Fact]
        public void CalibrationFileIsReadAndWrittenBackUnchanged()
        {
            // A fresh folder per run, named with a Guid in "N" form, keeps runs from colliding;
            // the finally block deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "HeadExchangeTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The thread's culture is saved so the finally block can restore it for later tests
            // that run on this thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // A comma-decimal culture: the file is read with the invariant culture all the same.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                string source = Path.Combine(folder, "source.cal");
                File.WriteAllLines(source, CalibrationFileLines);

                CTv2CalibrationData data = new CTv2CalibrationData(source);

                string copy = Path.Combine(folder, "copy.cal");
                data.SaveCTv2CalibrationDataDatatoFile(copy);
                // Under de-DE, "975.5 60" would come back as "975,5 60" if the current culture
                // were used for writing, and this comparison would fail.
                Assert.Equal(CalibrationFileLines, File.ReadAllLines(copy));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A block whose value at position valid+1 is NaN copies only the values before it: for
        /// valid = 2 the block is {1, 2, NaN, NaN}, so two positive values land from index 4 on.
        /// </summary>
        [Theory]
        [InlineData(4, 4)]
        [InlineData(2, 2)]
        public void QuadruplesFromTheDeviceStopAtTheFirstNaN(int valid, int expectedCopied)
        {
            // The table is preset to -1 so copied values, which are all positive, can be told
            // apart from untouched slots.
            CTv2CalibrationData data = new CTv2CalibrationData(4660) { CaliTable = Enumerable.Repeat(-1f, 8).ToArray() };
            float[] quad = Enumerable.Range(1, 4).Select(i => i <= valid ? (float)i : float.NaN).ToArray();

            data.Addquadruple(4, quad);

            Assert.Equal(expectedCopied, data.CaliTable.Skip(4).Count(v => v > 0));
            // The first four slots stay -1, showing that the copy starts at the offset given.
            Assert.All(data.CaliTable.Take(4), v => Assert.Equal(-1f, v));
        }
    
        /// <summary>
        /// The CTxM stand-in (stubs/standins.txt) reads head code 1234567 and starts with the
        /// calibration of head 7654321: the exchanger keeps that as 7654321.cal and writes the
        /// calibration it finds as 1234567.cal; exchanging back keeps the one written.
        /// </summary>
        [Fact]
        public void HeadExchangeWritesTheCalibrationIntoTheDeviceAndKeepsTheOldOne()
        {
            // GetEthernetDevice fills the list with every device it finds; the one whose port name
            // holds the listed address is the one tested.
            string address = StandIn.Get("pyro-ctxm").Address;
            List<Device> devices = new List<Device>();
            CTDeviceDecider.GetEthernetDevice(devices, null);
            CTxMDevice device = devices.OfType<CTxMDevice>().Single(d => d.PortName.Contains(address));
            // The exchanger keeps calibrations in this folder, one file per head, named after the
            // head code.
            string folder = Path.Combine(State.Get().SettingsFolder, "HeadCalibration");
            string headFile = Path.Combine(folder, "1234567.cal");
            string backup = Path.Combine(folder, "7654321.cal");
            try
            {
                Directory.CreateDirectory(folder);
                // The head's file is seeded with the 18-line table, so the first exchange writes
                // that calibration into the device.
                File.WriteAllLines(headFile, CalibrationFileLines);

                Exchange(device);
                // The first exchange saved the calibration found in the device under the old head
                // code; it holds the three values 1.5, 2.5 and 3.5.
                Assert.Equal(new[] { 1.5f, 2.5f, 3.5f }, new CTv2CalibrationData(backup).CaliTable);

                // Writing the saved calibration back makes the device's current one, from the
                // first exchange, the one to keep. Its second line starts with 31337, and the kept
                // file takes that name.
                File.Copy(backup, headFile, true);
                Exchange(device);
                Assert.Equal(CalibrationFileLines, File.ReadAllLines(Path.Combine(folder, "31337.cal")));

                // Preferences > Set default software settings removes the kept calibrations.
                Headexchanger.DeleteallCalifiles();
                Assert.False(File.Exists(backup));
            }
            finally
            {
                // Every discovered device is disconnected, not only the one used, and this runs
                // even when an assertion fails.
                devices.ForEach(d => d.Disconnect());
            }
        }

        /// <summary>
        /// Read head, then Write calibration, as a person does; the exchanger reports 1000 when done.
        /// </summary>
        private static void Exchange(CTxMDevice device)
        {
            // The callback sets this flag; Pump polls it on the test thread.
            bool written = false;
            using (Headexchanger form = new Headexchanger(new CTxMDataCollector(device), "", "", false, null))
            {
                form.InstallCallback((index, commands, text) => { if (index == 1000) written = true; });
                form.Show();
                // The write button is looked up before the read starts, so Pump can watch its
                // Enabled state.
                Button write = (Button)form.Controls.Find("WriteButton", true).Single();
                ((Button)form.Controls.Find("ReadHeadButton", true).Single()).PerformClick();
                // The write button only becomes usable once the head has been read.
                Pump(() => write.Enabled);
                write.PerformClick();
                Pump(() => written);
            }
        }

        /// <summary>
        /// Runs the message loop in 20 ms steps for at most 20 s. The condition is checked once
        /// more after the loop, so a result that arrives on the last step still passes; a condition
        /// that never holds fails the test.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        /// <summary>
        /// MainForm waits without a time-out for 10000 after opening the exchanger and for 10002
        /// on exit: both come from the exchanger's own thread; closing the window first tells
        /// MainForm to read again (1000).
        /// </summary>
        [Theory]
        [InlineData(true, new[] { 10000, 1000, 10002 })]
        [InlineData(false, new[] { 10000, 10002 })]
        public void ExchangerReportsStartAndStopFromItsOwnThread(bool closeWindow, int[] expected)
        {
            // A collector over LoopbackCommunicator needs no device, since each write is echoed
            // back as its own answer.
            CTxMDataCollector collector = new CTxMDataCollector(new CTxMDevice(new LoopbackCommunicator(), CommunicationInterface.CDC));
            // Messages are recorded with the id of the thread that sent them. The blocking
            // collection lets that thread add entries while the test thread takes them.
            BlockingCollection<Tuple<int, int>> messages = new BlockingCollection<Tuple<int, int>>();
            List<int> received = new List<int>();
            using (Headexchanger form = new Headexchanger(collector, "", "", false, null))
            {
                // Code 10 is left out; only the start, stop and read codes are collected.
                form.InstallCallback((index, commands, text) => { if (index != 10) messages.Add(Tuple.Create(index, Thread.CurrentThread.ManagedThreadId)); });
                form.Show();
                Tuple<int, int> message = null;
                DateTime end = DateTime.Now.AddSeconds(10);
                while (received.Count < expected.Length && DateTime.Now < end)
                {
                    Application.DoEvents();
                    // The 20 ms wait on TryTake keeps DoEvents running, so the form keeps working
                    // while no message has arrived.
                    if (!messages.TryTake(out message, 20))
                        continue;
                    // Each code must come from the exchanger's own thread, never from the test
                    // thread.
                    Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, message.Item2);
                    received.Add(message.Item1);
                    // On 10000, closing the window yields 1000 and then 10002. Sending the stop
                    // command 10002 instead yields only 10002.
                    if (message.Item1 == 10000 && closeWindow)
                        form.Close();
                    else if (message.Item1 == 10000)
                        form.Command(10002, new uint[1], "SendStop to HeadExchanger");
                }
            }

            // Order matters: the codes must arrive exactly in the expected sequence.
            Assert.Equal(expected, received);
        }
    }
}
