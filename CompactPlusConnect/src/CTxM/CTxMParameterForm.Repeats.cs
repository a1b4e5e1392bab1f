using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompactPlusConnect.Util;
using CompactPlusConnect.UI;

namespace CompactPlusConnect.CTxM
{
    public partial class CTxMParameterForm : ParameterForm
    {
#if false
        public delegate void ConsumerCalculateEmisivityProcessResults(double e1);
        public delegate void ConsumerFormCloseFunc();
        public delegate void ConsumerSet_SetlabelOutofBoundsMessage(bool visible);
        public delegate void ConsumerSet_SetlabelOversatturationMessage(bool visible);
        public delegate void ConsumerSet_numericUpDownRequestedTemp(double temp);
#endif
        public delegate void SetTextDelegate(string text);

        private class Choice
        {
            public string Name { get; private set; }
            public int Value { get; private set; }

            public Choice(string name, int value)
            {
                this.Name = name;
                this.Value = value;
            }

            /// <summary>
            /// Each translated name is paired with its position, so a choice's Value equals the
            /// enum's ordinal only when the enum runs 0, 1, 2 without gaps.
            /// </summary>
            public static List<Choice> GetChoices<T>()
            {
                string[] itemNames = State.Get().GetItemNames<T>("CompactPlusConnect.CTxM.Enums", Array.Empty<T>());
                List<Choice> choices = new List<Choice>();
                for (int i = 0; i < itemNames.Length; i++)
                {
                    choices.Add(new Choice(itemNames[i], i));
                }
                return choices;
            }
        }

        private class GainAndOffset
        {
            public decimal Gain { get; set; }
            public decimal Offset { get; set; }

            /// <summary>
            /// Applies the calibration on top of the values already shown: new gain = Gain × old
            /// gain, new offset = Offset + Gain × old offset.
            /// </summary>
            public void Update(NumericUpDown gainNumericUpDown, NumericUpDown offsertNumericUpDown)
            {
                FormUtil.SetNumericUpDown(gainNumericUpDown, Gain * gainNumericUpDown.Value);
                FormUtil.SetNumericUpDown(offsertNumericUpDown, Offset + Gain * offsertNumericUpDown.Value);
            }

            /// <summary>
            /// Two-point calibration: each point pairs the wanted (shall) reading with the measured
            /// (is) one. The line through the points gives gain and offset, worked out after
            /// TemperatureToMiralor conversion.
            /// </summary>
            public static GainAndOffset Calculate(decimal p1Shall, decimal p1Is, decimal p2Shall, decimal p2Is)
            {
                decimal p1ShallOpt = TemperatureToMiralor(p1Shall);
                decimal p1IsOpt = TemperatureToMiralor(p1Is);
                decimal p2ShallOpt = TemperatureToMiralor(p2Shall);
                decimal p2IsOpt = TemperatureToMiralor(p2Is);
                decimal gain = CalculateGain(p1ShallOpt, p1IsOpt, p2ShallOpt, p2IsOpt);
                decimal offset = CalculateOffset(p1ShallOpt, p1IsOpt, p2ShallOpt, p2IsOpt);
                // The offset is converted back as a difference, not as an absolute temperature, so
                // no zero-point shift is applied twice.
                offset = MiralorDiffToTemperature(offset);
                return new GainAndOffset { Gain = gain, Offset = offset };
            }

            private static decimal CalculateGain(decimal p1Shall, decimal p1Is, decimal p2Shall, decimal p2Is)
            {
                // Equal measured readings give no slope; gain 1 and offset 0 leave the current
                // calibration unchanged instead of dividing by zero.
                if (p2Is - p1Is == 0)
                {
                    return 1;
                }

                // Example: shall 100 and 200 against is 90 and 190 gives gain 100 / 100 = 1.
                return (p2Shall - p1Shall) / (p2Is - p1Is);
            }

            private static decimal CalculateOffset(decimal p1Shall, decimal p1Is, decimal p2Shall, decimal p2Is)
            {
                if (p2Is - p1Is == 0)
                {
                    return 0;
                }

                // Same example: offset = 100 − 1 × 90 = 10.
                return p1Shall - (p2Shall - p1Shall) / (p2Is - p1Is) * p1Is;
            }
        }
    }
}
