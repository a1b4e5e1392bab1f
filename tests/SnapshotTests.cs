/*
 * Tests automatic and manual video snapshots of a ratio device. LoopbackCommunicator feeds burst
 * frames straight into a RatioDataCollector on the test thread, and the trigger settings decide
 * which frames ask for a snapshot. Other tests check the picture GenerateSnapshot writes and the
 * layout and trigger forms, reaching private controls by reflection. All settings live in the
 * shared preferences from State.Get(), so each test sets the values it depends on and the class
 * runs in the MainProgramState collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CompactPlusConnect;
using CompactPlusConnect.CTRatio;
using CompactPlusConnect.VideoSnapshot;
using Pyro;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.Devices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A transport without a device: a write is answered with the value written (as a device
    /// does), and the burst callback the device registers can be fed frames.
    /// </summary>
    internal class LoopbackCommunicator : Communicator
    {
        /// <summary>
        /// Holds the callback the device registers through SetCallbacks; SendTemperatures calls it.
        /// </summary>
        public BurstCallback Burst;

        public override string PortName { get { return "LOOP"; } }

        public override bool CheckPortOpen() { return true; }

        public override void SetCallbacks(BurstCallback burstCallback, ExceptionCallback exceptionCallback, DeviceTimeOutCallback loc_onDeviceTimeOut)
        {
            Burst = burstCallback;
        }

        /// <summary>
        /// Echoes the last replySize bytes of the command: for a 6-byte command and a 2-byte reply,
        /// bytes 4 and 5 come back.
        /// </summary>
        public override byte[] Request(byte[] cmd, int replySize, int timeout)
        {
            return cmd.Skip(cmd.Length - replySize).ToArray();
        }

        /// <summary>
        /// One frame as the device sends it: AA AA, then each value as T*10+1000, big-endian.
        /// </summary>
        public void SendTemperatures(params double[] temperatures)
        {
            // Example: 25 becomes 25*10+1000 = 1250, sent as 0x04, 0xE2; 700 becomes 8000, sent as
            // 0x1F, 0x40.
            byte[] frame = new byte[] { 0xAA, 0xAA }
                .Concat(temperatures.SelectMany(t => { int raw = (int)Math.Round(t * 10 + 1000); return new[] { (byte)(raw >> 8), (byte)raw }; }))
                .ToArray();
            // The frame goes to the callback at offset 0 with its full length, on the calling
            // thread, so the collector has handled it when this returns.
            Burst(frame, 0, frame.Length);
        }
    }

    /// <summary>
    /// Joins the collection that runs alone, since these tests change the shared preferences.
    /// </summary>
    [Collection("MainProgramState")]
    public class SnapshotTests
    {
        /// <summary>
        /// TProc then THead, the order SendTemperatures writes them.
        /// </summary>
        private static readonly GraphName[] BurstNames = { GraphName.TProc, GraphName.THead };

        private static RatioDataCollector NewCollector(LoopbackCommunicator comm)
        {
            RatioDevice device = new RatioDevice(comm, CommunicationInterface.CDC);
            // The serial number is what <SERNO> shows in the layout tests.
            device.Info.SerialNumber = 4711;
            device.ratioConfiguration.BurstString = new byte[20];
            RatioDataCollector collector = new RatioDataCollector(device)
            {
                DeviceisableforTriggeredSnapshots = true,
                VideoDisplayON = true,
                AddDiagramDataPoint = (values, time, snapshot) => { }
            };
            // The reading format tells the collector the frame holds TProc and THead, two bytes
            // each.
            collector.SetReadingFormat(BurstNames);
            return collector;
        }

        /// <summary>
        /// Feeds one frame per value (TProc, THead fixed) and returns the TProc value of every
        /// frame that asked for a snapshot.
        /// </summary>
        private static List<double> Run(RatioDataCollector collector, LoopbackCommunicator comm, params double[] tproc)
        {
            List<double> fired = new List<double>();
            // Reverses SendTemperatures on the first two bytes, with the top bit masked off. For
            // 850: raw 9500 is 0x25, 0x1C, and 37*256+28 = 9500 gives (9500-1000)/10 = 850.
            collector.TriggeredSnapshot = (id, burst) => fired.Add(((burst[0] & 0x7F) * 256 + burst[1] - 1000) / 10.0);
            foreach (double value in tproc)
            {
                // The collector takes the settings over from the preferences between frames more
                // than 3 ms apart.
                Thread.Sleep(5);
                // THead stays at 25 in every frame; only TProc varies.
                comm.SendTemperatures(value, 25);
            }
            return fired;
        }

        private static VidepSnapshotSettings Settings
        {
            get { return State.Get().Preferences.VideoSnapshotSetting; }
        }

        /// <summary>
        /// With edge 0 the series 700, 850, 797, 850, 790, 850, 790 reports both 850s, but not the
        /// 850 after 797, because 797 stays within 5 of the level. With edge 1 only the drops to
        /// 790 are reported. With a 10 s time limit the later crossings come too soon.
        /// </summary>
        [Theory]
        // Level 800, value hysteresis 5: 797 does not re-arm, 790 does.
        [InlineData(0, 5, 0, new double[] { 850, 850 })]
        [InlineData(1, 5, 0, new double[] { 790, 790 })]
        // A time hysteresis of 10 s lets only the first crossing through.
        [InlineData(0, 5, 10, new double[] { 850 })]
        public void SnapshotIsAskedForWhenTheSourceCrossesTheLevel(int edge, double valueHysteresis, double timeHysteresis, double[] expected)
        {
            // These settings are shared, so every value the trigger reads is set here.
            Settings.TriggersourceEnabled = true;
            Settings.Triggersource = GraphName.TProc;
            Settings.TriggerAssignment = GraphName.TProc;
            Settings.TriggerLevel = 800;
            Settings.TriggerEdgeenum = edge;
            Settings.Valuehysteresis = valueHysteresis;
            Settings.Timehysteresis = timeHysteresis;
            LoopbackCommunicator comm = new LoopbackCommunicator();
            RatioDataCollector collector = NewCollector(comm);

            List<double> fired = Run(collector, comm, 700, 850, 797, 850, 790, 850, 790);

            Assert.Equal(expected, fired);
        }

        [Fact]
        public void TimerRequestTakesOneSnapshotOnTheAssignedGraph()
        {
            // The timer source: no trigger graph, the main form's timer sets the request.
            Settings.TriggersourceEnabled = true;
            // With no trigger graph, the snapshot source is the timer, which sets the request
            // flag.
            Settings.Triggersource = GraphName.None;
            Settings.TriggerAssignment = GraphName.THead;
            Settings.Timehysteresis = 0;
            LoopbackCommunicator comm = new LoopbackCommunicator();
            RatioDataCollector collector = NewCollector(comm);
            // A first frame lets the collector take over these settings before the request is set.
            Run(collector, comm, 700);

            collector.ManualSnapshotrequestforDiagram = true;
            List<string> ids = new List<string>();
            // The callback is replaced, so only snapshots after the request are counted.
            collector.TriggeredSnapshot = (id, burst) => ids.Add(id);
            Thread.Sleep(5);
            comm.SendTemperatures(710, 25);
            Thread.Sleep(5);
            comm.SendTemperatures(720, 25);

            // Two frames follow the request, but only one snapshot is taken, and the flag is
            // cleared after it.
            Assert.Single(ids);
            Assert.False(collector.ManualSnapshotrequestforDiagram);
            // The name the diagram looks the picture up under.
            Assert.Matches(@"^\d{4}-\d{2}-\d{1,2}--\d{2}-\d{2}-\d{2}$", ids[0]);
        }

        [Fact]
        public void GenerateSnapshotWritesThePictureWithTheCollectorsValues()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SnapshotTests_" + Guid.NewGuid().ToString("N"));
            // GenerateSnapshot saves its pictures under this folder.
            Settings.FilePath = folder;
            // <VALUE:TProc> and <SERNO> are filled from the collector through the command callback
            // passed below.
            Settings.SnapshotTextLayout = "<VALUE:TProc> #<SERNO>";
            LoopbackCommunicator comm = new LoopbackCommunicator();
            RatioDataCollector collector = NewCollector(comm);
            byte[] burst = { 0x2A, 0xF8, 0x04, 0xE2 }; // TProc 1000.0, THead 25.0
            try
            {
                using (Bitmap frame = new Bitmap(320, 240))
                {
                    using (Graphics g = Graphics.FromImage(frame))
                        g.Clear(Color.Gray);
                    // The bool chooses whether the text box is drawn; both calls return the path
                    // of a picture file.
                    string plain = VideoSnapshotForm.GenerateSnapshot(frame, false, "plain", collector.ExecuteCommandfromVideoSnaphotForm, burst);
                    string file = VideoSnapshotForm.GenerateSnapshot(frame, true, "2026-14-12--10-11-12", collector.ExecuteCommandfromVideoSnaphotForm, burst);

                    // The picture is named after the id given, plus ".jpg".
                    Assert.Equal(Path.Combine(folder, "2026-14-12--10-11-12.jpg"), file);
                    // The top left corner gets the dark box with the white text; the plain picture
                    // stays gray there.
                    Assert.Equal(Tuple.Create(true, true), DarkAndBrightInCorner(file));
                    Assert.Equal(Tuple.Create(false, false), DarkAndBrightInCorner(plain));
                }
            }
            finally
            {
                // The folder is removed even when an assertion fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void VideoSnapshotFormPreviewsTheLayoutAndOkStoresIt()
        {
            Settings.SnapshotTextLayout = "<DATE>";
            LoopbackCommunicator comm = new LoopbackCommunicator();
            RatioDataCollector collector = NewCollector(comm);
            Dictionary<byte, GraphName> burstToGraphName = new Dictionary<byte, GraphName> { { 1, GraphName.TProc }, { 9, GraphName.THead } };

            using (VideoSnapshotForm form = new VideoSnapshotForm((RatioDevice)collector.GetDevice(), burstToGraphName)
            {
                currentExecuteStringCommand = collector.ExecuteCommandfromVideoSnaphotForm,
                SnapshotBurstDataforlayout = new byte[] { 0x2A, 0xF8, 0x04, 0xE2 }
            })
            {
                form.Show();
                // Changing the layout text updates the preview. THead shows as 25.0, the serial
                // number as 4711, and an unknown placeholder stays as typed.
                Field<TextBox>(form, "LayoutTextBox").Text = "T=<VALUE:THead> S=<SERNO> <UNKNOWN>";
                Assert.Equal("T=25.0 S=4711 <UNKNOWN>", Field<Label>(form, "PreviewLabel").Text);

                Field<Button>(form, "buttonOK").PerformClick();
            }

            // OK stores the text as typed, placeholders included, not the preview.
            Assert.Equal("T=<VALUE:THead> S=<SERNO> <UNKNOWN>", Settings.SnapshotTextLayout);
        }

        /// <summary>
        /// Counts pixels in the 120x25 top-left corner. More than 50 dark pixels (brightness under
        /// 0.35) means a box is there; more than 5 bright ones (over 0.8) means text is there. A
        /// gray fill has a brightness of about 0.5, so it counts as neither.
        /// </summary>
        private static Tuple<bool, bool> DarkAndBrightInCorner(string file)
        {
            using (Bitmap picture = new Bitmap(file))
            {
                List<float> corner = new List<float>();
                for (int x = 0; x < 120; x++)
                    for (int y = 0; y < 25; y++)
                        corner.Add(picture.GetPixel(x, y).GetBrightness());
                return Tuple.Create(corner.Count(b => b < 0.35f) > 50, corner.Count(b => b > 0.8f) > 5);
            }
        }

        /// <summary>
        /// Reads a private instance field of the form, such as a control the designer created.
        /// </summary>
        private static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>
        /// Timer sets the source to None and keeps TProc as the graph snapshots are taken on. "No
        /// Source" turns triggering off. THead makes THead both source and graph.
        /// </summary>
        [Theory]
        [InlineData("THead", true, GraphName.THead, GraphName.THead)]
        [InlineData("Timer", true, GraphName.None, GraphName.TProc)]
        [InlineData("No Source", false, GraphName.None, GraphName.TProc)]
        public void AutomaticSnapshotFormOkSavesTheSettings(string source, bool enabled, GraphName expectedSource, GraphName expectedAssignment)
        {
            // Triggering starts enabled with TProc as source, so each case has to change them to
            // pass.
            Settings.TriggersourceEnabled = true;
            Settings.Triggersource = GraphName.TProc;
            RatioDevice device = new RatioDevice(new LoopbackCommunicator(), CommunicationInterface.CDC);
            device.ratioConfiguration.RatioModelInfo.maxTopTemp = device.ratioConfiguration.RatioModelInfo.maxTemp = 2000;
            Dictionary<byte, GraphName> burstToGraphName = new Dictionary<byte, GraphName> { { 1, GraphName.TProc }, { 9, GraphName.THead } };

            using (AutomaticSnapshotForm form = new AutomaticSnapshotForm(device, burstToGraphName))
            {
                form.Show();
                ComboBox sourceBox = Field<ComboBox>(form, "SourceComboBox");
                // THead is chosen by index 1; the other sources are chosen by their item text.
                sourceBox.SelectedIndex = source == "THead" ? 1 : sourceBox.Items.IndexOf(source);
                Field<ComboBox>(form, "TriggerEdge_comboBox").SelectedIndex = 1;
                Field<NumericUpDown>(form, "nummericUpDownTriggerValue").Value = 60;
                Field<NumericUpDown>(form, "nummericUpDownValuehysteresis").Value = 3;
                Field<NumericUpDown>(form, "numericUpDownTimerinSec").Value = 7;

                // OK writes edge, level, value hysteresis and timer interval into the settings, as
                // the asserts below check.
                Field<Button>(form, "buttonOK").PerformClick();
            }

            Assert.Equal(enabled, Settings.TriggersourceEnabled);
            Assert.Equal(expectedSource, Settings.Triggersource);
            Assert.Equal(expectedAssignment, Settings.TriggerAssignment);
            Assert.Equal(1, Settings.TriggerEdgeenum);
            Assert.Equal(60, Settings.TriggerLevel);
            Assert.Equal(3, Settings.Valuehysteresis);
            Assert.Equal(7, Settings.InternalTimerSourceIntervallinSeconds);
        }
    }
}
