/*
 * Tests the diagram control by building a small two-track diagram through Insert. It checks that
 * text and binary saves reload to identical output, that tool strip zoom buttons move the X and Y
 * limits, and that painting draws a curve in its pen colour. Filled is the shared fixture.
 * DataRows cuts a saved text file down to its sample rows so two saves can be compared line by
 * line. Click drives a tool strip button by calling ToolStrip's non-public mouse handlers through
 * reflection. The text tests run under a de-DE thread culture that is restored in finally even
 * when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Diagram;
using Xunit;

namespace Tests
{
    /// <summary>
    /// DiagramControl (Diagram): file round trips, zoom through its tool strip buttons, and painting.
    /// Needs a display (xvfb-run).
    /// </summary>
    [Collection("WinForms")]
    public class DiagramTests
    {
        /// <summary>
        /// Two tracks at 0.1 s resolution, filled row by row through Insert as LoadData does:
        /// TProc 612.3..616.3 and Emissivity 0.91..0.95 at 0.0 .. 0.4 s.
        /// </summary>
        private static DiagramControl Filled()
        {
            // The 0.1 resolution matches the 0.1 s spacing of the inserted times, so each of the
            // five Insert calls per track lands on its own row.
            DiagramControl diagram = new DiagramControl { GraphCount = 2, XResolution = 0.1, Size = new Size(400, 300) };
            diagram.CopyGraphProps(0, new DiagramControl.GraphProperties { LocalName = "T", PenColor = Color.Red }, "TProc");
            diagram.CopyGraphProps(1, new DiagramControl.GraphProperties { LocalName = "E", PenColor = Color.Lime }, "Emissivity");
            // Clear sets 0..10 with local scaling before any sample goes in; the zoom test later
            // calls Clear(0, 40) and expects 0..40 back from ZoomFull, so these arguments set the
            // full X range.
            diagram.Clear(0, 10, ScaleMode.Local);
            for (int i = 0; i < 5; i++)
            {
                // At i = 4 the values are 612.3 + 4 = 616.3 and 0.91 + 0.04 = 0.95, which
                // SaveAndLoadText checks as the fifth and last row.
                diagram.Insert(0, i * 0.1, 612.3 + i, null);
                diagram.Insert(1, i * 0.1, 0.91 + i / 100.0, null);
            }
            return diagram;
        }

        private static string[] DataRows(string file)
        {
            // SkipWhile drops the header up to the "Time\t" column line and Skip(1) drops that
            // line too. TakeWhile stops at the dashed footer. A file without a "Time\t" line gives
            // an empty array.
            return File.ReadAllLines(file, System.Text.Encoding.Default).SkipWhile(l => !l.StartsWith("Time\t"))
                .Skip(1).TakeWhile(l => !l.StartsWith("---")).ToArray();
        }

        /// <summary>
        /// A left click on the button's centre, as the tool strip receives it from the mouse, so
        /// both its Click and the strip's ItemClicked are raised.
        /// </summary>
        private static void Click(Control control, string toolStrip, string button)
        {
            // The recursive Find searches nested controls; [0] throws if no strip of that name
            // exists.
            ToolStrip strip = (ToolStrip)control.Controls.Find(toolStrip, true)[0];
            Rectangle bounds = strip.Items[button].Bounds;
            // Item bounds are in the strip's own coordinates, which is what its mouse handlers
            // take, so the centre point needs no translation.
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2, 0);
            // The move comes first so the strip has the item under the pointer before the press
            // and release reach it.
            foreach (string handler in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                typeof(ToolStrip).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(strip, new object[] { args });
        }

        /// <summary>
        /// SaveData and LoadData switch Application.CurrentCulture to de-DE; on Windows that
        /// switches the thread culture too (LoadData's TimeSpan.Parse reads the German decimal
        /// comma through it), under Mono it does not, so the test sets it as Windows would.
        /// </summary>
        [Fact]
        public void SaveDataAndLoadDataKeepEverySampleIncludingTheLast()
        {
            // The caller's culture is kept so finally can put it back and leave other tests
            // unaffected.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                SaveAndLoadText();
                LoadGapsAndDaysText();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private static void SaveAndLoadText()
        {
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            // SaveData is called with 2 here, and the saved values below show two decimals.
            Filled().SaveData(first, 2, DateTime.Now, "°C", "");
            string[] rows = DataRows(first);

            Assert.Equal("[Connect DataFile][1.2]", File.ReadLines(first).First());
            Assert.Equal(5, rows.Length);
            // Skip(1) passes the time column. Turning the comma into a point and parsing
            // invariantly compares numbers rather than culture-formatted text.
            Assert.Equal(new[] { 616.3, 0.95 }, rows[4].Split('\t').Skip(1).Take(2)
                .Select(v => double.Parse(v.Replace(',', '.'), CultureInfo.InvariantCulture)));

            // Only the track count is given; the names and the resolution have to come from the
            // file.
            DiagramControl loaded = new DiagramControl { GraphCount = 2 };
            using (FileStream stream = File.OpenRead(first))
                Assert.True(loaded.LoadData(stream, "°C"));
            loaded.SaveData(second, 2, DateTime.Now, "°C", "");
            // Identical rows after load and resave show that no sample is lost, the last one
            // included.
            Assert.Equal(rows, DataRows(second));

            // SaveDataandgetSnapshots writes the same rows, with the decimals it is asked for
            List<string> snapshots = null;
            int snapshotCount = 0;
            string third = Path.GetTempFileName();
            // The snapshot list starts null and the count starts at zero; only the written rows
            // are checked.
            loaded.SaveDataandgetSnapshots(third, 2, DateTime.Now, "°C", "", ref snapshots, ref snapshotCount);
            Assert.Equal(rows, DataRows(third));
        }

        /// <summary>
        /// A file at 10 s resolution with a gap after the first row and a row past one day: the gap
        /// is interpolated and the rows from 24 hours on are read.
        /// </summary>
        private static void LoadGapsAndDaysText()
        {
            string file = Path.GetTempFileName(), saved = Path.GetTempFileName();
            // Rows at 0 s and 30 s, with a resolution of 10, leave two missing samples at 10 s and
            // 20 s. The last data row is 24:00:00, which is past one day.
            File.WriteAllLines(file, new[] { "[Connect DataFile][1.2]", "Resolution:\t10", "Values:\t1", "Time\tTProc\t",
                "00:00:00,0000\t10,00\t", "00:00:30,0000\t16,00\t", "24:00:00,0000\t20,00\t", "----------" });
            DiagramControl loaded = new DiagramControl { GraphCount = 1 };
            using (FileStream stream = File.OpenRead(file))
                Assert.True(loaded.LoadData(stream, "°C"));
            loaded.SaveData(saved, 2, DateTime.Now, "°C", "");
            string[] rows = DataRows(saved);
            // Linear filling from 10 to 16 over three 10 s steps adds 2 per step, giving 12 and
            // 14.
            Assert.Equal(new[] { "00:00:00,0000\t10,00\t", "00:00:10,0000\t12,00\t", "00:00:20,0000\t14,00\t" }, rows.Take(3));
            // The last row is written back as 24:00:00 rather than wrapping to zero.
            Assert.Equal("24:00:00,0000\t20,00\t", rows.Last());
        }

        [Fact]
        public void BinaryFileRoundTripKeepsEverySample()
        {
            // The two IDs go into the binary header in the order the size assertion counts them.
            Dictionary<string, int> ids = new Dictionary<string, int> { { "TProc", 1 }, { "Emissivity", 7 } };
            DateTime start = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            Assert.True(Filled().SaveDataToBinary(first, start, ids));
            // version, start, 128 pad bytes, column count, 1, two IDs, then 5 rows of time + 2 values
            Assert.Equal(2 + 8 + 128 + 2 + 2 + 2 * 2 + 5 * (8 + 2 * 2), new FileInfo(first).Length);
            // the first TProc, 612.3 (a float a little below it), as 6123 + 1000
            Assert.Equal(7123, BitConverter.ToUInt16(File.ReadAllBytes(first), 2 + 8 + 128 + 2 + 2 + 2 * 2 + 8));

            DiagramControl loaded = new DiagramControl { GraphCount = 2 };
            // The loaded tracks carry the same names as the ID keys so that LoadDataFromBinary can
            // match columns to tracks.
            loaded.CopyGraphProps(0, new DiagramControl.GraphProperties(), "TProc");
            loaded.CopyGraphProps(1, new DiagramControl.GraphProperties(), "Emissivity");
            using (FileStream stream = File.OpenRead(first))
                Assert.True(loaded.LoadDataFromBinary(stream, ids));
            Assert.True(loaded.SaveDataToBinary(second, start, ids));
            // Byte equality covers the header, the IDs and every encoded sample.
            Assert.Equal(File.ReadAllBytes(first), File.ReadAllBytes(second));
        }

        [Fact]
        public void XToolbarButtonsZoomInOutAndFull()
        {
            DiagramControl diagram = Filled();
            // From 0..40, zooming in keeps the middle half: the width goes from 40 to 20 around
            // the centre at 20, giving 10..30.
            diagram.Clear(0, 40, ScaleMode.Local);

            Click(diagram, "toolStripX", "toolStripButtonXZoomIn");
            Assert.Equal(new[] { 10.0, 30.0 }, new[] { diagram.XMin, diagram.XMax });
            Click(diagram, "toolStripX", "toolStripButtonXZoomIn");
            // After two zoom-ins, one zoom-out returns to 10..30, so each zoom-out undoes one
            // zoom-in.
            Click(diagram, "toolStripX", "toolStripButtonXZoomOut");
            Assert.Equal(new[] { 10.0, 30.0 }, new[] { diagram.XMin, diagram.XMax });
            Click(diagram, "toolStripX", "toolStripButtonXZoomFull");
            Assert.Equal(new[] { 0.0, 40.0 }, new[] { diagram.XMin, diagram.XMax });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void YLimitsReadBackInValuesAndZoomInKeepsTheMiddleHalf(bool primary)
        {
            DiagramControl diagram = Filled();
            // With separate axes, Y2 keeps its own limits, which the else branch needs.
            diagram.UseOneYAxis = false;
            diagram.YResolution = diagram.Y2Resolution = 0.1;
            diagram.YRangeMax = diagram.Y2RangeMax = 100;
            if (primary)
            {
                diagram.YMin = 20;
                diagram.YMax = 80;
                Assert.Equal(new[] { 20.0, 80.0 }, new[] { diagram.YMin, diagram.YMax });
                Click(diagram, "toolStripY1Zoom", "toolStripButtonYZoomIn");
                // The width of 60 around 50 halves to 30, giving 35..65.
                Assert.Equal(new[] { 35.0, 65.0 }, new[] { diagram.YMin, diagram.YMax });
            }
            else
            {
                diagram.Y2Min = 20;
                diagram.Y2Max = 80;
                Assert.Equal(new[] { 20.0, 80.0 }, new[] { diagram.Y2Min, diagram.Y2Max });
                // The Y2 button name is spelled differently from the Y1 one and must match the
                // control exactly.
                Click(diagram, "toolStripY2Zoom", "toolStripButton_Y2ZoomIn");
                Assert.Equal(new[] { 35.0, 65.0 }, new[] { diagram.Y2Min, diagram.Y2Max });
            }
        }

        /// <summary>
        /// The subclass exists to reach the protected InvokePaint, so the plot paints into an
        /// off-screen bitmap.
        /// </summary>
        private class PaintProbe : DiagramControl
        {
            public Bitmap PaintPlot()
            {
                Control plot = Controls.Find("pictureBox", true)[0];
                Bitmap bitmap = new Bitmap(plot.Width, plot.Height);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    InvokePaint(plot, new PaintEventArgs(graphics, plot.ClientRectangle));
                return bitmap;
            }
        }

        [Fact]
        public void PaintDrawsEachCurveInItsPenColour()
        {
            PaintProbe diagram = new PaintProbe { GraphCount = 1, XResolution = 0.1, YResolution = 0.1, YRangeMax = 100, Size = new Size(400, 300) };
            diagram.CopyGraphProps(0, new DiagramControl.GraphProperties { PenColor = Color.Red }, "TProc");
            diagram.Clear(0, 10, ScaleMode.Local);
            // Global Y scaling is set after Clear so it applies to the 20..69 values inserted
            // next.
            diagram.YScaleMode = ScaleMode.Global;
            for (int i = 0; i < 50; i++)
                diagram.Insert(0, i * 0.1, 20 + i, null);
            diagram.InitialTime = 10;
            // The current time matches the last sample at 49 * 0.1 = 4.9 s.
            diagram.CurrentTime = 4.9;
            // The diagram is updated before painting so the new samples and limits are drawn.
            diagram.UpdateDiagram();

            Bitmap plot = diagram.PaintPlot();
            // A pixel counts as red only when R > 200 and both G and B are < 80, which excludes
            // grey and black axis pixels.
            int red = 0;
            for (int x = 0; x < plot.Width; x++)
                for (int y = 0; y < plot.Height; y++)
                    if (plot.GetPixel(x, y).R > 200 && plot.GetPixel(x, y).G < 80 && plot.GetPixel(x, y).B < 80)
                        red++;
            // More than 100 such pixels are required, and the message reports the count when the
            // test fails.
            Assert.True(red > 100, red + " red pixels");
        }
    }
}
