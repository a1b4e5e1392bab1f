// Replacement for outside code: the slider control ColorSlider.ColorSlider, which no package
// registry serves. The program creates no slider; this type carries only the members
// FormUtil.SetColorSlider uses (Minimum, Maximum, Value). It is not the original control.
using System.Windows.Forms;

namespace ColorSlider
{
    public class ColorSlider : Control
    {
        public decimal Minimum { get; set; }

        public decimal Maximum { get; set; }

        public decimal Value { get; set; }
    }
}
