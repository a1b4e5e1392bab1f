/*
 * These tests drive a FastDiagramControl hosted in a shown form through the LiveDiagram helper.
 * The helper installs the message callback and the value delegates, sends command 10000, sets up
 * two graphs (TProc on axis 0, Emissivity on axis 1), starts recording and feeds samples while
 * pumping the WinForms message loop. Results come back as callback messages keyed by a numeric
 * code, so each test polls with Pump or WaitFor until a code appears or a timeout ends. Some tests
 * read private fields of the control by reflection to check drawing geometry and axis ranges.
 * Saved files are checked through the rows between the "Time" header and the "---" line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FastDiagram;
using Xunit;

namespace Tests
{
    /// <summary>
    /// FastDiagramControl driven the way MainForm drives it: callback and delegates
    /// installed, Command(10000), InitDefaultSetup, SpecifyGraphProperties, PeakDetector, Start,
    /// AddData with DateTime ticks. Needs a display (xvfb-run).
    /// </summary>
    [Collection("WinForms")]
    public class FastDiagramTests
    {
        /// <summary>
        /// Owns one form and control for one test. Dispose sends command 10002 and waits for its
        /// reply before closing the form, so the control is stopped while its window still exists.
        /// </summary>
        private sealed class LiveDiagram : IDisposable
        {
            public readonly Form Form = new Form { Width = 800, Height = 500 };
            public readonly FastDiagramControl Diagram = new FastDiagramControl { Dock = DockStyle.Fill };
            /// <summary>
            /// Every (code, text) pair the control reports, in arrival order. The callback adds and
            /// Has reads under the same lock, so an add never overlaps a read.
            /// </summary>
            public readonly List<KeyValuePair<int, string>> Messages = new List<KeyValuePair<int, string>>();
            /// <summary>
            /// Set by the CurrentBurstValues and SampleTimeMessage delegates; tests poll these
            /// plain fields after pumping.
            /// </summary>
            public double[] Current;
            public double PeaksPerSecond, SampleTime;

            public LiveDiagram()
            {
                Form.Controls.Add(Diagram);
                Form.Show();
                // The commands array of each message is dropped; only the index (the code tests
                // match on) and the text are kept.
                Diagram.InstallCallback((index, commands, text) => { lock (Messages) Messages.Add(new KeyValuePair<int, string>(index, text)); });
                Diagram.CurrentBurstValues = (values, peaks) => { Current = values; PeaksPerSecond = peaks; };
                Diagram.SampleTimeMessage = sampleTime => SampleTime = sampleTime;
                // Sent after the callback and delegates are installed so that its reply is
                // captured; the first test waits for code 10000.
                Diagram.Command(10000, new uint[1], "");
            }

            /// <summary>
            /// As MainForm.UpdateGraphs and its finalizer: the preferences' Y zoom factors (1.0),
            /// TProc on the left axis, Emissivity on the right one, then PeakDetector and Start.
            /// </summary>
            public void Start(int dataSize, bool stopWhenFull, Graph.AutorangeMode mode, bool emissivityVisible = true, bool peaks = false)
            {
                // Two graphs of dataSize samples each. stopWhenFull decides whether recording
                // halts at a full buffer, which the full-buffer theory checks through code 1000.
                Diagram.InitDefaultSetup(2, dataSize, stopWhenFull, 1.0, new[] { 1.0, 1.0 }, null);
                Diagram.SpecifyGraphProperties(0, "T", "TProc", "°C", Color.Red, 2, 0, mode, true, 0, 1000);
                // Graph 1 sits on axis 1, and its visibility comes from emissivityVisible; the
                // clipboard and auto-range tests turn it off.
                Diagram.SpecifyGraphProperties(1, "E", "Emissivity", "", Color.Blue, 2, 1, mode, emissivityVisible, 0, 1);
                // The same peaks flag enables the detector and goes to Start; the peak theory
                // calls PeakDetector again after Start to switch it.
                Diagram.PeakDetector(peaks, 0, 50, 5, false);
                Diagram.Start(peaks, false);
            }

            /// <summary>
            /// Each sample is TProc = value(i) and a fixed emissivity of 0.5, stamped with the
            /// current ticks and with no picture name. The pump between samples spaces the
            /// timestamps by about pumpMs and lets the control handle each one.
            /// </summary>
            public void Feed(int count, Func<int, double> value, int pumpMs = 10)
            {
                for (int i = 0; i < count; i++)
                {
                    Diagram.AddData(new[] { value(i), 0.5 }, DateTime.Now.Ticks, null);
                    Pump(pumpMs);
                }
            }

            /// <summary>
            /// Runs the message loop in 5 ms steps until ms have passed or until returns true. The
            /// condition is checked before every step, so one that is already true returns at once.
            /// A timeout does not throw; callers assert afterwards.
            /// </summary>
            public void Pump(int ms, Func<bool> until = null)
            {
                DateTime end = DateTime.Now.AddMilliseconds(ms);
                while (DateTime.Now < end && (until == null || !until()))
                {
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
            }

            /// <summary>
            /// Waits up to 5 s, then checks once more, so the result is the state at the end of the
            /// wait.
            /// </summary>
            public bool WaitFor(int code, Func<string, bool> text = null)
            {
                Pump(5000, () => Has(code, text));
                return Has(code, text);
            }

            /// <summary>
            /// Searches all messages received so far, so a reply that came before the call also
            /// counts. A null text predicate matches any text.
            /// </summary>
            public bool Has(int code, Func<string, bool> text = null)
            {
                lock (Messages)
                    return Messages.Any(m => m.Key == code && (text == null || text(m.Value)));
            }

            public void Dispose()
            {
                Diagram.Command(10002, new uint[1], "");
                WaitFor(10002);
                Form.Close();
            }
        }

        /// <summary>
        /// Skips to the header line starting with "Time" plus a tab, drops the header itself and
        /// keeps lines until one starts with "---", which leaves one line per sample.
        /// </summary>
        private static string[] DataRows(string file)
        {
            return File.ReadAllLines(file, System.Text.Encoding.Default).SkipWhile(l => !l.StartsWith("Time\t"))
                .Skip(1).TakeWhile(l => !l.StartsWith("---")).ToArray();
        }

        private static double Number(string text)
        {
            // Commas are turned into dots so that a value written with either separator parses
            // under the invariant culture, e.g. "49,5" gives 49.5.
            return double.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        [Fact]
        public void LiveDataReachesTheCurrentValuesAndStartStopAreReported()
        {
            using (LiveDiagram live = new LiveDiagram())
            {
                Assert.True(live.WaitFor(10000));
                live.Start(1000, true, Graph.AutorangeMode.PerPackage);
                live.Feed(40, i => 20 + i);
                // 40 samples of 20 + i end at 20 + 39 = 59, so the wait ends once the current
                // values show that last sample and a sample time has been reported.
                live.Pump(5000, () => live.Current != null && live.Current[0] == 59 && live.SampleTime > 0);

                Assert.Equal(new[] { 59.0, 0.5 }, live.Current);
                Assert.True(live.SampleTime > 0);
                // Stops explicitly to check the 10002 report; Dispose then sends the same command
                // again.
                live.Diagram.Command(10002, new uint[1], "");
                Assert.True(live.WaitFor(10002));
            }
        }

        [Fact]
        public void SavedDiagramLoadsBackWithEverySampleIncludingTheLast()
        {
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            using (LiveDiagram live = new LiveDiagram())
            {
                live.Start(1000, true, Graph.AutorangeMode.PerPackage);
                live.Feed(30, i => 20 + i);
                live.Diagram.Stop();
                live.Pump(300);
                // Saving only after Stop and a short pump; code 1300 is the reply for a finished
                // save.
                live.Diagram.SaveDataRequest(first, 1, DateTime.Now, "°C", "Device:\tstand-in\r\n");
                Assert.True(live.WaitFor(1300));
            }
            string[] rows = DataRows(first);
            // The first line carries the format tag that loading checks.
            Assert.Equal("[Connect DataFile][1.2]", File.ReadLines(first).First());
            Assert.Equal(30, rows.Length);
            // Row 29 is the last of 30 samples: TProc 20 + 29 = 49 and emissivity 0.5, read after
            // the time column.
            Assert.Equal(new[] { 49.0, 0.5 }, rows[29].Split('\t').Skip(1).Take(2).Select(Number));

            using (LiveDiagram offline = new LiveDiagram())
            {
                // A fresh control loads the file; code 1400 is the load reply, and both graph
                // names must come back in the order of their indexes.
                offline.Diagram.LoadDataRequest(first);
                Assert.True(offline.WaitFor(1400));
                Assert.Equal(new[] { "TProc", "Emissivity" }, offline.Diagram.currentGraphDictionary.Keys);
                offline.Diagram.SaveDataRequest(second, 1, DateTime.Now, "°C", "");
                Assert.True(offline.WaitFor(1300));
                // a file of an older version is refused
                File.WriteAllLines(second + ".old", File.ReadLines(first, Encoding.Default).Select((l, i) => i == 0 ? "[Connect DataFile][1.0]" : l), Encoding.Default);
                offline.Diagram.LoadDataRequest(second + ".old");
                Assert.True(offline.WaitFor(10, t => t.Contains("can only be read")));
            }
            // Saving the loaded diagram again must give the same sample rows as the original file.
            Assert.Equal(rows, DataRows(second));
            // colours, widths, axes, units and visibility of the graphs
            Assert.Equal(File.ReadLines(first, Encoding.Default).Where(l => l.StartsWith("Graph")), File.ReadLines(second, Encoding.Default).Where(l => l.StartsWith("Graph")));
        }

        /// <summary>
        /// The pictures go beside the saved file, into a folder named after it; a diagram loaded
        /// from such a file takes them from there when it is saved again.
        /// </summary>
        [Fact]
        public void SavingALoadedDiagramCopiesItsPictures()
        {
            // A unique folder holding a three-byte picture s1.jpg in "snapshots", which
            // GetSnapshotPath reports as the picture folder.
            string folder = Path.Combine(Path.GetTempPath(), "FastDiagramTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "snapshots"));
            File.WriteAllBytes(Path.Combine(folder, "snapshots", "s1.jpg"), new byte[] { 1, 2, 3 });
            foreach (string name in new[] { "first", "second" })
            {
                using (LiveDiagram live = new LiveDiagram())
                {
                    // MainForm's picture folder of the preferences
                    live.Diagram.GetSnapshotPath = (ref string path) => path = Path.Combine(folder, "snapshots");
                    if (name == "first")
                    {
                        live.Start(1000, true, Graph.AutorangeMode.PerPackage);
                        live.Feed(5, i => 20 + i);
                        // One sample between two runs of five carries the picture name "s1".
                        live.Diagram.AddData(new[] { 30.0, 0.5 }, DateTime.Now.Ticks, "s1");
                        live.Feed(5, i => 20 + i);
                        live.Diagram.Stop();
                        live.Pump(300);
                    }
                    else
                    {
                        // The picture is removed from the snapshots folder, so on the second save
                        // it can only come from the "first" folder that the first save created.
                        File.Delete(Path.Combine(folder, "snapshots", "s1.jpg"));
                        live.Diagram.LoadDataRequest(Path.Combine(folder, "first.dat"));
                        Assert.True(live.WaitFor(1400));
                    }
                    // The SnapshotRootFolder entry in the header names the folder beside the file
                    // that receives the pictures, checked just below.
                    live.Diagram.SaveDataRequest(Path.Combine(folder, name + ".dat"), 1, DateTime.Now, "°C", "SnapshotRootFolder=\"" + name + "\"\n");
                    Assert.True(live.WaitFor(1300));
                }
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(folder, name, "s1.jpg")));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The label of a grid line is the time the axis has there, also when the plot's width is
        /// a whole number of grid cells (736 px: 8 cells of 92 px at 96 DPI).
        /// </summary>
        [Fact]
        public void TimeLabelsOfTheGridLinesMatchTheAxis()
        {
            using (LiveDiagram live = new LiveDiagram())
            {
                live.Start(1000, true, Graph.AutorangeMode.PerPackage);
                // The drawing area has no width until the control has laid itself out; the form is
                // then widened by the difference so that the area becomes 736 px, assuming the
                // area grows one to one with the form.
                live.Pump(5000, () => Field<Rectangle>(live.Diagram, "currentGraphDrawingArea").Width > 0);
                live.Form.Width += 736 - Field<Rectangle>(live.Diagram, "currentGraphDrawingArea").Width;
                live.Feed(30, i => 20 + i);

                Assert.Equal(736, Field<Rectangle>(live.Diagram, "currentGraphDrawingArea").Width);
                Graph time = Field<Graph>(live.Diagram, "currentTimeGraph");
                // The grid spacing in cm is turned into pixels: with 92 px per cell at 96 DPI this
                // gives 736 / 92 = 8 cells.
                double cells = 736 / (time.AuxlineSpace_in_cm / 2.54 * Field<double>(live.Diagram, "dpi_X"));
                // The axis span in ticks divided by 1e7 (ticks per second) must equal the value
                // per cell times the number of cells, to six decimals.
                Assert.Equal((time.PeakAmp_max - time.PeakAmp_min) / 1e7, time.div_as_Value_per_cm * cells, 6);
            }
        }

        /// <summary>
        /// Reads a private instance field of the control; a wrong name makes GetField return null,
        /// and the call then throws.
        /// </summary>
        private static T Field<T>(FastDiagramControl diagram, string name)
        {
            return (T)typeof(FastDiagramControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(diagram);
        }

        [Fact]
        public void ClipboardExportHoldsTimeAndTheVisibleGraphsOfTheFrame()
        {
            using (LiveDiagram live = new LiveDiagram())
            {
                // With Emissivity hidden, the export must hold only the time column and T.
                live.Start(1000, true, Graph.AutorangeMode.PerPackage, emissivityVisible: false);
                live.Feed(30, i => 20 + i);
                live.Diagram.ExportDatatoClipboard();
                Assert.True(live.WaitFor(1300));

                string[] lines = Clipboard.GetText().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(new[] { "Time in sec", "T" }, lines[0].Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries));
                double[][] rows = lines.Skip(1).Select(l => l.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray()).ToArray();
                Assert.NotEmpty(rows);
                Assert.All(rows, r => Assert.Equal(2, r.Length));
                // The samples were fed as 20 to 49 in rising order, so every exported value lies
                // in that range and the column never decreases.
                Assert.All(rows, r => Assert.InRange(r[1], 20, 49));
                Assert.Equal(rows.Select(r => r[1]).OrderBy(v => v), rows.Select(r => r[1]));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FullBufferAsksForASaveOnlyWhenRecordingStopsThere(bool stopWhenFull)
        {
            using (LiveDiagram live = new LiveDiagram())
            {
                // A 4000-sample buffer is filled in one burst with timestamps 1000 ticks apart,
                // without pumping between samples. Code 1000 must arrive only when recording stops
                // at the full buffer.
                live.Start(4000, stopWhenFull, Graph.AutorangeMode.PerPackage);
                live.Pump(300);
                long start = DateTime.Now.Ticks;
                for (int i = 0; i < 4000; i++)
                    live.Diagram.AddData(new[] { 20.0 + i % 7, 0.5 }, start + i * 1000, null);
                live.Pump(3000, () => live.Has(1000));

                Assert.Equal(stopWhenFull, live.Has(1000));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PeakDetectorCountsPeaksOnlyWhenEnabled(bool enabled)
        {
            using (LiveDiagram live = new LiveDiagram())
            {
                live.Start(4000, true, Graph.AutorangeMode.PerPackage);
                // Waits for the control's "Init" message before switching the detector.
                Assert.True(live.WaitFor(10, t => t.Contains("Init")));
                live.Diagram.PeakDetector(enabled, 0, 50, 5, false);
                // A square wave: i / 5 % 2 gives five samples at 0, then five at 100, so 150
                // samples hold 15 high stretches.
                live.Feed(150, i => i / 5 % 2 == 0 ? 0 : 100);
                live.Pump(2000, () => live.PeaksPerSecond > 0);

                Assert.Equal(enabled, live.PeaksPerSecond > 0);
                // PeakCounter messages, like a non-zero rate, appear only with the detector on.
                Assert.Equal(enabled, live.Has(10, t => t.StartsWith("PeakCounter")));
            }
        }

        [Theory]
        [InlineData(true, 499, 511)]
        [InlineData(false, -10, 110)]
        public void AutoRangeAsTheMainProgramSetsIt(bool autoRange, double min, double max)
        {
            using (LiveDiagram live = new LiveDiagram())
            {
                // The samples are 500 + i % 11, so 500 to 510. With PerPackage the axis 0 range is
                // expected as 499 to 511; with NONE it is expected as -10 to 110.
                live.Start(1000, true, autoRange ? Graph.AutorangeMode.PerPackage : Graph.AutorangeMode.NONE, emissivityVisible: false);
                live.Feed(30, i => 500 + i % 11);
                live.Pump(300);

                Graph axis = Field<Graph[]>(live.Diagram, "currentOrdinateGraph")[0];
                Assert.Equal(min, axis.PeakAmp_min, 6);
                Assert.Equal(max, axis.PeakAmp_max, 6);
            }
        }
    }
}
