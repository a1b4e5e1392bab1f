/*
 * Implements a WinForms chart control that keeps sampled values for several tracks and draws them
 * as line graphs with one or two y axes, a grid, axis labels, a legend and an optional value box
 * at a clicked position. Samples are stored per track in arrays indexed by sample number, which is
 * time divided by xResolution. Add and Insert write into SourceData and fill gaps by linear
 * interpolation. AllocMem grows the arrays in dataStep chunks, and in Overwrite mode CutAway drops
 * the oldest samples and advances xOffs. Every change to the visible window, whether from
 * SetRange, the property setters, the scroll bars or the zoom buttons, ends in DiagramResize,
 * which recomputes pixel geometry and tick spacing and invalidates the picture box; the paint
 * handler then draws each track through SmartLine. Clicking a snapshot marker starts a worker
 * thread that loads a JPEG thumbnail into a fixed-size cache, and data can be saved and loaded as
 * tab-separated text or as a binary stream.
 */
using Diagram.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.Threading;

namespace Diagram
{

    /// <summary>
    /// Keeps two views of the data: SourceData receives every incoming sample, while DataRef1 is
    /// what painting and y ranging read. DataRef1 points either at SourceData (live view) or at
    /// DataRef2, a frozen copy made by SetToDataBuffer, so the display can hold still while
    /// recording continues.
    /// </summary>
    public class DiagramControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised by Add and Insert each time a sample index beyond maxData arrives while
        /// memoryMode is Stop; it fires on every such call, not just the first.
        /// </summary>
        public EventHandler OnBufferFull;
        /// <summary>
        /// Raised by SetOutOfMemory only when OutOfMemory changes from false to true, so repeated
        /// allocation failures report once.
        /// </summary>
        public EventHandler OnOutOfMemory;

        private const long DataFileMajorVersion = 1;
        private const long DataFileMinorVersion = 1;

        /// <summary>
        /// Bounds for dataStep, the number of samples by which track arrays grow; Clear clamps its
        /// computed step into this range before tripling it.
        /// </summary>
        private const long MinDataStep = 100;
        private const long MaxDataStep = 1000000;

        /// <summary>
        /// One sample of one track; an array of these per track is indexed by sample number
        /// relative to xOffs.
        /// </summary>
        public struct DataPoint
        {
            /// <summary>
            /// state separates measured values (Valid), values filled in by Insert (Interpolated)
            /// and cells never written (Invalid); ranging in SetRange skips Invalid cells.
            /// </summary>
            public float value;
            public DataState state;

            /// <summary>
            /// A non-null identifier makes SmartLine draw a snapshot marker at this sample.
            /// BitmapIndex is the thumbnail cache slot or -1 when none is assigned, and
            /// ShowThumbnail flips each time the marker is clicked.
            /// </summary>
            public string TriggerSnapshotFilename;
            public int BitmapIndex;
            public bool ShowThumbnail;

            /// <summary>
            /// Used by MaxMemory, InitMemory and GetCurMemory to turn sample counts into byte
            /// estimates.
            /// </summary>
            public static int GetSizeOfType()
            {
                return Marshal.SizeOf(typeof(DataPoint));
            }
        }
        /// <summary>
        /// Storage for one track.
        /// </summary>
        public class DataTrack
        {
            /// <summary>
            /// Index of the last sample Insert wrote; a later Insert at a smaller index marks the
            /// cells between the two as Invalid.
            /// </summary>
            public long LastIndex;
            public DataPoint[] data;
        }
        /// <summary>
        /// A set of tracks plus the shift applied by CutAway.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// Number of samples dropped from the front, so array index i holds absolute sample i +
            /// xOffs; label and save code add it back before multiplying by xResolution.
            /// </summary>
            public long xOffs;
            public DataTrack[] tracks;
        }
        /// <summary>
        /// Per-track display settings. Range decides whether the track takes part in automatic y
        /// ranging in SetRange, and PrimaryYAxis picks the left or the right axis for both drawing
        /// and ranging.
        /// </summary>
        public class GraphProperties
        {
            public bool ShowDigital;
            public bool ShowGraph;
            public bool ShowName;
            public bool Range;
            public int PenWidth;
            public Color PenColor;
            public string Name;
            public string LocalName;
            public long Index;
            public long GroupIndex;
            public bool PrimaryYAxis;

            /// <summary>
            /// Defaults: visible, named, ranged, primary axis, blue pen two pixels wide.
            /// </summary>
            public GraphProperties()
            {
                ShowDigital = true;
                ShowGraph = true;
                ShowName = true;
                Range = true;
                PrimaryYAxis = true;
                Index = 0;
                GroupIndex = 0;
                PenWidth = 2;
                PenColor = Color.Blue;
                Name = "";
                LocalName = "";
            }
            /// <summary>
            /// Copies every field of c, so the new object shares nothing mutable with it except the
            /// string references.
            /// </summary>
            public GraphProperties(GraphProperties c)
            {
                ShowDigital = c.ShowDigital;
                ShowGraph = c.ShowGraph;
                ShowName = c.ShowName;
                Range = c.Range;
                PenWidth = c.PenWidth;
                PenColor = c.PenColor;
                Name = c.Name;
                LocalName = c.LocalName;
                Index = c.Index;
                GroupIndex = c.GroupIndex;
                PrimaryYAxis = c.PrimaryYAxis;
            }
        }

        /// <summary>
        /// In ValueChangedEventHandler and ScaleModeChangedEventHandler the bool is true for the x
        /// axis or the primary y axis and false for the secondary y axis, as the callers below pass
        /// it.
        /// </summary>
        protected delegate double ProcessDiagramPaintEventHandler(double val);
        protected delegate void ValueChangedEventHandler(double dVal, bool bVal);
        protected delegate void ScaleModeChangedEventHandler(ScaleMode scaleMode, bool val);

        /// <summary>
        /// Identifier of the marker whose thumbnail should load next; written by SmartLine on the
        /// UI thread and read by the loader thread.
        /// </summary>
        private string currentTriggeredSnapshotfilename;
        /// <summary>
        /// Set by SmartLine when a click hits a marker without a cache slot; the loader thread
        /// reads it after its pause and clears it when done or when loading fails.
        /// </summary>
        private volatile Boolean TriggeredSnapshotLoadrequest;
        /// <summary>
        /// Next free thumbnail cache slot; it advances after each successful load and wraps to 0
        /// when the last slot is used.
        /// </summary>
        private int currentTriggeredSnapshotBitmapIndex;
        /// <summary>
        /// Highest cache slot that holds a loaded bitmap, or -1; SmartLine draws a thumbnail only
        /// for markers whose BitmapIndex is at most this value.
        /// </summary>
        private int currentTriggeredSnapshotBitmapIndexEnabled;
        /// <summary>
        /// Capacity of the thumbnail cache, set to 190 in the constructor; the three arrays below
        /// all have this length.
        /// </summary>
        private  int MaxNumberofTriggeredSnapshotBitmaps;
        /// <summary>
        /// File path of each loaded slot, used by the double-click worker to open the image.
        /// </summary>
        private String[] TriggeredSnapshotBitmapArrayFielNames;
        private Bitmap[] TriggeredSnapshotBitmapArray;
        /// <summary>
        /// For each cache slot, the sample index whose marker owns it, or -1; used to clear
        /// BitmapIndex and ShowThumbnail on every track when a load fails or the cache wraps.
        /// </summary>
        private long[] ArrayofDataPointsthathaveaSnapshotThumbnailOpen;

        /// <summary>
        /// Set by the click handler and consumed in SmartLine during the next paint, where marker
        /// hit testing happens.
        /// </summary>
        private volatile Boolean MouseClickRequest;
        /// <summary>
        /// Set by SmartLine as soon as any marker is found while drawing; the save methods write
        /// the snapshot columns only when it is true.
        /// </summary>
        private Boolean ContainsSnapshots;

        /// <summary>
        /// Pixel position of the pending click, tested against each marker rectangle in SmartLine.
        /// </summary>
        private Point currentMouseClickPosition;

        /// <summary>
        /// Busy flags keep at most one loader thread per kind running; each worker clears its own
        /// flag before it returns.
        /// </summary>
        private Thread TriggeredSnapshotLoaderProcess;
        private Boolean TriggeredSnapshotLoaderProcessON;

        /// <summary>
        /// Callback the host assigns to supply the snapshot folder; the loader thread calls it
        /// directly, so it has to be set before thumbnails are requested, and a null result cancels
        /// the load.
        /// </summary>
        public delegate void DelegateGetSnapshotPath(ref String Snapshotpath);
        public DelegateGetSnapshotPath GetSnapshotPath;


        private Thread TriggeredSnapshotDoubleClickLoaderProcess;
        private Boolean TriggeredSnapshotDoubleClickLoaderProcessON;
        /// <summary>
        /// Volatile because it is shared with the worker threads.
        /// </summary>
        private volatile Boolean MouseDoubleClickRequest;

        /// <summary>
        /// Cache slot of the loaded thumbnail last drawn while a click was pending; the
        /// double-click worker opens that slot's file and resets it to -1.
        /// </summary>
        private volatile int IndexofBitmapforxternOpen;

        /// <summary>
        /// Value at which the paint handler draws a red dashed horizontal line when
        /// ShowTriggerLevel is set, on the secondary scale if ShowTriggerLevelonSecundaryaxis is
        /// true.
        /// </summary>
        public double TriggerLevel;
        public bool ShowTriggerLevel;
        public bool ShowTriggerLevelonSecundaryaxis;

        private Pen RedPenWidth2_dashed;

        /// <summary>
        /// Starts empty; the GraphCount setter replaces it with one default entry per track.
        /// </summary>
        private GraphProperties[] graphProperties = new GraphProperties[0];

        /// <summary>
        /// Sets defaults for scales, formats and the snapshot cache; GraphCount, MaxData and Clear
        /// still have to run before data can be stored.
        /// </summary>
        public DiagramControl()
        {
            // Both locks stay true while InitializeComponent runs, so paint events raised during
            // construction return at once.
            paintLock = true;
            paintLock2 = true;
            InitializeComponent();
            
            this.DoubleBuffered = true;
            // One track until the GraphCount setter reallocates every per-track array.
            graphCount = 1;
            paintOrder = new int[graphCount];
            paintOrder[0] = 0;
            curData = 0;
            initData = 0;
            maxBufferSizeReached = false;
            paintLock = false;
            paintLock2 = false;
            empty = false;
            // A resolution of 0.1 means samples are 0.1 x units apart; the label format below
            // shows one decimal to match.
            xResolution = 0.1;
            yResolution = 0.1;
            y2Resolution = 0.1;

            // Smallest y span the zoom-in buttons keep; the resolution setters later reset it to
            // five resolution steps.
            yMinDiff = .5;
            y2MinDiff = .5;
            XFormat = YFormat = Y2Format = "{0:0.0}";
            xDecimal = yDecimal = 1;
            gridColor = Color.DarkGray;
            // Growth chunk before Clear recomputes it from the resolution.
            dataStep = MinDataStep;
            OutOfMemory = false;
            // Zero means the first CheckOutOfMemory call always passes.
            LastCurMemory = 0;

            // The x window is kept in sample indices, here samples 0 to 10.
            xMin = 0;
            xMax = 10;
            xDiff = xMax - xMin;
            // DataRef1 starts on the live data; DataRef2 only gets tracks when a frozen view is
            // requested.
            SourceData = new Data();
            DataRef2 = new Data();
            DataRef1 = SourceData;
            // While empty is true, DiagramResize leaves the painted y limits (YYMin and the
            // others) untouched; SetRange clears it.
            empty = true;
            // Stop mode raises OnBufferFull past maxData instead of discarding old samples.
            memoryMode = MemoryMode.Stop;

            NewValidData = false;
            yScaleModeExt = false;
            y2ScaleModeExt = false;
            // With one y axis, the secondary labels, ticks and ranging are skipped and the plot
            // reaches closer to the right edge.
            useOneYAxis = true;
            pen = new Pen(Color.Black);
            pen.Width = 1;
            // Legend, unit and info box text is drawn at 1.5 times the control font size.
            NamesFont = new Font(this.Font.Name, this.Font.Size * 1.5F, FontStyle.Regular);
            primaryAxisUnit = "°C";
            secondaryAxisUnit = "%";

            // The single-click handler is attached in InitializeComponent; the double-click
            // handler is attached here.
            this.pictureBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDoubleClick);

            this.MaxNumberofTriggeredSnapshotBitmaps = 190; //maximum number of opened thumbanails

            this.TriggeredSnapshotLoadrequest = false;
            this.currentTriggeredSnapshotBitmapIndex = 0;
            this.currentTriggeredSnapshotBitmapIndexEnabled = -1;

            // Entries stay null until a load fills the slot.
            this.TriggeredSnapshotBitmapArray = new Bitmap[this.MaxNumberofTriggeredSnapshotBitmaps];
            this.TriggeredSnapshotBitmapArrayFielNames = new string[this.MaxNumberofTriggeredSnapshotBitmaps];

            this.ArrayofDataPointsthathaveaSnapshotThumbnailOpen = new long[this.MaxNumberofTriggeredSnapshotBitmaps];

            // -1 marks a slot as not owned by any sample.
            for (int i = 0; i < this.MaxNumberofTriggeredSnapshotBitmaps; i++)
            {
                this.ArrayofDataPointsthathaveaSnapshotThumbnailOpen[i] = -1;
            }

            this.MouseClickRequest = false;
            this.TriggeredSnapshotLoaderProcessON = false;
            this.TriggeredSnapshotDoubleClickLoaderProcessON = false;
            this.MouseDoubleClickRequest = false;

            // -1 means no thumbnail is queued for opening.
            this.IndexofBitmapforxternOpen = -1; 

            this.TriggerLevel = 0.0F;
            this.ShowTriggerLevel = false;
            this.ShowTriggerLevelonSecundaryaxis = false;

            this.ContainsSnapshots = false;

            // Red dashed two-pixel pen used only for the trigger level line.
            this.RedPenWidth2_dashed = new Pen(Color.Red, 2);
            this.RedPenWidth2_dashed.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            // Returns early here because no tracks exist yet and xOffs is 0.
            DiagramResize();
        }

        /// <summary>
        /// Empties the bitmap cache and sets the next slot to 0 and the enabled slot to -1. Data
        /// points keep their BitmapIndex and file names stay in their slots, but with the enabled
        /// slot at -1 those markers draw as the plain icon until their slots are loaded again.
        /// </summary>
        public void ResetTriggeredSnapshotCache()
        {
            this.TriggeredSnapshotLoadrequest = false;
            this.currentTriggeredSnapshotBitmapIndex = 0;
            this.currentTriggeredSnapshotBitmapIndexEnabled = -1;

            this.TriggeredSnapshotBitmapArray = new Bitmap[this.MaxNumberofTriggeredSnapshotBitmaps];

            this.MouseClickRequest = false;
            this.TriggeredSnapshotLoaderProcessON = false;
            this.ContainsSnapshots = false;
        }

        /// <summary>
        /// Recomputes everything the paint handler needs from the current limits and the picture
        /// box size: label strings, the plot corners Origin (bottom left) and EndP (top right), the
        /// pixel scale factors, and tick spacings rounded to 1, 2 or 5 times a power of ten. It
        /// ends by invalidating the picture box, so every caller that changes a limit gets a
        /// repaint through this method.
        /// </summary>
        void DiagramResize()
        {
            // Nothing to lay out before tracks exist or data has been shifted.
            if ((DataRef1 == null) || ((DataRef1.tracks == null) && (DataRef1.xOffs == 0))) return;

            double val;

            // Swapping keeps the minimum below the maximum, e.g. after Local ranging found no
            // valid sample and left the limits inverted.
            if (yMin > yMax)
            {
                val = yMin;
                yMin = yMax;
                yMax = val;
            }

            if (y2Min > y2Max)
            {
                val = y2Min;
                y2Min = y2Max;
                y2Max = val;
            }

            // The painted limits are refreshed only when the box is larger than 20 pixels each way
            // and data has been ranged; otherwise the previous values stay in use.
            if ((pictureBox.Width > 20) && (pictureBox.Height > 20) && (!empty))
            {
                YYMin = yMin;
                YY2Min = y2Min;
                YYMax = yMax;
                YY2Max = y2Max;
                YYDiff = YYMax - YYMin;
                YY2Diff = YY2Max - YY2Min;
            }

            // Labels show absolute x: (xMin + xOffs) * xResolution. With xMin 0, xMax 10, xOffs 0
            // and resolution 0.1 the ends read "0.0" and "1.1", the right end counting one sample
            // past xMax.
            sx_min = (string.Format(XFormat, (xMin + DataRef1.xOffs) * xResolution));
            sx_max = (string.Format(XFormat, ((double)(xMax + DataRef1.xOffs + 1)) * xResolution));

            sy_min = (string.Format(YFormat, YYMin));
            sy2_min = (string.Format(Y2Format, YY2Min));

            sy_max = (string.Format(YFormat, YYMax));
            sy2_max = (string.Format(Y2Format, YY2Max));

            // Origin and EndP first serve as size holders: the wider of the two y end labels, plus
            // 4 pixels, becomes the left margin.
            Origin = new Point(TextRenderer.MeasureText(sy_max, Font));

            EndP = new Point(TextRenderer.MeasureText(sy_min, Font));

            if (EndP.X > Origin.X)

                Origin.X = EndP.X;
            Origin.X += 4;

            // The bottom margin is the taller of the two x end labels, again plus 4 pixels.
            Origin.Y = pictureBox.Height -
                TextRenderer.MeasureText(sx_max, Font).Height;

            EndP.Y = pictureBox.Height -
                TextRenderer.MeasureText(sx_min, Font).Height;

            if (EndP.Y > Origin.Y)
                Origin.Y = EndP.Y;
            Origin.Y -= 4;

            // The right edge leaves half the width of the last x label, plus 5 pixels, or 15 when
            // a secondary axis label column is needed.
            EndP.X = pictureBox.Width - (TextRenderer.MeasureText(sx_max, Font).Width >> 1)
                  - (useOneYAxis ? 5 : 15);

            // The plot starts 5 pixels below the top.
            EndP.Y = 5;

            // The secondary axis shares the same rectangle.
            Origin2 = new Point(Origin.X, Origin.Y);
            EndP2 = new Point(EndP.X, EndP.Y);
            DSize = new Size(EndP.X - Origin.X, Origin.Y - EndP.Y);

            // gx is pixels per sample, gy and gy2 pixels per y unit; a zero or negative span falls
            // back to 1 to avoid dividing by zero.
            gx = (xDiff > 0 ? (double)DSize.Width / (double)xDiff : 1);
            gy = (YYDiff > 0 ? (double)DSize.Height / YYDiff : 1);
            gy2 = (YY2Diff > 0 ? (double)DSize.Height / YY2Diff : 1);

            // At most one y label per 1.5 label heights. Example: 260 pixels of height and
            // 13-pixel labels give 13 lines.
            yMaxLineCount = (long)(DSize.Height / TextRenderer.MeasureText(sy_min, Font).Height / 1.5);
            y2MaxLineCount = (long)(DSize.Height / TextRenderer.MeasureText(sy2_min, Font).Height / 1.5);

            // Raw spacing before rounding; with no room for lines it falls back to 100.
            yDist = (yMaxLineCount > 0 ? YYDiff / yMaxLineCount : 100);
            y2Dist = (y2MaxLineCount > 0 ? YY2Diff / y2MaxLineCount : 100);

            // Rounds yDist up to 1, 2 or 5 times a decade from 0.001 upwards, skipping decades
            // whose tenfold is not above yResolution. Example with resolution 0.1 and raw spacing
            // 4.625: decades 0.001 and 0.01 are skipped, 0.1 gives 0.1, 0.2 and 0.5, all too
            // small, and decade 1 gives 5. A spacing above 5000 stays unrounded.
            val = 0.001;
            while (val < 1000)
            {
                if ((val * 10) > yResolution)
                {
                    if (yDist <= val)
                    {
                        yDist = val;
                        break;
                    }
                    if (yDist <= val * 2)
                    {
                        yDist = val * 2;
                        break;
                    }
                    if (yDist <= val * 5)
                    {
                        yDist = val * 5;
                        break;
                    }
                }
                val = val * 10;
            }

            // Same rounding for the secondary axis with its own resolution.
            val = 0.001;
            while (val < 1000)
            {
                if ((val * 10) > y2Resolution)
                {
                    if (y2Dist <= val)
                    {
                        y2Dist = val;
                        break;
                    }
                    if (y2Dist <= val * 2)
                    {
                        y2Dist = val * 2;
                        break;
                    }
                    if (y2Dist <= val * 5)
                    {
                        y2Dist = val * 5;
                        break;
                    }
                }
                val = val * 10;
            }

            // Recounts the lines with the rounded spacing, e.g. a span of 37 with spacing 5 gives
            // 7 lines.
            yMaxLineCount = (long)(YYDiff / yDist);
            y2MaxLineCount = (long)(YY2Diff / y2Dist);

            // Each x label gets its measured width plus 4 pixels, again spaced by a factor of 1.5.
            xMaxLineCount = (long)(DSize.Width / (TextRenderer.MeasureText(sx_max, Font).Width + 4) / 1.5);

            // xDist is in x units (samples times resolution), not samples; the paint handler
            // divides it by xResolution again.
            xDist = (xMaxLineCount > 0 ? (xDiff * xResolution) / xMaxLineCount : 100);

            // Same 1-2-5 rounding, but with decades up to 100000 so long recordings still get
            // round steps.
            val = 0.001;
            while (val < 100000)
            {
                if ((val * 10) > xResolution)
                {
                    if (xDist <= val)
                    {
                        xDist = val;
                        break;
                    }
                    if (xDist <= val * 2)
                    {
                        xDist = val * 2;
                        break;
                    }
                    if (xDist <= val * 5)
                    {
                        xDist = val * 5;
                        break;
                    }
                }
                val = val * 10;
            }

            xMaxLineCount = (long)((xDiff * xResolution) / xDist);
            // Triggers pictureBox_Paint with the new geometry.
            pictureBox.Invalidate();
        }

        /// <summary>
        /// Track indices in drawing order; tracks later in the array are drawn over earlier ones.
        /// </summary>
        int[] paintOrder;

        /// <summary>
        /// paintLock is also held for the whole paint, so a nested paint request returns
        /// immediately.
        /// </summary>
        private bool paintLock;
        private bool paintLock2;
        /// <summary>
        /// Set by Add and Insert when a value is stored, cleared by Clear.
        /// </summary>
        protected bool empty;
        protected bool NewValidData;
        /// <summary>
        /// maxData is the sample index past which the buffer counts as full; curData is the
        /// allocated length of every track array; initData is the minimum length a fresh allocation
        /// uses.
        /// </summary>
        private long maxData;
        private long curData;
        private long initData;

        /// <summary>
        /// Set the first time a sample passes maxData; in Overwrite mode only that first crossing
        /// can switch a Manual view to the frozen copy.
        /// </summary>
        private bool maxBufferSizeReached;
        /// <summary>
        /// When true, the XMin and XMax setters keep the window width xDiff and slide the window
        /// instead of changing its size.
        /// </summary>
        private bool xConstDiff;
        /// <summary>
        /// Stored and reported through the scale mode event, but not used for drawing here.
        /// </summary>
        private bool yScaleModeExt;
        private bool y2ScaleModeExt;
        private Color gridColor;
        /// <summary>
        /// Which view DataRef1 points at; SetToDataBuffer does nothing when asked for the current
        /// one.
        /// </summary>
        private DataBuffer CurrentDataBuffer;
        private Font NamesFont;
        /// <summary>
        /// Growth chunk for AllocMem, in samples.
        /// </summary>
        private long dataStep;
        /// <summary>
        /// While true, most data methods return at once and no track data is drawn.
        /// </summary>
        private bool OutOfMemory;
        /// <summary>
        /// Byte estimate last accepted by CheckOutOfMemory.
        /// </summary>
        private long LastCurMemory;

        /// <summary>
        /// Composite format strings built by the resolution setters, e.g. "{0:0.0}" for a
        /// resolution of 0.1.
        /// </summary>
        private string YFormat;
        private string Y2Format;
        private string XFormat;

        /// <summary>
        /// Stop raises OnBufferFull past maxData; Overwrite lets CutAway drop the oldest samples.
        /// </summary>
        private MemoryMode memoryMode;
        /// <summary>
        /// Manual freezes the x window; Local follows new data; Global is handled only by
        /// UpdateDiagram.
        /// </summary>
        private ScaleMode xScaleMode;
        private ScaleMode yScaleMode;
        private ScaleMode y2ScaleMode;

        /// <summary>
        /// xLast is the sample index most recently given to Add or Insert; xLastStored is the last
        /// index with a committed value, and drawing and ranging stop there.
        /// </summary>
        private long xLast;
        private long xLastStored;
        /// <summary>
        /// Number of tracks; each per-track array is allocated with this length.
        /// </summary>
        private long graphCount;
        /// <summary>
        /// Host-supplied current time in x units; UpdateDiagram compares it with the window.
        /// </summary>
        private double currentTime;
        private double initialTime;
        /// <summary>
        /// The xRange values bound the scrollbar and zoom-out in sample indices; xMin, xMax and
        /// xDiff are the visible window in sample indices.
        /// </summary>
        private long xRangeMin;
        private long xRangeMax;
        private long xRangeDiff;
        private long xMin;
        private long xMax;
        private long xDiff;
        /// <summary>
        /// The y range fields bound scrolling, zoom and automatic ranging; yMin, yMax and yDiff are
        /// the visible limits in value units.
        /// </summary>
        private double yRangeMin;
        private double yRangeMax;
        private double yRangeDiff;
        private double y2RangeMin;
        private double y2RangeMax;
        private double y2RangeDiff;
        private double yMin;
        private double yMax;
        private double yDiff;
        /// <summary>
        /// Smallest span the y zoom-in keeps, set to five resolution steps by YResolution.
        /// </summary>
        private double yMinDiff;
        private double y2Min;
        private double y2Max;
        private double y2Diff;
        private double y2MinDiff;

        /// <summary>
        /// Samples below this index are left out of automatic y ranging.
        /// </summary>
        private long xExcludeRanging;
        /// <summary>
        /// Number of decimals shown; SetRange pads the y limits by 0.2 when there are more than
        /// one, otherwise it rounds them outward to whole numbers.
        /// </summary>
        private long xDecimal;
        private long yDecimal;
        private long y2Decimal;

        /// <summary>
        /// Size of one step on each axis: one sample for x, one value step for y.
        /// </summary>
        private double xResolution;
        private double yResolution;
        private double y2Resolution;

        /// <summary>
        /// Shown in brackets at the top corners of the plot.
        /// </summary>
        private string primaryAxisUnit;
        private string secondaryAxisUnit;

        /// <summary>
        /// Clock time of sample 0; the info box adds the sample time to it, and LoadData overwrites
        /// it from the file header.
        /// </summary>
        private DateTime startDate;

        /// <summary>
        /// DataRef2 is the frozen copy, DataRef1 the view that drawing uses, SourceData the live
        /// store.
        /// </summary>
        private Data DataRef2;
        private Data DataRef1;
        private Data SourceData;

        protected double Last_gx;
        /// <summary>
        /// Running sum and count per track for the calls to Add that land on the same sample index;
        /// Add stores their mean when the index moves on.
        /// </summary>
        private float[] Add_Sum;
        protected long[] Add_n;
        protected long LCY, SCY, VALUE;
        protected double GAIN, YDIFF;

        /// <summary>
        /// Scale factors and tick spacings computed by DiagramResize.
        /// </summary>
        double gx, gy, gy2, xDist, yDist, y2Dist;

        /// <summary>
        /// Plot corners in picture box pixels: Origin bottom left, EndP top right; Origin2 and
        /// EndP2 are copies used for the secondary axis.
        /// </summary>
        private Point Origin, Origin2, EndP, EndP2;

        /// <summary>
        /// End labels of each axis, formatted by DiagramResize and drawn by the paint handler.
        /// </summary>
        string sx_min, sx_max, sy_min, sy_max, sy2_min, sy2_max;


        /// <summary>
        /// Copies of the y limits used for painting; they change only when DiagramResize sees a
        /// usable box and ranged data, so drawing does not jump while limits are being edited.
        /// </summary>
        double YYMin;
        double YY2Min;
        double YYMax;
        double YY2Max;
        double YYDiff;
        double YY2Diff;

        /// <summary>
        /// Plot size in pixels, EndP minus Origin.
        /// </summary>
        Size DSize;
        /// <summary>
        /// Number of grid lines per axis after rounding the spacing.
        /// </summary>
        long xMaxLineCount, yMaxLineCount, y2MaxLineCount;

        /// <summary>
        /// Shared pen; the paint handler and SmartLine reset its width, colour and dash style
        /// before each use.
        /// </summary>
        Pen pen;

        /// <summary>
        /// paintInfo turns on the value box at pInfo; set by a click inside the plot in Manual x
        /// mode.
        /// </summary>
        bool useOneYAxis, paintInfo;
        Point pInfo;

        /// <summary>
        /// Notifications for derived controls; the bool argument tells x or primary (true) from
        /// secondary (false).
        /// </summary>
        protected ScaleModeChangedEventHandler OnXScaleModeChanged;
        protected ScaleModeChangedEventHandler OnYScaleModeChanged;

        protected ValueChangedEventHandler OnXMin;
        protected ValueChangedEventHandler OnXMax;
        protected ValueChangedEventHandler OnYMin;
        protected ValueChangedEventHandler OnYMax;

        protected ValueChangedEventHandler OnXRangeMin;
        protected ValueChangedEventHandler OnXRangeMax;
        protected ValueChangedEventHandler OnYRangeMin;
        protected ValueChangedEventHandler OnYRangeMax;

        /// <summary>
        /// Draws the frame, ticks, grid, labels, the tracks through SmartLine, units, legend,
        /// trigger line and optional value box. Any exception ends the drawing early and is
        /// swallowed; paintLock is released after the catch so a failed paint does not block later
        /// ones.
        /// </summary>
        private void pictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Right edge of the previous x label, used to keep the last label from overlapping it.
            long xl = 0;
            // Skips painting during construction or while another paint is running.
            if (paintLock || paintLock2)
                return;
            paintLock = true;

            try
            {
                Graphics g = e.Graphics;

                // The same brush is reused for all text, its colour switched per item.
                SolidBrush brush = new SolidBrush(Color.White);

                // Clears the whole area to white before drawing.
                g.FillRectangle(brush, this.ClientRectangle);
                brush.Color = Color.Black;

                pen.Width = 1;
                pen.Color = Color.Black;

                // Bottom axis, left axis, then the right border that doubles as the secondary
                // axis.
                g.DrawLine(pen, Origin, new Point(EndP.X, Origin.Y));
                g.DrawLine(pen, Origin, new Point(Origin.X, EndP.Y));

                g.DrawLine(pen, new Point(EndP.X, Origin.Y),
                    new Point(EndP.X, EndP.Y));

                // Top and bottom y labels go in the left margin; the first x label is centred
                // under the origin.
                g.DrawString(sy_max, Font, brush,
                    2, 2);
                g.DrawString(sy_min, Font, brush,
                    2, Origin.Y - TextRenderer.MeasureText(sy_min, Font).Height);
                g.DrawString(sx_min, Font, brush,
                    Origin.X - (TextRenderer.MeasureText(sx_min, Font).Width >> 1),
                    Origin.Y + 2);


                // Secondary end labels sit just right of the plot.
                if (!useOneYAxis)
                    g.DrawString(sy2_max, Font, brush,
                        EndP.X + 5, EndP.Y);
                if (!useOneYAxis)
                    g.DrawString(sy2_min, Font, brush,
                        EndP.X + 5, Origin.Y - TextRenderer.MeasureText(sy2_min, Font).Height);

                long index;
                long x, y, y2;

                // Intermediate y lines start one spacing above the bottom limit and stop once a
                // label would run into the top label. Example with 13-pixel labels: the loop stops
                // when y minus 6 is below 15.
                for (index = 1; index <= yMaxLineCount; index++)
                {
                    // YYMin cancels out, so the line lies index * yDist * gy pixels above the
                    // origin.
                    y = Origin.Y - (long)((YYMin + index * yDist - YYMin) * gy);
                    
                    if (y - (TextRenderer.MeasureText(sy_max, Font).Height >> 1) <
                        2 + TextRenderer.MeasureText(sy_min, Font).Height)
                        break;

                    // Short black tick outside the axis, then a dotted grid line across the plot
                    // in gridColor.
                    g.DrawLine(pen, Origin.X - 3, y, Origin.X, y);

                    pen.Color = gridColor;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                    g.DrawLine(pen, Origin.X, y, EndP.X, y);

                    pen.Color = Color.Black;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                    // Labels count from the bottom limit, not from round multiples: with YYMin
                    // 18.3 and spacing 5 they read 23.3, 28.3 and so on.
                    string sy = string.Format(YFormat, YYMin + index * yDist);
                    
                    g.DrawString(sy, Font, brush,
                        2, y - (TextRenderer.MeasureText(sy, Font).Height >> 1));
                }

                // Secondary ticks get a tick mark and a label on the right but no grid line.
                for (index = 1; !useOneYAxis && (index <= y2MaxLineCount); index++)
                {
                    y2 = Origin.Y - (long)((YY2Min + index * y2Dist - YY2Min) * gy2);

                    if (y2 - (TextRenderer.MeasureText(sy2_max, Font).Height >> 1) <
                        2 + TextRenderer.MeasureText(sy2_min, Font).Height)
                        break;

                    g.DrawLine(pen, EndP.X, y2, EndP.X + 3, y2);
                    pen.Color = Color.Black;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                    string sy2 = string.Format(Y2Format, YY2Min + index * y2Dist);
                    g.DrawString(sy2, Font, brush,
                        EndP.X + 5, y2 - (TextRenderer.MeasureText(sy2, Font).Height >> 1));
                }

                // x lines are placed from the left edge at multiples of xDist, converted back to
                // samples.
                for (index = 1; index <= xMaxLineCount; index++)
                {
                    // xDist / xResolution is the spacing in samples: with xDist 0.5 and resolution
                    // 0.1, line k lies at 5k samples times gx pixels.
                    x = Origin.X + (long)(index * xDist * gx / xResolution);

                    g.DrawLine(pen, x, Origin.Y - 3, x, Origin.Y);
                    pen.Color = gridColor;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    g.DrawLine(pen, x, Origin.Y, x, EndP.Y);
                    pen.Color = Color.Black;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                    // Labels show absolute time, including samples dropped by CutAway.
                    string sx = string.Format(XFormat,
                        (xMin + DataRef1.xOffs) * xResolution + index * xDist);
                    
                    long s = TextRenderer.MeasureText(sx, Font).Width;
                    
                    // Labels are centred on their tick except the last one, which is drawn ending
                    // at its tick so it stays inside the control, unless that would overlap the
                    // previous label, in which case it is centred too.
                    if ((index < xMaxLineCount) || (x - s - 5 < xl))
                        s >>= 1;

                    
                    g.DrawString(sx, Font, brush, x - s, Origin.Y + 2);

                    // Remembers where this label ends for the overlap check.
                    xl = x + s;
                }

                // A zero line is drawn when zero lies inside the y span; y = Origin.Y + YYMin * gy
                // moves up because YYMin is negative, e.g. YYMin -10 and gy 5 put it 50 pixels
                // above the bottom.
                if ((YYMin < 0) && (YYMax > 0))
                {

                    y = Origin.Y + (long)(YYMin * gy);
                    g.DrawLine(pen, EndP.X, y, Origin.X, y);
                }

                // Same for the secondary axis when it is shown.
                if (!useOneYAxis && (YY2Min < 0) && (YY2Max > 0))
                {
                    y2 = Origin.Y + (long)(YY2Min * gy2);
                    g.DrawLine(pen, EndP.X, y2, Origin.X, y2);
                }

                // After an allocation failure no tracks, legend, trigger line or value box are
                // drawn.
                if (!OutOfMemory)
                {
                    // Tracks are drawn in paintOrder, each only when visible, the window is
                    // non-empty and its own axis has a positive span.
                    for (index = 0; index < graphCount; index++)
                    {
                        if (graphProperties[paintOrder[index]].ShowGraph && (xDiff > 0))
                        {
                            if (graphProperties[paintOrder[index]].PrimaryYAxis
                                && (YYDiff > 0))
                                SmartLine(g, paintOrder[index], true);
                            else if ((!graphProperties[paintOrder[index]].PrimaryYAxis) &&
                                     (YY2Diff > 0))
                                SmartLine(g, paintOrder[index], false);
                        }
                    }
                    // "[s]" labels the time axis near its right end; the unit labels sit in the
                    // top corners, the secondary one right-aligned to the plot edge.
                    Size szs = TextRenderer.MeasureText("[" + (secondaryAxisUnit) + "]",
                        NamesFont);
                    g.DrawString("[s]", NamesFont, brush,
                        EndP.X - 35, Origin.Y - 30);
                    g.DrawString("[" + (primaryAxisUnit) + "]", NamesFont, brush,
                        Origin.X + 5, EndP.Y + 5);

                    if (!useOneYAxis)
                        g.DrawString("[" + (secondaryAxisUnit) + "]", NamesFont, brush,
                            EndP.X - szs.Width, EndP.Y + 5);

                    // Legend: primary track names stack from the top starting at 1.5 times the
                    // left margin and move to a new column, shifted by the widest name so far plus
                    // 5, when they pass the bottom; secondary names stack right-aligned along the
                    // right edge.
                    GraphProperties[] gp = graphProperties;

                    x = (long)(1.5 * Origin.X);
                    y = EndP.Y;
                    y2 = EndP.Y;
                    xl = 0;
                    // Initial size is taken from track 0 and replaced by each name as it is
                    // measured.
                    Size size = TextRenderer.MeasureText(gp[0].LocalName, NamesFont);

                    for (index = 0; index < graphCount; index++)
                    {
                        if (gp[index].ShowGraph && (gp[index].ShowName))
                        {
                            brush.Color = gp[index].PenColor;
                            size = TextRenderer.MeasureText(gp[index].LocalName, NamesFont);
                            xl = Math.Max(size.Width, xl);
                            if (graphProperties[paintOrder[index]].PrimaryYAxis)
                            {
                                g.DrawString(gp[index].LocalName, NamesFont, brush, x, y);
                                y += size.Height + 2;
                                if (y > Origin.Y)
                                {
                                    y = EndP.Y;
                                    x += xl + 5;
                                    xl = 0;
                                }
                            }
                            else
                            {
                                g.DrawString(gp[index].LocalName, NamesFont, brush,
                                      (EndP.X - size.Width), y2);
                                y2 += size.Height + 2;
                                if (y2 > Origin2.Y)
                                {
                                    y2 = EndP2.Y;
                                    x += xl + 5;
                                    xl = 0;
                                }
                            }
                        }
                    }

                    // The secondary trigger line is drawn without a range check; the primary one
                    // only when the level lies strictly between yMin and yMax.
                    if (ShowTriggerLevel)
                    {
                        if (ShowTriggerLevelonSecundaryaxis)
                        {
                            y2 = Origin2.Y + (long)((y2Min - TriggerLevel) * gy2);
                            g.DrawLine(RedPenWidth2_dashed, Origin2.X, y2, EndP2.X, y2);
                        }
                        else
                        {
                            if ((TriggerLevel > yMin) && (TriggerLevel < yMax))
                            {
                                y = Origin.Y + (long)((yMin - TriggerLevel) * gy);
                                g.DrawLine(RedPenWidth2_dashed, Origin.X, y, EndP.X, y);
                            }
                        }
                    }

                    // Value box: t is the sample under the click, xMin + (pInfo.X - Origin.X) /
                    // gx; with xMin 100, a click 50 pixels right of the origin and gx 2, t is 125.
                    if (paintInfo)
                    {
                        long t = xMin + (long)((pInfo.X - Origin.X) / gx);

                        pen.Color = Color.Red;
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        g.DrawLine(pen, pInfo.X, EndP.Y, pInfo.X, Origin.Y);
                        // Text is drawn into a 1000 by 1000 off-screen bitmap; only the measured
                        // part is copied to the screen at the end.
                        Bitmap bmp = new Bitmap(1000, 1000);
                        Graphics gr = Graphics.FromImage(bmp);
                        gr.FillRectangle(Brushes.LightGoldenrodYellow,
                            0, 0, 1000, 1000);
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        pen.Color = Color.Black;
                        int infoHeight = 0;
                        int infoWidth = 0;


                        // First line shows the sample's x value, then the clock time startDate + t
                        // * XResolution.
                        string s = (t * XResolution).ToString();
                        size = TextRenderer.MeasureText(s, NamesFont);
                        infoHeight += size.Height + 2;

                        infoWidth = (infoWidth > size.Width ? infoWidth : size.Width);
                        gr.DrawString(s,
                            NamesFont, brush, 0, 0);
                        // The int cast truncates the offset to whole seconds.
                        DateTime sampleTime =
                            startDate + new TimeSpan(0, 0, (int)(t * XResolution));
                        s = sampleTime.ToLongTimeString();
                        size = TextRenderer.MeasureText(s, NamesFont);
                        gr.DrawString(s,
                            NamesFont, brush, 0, infoHeight);
                        infoHeight += size.Height + 2;
                        infoWidth = (infoWidth > size.Width ? infoWidth : size.Width);
                        // One line per visible track, in its pen colour, with the value at sample
                        // t formatted to one decimal.
                        for (long i = 0; i < graphCount; i++)
                        {
                            GraphProperties gpp = GraphProps[i];
                            if (gpp.ShowGraph)
                            {
                                s = gpp.LocalName + " " +
                                    DataRef1.tracks[i].data[t].value.ToString("0.0");
                                brush.Color = gpp.PenColor;
                                gr.DrawString(s,
                                    NamesFont, brush, 0, infoHeight);
                                size = TextRenderer.MeasureText(s, NamesFont);
                                infoHeight += size.Height + 2;
                                infoWidth = (infoWidth > size.Width ? infoWidth : size.Width);
                            }
                        }
                        // Red frame around the text, then the box is copied to the screen and
                        // shifted left or up when it would pass the right or bottom edge of the
                        // plot.
                        pen.Color = Color.Red;
                        gr.DrawRectangle(pen, 0, 0, infoWidth, infoHeight);
                        g.DrawImageUnscaledAndClipped(bmp,
                            new Rectangle(Math.Min(pInfo.X, EndP.X - infoWidth),
                            Math.Min(pInfo.Y, Origin.Y - infoHeight),
                            infoWidth, infoHeight));
                    }
                }
            }
            catch (Exception)
            {

            }
            // Released after the catch so an exception inside the paint does not keep later paints
            // blocked.
            paintLock = false;
        }

        /// <summary>
        /// Replaces commas with dots before parsing with the invariant culture, so "12,5" and
        /// "12.5" both give 12.5.
        /// </summary>
        double ParseDoubleInvariantly(String s)
        {
            return Double.Parse(s.Replace(",", "."),
                CultureInfo.InvariantCulture);
        }



        /// <summary>
        /// Returns the vertical pixel offset of a sample from the axis origin, (yminVal - value) *
        /// GainY, negative for values above the minimum. Example: minimum 20, value 25, gain 4
        /// gives -20, i.e. 20 pixels up. This overload also hands back the sample's snapshot
        /// identifier.
        /// </summary>
        long PixelOffsetY(long sampleIndex, double yyMINVal, double yminVal, double GainY, long Index, out string TriggerSnapshotFilename)
        {
            TriggerSnapshotFilename = DataRef1.tracks[Index].data[sampleIndex].TriggerSnapshotFilename;
            return (long)((yminVal - DataRef1.tracks[Index].data[sampleIndex].value) * GainY);
        }

        /// <summary>
        /// Same offset without the identifier, for callers that do not collect markers.
        /// </summary>
        long PixelOffsetY(long sampleIndex, double yyMINVal, double yminVal, double GainY, long Index)
        {
            return (long)((yminVal - DataRef1.tracks[Index].data[sampleIndex].value) * GainY);
        }

        /// <summary>
        /// Builds the polyline for one track and draws it, then draws its snapshot markers and, if
        /// a click is pending, handles hits on them. When the window holds fewer samples than twice
        /// the plot width it plots every sample; otherwise it walks pixel columns and keeps at most
        /// three points per column so peaks survive the reduction.
        /// </summary>
        void SmartLine(Graphics g, long Index, bool primAxis)
        {
            // Offsets are measured from yMin or y2Min with the gain of the chosen axis.
            double _yMin_ = primAxis ? yMin : y2Min;
            double __yMin__ = primAxis ? YYMin : YY2Min;
            Point origin_ = primAxis ? Origin : Origin2;
            double gX = gx;
            double gY = primAxis ? gy : gy2;

            long xx, _x_, xl;
            long y, m, n, yMinIndex, yMaxIndex;
            Point[] points, trPoints;
            long[] trIndexes;
            long ii;
            // Drawing stops at the last committed sample; with more than 20 samples in view it
            // stops one sample earlier.
            long last_x = xLastStored;
            int trCountPoints;
            double startY;
            string st, ss;

            if (xDiff > 20) last_x--;

            // Example with a 300-pixel plot: 500 samples in view use one point per sample, 5000
            // use the column reduction.
            if (xDiff < DSize.Width * 2)
            {
                // One point per sample in the window, plus room for the marker list.
                points = new Point[xDiff + 1];
                trPoints = new Point[xDiff + 1];
                trIndexes = new long[xDiff + 1];

                ii = 0;
                trCountPoints = 0;
                startY = 0;
                ss = null;
                // xl counts points written; it equals the sample offset from xMin in this branch.
                for (_x_ = xl = 0; _x_ <= xDiff; _x_++)
                {
                    // Horizontal pixel offset of the sample.
                    xx = (long)(_x_ * gX);
                    if ((_x_ + xMin) > last_x) break;
                    // Also returns the sample's snapshot identifier for marker collection.
                    y = PixelOffsetY(xl + xMin, __yMin__, _yMin_, gY, Index, out st);
                    points[xl] =
                        new Point(origin_.X + (int)xx, origin_.Y + (int)y);

                    // Clamps into -1 .. Height + 1 so values far outside the span draw just past
                    // the edge instead of overflowing.
                    points[xl].Y = Math.Min(points[xl].Y, this.Height + 1);
                    points[xl].Y = Math.Max(points[xl].Y, -1);
                    // A sample with an identifier becomes a marker at its own plotted point,
                    // remembering its absolute index for hit handling.
                    if (st != null)
                    {
                        ContainsSnapshots = true;
                        trPoints[trCountPoints] = points[xl];
                        trIndexes[trCountPoints] = xl + xMin;
                        trCountPoints++;
                    }
                    xl++;
                }
            }
            else
            {
                // Each column adds at most three points, so three per column plus the start point
                // is enough.
                points = new Point[DSize.Width * 3 + 1];
                trPoints = new Point[DSize.Width * 3 + 1];
                trIndexes = new long[DSize.Width * 3 + 1];

                ii = 0;
                trCountPoints = 0;
                startY = 0;
                ss = null;
                // The line starts at the first sample of the window on the left axis.
                points[0] = new Point(origin_.X,
                    origin_.Y + (int)PixelOffsetY(xMin, __yMin__, _yMin_, gY, Index));
                xl = 1;

                // One pass per pixel column of the plot.
                for (xx = _x_ = 0; _x_ < DSize.Width; _x_++)
                {
                    // m is the first sample of this column and n the first of the next. Example
                    // with gX 0.25, i.e. four samples per pixel: column 10 covers samples 40 to 43
                    // after xMin.
                    m = (long)(_x_ / gX) + xMin;
                    n = (long)((_x_ + 1) / gX) + xMin;
                    // Stops once the next column would pass the last committed sample.
                    if (n > last_x) break;
                    long i, _y;
                    // i and _y track the largest and smallest pixel offset in the column (lowest
                    // and highest value on screen), starting from sample m.
                    i = PixelOffsetY(m, __yMin__, _yMin_, gY, Index);
                    _y = i;
                    yMaxIndex = m;
                    yMinIndex = m;
                    
                    try
                    {
                        ss = null;
                        // After this loop y equals n; a column with several marked samples keeps
                        // the last one's identifier and height.
                        for (y = m; y < n; y++)
                        {
                            long dy = PixelOffsetY(y, __yMin__, _yMin_, gY, Index, out st);

                            if (dy > i)
                            {
                                i = dy;
                                yMaxIndex = y;
                            }

                            if (dy < _y)
                            {
                                _y = dy;
                                yMinIndex = y;
                            }
                            // trIndexes is written at the current marker slot each time, so the
                            // last marked sample of the column wins.
                            if (st != null)
                            {
                                ContainsSnapshots = true;
                                trIndexes[trCountPoints] = y;
                                ss = st;
                                startY = dy;
                            }
                        }
                        // When the extremes need no extra point (they sit at the column ends or
                        // are the same sample), one point at the column's right edge with sample
                        // y's value is enough.
                        if ((yMaxIndex == m &&
                             yMinIndex == y) ||
                            (yMinIndex == m &&
                             yMaxIndex == y) ||
                            (yMinIndex == yMaxIndex))
                        {
                            // Column point at x + 1 carries the first sample of the next column,
                            // so neighbouring columns join up.
                            points[xl] = new Point(
                                origin_.X + (int)_x_ + 1,
                                origin_.Y + (int)PixelOffsetY(y, __yMin__, _yMin_, gY, Index));

                            xl++;
                        }
                        else
                            if ((yMaxIndex != m) &&
                                (yMaxIndex != y) &&
                                (yMinIndex != m) &&
                                (yMinIndex != y))
                        {
                            // When both extremes lie inside the column, the swap orders the two
                            // indices before they become the column's first two points, followed
                            // by sample y.
                            if (yMaxIndex < yMinIndex)
                            {
                                ii = yMaxIndex;
                                yMaxIndex = yMinIndex;
                                yMinIndex = ii;
                            }

                            points[xl] = new Point(
                                origin_.X + (int)_x_,
                                origin_.Y + (int)PixelOffsetY(yMaxIndex, __yMin__, _yMin_, gY, Index));
                            points[xl + 1] = new Point(
                            origin_.X + (int)(_x_ + 1),
                                origin_.Y + (int)PixelOffsetY(yMinIndex, __yMin__,
                                    _yMin_, gY, Index));
                            points[xl + 2] = new Point(
                                origin_.X + (int)_x_ + 1,
                                origin_.Y + (int)PixelOffsetY(y, __yMin__,
                                    _yMin_, gY, Index));
                            // Three points were written for this column.
                            xl += 3;
                        }
                        else
                            if ((yMaxIndex != m) && (yMaxIndex != y))
                        {
                            points[xl] = new Point(
                                origin_.X + (int)_x_,
                                origin_.Y + (int)PixelOffsetY(yMaxIndex, __yMin__,
                                    _yMin_, gY, Index));
                            points[xl + 1] = new Point(
                                origin_.X + (int)_x_ + 1,
                                origin_.Y + (int)PixelOffsetY(y, __yMin__,
                                    _yMin_, gY, Index));
                            xl += 2;
                        }
                        else
                        {
                            points[xl] = new Point(
                                origin_.X + (int)_x_,
                                origin_.Y + (int)PixelOffsetY(yMinIndex, __yMin__,
                                    _yMin_, gY, Index));
                            points[xl + 1] = new Point(
                                origin_.X + (int)_x_ + 1,
                                origin_.Y + (int)PixelOffsetY(y, __yMin__,
                                    _yMin_, gY, Index));
                            xl += 2;
                        }

                        // The column's marker is drawn at its right edge, at the height of the
                        // last marked sample.
                        if (ss != null)
                        {
                            trPoints[trCountPoints] =
                                new Point(origin_.X + (int)_x_ + 1, origin_.Y + (int)startY);
                            trCountPoints++;
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
            // Two points or fewer draw nothing, and markers of such a track are not drawn either.
            if (xl <= 2) return;

            // Trims to the points actually written, since DrawLines uses the whole array.
            Array.Resize(ref points, (int)xl);

            // Pen width and colour come from the track's settings.
            pen.Width = graphProperties[Index].PenWidth;
            pen.Color = graphProperties[Index].PenColor;
            g.DrawLines(pen, points);

            Rectangle r;
            r = new Rectangle();
            r.X = 0;
            r.Y = 0;

            // With a click pending, each marker is drawn and then hit-tested against the click. A
            // marker is a 20-pixel icon, or a 100-pixel thumbnail when its slot is loaded and
            // ShowThumbnail is set; because the test uses the drawn rectangle, clicking anywhere
            // on an open thumbnail closes it.
            if (MouseClickRequest)
            {
                for (int iii = 0; iii < trCountPoints; iii++)
                {
                    r.X = trPoints[iii].X;
                    r.Y = trPoints[iii].Y;
                    r.Width = 20;
                    r.Height = 20;

                    long indice = trIndexes[iii];
                    int BitmapIndex = DataRef1.tracks[Index].data[indice].BitmapIndex;

                    // BitmapIndex -1 means no slot assigned yet.
                    if (BitmapIndex != -1)
                    {
                        // A slot above the enabled one has not finished loading, so the icon is
                        // shown.
                        if (BitmapIndex > this.currentTriggeredSnapshotBitmapIndexEnabled)
                        {
                            g.DrawImage(Resources.Snapshot01, r);
                        }
                        else
                        {
                            // Remembered so a following double-click can open this slot's image
                            // file.
                            this.IndexofBitmapforxternOpen = BitmapIndex;

                            if (DataRef1.tracks[Index].data[indice].ShowThumbnail)
                            {
                                r.Width = 100;
                                r.Height = 100;
                                g.DrawImage(this.TriggeredSnapshotBitmapArray[BitmapIndex], r);
                            }
                            else
                            {
                                g.DrawImage(Resources.Snapshot01, r);
                            }
                        }
                    }
                    else
                    {
                        g.DrawImage(Resources.Snapshot01, r);
                    }

                    // Strict comparisons: a click exactly on the rectangle border is not a hit.
                    if ((this.currentMouseClickPosition.X > r.X && this.currentMouseClickPosition.X < r.X + r.Width) &&
                       (this.currentMouseClickPosition.Y > r.Y && this.currentMouseClickPosition.Y < r.Y + r.Height))
                    {
                        // A marker hit hides the value box.
                        this.paintInfo = false;
                        indice = trIndexes[iii];


                        // First click on a marker: claim the next cache slot, record which sample
                        // owns it, and hand the identifier to the loader thread through the
                        // volatile request flag.
                        if (DataRef1.tracks[Index].data[indice].BitmapIndex == -1)
                        {
                            DataRef1.tracks[Index].data[indice].ShowThumbnail = true;
                            // Only the clicked track's sample gets the slot; the loader's reset
                            // paths clear this index on every track.
                            DataRef1.tracks[Index].data[indice].BitmapIndex = this.currentTriggeredSnapshotBitmapIndex;

                            this.currentTriggeredSnapshotfilename = DataRef1.tracks[Index].data[indice].TriggerSnapshotFilename;
                            this.ArrayofDataPointsthathaveaSnapshotThumbnailOpen[this.currentTriggeredSnapshotBitmapIndex] = indice;
                            this.TriggeredSnapshotLoadrequest = true;
                        }
                        else
                        {
                            
                            // Later clicks toggle the thumbnail between open and icon.
                            if (DataRef1.tracks[Index].data[indice].ShowThumbnail)
                            {
                                DataRef1.tracks[Index].data[indice].ShowThumbnail = false;
                            }
                            else
                            {
                                DataRef1.tracks[Index].data[indice].ShowThumbnail = true;
                            }
                        }
                    }
                }

                // The request is consumed only by a track that has markers, so in the same paint
                // later tracks still see it when earlier ones had none.
                if (trCountPoints > 0)
                {
                    MouseClickRequest = false;
                }
            }
            else
            {
                // No click pending: same drawing rules without hit testing.
                for (int iii = 0; iii < trCountPoints; iii++)
                {
                    r.X = trPoints[iii].X;
                    r.Y = trPoints[iii].Y;
                    r.Width = 20;
                    r.Height = 20;

                    long indice = trIndexes[iii];
                    int BitmapIndex = DataRef1.tracks[Index].data[indice].BitmapIndex;

                    if (BitmapIndex == -1)
                    {
                        g.DrawImage(Resources.Snapshot01, r);
                    }
                    else
                    {
                        if (BitmapIndex > this.currentTriggeredSnapshotBitmapIndexEnabled)
                        {
                            g.DrawImage(Resources.Snapshot01, r);
                        }
                        else
                        {
                            if (DataRef1.tracks[Index].data[indice].ShowThumbnail)
                            {
                                r.Width = 100;
                                r.Height = 100;
                                g.DrawImage(this.TriggeredSnapshotBitmapArray[BitmapIndex], r);
                            }
                            else
                            {
                                g.DrawImage(Resources.Snapshot01, r);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegate used to re-run PictureBoxInvalidateRequest on the UI thread.
        /// </summary>
        private delegate void ConsumerPictureBoxInvalidateRequest();

        /// <summary>
        /// Lets the worker threads request a repaint: off the UI thread it uses Invoke, which
        /// blocks the worker until the UI thread has run the invalidate.
        /// </summary>
        private void PictureBoxInvalidateRequest()
        {
            if (pictureBox.InvokeRequired)
            {
                ConsumerPictureBoxInvalidateRequest CPBIR =
                new ConsumerPictureBoxInvalidateRequest(PictureBoxInvalidateRequest);
                pictureBox.Invoke(CPBIR);
            }
            else
            {
                pictureBox.Invalidate();
            }
        }


        /// <summary>
        /// Double-click worker: after a 500 ms pause it opens the image file of the slot recorded
        /// by the latest paint, then clears the slot mark and its busy flag.
        /// </summary>
        private void TriggeredSnapshotDoubleClickLoaderProcessFunc()
        {
            Thread.Sleep(500);

            if ((this.IndexofBitmapforxternOpen != -1) && (this.TriggeredSnapshotBitmapArrayFielNames[this.IndexofBitmapforxternOpen] != null))
            {
                try
                {
                    // Starts the stored image path with Process.Start; any failure is swallowed.
                    Process.Start(this.TriggeredSnapshotBitmapArrayFielNames[this.IndexofBitmapforxternOpen]);
                }
                catch(Exception)
                {

                }

                // Cleared so the next double-click needs a freshly drawn loaded marker.
                this.IndexofBitmapforxternOpen = -1;
            }

            this.TriggeredSnapshotDoubleClickLoaderProcessON = false;
        }

        /// <summary>
        /// Returns true when path resolves to a location under folder. Both are expanded to full
        /// paths, and the folder gets a trailing backslash so that "C:\data" does not match
        /// "C:\data2\x". The comparison ignores case, and any path error returns false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                string root = Path.GetFullPath(folder + '\\');
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loader worker started by a click. The load request is set by SmartLine during the paint
        /// that follows the click, so the worker reads it only after a 100 ms pause; if no marker
        /// was hit the request is still false and the worker just repaints.
        /// </summary>
        private void TriggeredSnapshotLoaderProcessFunc()
        {
            Rectangle r;
            r = new Rectangle();

            Thread.Sleep(100);

            // No free slot left cancels the request.
            if (this.currentTriggeredSnapshotBitmapIndex > (this.MaxNumberofTriggeredSnapshotBitmaps - 1))
            {
                this.TriggeredSnapshotLoadrequest = false;
            }

            // Also clears the busy flag so the next click can start a new worker.
            if (this.TriggeredSnapshotLoadrequest == false)
            {
                this.TriggeredSnapshotLoaderProcessON = false;
                PictureBoxInvalidateRequest();
                return;
            }

            String imageFilename = null;

            // The host callback supplies the folder; null ends the worker without a repaint.
            this.GetSnapshotPath(ref imageFilename);

            if (imageFilename == null)
            {
                this.TriggeredSnapshotLoaderProcessON = false;
                return;
            }
            string snapshotFolder = imageFilename;
            // The image is expected at folder\identifier.jpg.
            imageFilename = imageFilename + '\\' + currentTriggeredSnapshotfilename + ".jpg";

            // A missing file or a name resolving outside the folder frees the slot again: the
            // owning sample loses its slot on every track, and the next-slot counter does not
            // move.
            if (!IsInsideFolder(snapshotFolder, imageFilename) || !File.Exists(imageFilename))
            {
                for (int i = 0; i < graphCount; i++)
                {
                    DataRef1.tracks[i].data[this.ArrayofDataPointsthathaveaSnapshotThumbnailOpen[this.currentTriggeredSnapshotBitmapIndex]].BitmapIndex = -1;
                    DataRef1.tracks[i].data[this.ArrayofDataPointsthathaveaSnapshotThumbnailOpen[this.currentTriggeredSnapshotBitmapIndex]].ShowThumbnail = false;
                }

                this.TriggeredSnapshotLoadrequest = false;
                this.TriggeredSnapshotLoaderProcessON = false;
                return;
            }

            // The full path is kept for the double-click worker.
            this.TriggeredSnapshotBitmapArray[currentTriggeredSnapshotBitmapIndex] = new Bitmap(imageFilename);
            this.TriggeredSnapshotBitmapArrayFielNames[currentTriggeredSnapshotBitmapIndex] = imageFilename;
            
            r.X = 0;
            r.Y = 0;
            // The clone keeps a square of side equal to the image height, taken from the top-left
            // corner.
            r.Width = this.TriggeredSnapshotBitmapArray[currentTriggeredSnapshotBitmapIndex].Height; //Thumbnails are squares!!!!! width height fixed to 100x100
            r.Height = this.TriggeredSnapshotBitmapArray[currentTriggeredSnapshotBitmapIndex].Height;
            this.TriggeredSnapshotBitmapArray[currentTriggeredSnapshotBitmapIndex] =
                this.TriggeredSnapshotBitmapArray[currentTriggeredSnapshotBitmapIndex].Clone(r, this.TriggeredSnapshotBitmapArray[currentTriggeredSnapshotBitmapIndex].PixelFormat);

            // Marks this slot as loaded so SmartLine will draw it.
            this.currentTriggeredSnapshotBitmapIndexEnabled = currentTriggeredSnapshotBitmapIndex;

            // Advances to the next slot. With 190 slots the warning appears once, when slot 188 is
            // loaded; loading slot 189 takes the else branch.
            if (currentTriggeredSnapshotBitmapIndex < this.MaxNumberofTriggeredSnapshotBitmaps - 1)
            {

                if (currentTriggeredSnapshotBitmapIndex > this.MaxNumberofTriggeredSnapshotBitmaps - 3)
                {
                    System.Windows.Forms.MessageBox.Show("Attention: maximum number (= 100) of open thumbnails reached ! The next click will close all open thumbnails !");
                }

                currentTriggeredSnapshotBitmapIndex++;
            }
            else
            {

                // Cache wrap: every slot's owning sample, including the one just loaded, loses its
                // slot on all tracks, and both counters go back to their start values.
                for (int j = 0; j < currentTriggeredSnapshotBitmapIndex + 1; j++)
                {
                    for (int i = 0; i < graphCount; i++)
                    {
                        DataRef1.tracks[i].data[this.ArrayofDataPointsthathaveaSnapshotThumbnailOpen[j]].BitmapIndex = -1;
                        DataRef1.tracks[i].data[this.ArrayofDataPointsthathaveaSnapshotThumbnailOpen[j]].ShowThumbnail = false;
                    }
                }

                this.currentTriggeredSnapshotBitmapIndex = 0;
                this.currentTriggeredSnapshotBitmapIndexEnabled = -1;
            }
            this.TriggeredSnapshotLoadrequest = false;

            this.TriggeredSnapshotLoaderProcessON = false;

            // Repaint so the new thumbnail or the reset markers appear.
            PictureBoxInvalidateRequest();
        }
        /// <summary>
        /// Starts a new recording: returns to the live view, converts the x limits to sample
        /// indices, recomputes the growth step, reallocates every track with curData Invalid cells
        /// and resets the offset. The current y limits are kept.
        /// </summary>
        public void Clear(double XMin_, double XMax_, ScaleMode xScaleMode_)
        {
            // A new recording has not reached maxData yet.
            maxBufferSizeReached = false;
            NewValidData = false;
            // Writes after this go to the live store that DataRef1 now points at.
            SetToDataBuffer(DataBuffer.Data1);
            empty = true;

            // With XMin_ 0, XMax_ 10 and resolution 0.1 the window is samples 0 to 100.
            xMin = (long)(XMin_ / xResolution);
            xMax = (long)(XMax_ / xResolution);
            xDiff = (xMax - xMin);

            // The scroll range starts equal to the window; Local mode extends xRangeMax as data
            // arrives.
            xRangeMin = xMin;
            xRangeMax = xMax;
            xRangeDiff = xRangeMax - xRangeMin;

            // About ten x units per growth step, clamped to 100 .. 1000000 samples. Example:
            // resolution 0.1 gives 100, tripled below to 300; resolution 0.001 gives 10000,
            // tripled to 30000.
            dataStep = xResolution != 0 ?
                Math.Min(Math.Max((long)(10 / xResolution), MinDataStep), MaxDataStep)
                : MinDataStep;

            dataStep *= 3;

            xScaleMode = xScaleMode_;
            // The button shows "H" (Hold) while the view follows live data.
            toolStripButtonHoldContinue.Checked = true;
            toolStripButtonHoldContinue.Text = "H";
            toolStripButtonHoldContinue.ToolTipText = "Hold";
            xLast = 0;
            xLastStored = 0;
            // At least one growth step is allocated up front.
            curData = Math.Max(initData, dataStep);

            // Reallocation happens only while the memory check passes.
            if (CheckOutOfMemory())
            {
                try
                {
                    DataRef1.tracks = new DataTrack[graphCount];

                    for (long index = 0; index < graphCount; index++)
                    {
                        // Add_Sum and Add_n exist only after GraphCount has been set, so
                        // GraphCount has to be assigned before Clear.
                        Add_Sum[index] = 0;
                        Add_n[index] = 0;
                        DataRef1.tracks[index] = new DataTrack();
                        DataRef1.tracks[index].data = new DataPoint[curData];

                        // Every cell starts Invalid so ranging and Insert's back-fill ignore it.
                        for (long i = 0; i < curData; i++)
                            DataRef1.tracks[index].data[i].state = 
                                DataState.Invalid;
                    }
                }
                catch (OutOfMemoryException)
                {
                    SetOutOfMemory();
                }
            }

            // Lets the old arrays be reclaimed right away.
            GC.Collect();
            
            // SetRange may recompute the y limits from the fresh, empty data; saving them here and
            // restoring after the call keeps the y window unchanged.
            double _yMin_=yMin;
            double _yMax_, _y2Min_ = y2Min;
            _yMax_ = yMax;
            double _y2Max_ = y2Max;
            
            SetRange(xMin, xMax);
            
            yMin=_yMin_;
            y2Min = _y2Min_;
            yMax = _yMax_;
            y2Max = _y2Max_;
            // The offset is reset after SetRange, whose label strings still used the old one.
            DataRef1.xOffs = 0;
            // Listeners get the new window again after the offset reset.
            if (OnXMin != null)
                OnXMin(xMin, true);
            if (OnXMax != null)
                OnXMax(xMax, true);
        }


        /// <summary>
        /// Releases every track array, forces a collection and sets the flag that makes Add,
        /// Insert, AllocMem, SetRange and the other data methods return early.
        /// </summary>
        void SetOutOfMemory()
        {
            SourceData.tracks = null;
            DataRef2.tracks = null;
            GC.Collect();
            // Compares with the previous state so OnOutOfMemory fires only on the transition.
            bool oom = OutOfMemory;
            OutOfMemory = true;
            if ((oom != OutOfMemory) && (OnOutOfMemory != null))
                OnOutOfMemory(this, new EventArgs());
        }

        /// <summary>
        /// Returns true when allocation may go ahead: either no failure is recorded, or the byte
        /// estimate has dropped since the last accepted check, in which case it also collects
        /// garbage and clears the failure flag. Example: a failure recorded at a 1 MB estimate is
        /// cleared by a later check at 0.5 MB.
        /// </summary>
        bool CheckOutOfMemory()
        {
            // Estimate is curData samples times tracks times the struct size.
            long curMemory = GetCurMemory();
            if ((!OutOfMemory) || (curMemory < LastCurMemory))
            {
                if (curMemory < LastCurMemory)
                    GC.Collect();

                LastCurMemory = curMemory;
                OutOfMemory = false;
                return true;
            }

            // Still failed and nothing has shrunk.
            return false;
        }
        
        /// <summary>
        /// Switches the view used for painting and ranging. Data1 points DataRef1 back at the live
        /// store and drops the copy; Data2 copies the first curData samples of every track into
        /// DataRef2 and shows that copy, so Add and Insert can keep writing SourceData while the
        /// display holds still.
        /// </summary>
        void SetToDataBuffer(DataBuffer db)
        {
            // No switching while allocation has failed.
            if (OutOfMemory) return;
            if (db == CurrentDataBuffer) return;
            CurrentDataBuffer = db;
            if (db == DataBuffer.Data1)
            {
                DataRef1 = SourceData;
                DataRef2.tracks = null;
            }
            else
            {
                DataRef2.tracks = new DataTrack[graphCount];

                for (long i = 0; i < graphCount; i++)
                {
                    DataRef2.tracks[i] = new DataTrack();
                    DataRef2.tracks[i].data = new DataPoint[curData];
                    // The copy relies on every SourceData track being at least curData long, which
                    // AllocMem keeps true by resizing all tracks together.
                    for (long j = 0; j < curData; j++)
                        DataRef2.tracks[i].data[j] = SourceData.tracks[i].data[j];
                }
                // The copy keeps the offset it was taken at, so its labels stay correct after
                // later CutAway calls on the live store.
                DataRef2.xOffs = SourceData.xOffs;
                DataRef1 = DataRef2;
            }
        }

        /// <summary>
        /// Sets the x window, notifies listeners, then in Global or Local y mode derives y limits
        /// from the samples in view, and finally refreshes layout and scroll bars. Manual y mode
        /// leaves the y limits alone.
        /// </summary>
        void SetRange(long StartX, long EndX)
        {
            // No ranging without data.
            if (OutOfMemory) return;

            long i, j, k, n;
            double val;
            bool recalc = false;

            xMin = StartX;
            xMax = EndX;
            xDiff = xMax - xMin;
            if (OnXMin != null)
                OnXMin(xMin, true);
            if (OnXMax != null)
                OnXMax(xMax, true);

            // Ranging covers samples k up to n - 1, where k skips the excluded prefix and n stops
            // at the last stored sample. Example: exclude 50, window 0..500, last stored 300 gives
            // samples 50 to 299.
            k = xExcludeRanging > xMin ? xExcludeRanging : xMin;
            n = xLastStored < xMax ? xLastStored : xMax;
            // k is capped at n so an empty interval is skipped instead of running backwards.
            k = Math.Min(k, n);

            // Ranging needs tracks or an offset, the same test DiagramResize uses.
            if ((graphProperties != null) &&
                ((DataRef1.tracks != null) || (DataRef1.xOffs != 0)))
            {
                // Global only widens the current limits, so they never shrink while recording.
                if (yScaleMode == ScaleMode.Global)
                {
                    for (j = 0; j < graphCount; j++)
                    {
                        // Only visible, ranged, primary-axis tracks count.
                        if (graphProperties[j].ShowGraph
                            && graphProperties[j].Range
                            && graphProperties[j].PrimaryYAxis)
                            for (i = k; i < n; i++)
                                if (DataRef1.tracks[j].data[i].state != DataState.Invalid)
                                {
                                    val = DataRef1.tracks[j].data[i].value;
                                    // Values at or beyond the range bounds are ignored, so a
                                    // single outlier cannot stretch the axis past them.
                                    if ((val < yMin) && (val < yRangeMax) && 
                                        (val > yRangeMin))
                                    {
                                        yMin = val;
                                        recalc = true;
                                    }
                                    if ((val > yMax) && (val < yRangeMax) &&
                                        (val > yRangeMin))
                                    {
                                        yMax = val;
                                        recalc = true;
                                    }
                                }
                    }
                    // Padding is applied only when a limit actually moved.
                    if (recalc)
                    {
                        if (yMin < yRangeMin)
                            yMin = yRangeMin;
                        if (yMax > yRangeMax)
                            yMax = yRangeMax;

                        // With more than one decimal the limits get 0.2 of padding; otherwise they
                        // are pushed to whole numbers, e.g. 18.3 becomes 17 through (long)17.8 and
                        // 24.6 becomes 25 through (long)25.1.
                        if (yDecimal > 1)
                        {
                            yMin -= 0.2;
                            yMax += 0.2;
                        }
                        else
                        {
                            yMin = (long)(yMin - 0.5);
                            yMax = (long)(yMax + 0.5);
                        }

                        yDiff = yMax - yMin;
                        if (OnYMin != null)
                            OnYMin(yMin, true);
                        if (OnYMax != null)
                            OnYMax(yMax, true);
                    }
                }
                else
                if (yScaleMode == ScaleMode.Local)
                {
                    // Local starts from inverted limits so the first valid sample sets both. With
                    // no valid sample the limits end as RangeMax - 2r and RangeMin + 2r, and
                    // DiagramResize swaps them back into order.
                    yMin = yRangeMax;
                    yMax = yRangeMin;

                    for (j = 0; j < graphCount; j++)
                        if (graphProperties[j].ShowGraph && graphProperties[j].Range
                            && graphProperties[j].PrimaryYAxis)
                            for (i = k; i < n; i++)
                                if (DataRef1.tracks[j].data[i].state != DataState.Invalid)
                                {
                                    val = DataRef1.tracks[j].data[i].value;
                                    if ((val < yMin) && (val < yRangeMax) && 
                                        (val > yRangeMin))
                                        yMin = val;
                                    if ((val > yMax) && (val < yRangeMax) && 
                                        (val > yRangeMin))
                                        yMax = val;
                                }

                    // Clamps both limits into the allowed range before padding.
                    yMin = Math.Min(Math.Max(yMin, yRangeMin), yRangeMax);
                    yMax = Math.Min(Math.Max(yMax, yRangeMin), yRangeMax);
                    
                    // Pads by two resolution steps, e.g. 0.2 either side at resolution 0.1.
                    yMin = (yMin - (yResolution * 2.0));
                    yMax = (yMax + (yResolution * 2.0));
                    
                    yDiff = yMax - yMin;
                    if (OnYMin != null)
                        OnYMin(yMin, true);
                    if (OnYMax != null)
                        OnYMax(yMax, true);
                }

                // The secondary axis is ranged only when it is shown, with the same two modes on
                // its own fields.
                if (!useOneYAxis)
                {
                if (y2ScaleMode == ScaleMode.Global)
                {
                    for (j = 0; j < graphCount; j++)
                    {
                        if (graphProperties[j].ShowGraph
                            && graphProperties[j].Range
                            && (!graphProperties[j].PrimaryYAxis))
                            for (i = k; i < n; i++)
                                if (DataRef1.tracks[j].data[i].state != DataState.Invalid)
                                {
                                    val = DataRef1.tracks[j].data[i].value;
                                    if ((val < y2Min) && (val < y2RangeMax) && (val > y2RangeMin))
                                    {
                                        y2Min = val;
                                        recalc = true;
                                    }
                                    if ((val > y2Max) && (val < y2RangeMax) && (val > y2RangeMin))
                                    {
                                        y2Max = val;
                                        recalc = true;
                                    }
                                }
                    }
                    if (recalc)
                    {
                        if (y2Min < y2RangeMin)
                            y2Min = y2RangeMin;
                        if (y2Max > y2RangeMax)
                            y2Max = y2RangeMax;

                        if (y2Decimal > 1)
                        {
                            y2Min -= 0.2;
                            y2Max += 0.2;
                        }
                        else
                        {
                            y2Min = (long)(y2Min - 0.5);
                            y2Max = (long)(y2Max + 0.5);
                        }

                        y2Diff = y2Max - y2Min;
                        if (OnYMin != null)
                            OnYMin(y2Min, false);
                        if (OnYMax != null)
                            OnYMax(y2Max, false);
                    }
                }
                else
                if (y2ScaleMode == ScaleMode.Local)
                {
                    y2Min = y2RangeMax;
                    y2Max = y2RangeMin;

                    for (j = 0; j < graphCount; j++)
                        if (graphProperties[j].ShowGraph
                            && graphProperties[j].Range
                            && (!graphProperties[j].PrimaryYAxis))
                            for (i = k; i < n; i++)
                                if (DataRef1.tracks[j].data[i].state != DataState.Invalid)
                                {
                                    val = DataRef1.tracks[j].data[i].value;
                                    if ((val < y2Min) && (val < y2RangeMax) 
                                        && (val > y2RangeMin))
                                        y2Min = val;
                                    if ((val > y2Max) && (val < y2RangeMax) 
                                        && (val > y2RangeMin))
                                        y2Max = val;
                                }

                    y2Min = Math.Min(Math.Max(y2Min, y2RangeMin), y2RangeMax);
                    y2Max = Math.Min(Math.Max(y2Max, y2RangeMin), y2RangeMax);
                    y2Min = (y2Min - (y2Resolution * 2.0));
                    y2Max = (y2Max + (y2Resolution * 2.0));

                    y2Diff = y2Max - y2Min;
                    if (OnYMin != null)
                        OnYMin(y2Min, false);
                    if (OnYMax != null)
                        OnYMax(y2Max, false);
                }
            }
            }
            
            // From now on DiagramResize copies the y limits into the painted values.
            empty = false;

            DiagramResize();

            // Scroll bars follow the new window.
            DiagramRange();
        }

        /// <summary>
        /// Maps the value ranges onto the integer scroll bar positions. The y bars count resolution
        /// steps and are inverted so the top means the maximum. Example: range 0..100 at resolution
        /// 0.1 gives Minimum 0 and Maximum 1000, d = 10, and a window of 20..40 gives LargeChange
        /// 200 and Value 1000 - 200 - 200 = 600.
        /// </summary>
        void DiagramRange()
        {
            try
            {
                double d;
                // A zero range would divide by zero, so that bar is left as it is.
                if (yRangeDiff != 0)
                {
                    try
                    {
                        // Setting Minimum and Maximum can throw for invalid values; the bar then
                        // keeps its old bounds.
                        vScrollBarY1.Minimum = ((int)(yRangeMin / yResolution));
                        vScrollBarY1.Maximum = ((int)(yRangeMax / yResolution));
                    }
                    catch (Exception)
                    { }

                    // Steps of the bar per value unit.
                    d = ((vScrollBarY1.Maximum - vScrollBarY1.Minimum) / yRangeDiff);
                    vScrollBarY1.LargeChange = ((int)(d * yDiff));
                    vScrollBarY1.Value =
                        vScrollBarY1.Maximum - (int)(d * (yMin - yRangeMin))
                            - vScrollBarY1.LargeChange;

                    // An arrow click moves about a tenth of the grid spacing, at least 3 steps.
                    vScrollBarY1.SmallChange = (int)Math.Max(3, d * yDist / 10);
                }
                if (y2RangeDiff != 0)
                {
                    try
                    {
                        vScrollBarY2.Minimum = ((int)(y2RangeMin / y2Resolution));
                        vScrollBarY2.Maximum = ((int)(y2RangeMax / y2Resolution));
                    }
                    catch (Exception)
                    { }

                    d = ((vScrollBarY2.Maximum - vScrollBarY2.Minimum) / y2RangeDiff);
                    vScrollBarY2.LargeChange = ((int)(d * y2Diff));
                    vScrollBarY2.Value =
                        vScrollBarY2.Maximum - (int)(d * (y2Min - y2RangeMin))
                            - vScrollBarY2.LargeChange;

                    vScrollBarY2.SmallChange = (int)Math.Max(2, d * y2Dist / 10);
                }
                // The x bar works in sample indices directly, so d is normally 1.
                if (xRangeDiff != 0)
                {
                    try
                    {
                        scrollBarX.Minimum = ((int)xRangeMin);
                        scrollBarX.Maximum = ((int)xRangeMax);
                    }
                    catch (Exception)
                    { }


                    d = ((scrollBarX.Maximum - scrollBarX.Minimum) / xRangeDiff);
                    scrollBarX.LargeChange = ((int)(d * xDiff));
                    // The thumb starts at the window's first sample.
                    scrollBarX.Value = ((int)(d * xMin));

                    // The arrow step scales with the stored samples in view: 1000 samples on a
                    // 443-pixel control give about 22.
                    long diff = xLastStored < xMax ? xLastStored : xMax;
                    diff -= xMin;
                    scrollBarX.SmallChange = (int)Math.Max(1, (d * diff) / Width * 10);
                }
            }
            catch(Exception)
            { }
        }

        /// <summary>
        /// Any size change recomputes the layout.
        /// </summary>
        private void pictureBox_Resize(object sender, EventArgs e)
        {
            
            DiagramResize();
        }
        /// <summary>
        /// Estimated bytes for 1.2 times maxData samples per track, the length at which CutAway
        /// trims in Overwrite mode.
        /// </summary>
        public long MaxMemory
        {
            get
            {
                return (long)
                    ((double)maxData * 1.2) * graphCount * 
                    DataPoint.GetSizeOfType();
            }
        }

        /// <summary>
        /// Bytes for the initial allocation of initData samples per track.
        /// </summary>
        public long InitMemory
        {
            get
            {
                return initData * graphCount * 
                    DataPoint.GetSizeOfType();
            }
        }

        /// <summary>
        /// Bytes currently allocated, curData samples per track; used by CheckOutOfMemory.
        /// </summary>
        public long GetCurMemory()
        {
            return curData * graphCount * DataPoint.GetSizeOfType();
        }

        /// <summary>
        /// Minimum track length used by Clear and the MaxData setter when they allocate.
        /// </summary>
        public long InitData
        {
            get { return initData; }
            set
            {
                initData = value;
            }
        }

        /// <summary>
        /// Index of the last committed sample; the save methods write samples 0 through this value
        /// inclusive.
        /// </summary>
        public long UsedData
        {
            get { return xLastStored; }
            set { xLastStored = value; }
        }

        /// <summary>
        /// The following properties pass through to the toolbar button and the scroll panels.
        /// </summary>
        public bool EnabledHoldContinue
        {
            get { return toolStripButtonHoldContinue.Enabled; }
            set { toolStripButtonHoldContinue.Enabled = value; }
        }

        public bool EnabledXScaling
        {
            get { return panelX.Enabled; }
            set { panelX.Enabled = value; }
        }

        public bool EnabledYScaling
        {
            get { return panelY.Enabled; }
            set { panelY.Enabled = value; }
        }

        public bool VisibleXScaling
        {
            get { return panelX.Visible; }
            set { panelX.Visible = value; }
        }

        public bool VisibleYScaling
        {
            get { return panelY.Visible; }
            set { panelY.Visible = value; }
        }

        /// <summary>
        /// Stop or Overwrite; read by Add, Insert, CutAway and the XScaleMode setter.
        /// </summary>
        public MemoryMode MemMode
        {
            get { return memoryMode; }
            set { memoryMode = value; }
        }
        /// <summary>
        /// Number of samples dropped by CutAway; the save methods multiply it by XResolution to
        /// write absolute times.
        /// </summary>
        public double XOffs
        {
            get { return SourceData.xOffs; }
        }

        /// <summary>
        /// Set by the host to the time reached so far; UpdateDiagram moves the window end to it in
        /// Local mode.
        /// </summary>
        public double CurrentTime
        {
            get { return currentTime; }
            set { currentTime = value; }
        }

        /// <summary>
        /// In Local mode UpdateDiagram keeps the window start at 0 until CurrentTime reaches this
        /// value.
        /// </summary>
        public double InitialTime
        {
            get { return initialTime; }
            set { initialTime = value; }
        }

        /// <summary>
        /// See xConstDiff; UpdateDiagram turns it on once live scrolling starts.
        /// </summary>
        public bool XConstDiff
        {
            get { return xConstDiff; }
            set { xConstDiff = value; }
        }

        /// <summary>
        /// Converted to and from sample indices; SetRange ignores samples below it when ranging.
        /// </summary>
        public double XExcludeRanging
        {
            get { return xExcludeRanging * xResolution; }
            set { xExcludeRanging = (long)(value / xResolution); }
        }

        /// <summary>
        /// Colour of the dotted grid lines.
        /// </summary>
        public Color GridColor
        {
            get { return gridColor; }
            set { gridColor = value; }
        }

        /// <summary>
        /// Hides the secondary axis panel whenever one axis is used; the assignment inside the
        /// expression also stores the new value.
        /// </summary>
        public bool UseOneYAxis
        {
            get { return useOneYAxis; }
            set { panel1.Visible = !(useOneYAxis = value); }
        }

        /// <summary>
        /// Text shown in brackets above the axes; not used for conversion.
        /// </summary>
        public string PrimaryAxisUnit
        {
            get { return primaryAxisUnit; }
            set { primaryAxisUnit = value; }
        }

        public string SecondaryAxisUnit
        {
            get { return secondaryAxisUnit; }
            set { secondaryAxisUnit = value; }
        }
        /// <summary>
        /// Base clock time for the value box.
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        /// <summary>
        /// Moves the window start. The value is converted to a sample index (0 when the resolution
        /// is not positive) and clamped to xRangeMin; the end either keeps the current width
        /// (XConstDiff) or stays at xMax, clamped to xRangeMax. Example with resolution 0.1, width
        /// 100 and XConstDiff: setting 5.0 gives samples 50..150.
        /// </summary>
        public double XMin
        {
            get { return ((double)xMin) * xResolution; }
            set 
            {
                long tmp = xResolution > 0 ? (long)(value / xResolution) : 0;
                if (tmp < xRangeMin)
                    tmp = xRangeMin;
                long tmp2 = xConstDiff ? tmp + xDiff : xMax;
                if (tmp2 > xRangeMax)
                    tmp2 = xRangeMax;
                
                SetRange(tmp, tmp2);
            }
        }

        /// <summary>
        /// Moves the window end, converted and clamped like XMin (1000 samples when the resolution
        /// is not positive); the start follows at the current width when XConstDiff is set,
        /// otherwise it stays.
        /// </summary>
        public double XMax
        
        {
            get { return ((double)xMax) * xResolution; }
            set 
            {
                long tmp2 = xResolution > 0 ? (long)(value / xResolution) : 1000;
                if (tmp2 > xRangeMax)
                    tmp2 = xRangeMax;

                long tmp = xConstDiff ? tmp2 - xDiff : xMin ;
                if (tmp < xRangeMin)
                    tmp = xRangeMin;

                SetRange(tmp, tmp2);
               
            }
        }

        /// <summary>
        /// Clamps into the y range and raises yMax when needed to keep the order; it only lays out
        /// again, without re-ranging or updating the scroll bar.
        /// </summary>
        public double YMin
        {
            get { return yMin; }
            set 
            { 
                value = Math.Max(value, yRangeMin);
                value = Math.Min(value, yRangeMax);
                yMin = value;
                yMax = Math.Max(yMin, yMax);
                yDiff = yMax - yMin;

                DiagramResize();
            }
        }

        /// <summary>
        /// Mirror of YMin: lowers yMin when needed to keep the order.
        /// </summary>
        public double YMax
        {
            get { return yMax; }
            set 
            {
                value = Math.Max(value, yRangeMin);
                value = Math.Min(value, yRangeMax);
                yMax = value;
                yMin = Math.Min(yMin, yMax);
                
                yDiff = yMax - yMin;

                DiagramResize();
            }
        }

        /// <summary>
        /// Same rules for the secondary axis.
        /// </summary>
        public double Y2Min
        {
            get { return y2Min; }
            set
            {
                value = Math.Max(value, y2RangeMin);
                value = Math.Min(value, y2RangeMax);
                y2Min = value;
                y2Max = Math.Max(y2Min, y2Max);
                y2Diff = y2Max - y2Min;

                DiagramResize();
            }
        }

        public double Y2Max
        {
            get { return y2Max; }
            set
            {
                value = Math.Max(value, y2RangeMin);
                value = Math.Min(value, y2RangeMax);
                y2Max = value;
                y2Min = Math.Min(y2Min, y2Max);
                y2Diff = y2Max - y2Min;

                DiagramResize();
            }
        }

        /// <summary>
        /// Decimal counts; the resolution setters overwrite them.
        /// </summary>
        public long XDecimal
        {
            get { return xDecimal; }
            set { xDecimal = value; }
        }

        public long YDecimal
        {
            get { return yDecimal; }
            set { yDecimal = value; }
        }

        public long Y2Decimal
        {
            get { return y2Decimal; }
            set { y2Decimal = value; }
        }

        
        /// <summary>
        /// The range setters only update the stored span; the window and the scroll bars change on
        /// the next SetRange or DiagramRange.
        /// </summary>
        public long XRangeMin
        {
            get { return xRangeMin; }
            set
            {
                xRangeMin = value;
                xRangeDiff = xRangeMax - xRangeMin;
            }
        }
        public long XRangeMax
        {
            get { return xRangeMax; }
            set
            {
                xRangeMax = value;
                xRangeDiff = xRangeMax - xRangeMin;
            }
        }
        public double YRangeMin
        {
            get { return yRangeMin; }
            set
            {
                yRangeMin = value;
                yRangeDiff = yRangeMax - yRangeMin;
            }
        }
        public double YRangeMax
        {
            get { return yRangeMax; }
            set
            {
                yRangeMax = value;
                yRangeDiff = yRangeMax - yRangeMin;
            }
        }
        public double Y2RangeMin
        {
            get { return y2RangeMin; }
            set
            {
                y2RangeMin = value;
                y2RangeDiff = y2RangeMax - y2RangeMin;
            }
        }
        public double Y2RangeMax
        {
            get { return y2RangeMax; }
            set
            {
                y2RangeMax = value;
                y2RangeDiff = y2RangeMax - y2RangeMin;
            }
        }
        /// <summary>
        /// Builds the x label format from the resolution: one zero per decade below 1, at most
        /// five. Example: 0.1 gives "{0:0.0}" with one decimal, 0.5 also one decimal, and 2 gives
        /// "{0:0}".
        /// </summary>
        public double XResolution
        {
            get { return xResolution; }
            set
            {
                xResolution = value;
                // A dot starts the fraction part only when the resolution is below 1.
                XFormat = value < 1 ? "." : "";
                long i = 5;
                XDecimal = 0;

                while ((value < 1) && (i-- > 0))
                {
                    XFormat += "0";
                    XDecimal++;
                    value = value * 10;
                }

                // Wraps the pattern, e.g. ".0" becomes "{0:0.0}".
                XFormat = "{0:0" + XFormat + "}";
            }
        }

        /// <summary>
        /// Same format building for the primary y axis; it also sets the smallest zoom span to five
        /// steps.
        /// </summary>
        public double YResolution
        {
            get { return yResolution; }
            set
            {
                yResolution = value;
                YFormat = value < 1 ? "." : "";
                long i = 5;
                YDecimal = 0;

                while ((value < 1) && (i-- > 0))
                {
                    YFormat += "0";
                    YDecimal++;
                    value = value * 10;
                }

                YFormat = "{0:0" + YFormat + "}";
                yMinDiff = yResolution * 5;
            }
        }

        /// <summary>
        /// Same for the secondary y axis.
        /// </summary>
        public double Y2Resolution
        {
            get { return y2Resolution; }
            set
            {
                y2Resolution = value;
                Y2Format = value < 1 ? "." : "";
                long i = 5;
                Y2Decimal = 0;

                while ((value < 1) && (i-- > 0))
                {
                    Y2Format += "0";
                    Y2Decimal++;
                    value = value * 10;
                }

                Y2Format = "{0:0" + Y2Format + "}";
                y2MinDiff = y2Resolution * 5;
            }
        }

        /// <summary>
        /// Sets the buffer-full threshold and reallocates the live tracks at the initial length,
        /// discarding all stored samples and the frozen copy. Unlike Clear it does not reset the
        /// counters or mark the new cells Invalid.
        /// </summary>
        public long MaxData
        {
            get { return maxData; }
            set
            {
                maxData = value;
                SourceData.tracks = null;
                DataRef2.tracks = null;
                // At least one growth step, as in Clear.
                curData = Math.Max(initData, dataStep);

                if (CheckOutOfMemory())
                {
                    try
                    {
                        SourceData.tracks = new DataTrack[graphCount];

                        for (long index = 0; index < graphCount; index++)
                        {
                            SourceData.tracks[index] = new DataTrack();
                            SourceData.tracks[index].data = new DataPoint[curData];
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        SetOutOfMemory();
                    }
                }
            }
        }
        /// <summary>
        /// Sets the number of tracks (at least 1) and reallocates every per-track array: the
        /// averaging buffers, default properties, an identity paint order and empty tracks. It has
        /// to run before Clear, GraphProps and PaintOrder, which depend on these lengths.
        /// </summary>
        public int GraphCount
        {
            get { return (int)graphCount; }
            set
            {
                graphCount = value;
                if (graphCount < 1)
                    graphCount = 1;

                // Nothing is reallocated while the memory check fails.
                if (CheckOutOfMemory())
                {
                    try
                    {
                        Add_Sum = new float[graphCount];
                        Add_n = new long[graphCount];
                        graphProperties = new GraphProperties[graphCount];
                        paintOrder = new int[graphCount];
                        SourceData.tracks = new DataTrack[graphCount];

                        for (long index = 0; index < graphCount; index++)
                        {
                            graphProperties[index] = new GraphProperties();
                            SourceData.tracks[index] = new DataTrack();
                            SourceData.tracks[index].data = new DataPoint[curData];
                            // Identity order: track 0 first, the last track on top.
                            paintOrder[index] = (int)index;
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        SetOutOfMemory();
                    }
                }

                DiagramResize();
            }
        }

        /// <summary>
        /// Replacing the array takes effect only when its length matches GraphCount; other lengths
        /// are ignored without notice.
        /// </summary>
        public GraphProperties[] GraphProps
        {
            get { return graphProperties; }
            set
            {
                if (value.Length == graphCount)
                {
                    graphProperties = value;
                    DiagramResize();
                }
            }
        }

        /// <summary>
        /// Changes the x mode and the Hold/Continue button; the change event fires only when the
        /// mode really changes.
        /// </summary>
        public ScaleMode XScaleMode
        {
            get { return xScaleMode; }
            set
            {
                if (xScaleMode != value)
                {
                    xScaleMode = value;
                    // Manual: the button offers "C" (Continue), and if the buffer has filled in
                    // Overwrite mode the view switches to the frozen copy so trimming does not
                    // move the data under the user.
                    if (xScaleMode == ScaleMode.Manual)
                    {
                        toolStripButtonHoldContinue.Text = "C";
                        toolStripButtonHoldContinue.ToolTipText = "Continue";
                        toolStripButtonHoldContinue.Checked = false;

                        // Freezing in Overwrite mode keeps the shown samples still while CutAway
                        // shifts the live store.
                        if (maxBufferSizeReached && 
                            (memoryMode == MemoryMode.Overwrite))
                            SetToDataBuffer(DataBuffer.Data2);
                    }
                    else
                    if (xScaleMode == ScaleMode.Local)
                    {
                        // Local: back to following the live data; the value box is hidden since
                        // its sample index would no longer match.
                        toolStripButtonHoldContinue.Text = "H";
                        toolStripButtonHoldContinue.ToolTipText = "Hold";
                        toolStripButtonHoldContinue.Checked = true;
                        paintInfo = false;
                        SetToDataBuffer(DataBuffer.Data1);
                    }
                    if (OnXScaleModeChanged != null)
                        OnXScaleModeChanged(xScaleMode, true);
                }
            }
        }
        /// <summary>
        /// Sets the primary y mode and its toolbar buttons; the limits are recomputed by the next
        /// SetRange, not here.
        /// </summary>
        public ScaleMode YScaleMode
        {
            get { return yScaleMode; }
            set
            {
                yScaleMode = value;
                if (yScaleMode == ScaleMode.Manual)
                {
                    toolStripButtonLocal.Checked = false;
                    toolStripButtonGlobal.Checked = false;
                }
                else
                if (yScaleMode == ScaleMode.Local)
                {
                    toolStripButtonLocal.Checked = true;
                    toolStripButtonGlobal.Checked = false;
                }
                else
                if (yScaleMode == ScaleMode.Global)
                {
                    toolStripButtonLocal.Checked = false;
                    toolStripButtonGlobal.Checked = true;
                }
                if (OnYScaleModeChanged != null)
                    OnYScaleModeChanged(yScaleMode, true);
                DiagramResize();
            }
        }

        /// <summary>
        /// Same for the secondary axis, reported with false.
        /// </summary>
        public ScaleMode Y2ScaleMode
        {
            get { return y2ScaleMode; }
            set
            {
                y2ScaleMode = value;
                if (y2ScaleMode == ScaleMode.Manual)
                {
                    toolStripButton_Y2local.Checked = false;
                    toolStripButton_Y2global.Checked = false;
                }
                else
                if (y2ScaleMode == ScaleMode.Local)
                {
                    toolStripButton_Y2local.Checked = true;
                    toolStripButton_Y2global.Checked = false;
                }
                else
                if (y2ScaleMode == ScaleMode.Global)
                {
                    toolStripButton_Y2local.Checked = false;
                    toolStripButton_Y2global.Checked = true;
                }
                if (OnYScaleModeChanged != null)
                    OnYScaleModeChanged(y2ScaleMode, false);
                DiagramResize();
            }
        }

        /// <summary>
        /// Only stored and reported; drawing does not read it here.
        /// </summary>
        public bool YScaleModeExt
        {
            get { return yScaleModeExt; }
            set
            {
                yScaleModeExt = value;

                if (OnYScaleModeChanged != null)
                    OnYScaleModeChanged(yScaleMode, true);
                DiagramResize();
            }
        }

        public bool Y2ScaleModeExt
        {
            get { return y2ScaleModeExt; }
            set
            {
                y2ScaleModeExt = value;

                if (OnYScaleModeChanged != null)
                    OnYScaleModeChanged(y2ScaleMode, false);
                DiagramResize();
            }
        }

        /// <summary>
        /// Sets the drawing order; an array of the wrong length is ignored.
        /// </summary>
        public int[] PaintOrder
        {
            set
            {
                if (value.Length == graphCount)
                {
                    paintOrder = value;
                    DiagramResize();
                }
            }
        }

        /// <summary>
        /// Public zoom methods reuse the toolbar handlers so both paths behave alike.
        /// </summary>
        public void XZoomFull()
        {
            toolStripButtonXZoomFull_Click(this, new EventArgs()); ;
        }

        public void XZoomIn()
        {
            toolStripButtonXZoomIn_Click(this, new EventArgs()); ;
        }

        public void XZoomOut()
        {
            toolStripButtonXZoomOut_Click(this, new EventArgs()); ;
        }

        public void YZoomFull()
        {
            toolStripButtonYZoomFull_Click(this, new EventArgs()); ;
        }

        public void YZoomIn()
        {
            toolStripButtonYZoomIn_Click(this, new EventArgs()); ;
        }

        public void YZoomOut()
        {
            toolStripButtonYZoomOut_Click(this, new EventArgs()); ;
        }

        private void toolStripX_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        private void toolStripY1Zoom_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        /// <summary>
        /// The G and L buttons switch the primary y mode.
        /// </summary>
        private void toolStripButtonGlobal_Click(object sender, EventArgs e)
        {
            YScaleMode = ScaleMode.Global;
        }

        private void toolStripButtonLocal_Click(object sender, EventArgs e)
        {
            YScaleMode = ScaleMode.Local;
        }

        /// <summary>
        /// Toggles between Manual (hold) and Local (continue); Global is left unchanged.
        /// </summary>
        private void toolStripButtonHoldContinue_Click(object sender, EventArgs e)
        {
            if (xScaleMode == ScaleMode.Manual)
                XScaleMode = ScaleMode.Local;
            else
            if (xScaleMode == ScaleMode.Local)
                XScaleMode = ScaleMode.Manual;
        }

        /// <summary>
        /// Dragging the x bar holds the view, converts the thumb position to a sample window of the
        /// current width and applies it. A position that would push the window past the end is
        /// pulled back and nothing else happens on that event.
        /// </summary>
        private void scrollBarX_Scroll(object sender, ScrollEventArgs e)
        {
            XScaleMode = ScaleMode.Manual;
            // With the x bar in sample units d is normally 1, so start is the thumb value.
            double d = (scrollBarX.Maximum - scrollBarX.Minimum) / xRangeDiff;
            long start = (long)(e.NewValue / d);
            long end = start + (long)(scrollBarX.LargeChange / d);

            if (e.NewValue + scrollBarX.LargeChange > scrollBarX.Maximum)
            {
                e.NewValue = scrollBarX.Maximum - scrollBarX.LargeChange;
                return;
            }

            // Applied only when both ends move, which skips events where the thumb stayed put.
            if ((start != xMin) && (end != xMax))
                SetRange(start, end);
        }

        /// <summary>
        /// Holds the view and keeps the middle half of the window: 100..500 becomes 200..400.
        /// Listeners get the new limits in x units.
        /// </summary>
        private void toolStripButtonXZoomIn_Click(object sender, EventArgs e)
        {
            XScaleMode = ScaleMode.Manual;
            if (xDiff * 1000 > pictureBox.ClientRectangle.Width / 10)
                SetRange(xMin + xDiff / 4, xMax - xDiff / 4);

            if (OnXRangeMin != null)
                OnXRangeMin(xMin * xResolution, true);
            if (OnXRangeMax != null)
                OnXRangeMax(xMax * xResolution, true);
        }

        /// <summary>
        /// Holds the view and widens by half the width each side, clamped to the range: 200..400
        /// becomes 100..500.
        /// </summary>
        private void toolStripButtonXZoomOut_Click(object sender, EventArgs e)
        {
            XScaleMode = ScaleMode.Manual;
            long start = xMin - xDiff / 2;
            long end = xMax + xDiff / 2;

            if (start < xRangeMin)
                start = xRangeMin;
            if (end > xRangeMax)
                end = xRangeMax;

            SetRange(start, end);
        }

        /// <summary>
        /// Holds the view and shows the whole range.
        /// </summary>
        private void toolStripButtonXZoomFull_Click(object sender, EventArgs e)
        {
            XScaleMode = ScaleMode.Manual;
            SetRange(xRangeMin, xRangeMax);
        }

        /// <summary>
        /// Converts the y bar position back to limits, the inverse of DiagramRange: position 600
        /// with Maximum 1000, LargeChange 200 and d 10 gives 20..40. Scrolling switches the axis to
        /// Manual.
        /// </summary>
        private void vScrollBarY1_Scroll(object sender, ScrollEventArgs e)
        {
            double d, min, max;
            long newValue = e.NewValue;

            // The thumb may not pass the bottom end.
            if (newValue > vScrollBarY1.Maximum - vScrollBarY1.LargeChange)
                newValue = vScrollBarY1.Maximum - vScrollBarY1.LargeChange;

            try
            {
                d = (vScrollBarY1.Maximum - vScrollBarY1.Minimum) / yRangeDiff;
                min = yRangeMin + (vScrollBarY1.Maximum - newValue - vScrollBarY1.LargeChange) / d;

                // A zero thumb would give a zero span, so it is raised to 1 step before max is
                // computed.
                if (vScrollBarY1.LargeChange == 0)
                    vScrollBarY1.LargeChange = 1;

                max = min + vScrollBarY1.LargeChange / d;

                if ((min != yMin) || (max != yMax))
                {
                    yMax = max;
                    yMin = min;
                    yDiff = yMax - yMin;

                    // In Local mode the YScaleMode setter below lays out instead, so one layout is
                    // skipped here.
                    if (yScaleMode != ScaleMode.Local)
                        DiagramResize();

                    if (yScaleMode != ScaleMode.Manual)
                    {
                        YScaleMode = ScaleMode.Manual;
                        if (OnYScaleModeChanged != null)
                            OnYScaleModeChanged(yScaleMode, true);
                    }
                    if (OnYMin != null)
                        OnYMin(yMin, true);
                    if (OnYMax != null)
                        OnYMax(yMax, true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps the middle half of the y span, e.g. 20..40 becomes 25..35, but only while the span
        /// exceeds the minimum by at least one step, and never narrower than yMinDiff. The bar is
        /// then synced and the axis held in Manual.
        /// </summary>
        private void toolStripButtonYZoomIn_Click(object sender, EventArgs e)
        {
            if (yDiff > yMinDiff + yResolution)
            {
                yMax -= yDiff / 4;
                yMin += yDiff / 4;

                if (yMax - yMin < yMinDiff)
                    yMax = yMin + yMinDiff;

                yDiff = yMax - yMin;
                // A zero span falls back to yMinDiff, for the scroll bar arithmetic below.
                if (yDiff == 0)
                    yDiff = yMinDiff;

                DiagramResize();
            }

            // Bar errors, for instance from a zero range, are ignored.
            try
            {
                double d = (vScrollBarY1.Maximum - vScrollBarY1.Minimum) / yRangeDiff;
                vScrollBarY1.LargeChange = (int)(d * yDiff);
                vScrollBarY1.Value = vScrollBarY1.Maximum - (int)(d * (yMin - yRangeMin)) - vScrollBarY1.LargeChange;
            }
            catch (Exception)
            {
            }

            if (yScaleMode != ScaleMode.Manual)
            {
                YScaleMode = ScaleMode.Manual;
                if (OnYScaleModeChanged != null)
                    OnYScaleModeChanged(yScaleMode, true);
            }
            if (OnYMin != null)
                OnYMin(yMin, true);
            if (OnYMax != null)
                OnYMax(yMax, true);
        }

        /// <summary>
        /// Widens by half the span each side, clamped to the range: 20..40 becomes 10..50.
        /// </summary>
        private void toolStripButtonYZoomOut_Click(object sender, EventArgs e)
        {
            yMax += yDiff / 2;
            yMin -= yDiff / 2;

            if (yMax > yRangeMax)
                yMax = yRangeMax;
            if (yMin < yRangeMin)
                yMin = yRangeMin;

            yDiff = yMax - yMin;
            if (yDiff == 0)
                yDiff = yMinDiff;

            DiagramResize();

            try
            {
                double d = (vScrollBarY1.Maximum - vScrollBarY1.Minimum) / yRangeDiff;
                vScrollBarY1.LargeChange = (int)(d * yDiff);
                vScrollBarY1.Value = vScrollBarY1.Maximum - (int)(d * (yMin - yRangeMin)) - vScrollBarY1.LargeChange;
            }
            catch (Exception)
            {
            }

            if (yScaleMode != ScaleMode.Manual)
            {
                YScaleMode = ScaleMode.Manual;
                if (OnYScaleModeChanged != null)
                    OnYScaleModeChanged(yScaleMode, true);
            }
            if (OnYMin != null)
                OnYMin(yMin, true);
            if (OnYMax != null)
                OnYMax(yMax, true);
        }

        /// <summary>
        /// Shows the whole y range; the thumb covers the whole bar.
        /// </summary>
        private void toolStripButtonYZoomFull_Click(object sender, EventArgs e)
        {
            yMax = yRangeMax;
            yMin = yRangeMin;
            yDiff = yMax - yMin;

            DiagramResize();

            vScrollBarY1.LargeChange = vScrollBarY1.Maximum - vScrollBarY1.Minimum;
            vScrollBarY1.Value = vScrollBarY1.Maximum;

            if (yScaleMode != ScaleMode.Manual)
            {
                YScaleMode = ScaleMode.Manual;
                if (OnYScaleModeChanged != null)
                    OnYScaleModeChanged(yScaleMode, true);
            }
            if (OnYMin != null)
                OnYMin(yMin, true);
            if (OnYMax != null)
                OnYMax(yMax, true);
        }

        /// <summary>
        /// The secondary range buttons have no click handlers of their own; the strip dispatches by
        /// item Name.
        /// </summary>
        private void toolStripY2Range_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Name == "toolStripButton_Y2global")
                Y2ScaleMode = ScaleMode.Global;
            if (e.ClickedItem.Name == "toolStripButton_Y2local")
                Y2ScaleMode = ScaleMode.Local;
        }

        /// <summary>
        /// Secondary version of the y scroll mapping; a resulting span not above y2MinDiff plus one
        /// step is rolled back to the previous limits.
        /// </summary>
        private void vScrollBarY2_Scroll(object sender, ScrollEventArgs e)
        {
            double oldDiff, oldMin, oldMax, d, min, max;
            long newValue = e.NewValue;

            if (newValue > vScrollBarY2.Maximum - vScrollBarY2.LargeChange)
                newValue = vScrollBarY2.Maximum - vScrollBarY2.LargeChange;

            try
            {
                d = (vScrollBarY2.Maximum - vScrollBarY2.Minimum) / y2RangeDiff;
                min = y2RangeMin + (vScrollBarY2.Maximum - newValue - vScrollBarY2.LargeChange) / d;

                if (vScrollBarY2.LargeChange == 0)
                    vScrollBarY2.LargeChange = 1;

                max = min + vScrollBarY2.LargeChange / d;

                if ((min != y2Min) || (max != y2Max))
                {
                    oldDiff = y2Diff;
                    oldMin = y2Min;
                    oldMax = y2Max;

                    y2Max = max;
                    y2Min = min;
                    y2Diff = y2Max - y2Min;

                    if (!(y2Diff > y2MinDiff + y2Resolution))
                    {
                        y2Diff = oldDiff;
                        y2Min = oldMin;
                        y2Max = oldMax;
                    }

                    if (y2ScaleMode != ScaleMode.Local)
                        DiagramResize();

                    if (y2ScaleMode != ScaleMode.Manual)
                    {
                        Y2ScaleMode = ScaleMode.Manual;
                        if (OnYScaleModeChanged != null)
                            OnYScaleModeChanged(y2ScaleMode, false);
                    }
                    if (OnYMin != null)
                        OnYMin(y2Min, false);
                    if (OnYMax != null)
                        OnYMax(y2Max, false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles all three secondary zoom buttons by item Name. Full shows the whole range; in
        /// and out use the same factors as the primary axis, but are applied only while the current
        /// span exceeds y2MinDiff plus one step, and a result at or below that is rolled back.
        /// </summary>
        private void toolStripY2Zoom_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Name == "toolStripButton_Y2ZoomFull")
            {
                y2Max = y2RangeMax;
                y2Min = y2RangeMin;
                y2Diff = y2Max - y2Min;

                DiagramResize();

                vScrollBarY2.LargeChange = vScrollBarY2.Maximum - vScrollBarY2.Minimum;
                vScrollBarY2.Value = vScrollBarY2.Maximum;

                if (y2ScaleMode != ScaleMode.Manual)
                {
                    Y2ScaleMode = ScaleMode.Manual;
                    if (OnYScaleModeChanged != null)
                        OnYScaleModeChanged(y2ScaleMode, false);
                }
            }
            else
            {
                // An unknown item name leaves max and min at 0, which is then clamped into the
                // range.
                double max = 0;
                double min = 0;

                if (e.ClickedItem.Name == "toolStripButton_Y2ZoomOut")
                {
                    max = y2Max + y2Diff / 2;
                    min = y2Min - y2Diff / 2;
                }
                if (e.ClickedItem.Name == "toolStripButton_Y2ZoomIn")
                {
                    max = y2Max - y2Diff / 4;
                    min = y2Min + y2Diff / 4;
                }

                if (max > y2RangeMax)
                    max = y2RangeMax;
                if (min < y2RangeMin)
                    min = y2RangeMin;

                if (y2Diff > y2MinDiff + y2Resolution)
                {
                    double oldDiff = y2Diff;
                    double oldMin = y2Min;
                    double oldMax = y2Max;

                    y2Max = max;
                    y2Min = min;

                    // Enforces the smallest span before the rollback check.
                    if (y2Max - y2Min < y2MinDiff)
                        y2Max = y2Min + y2MinDiff;

                    y2Diff = y2Max - y2Min;
                    if (y2Diff <= 0)
                        y2Diff = y2MinDiff;

                    if (!(y2Diff > y2MinDiff + y2Resolution))
                    {
                        y2Diff = oldDiff;
                        y2Min = oldMin;
                        y2Max = oldMax;
                    }

                    DiagramResize();
                }

                // Syncs the bar even when the limits were rolled back.
                try
                {
                    double d = (vScrollBarY2.Maximum - vScrollBarY2.Minimum) / y2RangeDiff;
                    vScrollBarY2.LargeChange = (int)(d * y2Diff);
                    vScrollBarY2.Value = vScrollBarY2.Maximum - (int)(d * (y2Min - y2RangeMin)) - vScrollBarY2.LargeChange;
                }
                catch (Exception)
                {
                }

                if (y2ScaleMode != ScaleMode.Manual)
                {
                    Y2ScaleMode = ScaleMode.Manual;
                    if (OnYScaleModeChanged != null)
                        OnYScaleModeChanged(y2ScaleMode, false);
                }
            }

            if (OnYMin != null)
                OnYMin(y2Min, false);
            if (OnYMax != null)
                OnYMax(y2Max, false);
        }

        /// <summary>
        /// Starts at most one double-click worker at a time.
        /// </summary>
        private void pictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!this.TriggeredSnapshotDoubleClickLoaderProcessON)
            {
                this.TriggeredSnapshotDoubleClickLoaderProcess = new Thread(new ThreadStart(TriggeredSnapshotDoubleClickLoaderProcessFunc));
                this.TriggeredSnapshotDoubleClickLoaderProcess.Start();
                this.TriggeredSnapshotDoubleClickLoaderProcessON = true;
            }
        }

        /// <summary>
        /// A click starts the loader worker if none is running and queues the position for marker
        /// hit testing in the next paint. Separately, a click inside the plot in Manual mode opens
        /// the value box there, and one outside closes it.
        /// </summary>
        private void pictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (!this.TriggeredSnapshotLoaderProcessON)
            {
                this.TriggeredSnapshotLoaderProcess = new Thread(new ThreadStart(TriggeredSnapshotLoaderProcessFunc));
                this.TriggeredSnapshotLoaderProcess.Start();
                this.TriggeredSnapshotLoaderProcessON = true;
                // Position and request are recorded only when a new worker starts, so clicks while
                // one is running are not hit-tested.
                this.currentMouseClickPosition = new Point(e.X, e.Y);
                this.MouseClickRequest = true;
            }

            Point p = e.Location;
            Rectangle r = new Rectangle(Origin.X, EndP.Y, EndP.X - Origin.X, Origin.Y - EndP.Y);

            // The rectangle is the plot area between the corners.
            if (r.Contains(p))
            {
                pInfo = p;
                if (xScaleMode == ScaleMode.Manual)
                    paintInfo = true;
                else
                    paintInfo = false;
                // The repaint runs SmartLine, which handles the queued click.
                pictureBox.Invalidate();
                return;
            }

            paintInfo = false;
            pictureBox.Invalidate();
        }

        /// <summary>
        /// Adds one value per track at time x. Calls that round to the same sample are averaged;
        /// when the index moves on, the mean is stored at the previous index and any gap to the
        /// last stored sample is filled linearly. It does not set the cell states.
        /// </summary>
        private void Add(double x, double[] y)
        {
            if (OutOfMemory) return;
            try
            {
                // Rounds to the nearest sample: at resolution 0.1, x 1.04 gives 10 and 1.06 gives
                // 11, minus the trimmed offset.
                long t = (long)((x / xResolution) + 0.5) - SourceData.xOffs;

                long i, j;

                // Same sample as the previous call: accumulate.
                if (t == xLast)
                {
                    for (j = 0; j < graphCount; j++)
                    {
                        Add_Sum[j] = Add_Sum[j] + (float)y[j];
                        Add_n[j]++;
                    }
                }
                else
                {
                    // Makes sure the index being committed fits in the arrays.
                    AllocMem(xLast);


                    for (j = 0; j < graphCount; j++)
                    {
                        try
                        {
                            // A ref local writes straight into the array element instead of a copy
                            // of the struct.
                            ref DataPoint dp =
                                ref SourceData.tracks[j].data[xLast];

                            // Stores the mean; with nothing accumulated it stores the current
                            // value.
                            dp.value = Add_n[j] > 0 ?
                                Add_Sum[j] / Add_n[j] : (float)y[j];

                            NewValidData = true;
                        }
                        catch (Exception)
                        {
                        }

                        // The current value starts the sum for the new index.
                        Add_Sum[j] = (float)y[j];
                        Add_n[j] = 1;
                    }

                    // Gap fill: with index 10 holding 2.0 and index 13 getting 5.0, a = 1 and b =
                    // -8, so 11 and 12 get 3 and 4.
                    long diff = xLast - xLastStored;
                    if (diff > 1)
                    {
                        for (j = 0; j < graphCount; j++)
                        {
                            double a = (SourceData.tracks[j].data[xLast].value -
                                       SourceData.tracks[j].data[xLastStored].value) /
                                       diff;

                            double b = SourceData.tracks[j].data[xLast].value -
                                       a * xLast;

                            for (i = xLastStored + 1; i < xLast; i++)
                                SourceData.tracks[j].data[i].value =
                                    (float)(i * a + b);
                        }
                    }
                    // The committed index is now the end of stored data.
                    xLastStored = xLast;
                }

                // In Local mode the scroll range grows with the data.
                if ((xScaleMode == ScaleMode.Local) && (xLast > xRangeMax))
                {
                    xRangeMax = xLast;
                    xRangeDiff = xRangeMax - xRangeMin;
                }
                xLast = t;
                // Past the threshold: Stop notifies the host; Overwrite freezes a held view the
                // first time.
                if (xLast > maxData)
                {
                    switch (memoryMode)
                    {
                        case MemoryMode.Stop:
                            if (OnBufferFull != null)
                                OnBufferFull(this, new EventArgs());
                            break;
                        case MemoryMode.Overwrite:
                            if ((!maxBufferSizeReached) && (xScaleMode == 
                                ScaleMode.Manual))
                                SetToDataBuffer(DataBuffer.Data2);
                            break;
                    }
                    maxBufferSizeReached = true;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Stores one value for one track at time x and marks it Valid. Later cells up to LastIndex
        /// become Invalid, and the gap back to the previous Valid cell is filled linearly with
        /// Interpolated values; with no earlier value at all, the cells from 0 take this value.
        /// </summary>
        public void Insert(long index, double x, double y, string triggerfilename)
        {
            if (OutOfMemory) return;
            long i, j, k, n;
            double a, b;
            // The track lookup lies outside the try, so index must be a valid track number.
            DataTrack track = SourceData.tracks[index];

            try
            {
                // Same rounding as Add: nearest sample minus the trimmed offset.
                long t = (long)((x / xResolution) + 0.5) - SourceData.xOffs;

                AllocMem(t);


                try
                {
                    String storedSnapshotFilename = null;

                    // An existing identifier is kept when the new call passes null, so rewriting a
                    // value keeps its marker.
                    storedSnapshotFilename = track.data[t].TriggerSnapshotFilename;

                    track.data[t].value = (float)y;
                    track.data[t].state = DataState.Valid;

                    if (triggerfilename != null)
                    {
                        track.data[t].TriggerSnapshotFilename = triggerfilename;
                    }
                    else
                    {
                        track.data[t].TriggerSnapshotFilename = storedSnapshotFilename;
                    }
                    // A rewritten sample loses any cached thumbnail.
                    track.data[t].BitmapIndex = -1;
                    track.data[t].ShowThumbnail = false;

                    NewValidData = true;
                }
                catch (Exception)
                {

                }

                // Example: LastIndex 50 and t 40 mark cells 41 to 49 Invalid.
                if (t + 1 < track.LastIndex)
                {
                    for (k = t + 1; k < track.LastIndex; k++)
                        track.data[k].state = DataState.Invalid;
                }

                // The next Insert compares against this index.
                track.LastIndex = t;

                // Walks back to the nearest Valid cell, stopping at 0 even if that cell is not
                // Valid.
                for (j = t - 1; (j > 0) && (track.data[j].state != DataState.Valid); j--) ;
                if (j >= 0)
                {
                    n = t - j;
                    // Example: t 10 and last Valid cell 6 give n = 4 and a slope over 4 steps;
                    // cells 7 to 9 become Interpolated.
                    if ((track.data[j].state == DataState.Valid) && (n > 1))
                    {
                        a = (double) (track.data[t].value - track.data[j].value) / n;
                        b = track.data[t].value - a * t;

                        for (k = j + 1; k < t; k++)
                        {
                            track.data[k].value = (float)(k * a + b);
                            track.data[k].state = DataState.Interpolated;
                        }
                    }
                    else 
                        if ((j == 0) && (track.data[j].state == DataState.Invalid) && ( n >=1 ))
                    {
                        // No earlier value: the cells from 0 to t - 1 take the value at t.
                        for (k = j; k < t; k++)
                        {
                            track.data[k].value = track.data[t].value;
                            track.data[k].state = DataState.Interpolated;
                        }
                    }
                }
                // xLast and xLastStored are shared by all tracks.
                xLast = xLastStored = t;
                // Same range extension and threshold handling as Add.
                if ((xScaleMode == ScaleMode.Local) && (t > xRangeMax))
                {
                    xRangeMax = t;
                    xRangeDiff = xRangeMax - xRangeMin;
                }
                if (t > maxData)
                {
                    switch (memoryMode)
                    {
                        case MemoryMode.Stop:
                            if (OnBufferFull != null)
                                OnBufferFull(this, new EventArgs());
                            break;
                        case MemoryMode.Overwrite:
                            if ((!maxBufferSizeReached) && (xScaleMode == ScaleMode.Manual))
                                SetToDataBuffer(DataBuffer.Data2);
                            break;
                    }
                    maxBufferSizeReached = true;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Grows every track so index newVal fits, in whole steps of dataStep, and marks the new
        /// cells Invalid.
        /// </summary>
        void AllocMem(long newVal)
        {
            if (OutOfMemory) return;
            long i, j;
            
            if (newVal >= curData)
            {
                // Example: curData 300, step 300 and newVal 750 give 300 + (450 / 300 + 1) * 300 =
                // 900.
                long newMem = curData + ((newVal - curData) / dataStep + 1) * dataStep;
                try
                {
                    for (j = 0; j < graphCount; j++)
                    {
                        // The int cast limits a track to the maximum int length.
                        Array.Resize(ref SourceData.tracks[j].data, (int)newMem);
                        for (i = curData; i < newMem; i++)
                            SourceData.tracks[j].data[i].state = DataState.Invalid;
                    }
                    // All tracks are resized before curData changes, so their lengths stay equal.
                    curData = newMem;
                }
                catch (OutOfMemoryException)
                {
                    SetOutOfMemory();
                }
            }
        }

        /// <summary>
        /// In Overwrite mode, once the last index passes 1.2 times maxData, shifts every track so
        /// the newest maxData samples remain and adds the shift to xOffs. The 20 percent margin
        /// means trimming happens in batches instead of on every sample.
        /// </summary>
        void CutAway()
        {
            if (OutOfMemory) return;
            long i, j, k;
            DataTrack track;

            try
            {
                if ((xLast > (maxData * 1.2)) &&
                    (memoryMode == MemoryMode.Overwrite))
                {
                    // Example: maxData 1000 and xLast 1250 give k = 250; samples 250..1249 move to
                    // 0..999 and cells 1000..1250 become Invalid.
                    k = xLast - maxData;
                    if (k > 0)
                    {
                        for (i = 0; i < graphCount; i++)
                        {
                            track = SourceData.tracks[i];
                            for (j = 0; j < xLast - k; j++)
                            {
                                track.data[j] = track.data[j + k];
                            }
                            for (; j < xLast + 1; j++)
                                track.data[j].state = DataState.Invalid;
                            track.LastIndex -= k;
                        }

                        // The offset keeps absolute times unchanged for labels and saving.
                        SourceData.xOffs += k;
                        xLast -= k;
                        xLastStored -= k;
                        // Only the live view's window moves; a frozen copy keeps its own data and
                        // window.
                        if (CurrentDataBuffer == DataBuffer.Data1)
                        {
                            xRangeMax -= k;
                            xRangeDiff = xRangeMax - xRangeMin;

                            if (xMax < 0)
                                xMax = (long)(CurrentTime);
                            // When the window end passes the trimmed range it shifts left by k,
                            // with the start moving only while it is above 0.
                            if (xMax > xRangeMax)
                            {
                                if (xMin > 0)
                                    xMin -= k;
                                xMax -= k;
                                xDiff = xMax - xMin;
                                if (OnXMin != null)
                                    OnXMin(xMin, true);
                                if (OnXMax != null)
                                    OnXMax(xMax, true);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Copies the display settings of GraphProps into track i, taking the name from Name; Index
        /// and GroupIndex are kept. An index outside the array is ignored.
        /// </summary>
        public void CopyGraphProps(long i, GraphProperties GraphProps, String Name)
        {
            if ((graphProperties != null) &&
                (i < graphProperties.Length) &&
                (graphProperties[i] != null))
            {
                graphProperties[i].Name = Name;
                graphProperties[i].LocalName = GraphProps.LocalName;
                graphProperties[i].ShowGraph = GraphProps.ShowGraph;
                graphProperties[i].ShowName = GraphProps.ShowName;
                graphProperties[i].ShowDigital = GraphProps.ShowDigital;
                graphProperties[i].ShowGraph = GraphProps.ShowGraph;
                graphProperties[i].Range = GraphProps.Range;
                graphProperties[i].PenWidth = GraphProps.PenWidth;
                graphProperties[i].PenColor = GraphProps.PenColor;
                graphProperties[i].PrimaryYAxis = GraphProps.PrimaryYAxis;
            }
        }

        /// <summary>
        /// Called by the host after new data: positions the x window for the current mode and then
        /// trims old data. In Local mode the window starts at 0 until InitialTime is reached, then
        /// it switches to a constant width and its end follows CurrentTime.
        /// </summary>
        public void UpdateDiagram()
        {
            switch (XScaleMode)
            {
                // Global pins the window start to 0.
                case ScaleMode.Global: XMin = 0; break;
                case ScaleMode.Local:
                    if (!XConstDiff)
                    {
                        if (CurrentTime < InitialTime)
                            XMin = 0;
                        else
                        {
                            // From here on the window keeps its width and slides.
                            XConstDiff = true;
                            XMax = CurrentTime;
                        }
                    }
                    else if (CurrentTime > XMax)
                        XMax = CurrentTime;
                    else
                        XMax = XMax;
                    break;
            }
            // Trimming runs after the window update in every mode; it acts only in Overwrite mode.
            CutAway();
        }

        /// <summary>
        /// Reads from the live store, not the frozen view, and returns the sample's identifier
        /// through the ref parameter.
        /// </summary>
        private double GetData(long index, long x, ref string TriggerSnapshotFilename)
        {
            TriggerSnapshotFilename = SourceData.tracks[index].data[x].TriggerSnapshotFilename;
            return !OutOfMemory ? SourceData.tracks[index].data[x].value : 0f;
        }

        /// <summary>
        /// Writes the tab-separated text format: a bracketed header line, the caller's header text,
        /// date, time, unit, resolution and track count lines, a column title line, one row per
        /// sample from 0 to UsedData, and a dashed footer line that LoadData stops at.
        /// </summary>
        public bool SaveData(string Filename, short TemprangeDecimal, DateTime StartDateTime, string unit, string header)
        {
            long i, j;
            double time;
            TimeSpan ts;
            StreamWriter sw = null;
            CultureInfo oldCulture = Application.CurrentCulture;
            // The "de-DE" culture is used while writing so dates, times and decimals follow its
            // separators; the old culture is restored after the file is closed.
            Application.CurrentCulture = new CultureInfo("de-DE");
            string timeSeparator = Application.CurrentCulture.DateTimeFormat.TimeSeparator;
            string decimalSeparator = Application.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string format = "HH:mm:ss";
            string snapshotName, snapshotFilename;
            int snapshotGraph = 0;
            snapshotFilename = null;
            snapshotName = null;

            try
            {
                // Encoding.Default is the system's default encoding.
                sw = new StreamWriter(Filename, false, Encoding.Default);
                // LoadData requires this first line to split into a name and a version of at least
                // 1.1.
                sw.WriteLine("[Connect DataFile][1.2]");
                // Written as-is; it should end in a newline so the date line starts on its own
                // line.
                sw.Write(header);
                sw.WriteLine(string.Format("Date:\t{0}", StartDateTime.ToShortDateString()));
                sw.WriteLine(string.Format("Time:\t{0}", StartDateTime.ToString(format)));
                sw.WriteLine(string.Format("Unit:\t{0}", unit));
                sw.WriteLine(string.Format("Resolution:\t{0}", XResolution.ToString()));
                sw.WriteLine(string.Format("Values:\t{0}", GraphCount));
                sw.Write("Time\t");

                GraphProperties[] gp = GraphProps;
                for (i = 0; i < GraphCount; i++)
                    sw.Write(gp[i].Name + "\t");

                if (ContainsSnapshots)
                {
                    sw.Write("SnapshotGraph\t");
                    sw.Write("SnapshotIdentifier\t");
                }
                sw.WriteLine();

                // Time column as hours:minutes:seconds with four fraction digits, hours allowed
                // past 23. Example: 90061.25 seconds gives 25:01:01,2500 with the "de-DE"
                // separators.
                format = "{0:00}" + timeSeparator + "{1:00}" + timeSeparator + "{2:00}" + decimalSeparator + "{3:0000}\t";
                // Absolute time includes the samples dropped by CutAway.
                double offset = XOffs * XResolution;

                for (j = 0; j <= UsedData; j++)
                {
                    time = j * XResolution;
                    // TimeSpan counts 10^7 ticks per second.
                    ts = new TimeSpan((long)((time + offset) * 1e7));
                    // The fraction is what remains after whole days, hours, minutes and seconds,
                    // times 10000: 0.25 s gives 2500.
                    long fraction = (long)((ts.Ticks / 1e7 - ts.Seconds - 60 * ts.Minutes - 3600 * ts.Hours - 86400 * ts.Days) * 10000);
                    // TotalHours is used instead of Hours so days fold into the hour count.
                    sw.Write(string.Format(format, (long)ts.TotalHours, ts.Minutes, ts.Seconds, fraction));

                    snapshotName = null;
                    for (i = 0; i < GraphCount; i++)
                    {
                        // Each value is written with TemprangeDecimal fixed decimals.
                        sw.Write(GetData(i, j, ref snapshotFilename).ToString("F" + TemprangeDecimal) + "\t");
                        // One identifier per row: if several tracks carry one, the last track
                        // wins.
                        if (snapshotFilename != null)
                        {
                            snapshotName = snapshotFilename;
                            snapshotGraph = (int)i;
                        }
                    }

                    // The two extra columns are written only when ContainsSnapshots is set, which
                    // happens once SmartLine has drawn a marker.
                    if ((snapshotName != null) && ContainsSnapshots)
                    {
                        sw.Write(gp[snapshotGraph].Name + "\t");
                        sw.Write(snapshotName + "\t");
                    }
                    sw.WriteLine();
                }
                sw.WriteLine("---------------------------------");
                sw.WriteLine("End of File");
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }

            // Always reports success; failures surface as exceptions.
            Application.CurrentCulture = oldCulture;
            return true;
        }

        /// <summary>
        /// Same text output as SaveData, and also returns each written identifier in a new list and
        /// their count.
        /// </summary>
        public bool SaveDataandgetSnapshots(string Filename, short TemprangeDecimal, DateTime StartDateTime, string unit, string header, ref List<string> VideoSnapshotsfound, ref int NumberofAddedVideosnapshotnames)
        {
            long i, j;
            double time;
            TimeSpan ts;
            StreamWriter sw = null;
            CultureInfo oldCulture = Application.CurrentCulture;
            Application.CurrentCulture = new CultureInfo("de-DE");
            string timeSeparator = Application.CurrentCulture.DateTimeFormat.TimeSeparator;
            string decimalSeparator = Application.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string format = "HH:mm:ss";
            // The ref list is replaced, not appended to.
            VideoSnapshotsfound = new List<string>();
            string snapshotName, snapshotFilename;
            int snapshotGraph = 0;
            snapshotFilename = null;
            snapshotName = null;
            NumberofAddedVideosnapshotnames = 0;

            try
            {
                sw = new StreamWriter(Filename, false, Encoding.Default);
                sw.WriteLine("[Connect DataFile][1.2]");
                sw.Write(header);
                sw.WriteLine(string.Format("Date:\t{0}", StartDateTime.ToShortDateString()));
                sw.WriteLine(string.Format("Time:\t{0}", StartDateTime.ToString(format)));
                sw.WriteLine(string.Format("Unit:\t{0}", unit));
                sw.WriteLine(string.Format("Resolution:\t{0}", XResolution.ToString()));
                sw.WriteLine(string.Format("Values:\t{0}", GraphCount));
                sw.Write("Time\t");

                GraphProperties[] gp = GraphProps;
                for (i = 0; i < GraphCount; i++)
                    sw.Write(gp[i].Name + "\t");

                if (ContainsSnapshots)
                {
                    sw.Write("SnapshotGraph\t");
                    sw.Write("SnapshotIdentifier\t");
                }
                sw.WriteLine();

                format = "{0:00}" + timeSeparator + "{1:00}" + timeSeparator + "{2:00}" + decimalSeparator + "{3:0000}\t";
                double offset = XOffs * XResolution;

                for (j = 0; j <= UsedData; j++)
                {
                    time = j * XResolution;
                    ts = new TimeSpan((long)((time + offset) * 1e7));
                    long fraction = (long)((ts.Ticks / 1e7 - ts.Seconds - 60 * ts.Minutes - 3600 * ts.Hours - 86400 * ts.Days) * 10000);
                    sw.Write(string.Format(format, (long)ts.TotalHours, ts.Minutes, ts.Seconds, fraction));

                    snapshotName = null;
                    for (i = 0; i < GraphCount; i++)
                    {
                        sw.Write(GetData(i, j, ref snapshotFilename).ToString("F" + TemprangeDecimal) + "\t");
                        if (snapshotFilename != null)
                        {
                            snapshotName = snapshotFilename;
                            snapshotGraph = (int)i;
                        }
                    }

                    if ((snapshotName != null) && ContainsSnapshots)
                    {
                        sw.Write(gp[snapshotGraph].Name + "\t");
                        sw.Write(snapshotName + "\t");
                        // Collected in row order, duplicates included.
                        VideoSnapshotsfound.Add(snapshotName);
                        NumberofAddedVideosnapshotnames++;
                    }
                    sw.WriteLine();
                }
                sw.WriteLine("---------------------------------");
                sw.WriteLine("End of File");
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }

            Application.CurrentCulture = oldCulture;
            return true;
        }

        /// <summary>
        /// Writes the binary format read by LoadDataFromBinary: a version, the start time, a
        /// reserved block, the column count, a marker word, one ID per track, then per sample a
        /// time word and one word per track. Any exception inside returns false.
        /// </summary>
        public bool SaveDataToBinary(string Filename, DateTime StartTime, Dictionary<string, int> NameToID)
        {
            // Opening happens before the try, so an open failure throws to the caller.
            BinaryWriter bw = new BinaryWriter(File.Open(Filename, FileMode.Create));
            CultureInfo oldCulture = Application.CurrentCulture;
            Application.CurrentCulture = new CultureInfo("de-DE");
            string snapshotFilename = null;

            try
            {
                // Format version 3; the reader rejects anything lower.
                bw.Write((ushort)3);
                // Milliseconds since 1970-01-01 UTC.
                TimeSpan ts = StartTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
                bw.Write((ulong)ts.TotalMilliseconds);
                // 128 zero bytes the reader skips.
                bw.Write(new byte[128]);
                // Columns are the time column plus one per track.
                bw.Write((ushort)(graphCount + 1));
                bw.Write((ushort)1);

                // Each track name must be a key of NameToID.
                foreach (GraphProperties gp in GraphProps)
                {
                    ushort id = (ushort)NameToID[gp.Name];
                    Console.Write((int)id);
                    bw.Write(id);
                }

                double offset = XOffs * XResolution;
                for (long j = 0; j <= UsedData; j++)
                {
                    double time = j * XResolution + offset;
                    // Time in units of 0.0001 s: 12.5 s is written as 125000.
                    bw.Write((ulong)(time * 10000));
                    for (long i = 0; i < graphCount; i++)
                    {
                        // Values are encoded as round(v * 10 + 1000): 23.4 becomes 1234, and the
                        // reader computes (1234 - 1000) / 10 = 23.4.
                        ushort value = (ushort)Math.Round(GetData(i, j, ref snapshotFilename) * 10 + 1000);
                        bw.Write(value);
                    }
                }
            }
            catch (Exception)
            {
                // On failure the culture is restored before returning.
                Application.CurrentCulture = oldCulture;
                return false;
            }
            finally
            {
                bw.Close();
            }

            Application.CurrentCulture = oldCulture;
            return true;
        }

        /// <summary>
        /// Reads the text format written by SaveData: checks the header and version, reads date,
        /// time and resolution, takes the track names from the title line, inserts every value row
        /// by row and stops at the dashed footer. It ends with full zoom in Manual mode and returns
        /// false only for a wrong header, an older version or more columns than configured tracks.
        /// </summary>
        public bool LoadData(Stream stream, string unit)
        {
            // Starts from an empty recording at 0..10 in Local mode.
            Clear(0, 10, ScaleMode.Local);
            StreamReader sr = new StreamReader(stream);
            Console.WriteLine("Start");
            string line = sr.ReadLine();
            CultureInfo oldCulture = Application.CurrentCulture;
            Application.CurrentCulture = new CultureInfo("de-DE");
            string[] separators = new string[] { "]", "[" };
            // "[Connect DataFile][1.2]" splits into "Connect DataFile" and "1.2"; a first line
            // that does not give exactly two parts skips the check.
            string[] fileHeader = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            string snapshotFilename = "";
            string snapshotIdentifier = "";
            string snapshotGraphName = "";
            int snapshotColumns = 0;

            if (fileHeader.Length == 2)
            {
                if (!fileHeader[0].Contains("Connect DataFile"))
                {
                    Application.CurrentCulture = oldCulture;
                    return false;
                }

                // Files of version 1.1 or newer are accepted.
                Version thisVersion = new Version(1, 1);
                Version fileVersion = Version.Parse(fileHeader[1]);
                Console.Write("This Version: " + thisVersion.ToString() +
                    " File Version: " + fileVersion.ToString() +
                    " Compare: " + (fileVersion < thisVersion).ToString());

                if (fileVersion < thisVersion)
                {
                    Application.CurrentCulture = oldCulture;
                    return false;
                }
            }

            string dateTime = "";
            // Header lines run until the column title line that contains "Time" followed by a tab.
            while (((line = sr.ReadLine()) != null) && !line.Contains("Time\t"))
            {
                // The date and time parts are joined into one string.
                if (line.Contains("Date:"))
                    dateTime += line.Split('\t')[1];
                if (line.Contains("Time:"))
                    dateTime = dateTime + " " + line.Split('\t')[1];

                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // The date is re-parsed on every header line; tried in order: culture parsing,
                // then exact formats with a comma or a dot before the milliseconds, and the
                // current time as the fallback.
                if (!DateTime.TryParse(dateTime, culture, DateTimeStyles.None, out startDate) &&
                    !DateTime.TryParseExact(dateTime, "dd.MM.yyyy HH:mm:ss,fff", culture, DateTimeStyles.None, out startDate) &&
                    !DateTime.TryParseExact(dateTime, "dd.MM.yyyy HH:mm:ss.fff", culture, DateTimeStyles.None, out startDate))
                    startDate = DateTime.Now;

                if (line.Contains("Unit:"))
                    Console.Write(line.Split('\t')[1] + ":" + unit);
                // Setting the resolution also rebuilds the x label format.
                if (line.Contains("Resolution"))
                    XResolution = ParseDoubleInvariantly(line.Split('\t')[1]);
                if (line.Contains("Values:"))
                    long.Parse(line.Split('\t')[1]);
            }

            // Title line: the time column comes first, then one name per track, then the optional
            // snapshot columns.
            if (line.Contains("Time"))
            {
                // The snapshot titles are cut off before splitting, and two extra columns per row
                // are expected.
                if (line.Contains("SnapshotGraph"))
                {
                    line = line.Substring(0, line.IndexOf("SnapshotGraph"));
                    snapshotColumns = 2;
                }

                string[] names = line.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                // The track count comes from the file without reallocating; more columns than
                // configured properties fails.
                graphCount = names.Length - 1;
                if (graphProperties.Length < graphCount)
                {
                    Application.CurrentCulture = oldCulture;
                    return false;
                }

                // Names are matched to the file's columns by position.
                for (long t = 0; t < names.Length - 1; t++)
                    graphProperties[t].Name = names[t + 1];
            }

            // Each row is parsed on its own; a row that throws is dropped from the failing value
            // onwards.
            while ((line = sr.ReadLine()) != null)
            {
                try
                {
                    // The footer ends loading with the same finishing steps as the end of the
                    // stream.
                    if (line.Contains("----------"))
                    {
                        UpdateDiagram();
                        XZoomFull();
                        YZoomFull();
                        XScaleMode = ScaleMode.Manual;
                        Application.CurrentCulture = oldCulture;
                        return true;
                    }

                    // Empty cells are removed, so the positions of the later cells shift.
                    string[] values = line.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                    // A copy padded by two empty entries, used for rows without snapshot cells so
                    // the value loop still covers every track.
                    string[] extendedValues = new string[values.Length + 2];
                    Array.Copy(values, extendedValues, values.Length);
                    // The hours run past 23 in a recording longer than a day, so they are read
                    // apart from the minutes and seconds.
                    int hoursEnd = values[0].IndexOf(':');
                    // For "25:01:01,2500" hoursEnd is 2, so the time is 25 hours plus the parse of
                    // "00:01:01,2500".
                    TimeSpan time = TimeSpan.FromHours(int.Parse(values[0].Substring(0, hoursEnd))) + TimeSpan.Parse("00" + values[0].Substring(hoursEnd));
                    // Reset per row so only rows with snapshot cells attach identifiers.
                    snapshotGraphName = null;

                    if (snapshotColumns == 2)
                    {
                        // A snapshot row has exactly time, one value per track, graph name and
                        // identifier, and its graph name must match a configured track.
                        if (values.Length == graphProperties.Length + snapshotColumns + 1)
                        {
                            int j;
                            for (j = 0; j < graphProperties.Length; j++)
                            {
                                if (values[graphProperties.Length + 1] == graphProperties[j].Name)
                                    break;
                            }
                            if (j < graphProperties.Length)
                            {
                                snapshotGraphName = values[graphProperties.Length + 1];
                                snapshotIdentifier = values[graphProperties.Length + 2];
                            }
                        }
                        else
                            values = extendedValues;
                    }

                    // The value count excludes the time column and the two snapshot columns.
                    for (long x = 0; x < values.Length - 1 - snapshotColumns; x++)
                    {
                        // Commas or dots are both accepted as the decimal point.
                        double y = ParseDoubleInvariantly(values[x + 1]);
                        snapshotFilename = null;
                        // The identifier goes only to the track named in the row.
                        if ((snapshotColumns == 2) && (snapshotGraphName != null) &&
                            (graphProperties[x].Name == snapshotGraphName))
                            snapshotFilename = snapshotIdentifier;
                        // Times are given in seconds, so Insert's rounding places each value on
                        // its sample.
                        Insert(x, time.TotalSeconds, y, snapshotFilename);
                    }
                }
                catch (Exception)
                {
                }
            }

            // A file without the footer finishes the same way.
            UpdateDiagram();
            XZoomFull();
            YZoomFull();
            XScaleMode = ScaleMode.Manual;
            Application.CurrentCulture = oldCulture;
            return true;
        }

        /// <summary>
        /// Reads the binary format written by SaveDataToBinary into the tracks whose names map to
        /// the stored IDs. It returns false for a version below 3 or a wrong marker word, and reads
        /// rows until the stream ends.
        /// </summary>
        public bool LoadDataFromBinary(Stream stream, Dictionary<string, int> NameToID)
        {
            BinaryReader br = new BinaryReader(stream);
            Clear(0, 10, ScaleMode.Local);
            CultureInfo oldCulture = Application.CurrentCulture;
            Application.CurrentCulture = new CultureInfo("de-DE");
            // Read before anything else so old files are rejected early.
            ushort version = br.ReadUInt16();
            string snapshotFilename = null;

            if (version < 3)
            {
                Application.CurrentCulture = oldCulture;
                return false;
            }

            // The start time and the reserved 128 bytes are skipped.
            br.ReadUInt64();
            br.ReadBytes(128);
            ushort columns = (ushort)br.ReadInt16();
            // Stored IDs map to track indices through the track names and NameToID.
            Dictionary<long, long> columnToGraph = new Dictionary<long, long>();
            Dictionary<long, long> idToGraph = new Dictionary<long, long>();

            for (long i = 0; i < GraphCount; i++)
            {
                if ((GraphProps != null) && (GraphProps.Length >= i))
                {
                    GraphProperties gp = GraphProps[i];
                    long id = NameToID[gp.Name];
                    idToGraph[id] = i;
                }
            }

            // The marker word written as 1 by SaveDataToBinary.
            if ((ushort)br.ReadInt16() != 1)
            {
                Application.CurrentCulture = oldCulture;
                return false;
            }

            // Column 0 is time, so track columns start at 1.
            for (long c = 1; c < columns; c++)
            {
                ushort id = br.ReadUInt16();
                columnToGraph[c] = idToGraph[id];
            }

            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                // 125000 is read back as 12.5 s.
                double time = br.ReadUInt64() * 0.0001;
                for (long c = 1; c < columns; c++)
                {
                    // Reverses the encoding: 1234 gives 23.4.
                    double value = (br.ReadUInt16() - 1000) / 10.0;
                    Insert(columnToGraph[c], time, value, snapshotFilename);
                }
            }

            // Same finishing steps as the text loader.
            UpdateDiagram();
            XZoomFull();
            YZoomFull();
            XScaleMode = ScaleMode.Manual;
            Application.CurrentCulture = oldCulture;
            return true;
        }

        /// <summary>
        /// Disposes the designer container when present, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls: an outer table with the plot row and a 25-pixel x row, an
        /// inner table with the primary y panel, the picture box and the secondary y panel. It
        /// wires paint, resize, click and scroll handlers. The secondary axis buttons get no Click
        /// handlers; their strips' ItemClicked handlers dispatch by item Name.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelX = new System.Windows.Forms.Panel();
            this.scrollBarX = new System.Windows.Forms.HScrollBar();
            this.toolStripX = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonXZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonXZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonXZoomFull = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHoldContinue = new System.Windows.Forms.ToolStripButton();
            this.panelY = new System.Windows.Forms.Panel();
            this.vScrollBarY1 = new System.Windows.Forms.VScrollBar();
            this.toolStripY1Range = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonGlobal = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLocal = new System.Windows.Forms.ToolStripButton();
            this.toolStripY1Zoom = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonYZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonYZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonYZoomFull = new System.Windows.Forms.ToolStripButton();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.vScrollBarY2 = new System.Windows.Forms.VScrollBar();
            this.toolStripY2Range = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_Y2global = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Y2local = new System.Windows.Forms.ToolStripButton();
            this.toolStripY2Zoom = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_Y2ZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Y2ZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Y2ZoomFull = new System.Windows.Forms.ToolStripButton();
            this.panelX.SuspendLayout();
            this.toolStripX.SuspendLayout();
            this.panelY.SuspendLayout();
            this.toolStripY1Range.SuspendLayout();
            this.toolStripY1Zoom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStripY2Range.SuspendLayout();
            this.toolStripY2Zoom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelX
            // 
            this.panelX.Controls.Add(this.scrollBarX);
            this.panelX.Controls.Add(this.toolStripX);
            this.panelX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelX.Location = new System.Drawing.Point(3, 335);
            this.panelX.Name = "panelX";
            this.panelX.Size = new System.Drawing.Size(437, 19);
            this.panelX.TabIndex = 0;
            // 
            // scrollBarX
            // 
            this.scrollBarX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollBarX.LargeChange = 90;
            this.scrollBarX.Location = new System.Drawing.Point(0, 0);
            this.scrollBarX.Name = "scrollBarX";
            this.scrollBarX.Size = new System.Drawing.Size(340, 19);
            this.scrollBarX.TabIndex = 0;
            this.scrollBarX.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarX_Scroll);
            // 
            // toolStripX
            // 
            this.toolStripX.AllowMerge = false;
            this.toolStripX.AutoSize = false;
            this.toolStripX.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolStripX.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.toolStripX.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonXZoomIn,
            this.toolStripButtonXZoomOut,
            this.toolStripButtonXZoomFull,
            this.toolStripButtonHoldContinue});
            this.toolStripX.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripX.Location = new System.Drawing.Point(340, 0);
            this.toolStripX.Name = "toolStripX";
            this.toolStripX.Size = new System.Drawing.Size(97, 19);
            this.toolStripX.TabIndex = 2;
            this.toolStripX.Text = "X";
            // 
            // toolStripButtonXZoomIn
            // 
            this.toolStripButtonXZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonXZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonXZoomIn.Name = "toolStripButtonXZoomIn";
            this.toolStripButtonXZoomIn.Size = new System.Drawing.Size(23, 17);
            this.toolStripButtonXZoomIn.Text = "+";
            this.toolStripButtonXZoomIn.Click += new System.EventHandler(this.toolStripButtonXZoomIn_Click);
            this.toolStripButtonXZoomIn.ToolTipText = "X zoom in";
            // 
            // toolStripButtonXZoomOut
            // 
            this.toolStripButtonXZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonXZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonXZoomOut.Name = "toolStripButtonXZoomOut";
            this.toolStripButtonXZoomOut.Size = new System.Drawing.Size(23, 17);
            this.toolStripButtonXZoomOut.Text = "-";
            this.toolStripButtonXZoomOut.Click += new System.EventHandler(this.toolStripButtonXZoomOut_Click);
            this.toolStripButtonXZoomOut.ToolTipText = "X zoom out";
            // 
            // toolStripButtonXZoomFull
            // 
            this.toolStripButtonXZoomFull.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonXZoomFull.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonXZoomFull.Name = "toolStripButtonXZoomFull";
            this.toolStripButtonXZoomFull.Size = new System.Drawing.Size(27, 17);
            this.toolStripButtonXZoomFull.Text = "<>";
            this.toolStripButtonXZoomFull.Click += new System.EventHandler(this.toolStripButtonXZoomFull_Click);
            this.toolStripButtonXZoomFull.ToolTipText = "X full scale";
            // 
            // toolStripButtonHoldContinue
            // 
            this.toolStripButtonHoldContinue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonHoldContinue.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHoldContinue.Name = "toolStripButtonHoldContinue";
            this.toolStripButtonHoldContinue.Size = new System.Drawing.Size(23, 17);
            this.toolStripButtonHoldContinue.Text = "H";
            this.toolStripButtonHoldContinue.Click += new System.EventHandler(this.toolStripButtonHoldContinue_Click);
            this.toolStripButtonHoldContinue.ToolTipText = "Hold";
            // 
            // panelY
            // 
            this.panelY.Controls.Add(this.vScrollBarY1);
            this.panelY.Controls.Add(this.toolStripY1Range);
            this.panelY.Controls.Add(this.toolStripY1Zoom);
            this.panelY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelY.Location = new System.Drawing.Point(3, 3);
            this.panelY.Name = "panelY";
            this.panelY.Size = new System.Drawing.Size(22, 320);
            this.panelY.TabIndex = 1;
            // 
            // vScrollBarY1
            // 
            this.vScrollBarY1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vScrollBarY1.Location = new System.Drawing.Point(0, 44);
            this.vScrollBarY1.Name = "vScrollBarY1";
            this.vScrollBarY1.Size = new System.Drawing.Size(22, 210);
            this.vScrollBarY1.TabIndex = 0;
            this.vScrollBarY1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarY1_Scroll);
            // 
            // toolStripY1Range
            // 
            this.toolStripY1Range.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonGlobal,
            this.toolStripButtonLocal});
            this.toolStripY1Range.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripY1Range.Location = new System.Drawing.Point(0, 0);
            this.toolStripY1Range.Name = "toolStripY1Range";
            this.toolStripY1Range.Size = new System.Drawing.Size(22, 44);
            this.toolStripY1Range.TabIndex = 2;
            this.toolStripY1Range.Text = "toolStrip1";
            // 
            // toolStripButtonGlobal
            // 
            this.toolStripButtonGlobal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonGlobal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonGlobal.Name = "toolStripButtonGlobal";
            this.toolStripButtonGlobal.Size = new System.Drawing.Size(23, 19);
            this.toolStripButtonGlobal.Text = "G";
            this.toolStripButtonGlobal.Click += new System.EventHandler(this.toolStripButtonGlobal_Click);
            this.toolStripButtonGlobal.ToolTipText = "Global";
            // 
            // toolStripButtonLocal
            // 
            this.toolStripButtonLocal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonLocal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLocal.Name = "toolStripButtonLocal";
            this.toolStripButtonLocal.Size = new System.Drawing.Size(23, 19);
            this.toolStripButtonLocal.Text = "L";
            this.toolStripButtonLocal.Click += new System.EventHandler(this.toolStripButtonLocal_Click);
            this.toolStripButtonLocal.ToolTipText = "Local";
            // 
            // toolStripY1Zoom
            // 
            this.toolStripY1Zoom.AllowMerge = false;
            this.toolStripY1Zoom.AutoSize = false;
            this.toolStripY1Zoom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripY1Zoom.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.toolStripY1Zoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonYZoomIn,
            this.toolStripButtonYZoomOut,
            this.toolStripButtonYZoomFull});
            this.toolStripY1Zoom.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripY1Zoom.Location = new System.Drawing.Point(0, 254);
            this.toolStripY1Zoom.Name = "toolStripY1Zoom";
            this.toolStripY1Zoom.Size = new System.Drawing.Size(22, 66);
            this.toolStripY1Zoom.TabIndex = 1;
            this.toolStripY1Zoom.Text = "Y";
            // 
            // toolStripButtonYZoomIn
            // 
            this.toolStripButtonYZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonYZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonYZoomIn.Name = "toolStripButtonYZoomIn";
            this.toolStripButtonYZoomIn.Size = new System.Drawing.Size(23, 17);
            this.toolStripButtonYZoomIn.Text = "+";
            this.toolStripButtonYZoomIn.Click += new System.EventHandler(this.toolStripButtonYZoomIn_Click);
            this.toolStripButtonYZoomIn.ToolTipText = "Y zoom in";
            // 
            // toolStripButtonYZoomOut
            // 
            this.toolStripButtonYZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonYZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonYZoomOut.Name = "toolStripButtonYZoomOut";
            this.toolStripButtonYZoomOut.Size = new System.Drawing.Size(23, 17);
            this.toolStripButtonYZoomOut.Text = "-";
            this.toolStripButtonYZoomOut.Click += new System.EventHandler(this.toolStripButtonYZoomOut_Click);
            this.toolStripButtonYZoomOut.ToolTipText = "Y zoom out";
            // 
            // toolStripButtonYZoomFull
            // 
            this.toolStripButtonYZoomFull.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonYZoomFull.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonYZoomFull.Name = "toolStripButtonYZoomFull";
            this.toolStripButtonYZoomFull.Size = new System.Drawing.Size(27, 17);
            this.toolStripButtonYZoomFull.Text = "<>";
            this.toolStripButtonYZoomFull.Click += new System.EventHandler(this.toolStripButtonYZoomFull_Click);
            this.toolStripButtonYZoomFull.ToolTipText = "Y full scale";
            // 
            // pictureBox
            // 
            this.pictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(31, 3);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(375, 320);
            this.pictureBox.TabIndex = 2;
            this.pictureBox.TabStop = false;
            this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
            this.pictureBox.Resize += new System.EventHandler(this.pictureBox_Resize);
            this.pictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseClick);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelX, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(443, 357);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel2.Controls.Add(this.panel1, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.pictureBox, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.panelY, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(437, 326);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.vScrollBarY2);
            this.panel1.Controls.Add(this.toolStripY2Range);
            this.panel1.Controls.Add(this.toolStripY2Zoom);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(412, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(22, 320);
            this.panel1.TabIndex = 3;
            // 
            // vScrollBarY2
            // 
            this.vScrollBarY2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vScrollBarY2.Location = new System.Drawing.Point(0, 44);
            this.vScrollBarY2.Name = "vScrollBarY2";
            this.vScrollBarY2.Size = new System.Drawing.Size(22, 210);
            this.vScrollBarY2.TabIndex = 0;
            this.vScrollBarY2.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarY2_Scroll);
            // 
            // toolStripY2Range
            // 
            this.toolStripY2Range.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_Y2global,
            this.toolStripButton_Y2local});
            this.toolStripY2Range.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripY2Range.Location = new System.Drawing.Point(0, 0);
            this.toolStripY2Range.Name = "toolStripY2Range";
            this.toolStripY2Range.Size = new System.Drawing.Size(22, 44);
            this.toolStripY2Range.TabIndex = 2;
            this.toolStripY2Range.Text = "toolStrip1";
            this.toolStripY2Range.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripY2Range_ItemClicked);
            // 
            // toolStripButton_Y2global
            // 
            this.toolStripButton_Y2global.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Y2global.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Y2global.Name = "toolStripButton_Y2global";
            this.toolStripButton_Y2global.Size = new System.Drawing.Size(23, 19);
            this.toolStripButton_Y2global.Text = "G";
            this.toolStripButton_Y2global.ToolTipText = "Global";
            // 
            // toolStripButton_Y2local
            // 
            this.toolStripButton_Y2local.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Y2local.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Y2local.Name = "toolStripButton_Y2local";
            this.toolStripButton_Y2local.Size = new System.Drawing.Size(23, 19);
            this.toolStripButton_Y2local.Text = "L";
            this.toolStripButton_Y2local.ToolTipText = "Local";
            // 
            // toolStripY2Zoom
            // 
            this.toolStripY2Zoom.AllowMerge = false;
            this.toolStripY2Zoom.AutoSize = false;
            this.toolStripY2Zoom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripY2Zoom.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.toolStripY2Zoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_Y2ZoomIn,
            this.toolStripButton_Y2ZoomOut,
            this.toolStripButton_Y2ZoomFull});
            this.toolStripY2Zoom.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripY2Zoom.Location = new System.Drawing.Point(0, 254);
            this.toolStripY2Zoom.Name = "toolStripY2Zoom";
            this.toolStripY2Zoom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolStripY2Zoom.Size = new System.Drawing.Size(22, 66);
            this.toolStripY2Zoom.TabIndex = 1;
            this.toolStripY2Zoom.Text = "Y";
            this.toolStripY2Zoom.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripY2Zoom_ItemClicked);
            // 
            // toolStripButton_Y2ZoomIn
            // 
            this.toolStripButton_Y2ZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Y2ZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Y2ZoomIn.Name = "toolStripButton_Y2ZoomIn";
            this.toolStripButton_Y2ZoomIn.Size = new System.Drawing.Size(23, 17);
            this.toolStripButton_Y2ZoomIn.Text = "+";
            this.toolStripButton_Y2ZoomIn.ToolTipText = "Y zoom in";
            // 
            // toolStripButton_Y2ZoomOut
            // 
            this.toolStripButton_Y2ZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Y2ZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Y2ZoomOut.Name = "toolStripButton_Y2ZoomOut";
            this.toolStripButton_Y2ZoomOut.Size = new System.Drawing.Size(23, 17);
            this.toolStripButton_Y2ZoomOut.Text = "-";
            this.toolStripButton_Y2ZoomOut.ToolTipText = "Y zoom out";
            // 
            // toolStripButton_Y2ZoomFull
            // 
            this.toolStripButton_Y2ZoomFull.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Y2ZoomFull.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Y2ZoomFull.Name = "toolStripButton_Y2ZoomFull";
            this.toolStripButton_Y2ZoomFull.Size = new System.Drawing.Size(27, 17);
            this.toolStripButton_Y2ZoomFull.Text = "<>";
            this.toolStripButton_Y2ZoomFull.ToolTipText = "Y full scale";
            // 
            // DiagramControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DiagramControl";
            this.Size = new System.Drawing.Size(443, 357);
            this.panelX.ResumeLayout(false);
            this.toolStripX.ResumeLayout(false);
            this.toolStripX.PerformLayout();
            this.panelY.ResumeLayout(false);
            this.panelY.PerformLayout();
            this.toolStripY1Range.ResumeLayout(false);
            this.toolStripY1Range.PerformLayout();
            this.toolStripY1Zoom.ResumeLayout(false);
            this.toolStripY1Zoom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStripY2Range.ResumeLayout(false);
            this.toolStripY2Range.PerformLayout();
            this.toolStripY2Zoom.ResumeLayout(false);
            this.toolStripY2Zoom.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// InitializeComponent does not create this container, so Dispose's null check skips it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// panelX holds the x scroll bar and its toolbar; EnabledXScaling and VisibleXScaling act
        /// on it.
        /// </summary>
        private System.Windows.Forms.Panel panelX;
        private System.Windows.Forms.HScrollBar scrollBarX;
        private System.Windows.Forms.ToolStrip toolStripX;
        private System.Windows.Forms.ToolStripButton toolStripButtonXZoomIn;
        private System.Windows.Forms.ToolStripButton toolStripButtonXZoomOut;
        private System.Windows.Forms.ToolStripButton toolStripButtonXZoomFull;
        private System.Windows.Forms.Panel panelY;
        private System.Windows.Forms.ToolStrip toolStripY1Zoom;
        private System.Windows.Forms.ToolStripButton toolStripButtonHoldContinue;
        private System.Windows.Forms.ToolStrip toolStripY1Range;
        private System.Windows.Forms.ToolStripButton toolStripButtonGlobal;
        private System.Windows.Forms.ToolStripButton toolStripButtonLocal;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Secondary axis panel, hidden by UseOneYAxis.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.VScrollBar vScrollBarY2;
        private System.Windows.Forms.ToolStrip toolStripY2Range;
        private System.Windows.Forms.ToolStripButton toolStripButton_Y2global;
        private System.Windows.Forms.ToolStripButton toolStripButton_Y2local;
        private System.Windows.Forms.ToolStripButton toolStripButtonYZoomIn;
        private System.Windows.Forms.ToolStripButton toolStripButtonYZoomOut;
        private System.Windows.Forms.ToolStripButton toolStripButtonYZoomFull;
        private System.Windows.Forms.VScrollBar vScrollBarY1;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.ToolStrip toolStripY2Zoom;
        private System.Windows.Forms.ToolStripButton toolStripButton_Y2ZoomIn;
        private System.Windows.Forms.ToolStripButton toolStripButton_Y2ZoomOut;
        private System.Windows.Forms.ToolStripButton toolStripButton_Y2ZoomFull;
    }
}
