/*
 * Paints tool strip buttons with a vertical three-stop gradient and draws no tool strip border or
 * grip. A pressed or checked button gets colours chosen by its Name, or system button colours if
 * no name matches. A button that is only hovered gets a flat highlight fill. All other drawing
 * comes from the base professional renderer.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CompactPlusConnect

{
    public class LaserRenderer : System.Windows.Forms.ToolStripProfessionalRenderer
    {
       

        public LaserRenderer()
		{
           
		}

    
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            Graphics g = e.Graphics;
            // The bounds use item-local coordinates, so the fill starts at the item's own top-left
            // corner rather than at its position on the strip.
            Rectangle bounds = new System.Drawing.Rectangle(System.Drawing.Point.Empty, e.Item.Size);
            ToolStripButton button = e.Item as ToolStripButton;


            // These defaults apply to a button that is neither pressed, checked nor hovered,
            // giving a gradient of highlight, then face, then highlight.
            Color gradientStart = System.Drawing.SystemColors.ButtonHighlight;
            Color gradientMiddle = System.Drawing.SystemColors.ButtonFace;
            Color gradientEnd = System.Drawing.SystemColors.ButtonHighlight;

            if (button.Pressed || button.Checked)
            {
                gradientStart = System.Drawing.SystemColors.ButtonHighlight;
                gradientMiddle = System.Drawing.SystemColors.ButtonFace;
                gradientEnd = System.Drawing.SystemColors.ButtonHighlight;

                // Each name test is separate and the names all differ, so at most one of them
                // replaces the system colours. Any other pressed button keeps those colours.
                if (button.Name == "StartButton")
                {
                    gradientStart = System.Drawing.Color.White;
                    gradientMiddle = System.Drawing.Color.LightGray;
                    gradientEnd = System.Drawing.Color.White;

                }

                if (button.Name == "LaserButton")
                {
                    gradientStart = System.Drawing.Color.LightGreen;
                    gradientMiddle = System.Drawing.Color.Green;
                    gradientEnd = System.Drawing.Color.LightGreen;

                   
                }

                if (button.Name == "VideoSnapshotToolStripButton")
                {
                    gradientStart = System.Drawing.Color.LightYellow;
                    gradientMiddle = System.Drawing.Color.Yellow;
                    gradientEnd = System.Drawing.Color.LightYellow;
                }

                if (button.Name == "smartRatioMeasurementToolStripButton")
                {
                    gradientStart = System.Drawing.Color.LightYellow;
                    gradientMiddle = System.Drawing.Color.YellowGreen;
                    gradientEnd = System.Drawing.Color.LightYellow;
                }

                if (button.Name == "VideoEnabledButton")
                {
                    gradientStart = System.Drawing.Color.AliceBlue;
                    gradientMiddle = System.Drawing.Color.LightBlue;
                    gradientEnd = System.Drawing.Color.AliceBlue;
                }
            }
            else if (button.Selected)
            {
                gradientStart = System.Drawing.SystemColors.ButtonHighlight;
                gradientMiddle = System.Drawing.SystemColors.ButtonHighlight;
                gradientEnd = System.Drawing.SystemColors.ButtonHighlight;
            }

            LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, gradientStart,gradientEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            // The blend replaces the brush's two-colour ramp and puts the middle colour at 20% of
            // the height. On a 25-pixel button it peaks 5 pixels from the top, then fades back to
            // the end colour at the bottom.
            System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend(3);
            blend.Colors = new Color[] { gradientStart, gradientMiddle, gradientEnd };
            blend.Positions = new float[] { 0, 0.2f, 1 };
            brush.InterpolationColors = blend;
           
            g.FillRectangle(brush, bounds);
          
        }

        /// <summary>
        /// The body is left empty so no border is drawn around the tool strip.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
           
        }

        protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
        {
            // don't draw the grip. 
            
        }

        

    }
}
