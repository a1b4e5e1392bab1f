// Replacement for outside code: the slider control ColorSlider.ColorSlider, which no package
// registry serves. Written from the members FormUtil.SetColorSlider uses (Minimum, Maximum,
// Value); it is not the original control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ColorSlider
{
    /// <summary>
    /// A horizontal slider: a track with a thumb at Value between Minimum and Maximum; clicking
    /// or dragging on the track moves the thumb.
    /// </summary>
    public class ColorSlider : Control
    {
        private decimal minimum;
        private decimal maximum = 100;
        private decimal value;

        public ColorSlider()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Size = new Size(200, 30);
        }

        public decimal Minimum
        {
            get { return minimum; }
            set { minimum = value; Value = Math.Max(this.value, value); Invalidate(); }
        }

        public decimal Maximum
        {
            get { return maximum; }
            set { maximum = value; Value = Math.Min(this.value, value); Invalidate(); }
        }

        public decimal Value
        {
            get { return value; }
            set
            {
                if (value < minimum || value > maximum)
                    throw new ArgumentOutOfRangeException(nameof(Value));
                if (this.value == value)
                    return;
                this.value = value;
                Invalidate();
            }
        }

        private Rectangle Track
        {
            get { return new Rectangle(6, Height / 2 - 2, Math.Max(1, Width - 12), 4); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle track = Track;
            e.Graphics.FillRectangle(SystemBrushes.ControlDark, track);
            float share = maximum > minimum ? (float)((value - minimum) / (maximum - minimum)) : 0f;
            int x = track.Left + (int)(share * track.Width);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, x - 4, 2, 8, Height - 4);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MoveTo(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
                MoveTo(e.X);
        }

        private void MoveTo(int x)
        {
            Rectangle track = Track;
            decimal share = Math.Min(1m, Math.Max(0m, (decimal)(x - track.Left) / track.Width));
            Value = Math.Round(minimum + share * (maximum - minimum));
        }
    }
}
