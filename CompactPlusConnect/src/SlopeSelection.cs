/*
 * Draws a chart with two axes, dotted grid lines and two square handles, "Low" and "High", for the
 * P1 and P2 points of a Line, and lets the user drag either handle to move its point.
 * CalculateDrawingPoints, run on Load, fixes the plot rectangle, grid spacing and pixel-per-value
 * scales in fields that painting and mouse handling then share. ToPixelPoint and ToValuePoint
 * convert between values and pixels using those fields. Each handle has a None, Over or Drag state
 * driven by mouse move, down and up, and any change of state repaints. The Line's change events
 * are re-raised as this control's own events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    public partial class SlopeSelection : UserControl
    {
        [Category("MyCategory")]
        public decimal XMin { get; set; }
        [Category("MyCategory")]
        public decimal XMax { get; set; }
        [Category("MyCategory")]
        public decimal YMin { get; set; }
        [Category("MyCategory")]
        public decimal YMax { get; set; }
        /// <summary>
        /// The setter moves both event subscriptions from the old line to the new one, so only the
        /// current line's changes are forwarded. A null line subscribes nothing.
        /// </summary>
        [Category("MyCategory")]
        public Line Line
        {
            get { return line; }
            set
            {
                if (line != null)
                {
                    line.OnP1ValueChanged -= OnP1Value_Changed;
                    line.OnP2ValueChanged -= OnP2Value_Changed;
                }
                line = value;
                if (line != null)
                {
                    line.OnP1ValueChanged += OnP1Value_Changed;
                    line.OnP2ValueChanged += OnP2Value_Changed;
                }
            }
        }
        public event EventHandler OnP1ValueChanged;
        public event EventHandler OnP2ValueChanged;
        /// <summary>
        /// The constructor subscribes this default line directly, not through the Line setter;
        /// assigning a new line through the setter later unsubscribes these handlers.
        /// </summary>
        Line line = new Line();
        string doubleFormat = "0.0";
        Padding axisPadding = new Padding(3);
        int xMaxLineCount;
        int yMaxLineCount;
        /// <summary>
        /// Edges of the plot rectangle in picture-box pixels. Pixel y grows downward, so dBottom is
        /// the larger value and the origin sits at (dLeft, dBottom).
        /// </summary>
        int dLeft;
        int dRight;
        int dTop;
        int dBottom;
        decimal yPixelPerValue = 1;
        decimal xPixelPerValue = 1;
        /// <summary>
        /// Measured sizes of the XMin and YMax labels, used as the reference label size both for
        /// margins and for how many grid lines fit.
        /// </summary>
        Size xDescription;
        Size yDescription;
        Font axisFont;
        decimal yMinorDist;
        decimal xMinorDist;

        private Point origin { get { return new Point(dLeft, dBottom); } }
        private Point endUpperLeft { get { return new Point(dLeft, dTop); } }
        private Point endLowerRight { get { return new Point(dRight, dBottom); } }
        private Size dSize { get { return new Size(dRight - dLeft, dBottom - dTop); } }
        private decimal YDiff { get { return (YMax - YMin); } }
        private decimal XDiff { get { return (XMax - XMin); } }
        private MouseState p1MouseState;
        /// <summary>
        /// Repaints only on a real change, so mouse moves that leave the state as it was cause no
        /// invalidation.
        /// </summary>
        private MouseState P1MouseState
        {
            get { return p1MouseState; }
            set
            {
                if (value != p1MouseState)
                {
                    p1MouseState = value;
                    pictureBox1.Invalidate();
                }
            }
        }
        private MouseState p2MouseState;
        private MouseState P2MouseState
        {
            get { return p2MouseState; }
            set
            {
                if (value != p2MouseState)
                {
                    p2MouseState = value;
                    pictureBox1.Invalidate();
                }
            }
        }


        public SlopeSelection()
        {
            InitializeComponent();
            line.OnP1ValueChanged += OnP1Value_Changed;
            line.OnP2ValueChanged += OnP2Value_Changed;
        }
        /// <summary>
        /// The margins leave room for labels: the left holds a YMax label, the right half an XMin
        /// label, the bottom a full label height and the top half a height. The line count is the
        /// plot width divided by the label width (integer division), then divided by 1.2. RoundUp
        /// sets the spacing from that count, and the count is recomputed from the spacing. Example:
        /// a width of 240 and a label width of 20 give 12 / 1.2 = 10; an XDiff of 7 gives 0.7,
        /// which rounds up to 1, so 7 gaps. A count of zero makes the decimal division throw. A
        /// zero range gives a scale of 1.
        /// </summary>
        private void CalculateDrawingPoints()
        {
            axisFont = this.Font;
            xDescription = TextRenderer.MeasureText(XMin.ToString(doubleFormat), axisFont);
            yDescription = TextRenderer.MeasureText(YMax.ToString(doubleFormat), axisFont);
            dLeft = yDescription.Width + axisPadding.Left;
            dRight = pictureBox1.Width - (xDescription.Width / 2) - axisPadding.Right;
            dBottom = pictureBox1.Height - xDescription.Height - axisPadding.Bottom;
            dTop = axisPadding.Top + (yDescription.Height / 2);
            xMaxLineCount = (int)(dSize.Width / xDescription.Width / 1.2);
            yMaxLineCount = (int)(dSize.Height / yDescription.Height / 1.2);
            xMinorDist = RoundUp(XDiff / (decimal)xMaxLineCount);
            yMinorDist = RoundUp(YDiff / (decimal)yMaxLineCount);
            xMaxLineCount = (int)(XDiff / xMinorDist);
            yMaxLineCount = (int)(YDiff / yMinorDist);
            yPixelPerValue = (YMax - YMin) == decimal.Zero ? decimal.One : (decimal)(dBottom - dTop) / (YMax - YMin);
            xPixelPerValue = (XMax - XMin) == decimal.Zero ? decimal.One : (decimal)(dRight - dLeft) / (XMax - XMin);
        }
        /// <summary>
        /// Returns the smallest step in the 1-2-5 series from 0.001 up to 500 that is at least d,
        /// and 1000 above that. Examples: 0.7 gives 1, 3.4 gives 5, and anything at or below 0.001,
        /// negatives included, gives 0.001.
        /// </summary>
        private decimal RoundUp(decimal d)
        {
            for (decimal i = 0.001m; i < 1000; i *= 10)
            {
                if (d <= i)
                    return i;
                else if (d <= i * 2)
                    return i * 2;
                else if (d <= i * 5)
                    return i * 5;
            }
            return 1000;
        }
        /// <summary>
        /// The four DrawString calls label only the range ends. The loops run i from 1 to count
        /// minus 1, so the interior grid lines never redraw the axes or the end positions. The
        /// handles are painted last so they sit on top of the grid.
        /// </summary>
        private void PaintPictureBox(Graphics g)
        {
            g.FillRectangle(Brushes.White, pictureBox1.ClientRectangle);
            g.DrawLine(Pens.Black, origin, endUpperLeft);
            g.DrawLine(Pens.Black, origin, endLowerRight);
            g.DrawString(XMin.ToString(doubleFormat), axisFont, Brushes.Black, new Point(dLeft - xDescription.Width / 2, dBottom + axisPadding.Bottom));
            g.DrawString(XMax.ToString(doubleFormat), axisFont, Brushes.Black, new Point(dRight - xDescription.Width / 2, dBottom + axisPadding.Bottom));
            g.DrawString(YMin.ToString(doubleFormat), axisFont, Brushes.Black, new Point(0, dBottom - yDescription.Height / 2));
            g.DrawString(YMax.ToString(doubleFormat), axisFont, Brushes.Black, new Point(0, dTop - yDescription.Height / 2));
            Pen p = new Pen(Brushes.Black, 1);
            p.DashStyle = DashStyle.Dot;
            for (int i = 1; i < yMaxLineCount; i++)
            {
                // The offset from the plot edge is the value distance times pixels per value; y
                // subtracts because pixel y grows downward.
                int y = dBottom - (int)(((decimal)i * yMinorDist) * yPixelPerValue);
                g.DrawLine(p, dLeft, y, dRight, y);
                g.DrawString((YMin + (decimal)i * yMinorDist).ToString(doubleFormat), axisFont, Brushes.Black, new Point(0, y - yDescription.Height / 2));
            }
            for (int i = 1; i < xMaxLineCount; i++)
            {
                int x = dLeft + (int)(((decimal)i * xMinorDist) * xPixelPerValue);
                g.DrawLine(p, x, dBottom, x, dTop);
                g.DrawString((XMin + (decimal)i * xMinorDist).ToString(doubleFormat), axisFont, Brushes.Black, new Point(x - xDescription.Width / 2, dBottom + axisPadding.Bottom));
            }
            Point p1 = ToPixelPoint(line.P1);
            PaintPoint(g, p1, 3, "Low", P1MouseState);
            Point p2 = ToPixelPoint(line.P2);
            PaintPoint(g, p2, 3, "High", P2MouseState);
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            PaintPictureBox(g);
        }
        /// <summary>
        /// Draws a square of half-width d centred on p, with the name's top-left corner at p. Over
        /// adds a square twice as large, Drag adds arrows, and None leaves just the small square.
        /// </summary>
        private void PaintPoint(Graphics g, Point p, int d, String name, MouseState mouseState)
        {
            g.DrawRectangle(Pens.Black, p.X - d, p.Y - d, 2 * d, 2 * d);
            g.DrawString(name, axisFont, Brushes.Black, ToFloatPoint(p));
            if (mouseState == MouseState.Over)
            {
                g.DrawRectangle(Pens.Black, p.X - 2 * d, p.Y - 2 * d, 4 * d, 4 * d);
            }
            else if (mouseState == MouseState.Drag)
            {
                PaintArrows(g, p, d);
            }
        }
        /// <summary>
        /// Draws four arrows pointing right, left, down and up. Each shaft runs from 4×length to
        /// 12×length pixels out, with two head strokes from 8×length, so d = 3 gives shafts from 12
        /// to 36 pixels.
        /// </summary>
        private void PaintArrows(Graphics g, Point p, int length)
        {
            length *= 4;
            g.DrawLine(Pens.Black, p.X + length, p.Y, p.X + length * 3, p.Y);
            g.DrawLine(Pens.Black, p.X + length * 2, p.Y + length, p.X + length * 3, p.Y);
            g.DrawLine(Pens.Black, p.X + length * 2, p.Y - length, p.X + length * 3, p.Y);

            g.DrawLine(Pens.Black, p.X - length, p.Y, p.X - length*3, p.Y);
            g.DrawLine(Pens.Black, p.X - length * 2, p.Y + length, p.X - length * 3, p.Y);
            g.DrawLine(Pens.Black, p.X - length * 2, p.Y - length, p.X - length * 3, p.Y);

            g.DrawLine(Pens.Black, p.X, p.Y + length, p.X , p.Y + length * 3);
            g.DrawLine(Pens.Black, p.X + length, p.Y + length * 2, p.X, p.Y + length * 3);
            g.DrawLine(Pens.Black, p.X - length, p.Y + length * 2, p.X, p.Y + length * 3);

            g.DrawLine(Pens.Black, p.X, p.Y - length, p.X, p.Y - length * 3);
            g.DrawLine(Pens.Black, p.X + length, p.Y - length * 2, p.X, p.Y - length * 3);
            g.DrawLine(Pens.Black, p.X - length, p.Y - length * 2, p.X, p.Y - length * 3);
        }
        private void SlopeSelection_Load(object sender, EventArgs e)
        {
            // The layout is computed only here, so later changes to the ranges, the font or the
            // control's size are not seen by painting or hit-testing until this runs again.
            CalculateDrawingPoints();
        }
        /// <summary>
        /// Inverse of ToPixelPoint: x is measured from dLeft and adds XMin back, matching that
        /// method, while y adds YMin back.
        /// </summary>
        private ValuePoint ToValuePoint(Point p)
        {
            // No clamping is done, so dragging past the plot edges yields values outside the
            // ranges. Example: with dLeft 30, 24 pixels per unit, XMin 0 and p.X 90, x is 2.5.
            decimal x = (decimal)(p.X - dLeft) / xPixelPerValue + XMin;
            decimal y = (decimal)(dBottom - p.Y) / yPixelPerValue + YMin;
            return new ValuePoint(x, y);
        }
        private PointF ToFloatPoint(Point p)
        {
            return new PointF((float)p.X, (float)p.Y);
        }
        /// <summary>
        /// The int casts truncate toward zero. Example: with XMin 0, 24 pixels per unit and dLeft
        /// 30, an X of 2.5 maps to 90; with dBottom 200, YMin 0 and 10 pixels per unit, a Y of 4
        /// maps to 160.
        /// </summary>
        private Point ToPixelPoint(ValuePoint p)
        {
            int x = (int)(((p.X - XMin) * xPixelPerValue) + (decimal)dLeft);
            int y = (int)((decimal)dBottom - ((p.Y - YMin) * yPixelPerValue));
            return new Point(x, y);
        }
        /// <summary>
        /// Drag survives both HoverOver and HoverOff, so a drag continues when the cursor outruns
        /// the handle; only MouseUp ends it.
        /// </summary>
        private MouseState HoverOver(MouseState mouseState)
        {
            switch (mouseState)
            {
                case MouseState.None:
                    return MouseState.Over;
                case MouseState.Over:
                    return MouseState.Over;
                case MouseState.Drag:
                    return MouseState.Drag;
                default:
                    throw new ArgumentException("Unknown MouseState " + mouseState.ToString());
            }
        }
        private MouseState HoverOff(MouseState mouseState)
        {
            switch (mouseState)
            {
                case MouseState.None:
                    return MouseState.None;
                case MouseState.Over:
                    return MouseState.None;
                case MouseState.Drag:
                    return MouseState.Drag;
                default:
                    throw new ArgumentException("Unknown MouseState " + mouseState.ToString());
            }
        }
        /// <summary>
        /// Only a hovered handle starts a drag. If both handles are hovered, both drag together and
        /// follow the same cursor point.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (P1MouseState == MouseState.Over)
            {
                P1MouseState = MouseState.Drag;

            }
            if (P2MouseState == MouseState.Over)
            {
                P2MouseState = MouseState.Drag;
            }
        }
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // The 8×8 hit box around the cursor includes its left and top edges but not its right
            // and bottom edges, so a handle counts as hovered from 4 pixels left or above the
            // cursor to 3 pixels right or below it.
            Rectangle point = new Rectangle(e.X - 4, e.Y - 4, 8, 8);
            if (P1MouseState != MouseState.Drag)
            {
                if (point.Contains(ToPixelPoint(line.P1)))
                {
                    P1MouseState = HoverOver(P1MouseState);
                }
                else
                {
                    P1MouseState = HoverOff(P1MouseState);
                }
            }
            else
            {
                // The state does not change during a drag, so the state setter does not repaint;
                // the explicit Invalidate redraws the moved handle.
                Line.P1 = ToValuePoint(e.Location);
                pictureBox1.Invalidate();
            }

            if (P2MouseState != MouseState.Drag)
            {
                if (point.Contains(ToPixelPoint(line.P2)))
                {
                    P2MouseState = HoverOver(P2MouseState);
                }
                else
                {
                    P2MouseState = HoverOff(P2MouseState);
                }
            }
            else
            {
                Line.P2 = ToValuePoint(e.Location);
                pictureBox1.Invalidate();
            }
        }
        /// <summary>
        /// Releasing returns the handle to Over rather than None because the cursor is still on it;
        /// the next move re-tests and may drop it to None.
        /// </summary>
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (P1MouseState == MouseState.Drag)
            {
                P1MouseState = MouseState.Over;
            }
            if (P2MouseState == MouseState.Drag)
            {
                P2MouseState = MouseState.Over;
            }
        }
        /// <summary>
        /// Passes the line's sender and arguments through unchanged to this control's own
        /// subscribers.
        /// </summary>
        private void OnP1Value_Changed(object sender, EventArgs e)
        {
            if (OnP1ValueChanged != null)
                OnP1ValueChanged(sender, e);
        }
        private void OnP2Value_Changed(object sender, EventArgs e)
        {
            if (OnP2ValueChanged != null)
                OnP2ValueChanged(sender, e);
        }
    }
}
