using CompactPlusConnect.UI;
using CompactPlusConnect.Util;
using System.Windows.Forms;

namespace CompactPlusConnect.CTRatio;

public partial class CTRatioParameterForm : ParameterForm
{
#if false
    public delegate void ConsumerCalculateSlopeProcessResults(double e1, double e2);

    public delegate void ConsumerFormCloseFunc();
#endif

    private class GainAndOffset
    {
        public decimal Gain { get; set; }

        public decimal Offset { get; set; }

        public void Update(NumericUpDown gainNumericUpDown, NumericUpDown offsertNumericUpDown)
        {
            // Gain scales the current gain multiplicatively; with Gain 1.1 and a current gain of
            // 0.95 the new gain is 1.045.
            decimal value = Gain * gainNumericUpDown.Value;
            FormUtil.SetNumericUpDown(gainNumericUpDown, value);
            // Offset is composed as new = Offset + Gain * old, so the old offset is scaled by the
            // new gain before the new offset is added.
            FormUtil.SetNumericUpDown(offsertNumericUpDown, Offset + Gain * offsertNumericUpDown.Value);
        }

        public static GainAndOffset Calculate
            (decimal p1Shall, decimal p1Is, decimal p2Shall, decimal p2Is)
        {
            decimal p1Shall2 = TemperatureToMiralor(p1Shall);
            decimal p1Is2 = TemperatureToMiralor(p1Is);
            decimal p2Shall2 = TemperatureToMiralor(p2Shall);
            decimal p2Is2 = TemperatureToMiralor(p2Is);
            // Gain and offset come from the line through both converted points; the offset is then
            // converted back to a temperature difference.
            decimal gain = CalculateGain(p1Shall2, p1Is2, p2Shall2, p2Is2);
            decimal offset = CalculateOffset(p1Shall2, p1Is2, p2Shall2, p2Is2);
            offset = MiralorDiffToTemperature(offset);
            return new GainAndOffset
            {
                Gain = gain,
                Offset = offset
            };
        }

        private static decimal CalculateGain(decimal p1Shall, decimal p1Is, decimal p2Shall, decimal p2Is)
        {
            decimal is2 = p2Is - p1Is;
            decimal shall = p2Shall - p1Shall;
            // Equal "is" values give no slope, so gain falls back to one and offset to zero, which
            // leaves the current settings unchanged.
            if (is2 == decimal.Zero)
            {
                return decimal.One;
            }

            return shall / is2;
        }

        private static decimal CalculateOffset(decimal p1Shall, decimal p1Is, decimal p2Shall, decimal p2Is)
        {
            decimal is2 = p2Is - p1Is;
            decimal shall = p2Shall - p1Shall;
            if (is2 == decimal.Zero)
            {
                return decimal.Zero;
            }

            // Intercept of the line through both points: with points (10,12) and (20,22) the slope
            // is 1 and the offset 2.
            return p1Shall - shall / is2 * p1Is;
        }
    }
}
