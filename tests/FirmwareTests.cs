/*
 * Tests run the firmware search of FirmwareUpdater and FirmwareUpdateForm against a local HTTP
 * FileServer that serves a temporary folder. The constructor picks a free loopback port, writes
 * DownloadLinks.xml with two base URLs and Config.xml with firmware entries listed by model, model
 * byte and revision range, then starts the server. Dispose stops the server and deletes the
 * folder. Devices are CTxMDevice objects on a LoopbackCommunicator whose model word and revision
 * are set directly. Search blocks until the updater reports the end of the search.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CompactPlusConnect;
using CompactPlusConnect.CTxM;
using CompactPlusConnect.FirmwareUpdate;
using FirmwareServer;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The firmware search against the download-server stand-in (stubs/FirmwareServer) serving a
    /// folder with the download list and the Config.xml versions file.
    /// </summary>
    [Collection("MainProgramState")]
    public class FirmwareTests : IDisposable
    {
        /// <summary>
        /// The CTXM family (model byte 2) is split into revisions 100–199 (latest 140, with factory
        /// defaults listed for HEAD3X75) and 200–299 (latest 230); RATIO (byte 1) covers 0–999 with
        /// latest 150.
        /// </summary>
        private const string VersionsFile =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Config>
  <MinSoftwareVersion>1</MinSoftwareVersion>
  <FirmwareList>
    <Firmware><Models><string>OTHER</string></Models><ModelByte>9</ModelByte><MinRevision>0</MinRevision><MaxRevision>999</MaxRevision><LatestRevision>5</LatestRevision><File>other.dfu</File></Firmware>
    <Firmware><Models><string>RATIO</string></Models><ModelByte>1</ModelByte><MinRevision>0</MinRevision><MaxRevision>999</MaxRevision><LatestRevision>150</LatestRevision><File>ratio.dfu</File><FactoryDefaultsList /></Firmware>
    <Firmware><Models><string>CTXM</string></Models><ModelByte>2</ModelByte><MinRevision>100</MinRevision><MaxRevision>199</MaxRevision><LatestRevision>140</LatestRevision><File>ctxm140.dfu</File>
      <FactoryDefaultsList><FactoryDefaults><Models><string>HEAD3X75</string></Models><File>HEAD3X75.cfg</File></FactoryDefaults></FactoryDefaultsList></Firmware>
    <Firmware><Models><string>CTXM</string></Models><ModelByte>2</ModelByte><MinRevision>200</MinRevision><MaxRevision>299</MaxRevision><LatestRevision>230</LatestRevision><File>ctxm230.dfu</File><FactoryDefaultsList /></Firmware>
  </FirmwareList>
</Config>";

        private readonly string root = Path.Combine(Path.GetTempPath(), "FirmwareTests_" + Guid.NewGuid().ToString("N"));
        private readonly string prefix;
        private readonly FileServer server;

        public FirmwareTests()
        {
            // Port 0 lets the system choose a free port. The listener is stopped again so that the
            // server can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();

            Directory.CreateDirectory(Path.Combine(root, "firmware"));
            // The first link points to a path that is never created, so the search has to go on to
            // the second one.
            File.WriteAllText(Path.Combine(root, "DownloadLinks.xml"),
                "<DownloadLinks><Pyrometer><Firmware><Links><string>" + prefix + "missing</string><string>" + prefix + "firmware</string></Links></Firmware></Pyrometer></DownloadLinks>");
            File.WriteAllText(Path.Combine(root, "firmware", "Config.xml"), VersionsFile);
            server = new FileServer(root, prefix);
            server.Start();
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// The model info is assigned to both the device info and its configuration, and the
        /// revision is set directly, so no device answers are needed.
        /// </summary>
        private static CTxMDevice Device(int modelWord, int revision)
        {
            CTxMDevice device = new CTxMDevice(new LoopbackCommunicator(), CommunicationInterface.CDC);
            device.Info.ModelStrings = new[] { "HEAD-3", "X75", "" };
            device.Info.FirmwareRevision = revision;
            device.Info.ModelInfo = device.ctxMConfiguration.ModelInfo = new ModelInfo { ModelWord = modelWord };
            device.Info.CorporateName = "HEAD-3 X75";
            return device;
        }

        /// <summary>
        /// The result stays NoResult unless a search-finished or finished step arrives. The wait is
        /// asserted to end within 20 s.
        /// </summary>
        private static FirmwareUpdater.ProgressResult Search(FirmwareUpdater updater)
        {
            FirmwareUpdater.ProgressResult result = FirmwareUpdater.ProgressResult.NoResult;
            ManualResetEvent done = new ManualResetEvent(false);
            // The handler is added before the search starts, so an early end is not missed.
            updater.Progress += (step, percent, stepResult) =>
            {
                if (step == FirmwareUpdater.ProgressStep.SearchInInternetFinished || step == FirmwareUpdater.ProgressStep.Finished)
                {
                    result = stepResult;
                    done.Set();
                }
            };
            updater.StartFirmwareSearch(1);
            Assert.True(done.WaitOne(20000));
            return result;
        }

        /// <summary>
        /// Traced against the versions file: 0x0103 has high byte 1, which is RATIO, so revision
        /// 210 falls in 0–999 and gives 150. 0x0303 has high byte 3, which no entry has; revision
        /// 120 lies in the 100–199 range that lists HEAD3X75 and gives 140, while 210 finds nothing
        /// and gives 0.
        /// </summary>
        [Theory]
        // The family is the high byte of the model word; the revision picks the range.
        [InlineData(0x0103, 210, 150)]
        // Another family, but its model name is listed for the factory defaults of a range.
        [InlineData(0x0303, 120, 140)]
        [InlineData(0x0303, 210, 0)]
        public void SearchFindsTheNewestFirmwareForTheModelAndRevision(int modelWord, int revision, int expectedLatest)
        {
            FirmwareUpdater updater = new FirmwareUpdater(Device(modelWord, revision), prefix + "DownloadLinks.xml", text => { });

            Assert.Equal(FirmwareUpdater.ProgressResult.Success, Search(updater));
            Assert.Equal(expectedLatest, updater.GetLatestRevision());
        }

        [Fact]
        public void SearchWithoutTheServerReportsNoInternet()
        {
            // With the server gone, neither link can be reached, and the search must report
            // NoInternet.
            server.Dispose();
            FirmwareUpdater updater = new FirmwareUpdater(Device(0x0203, 120), prefix + "DownloadLinks.xml", text => { });

            Assert.Equal(FirmwareUpdater.ProgressResult.NoInternet, Search(updater));
        }

        /// <summary>
        /// The form searches on opening and shows the newest revision; the update stays locked
        /// while the checks of the connection (one pyrometer on its own USB socket, no device in
        /// DFU mode) do not pass, and the status keeps telling why; a device on a loopback link
        /// has no USB socket.
        /// </summary>
        [Fact]
        public void FormShowsTheNewestRevisionAndLocksTheUpdateWhenTheChecksFail()
        {
            CTxMDataCollector collector = new CTxMDataCollector(Device(0x0203, 120));
            using (FirmwareUpdateForm form = new FirmwareUpdateForm(collector, prefix + "DownloadLinks.xml", false, text => { }))
            {
                // The form's private controls are read by reflection.
                Label latest = (Label)typeof(FirmwareUpdateForm).GetField("LatestRevisionValueLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Button update = (Button)typeof(FirmwareUpdateForm).GetField("UpdateButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Label status = (Label)typeof(FirmwareUpdateForm).GetField("StatusLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                form.Show();
                DateTime end = DateTime.Now.AddSeconds(20);
                // Model word 0x0203 is CTXM and revision 120 lies in 100–199, so the label should
                // reach 140; the loop pumps messages for up to 20 s while the search runs.
                while (latest.Text != "140" && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }

                Assert.Equal("140", latest.Text);
                Assert.False(update.Enabled);
                // The status must show the same text that CheckPreconditions gives for the current
                // connection, which is called again here.
                Assert.Equal(typeof(FirmwareUpdateForm).GetMethod("CheckPreconditions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null), status.Text);
            }
        }
    }
}
