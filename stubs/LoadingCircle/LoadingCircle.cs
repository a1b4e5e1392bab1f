// Replacement for outside code: the busy indicator MRG.Controls.UI.LoadingCircle, which no package
// registry serves. Written from the members the main window sets (Active, Color, the two radii,
// NumberSpoke, RotationSpeed, SpokeThickness, StylePreset); it is not the original control.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MRG.Controls.UI
{
    /// <summary>
    /// A ring of spokes around the control's centre; while Active, the darkest spoke moves one
    /// step every RotationSpeed milliseconds and the spokes behind it fade out.
    /// </summary>
    public class LoadingCircle : Control
    {
        public enum StylePresets
        {
            MacOSX,
        }

        private readonly Timer timer = new Timer();
        private int numberSpoke = 12;
        private int innerCircleRadius = 5;
        private int outerCircleRadius = 11;
        private int spokeThickness = 2;
        private Color color = Color.DarkGray;
        private StylePresets stylePreset = StylePresets.MacOSX;
        private int progress;

        public LoadingCircle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                progress = (progress + 1) % numberSpoke;
                Invalidate();
            };
        }

        public bool Active
        {
            get { return timer.Enabled; }
            set
            {
                timer.Enabled = value;
                Invalidate();
            }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; Invalidate(); }
        }

        public int InnerCircleRadius
        {
            get { return innerCircleRadius; }
            set { innerCircleRadius = Math.Max(0, value); Invalidate(); }
        }

        public int OuterCircleRadius
        {
            get { return outerCircleRadius; }
            set { outerCircleRadius = Math.Max(1, value); Invalidate(); }
        }

        public int NumberSpoke
        {
            get { return numberSpoke; }
            set { numberSpoke = Math.Max(1, value); progress %= numberSpoke; Invalidate(); }
        }

        /// <summary>Milliseconds between two steps of the rotation.</summary>
        public int RotationSpeed
        {
            get { return timer.Interval; }
            set { timer.Interval = Math.Max(1, value); }
        }

        public int SpokeThickness
        {
            get { return spokeThickness; }
            set { spokeThickness = Math.Max(1, value); Invalidate(); }
        }

        /// <summary>MacOSX: 12 thin spokes between radius 5 and 11, one step per 100 ms.</summary>
        public StylePresets StylePreset
        {
            get { return stylePreset; }
            set
            {
                stylePreset = value;
                NumberSpoke = 12;
                SpokeThickness = 2;
                InnerCircleRadius = 5;
                OuterCircleRadius = 11;
                RotationSpeed = 100;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            var centre = new PointF(Width / 2f, Height / 2f);
            for (int i = 0; i < numberSpoke; i++)
            {
                // The spoke at the current step is the darkest; each one behind it is lighter.
                int age = (progress - i + numberSpoke) % numberSpoke;
                int alpha = Active ? 255 - age * 200 / numberSpoke : 80;
                double angle = 2 * Math.PI * i / numberSpoke;
                var inner = new PointF(centre.X + (float)(innerCircleRadius * Math.Cos(angle)), centre.Y + (float)(innerCircleRadius * Math.Sin(angle)));
                var outer = new PointF(centre.X + (float)(outerCircleRadius * Math.Cos(angle)), centre.Y + (float)(outerCircleRadius * Math.Sin(angle)));
                using (var pen = new Pen(Color.FromArgb(alpha, color), spokeThickness) { StartCap = LineCap.Round, EndCap = LineCap.Round })
                {
                    e.Graphics.DrawLine(pen, inner, outer);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
