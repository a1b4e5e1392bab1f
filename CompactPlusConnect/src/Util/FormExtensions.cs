/*
 * Extension methods that read and write form controls in the units the rest of the program uses.
 * Combo box indices are read as bools or enum members, and NumericUpDown values as Celsius
 * temperatures or temperature differences, converted to and from the local unit through FormUtil.
 * The boundary setters size a control's range the same way, with a fixed scale when the source is
 * an attenuation.
 */
using CompactPlusConnect.UI;
using System;
using System.Globalization;
using System.Windows.Forms;

namespace CompactPlusConnect.Util
{
    public static class FormExtensions
    {
        /// <summary>
        /// Index 1 means true; any other index, including -1 for no selection, reads as false.
        /// </summary>
        public static bool GetBool(this ComboBox comboBox)
        {
            return comboBox.SelectedIndex == 1;
        }

        public static void SetBool(this ComboBox comboBox, bool value)
        {
            comboBox.SelectedIndex = value ? 1 : 0;
        }

        /// <summary>
        /// The selected index is taken as the enum's numeric value, so items must be listed in enum
        /// order. An index with no defined member, such as -1, returns default(T).
        /// </summary>
        public static T Get<T>(this ComboBox comboBox) where T : struct, IConvertible
        {
            var type = typeof(T);
            var value = (T)Enum.ToObject(type, comboBox.SelectedIndex);
            if (!Enum.IsDefined(type, value))
            {
                return default;
            }
            return value;
        }

        /// <summary>
        /// For an undefined value the box is set to default(T)'s index and false is returned, so
        /// callers can tell the value was replaced.
        /// </summary>
        public static bool Set<T>(this ComboBox comboBox, T value) where T : struct, IConvertible
        {
            var type = typeof(T);
            var val = (T)Enum.ToObject(type, value);
            if (!Enum.IsDefined(type, val))
            {
                val = default;
                comboBox.SelectedIndex = val.ToInt32(CultureInfo.InvariantCulture);
                return false;
            }
            comboBox.SelectedIndex = val.ToInt32(CultureInfo.InvariantCulture);
            return true;
        }

        public static double GetTempValue(this NumericUpDown numericUpDown)
        {
            return FormUtil.LocalTempUnitToCelsius(numericUpDown.Value);
        }

        public static double GetTempValue(this NumericUpDown numericUpDown, Enum alarmSource)
        {
            return FormUtil.LocalTempUnitToCelsius(numericUpDown.Value, alarmSource);
        }

        public static void SetTempValue(this NumericUpDown numericUpDown, double value, Enum alarmSource)
        {
            decimal localValue = FormUtil.CelsiusToLocalTempUnit(value, alarmSource);
            FormUtil.SetNumericUpDown(numericUpDown, localValue);
        }

        public static double GetTempDiffValue(this NumericUpDown numericUpDown)
        {
            return FormUtil.LocalTempUnitDifferenceToCelsius(numericUpDown.Value);
        }

        public static double GetTempDiffValue(this NumericUpDown numericUpDown, Enum alarmSource)
        {
            return FormUtil.LocalTempUnitDifferenceToCelsius(numericUpDown.Value, alarmSource);
        }

        public static void SetTempDiffValue(this NumericUpDown numericUpDown, double value, Enum alarmSource)
        {
            decimal localValue = FormUtil.CelsiusDifferenceToLocalTempUnit(value, alarmSource);
            FormUtil.SetNumericUpDown(numericUpDown, localValue);
        }

        public static void SetTempBoundaries(this NumericUpDown numericUpDown, double minCelsius, double maxCelsius, Enum source)
        {
            if (FormUtil.IsAttenuation(source))
            {
                numericUpDown.Minimum = 0.0m;
                numericUpDown.Maximum = 100.0m;
                return;
            }
            numericUpDown.Minimum = FormUtil.CelsiusToLocalTempUnit(minCelsius);
            numericUpDown.Maximum = FormUtil.CelsiusToLocalTempUnit(maxCelsius);
        }

        /// <summary>
        /// The maximum is half the Celsius range, passed through CelsiusToLocalTempUnit. For
        /// example, min −20 and max 480 give 250. Attenuation sources use a fixed 0 to 50 instead.
        /// </summary>
        public static void SetTempDiffBoundaries(this NumericUpDown numericUpDown, double minCelsius, double maxCelsius, Enum source)
        {
            numericUpDown.Minimum = 0.0m;
            if (FormUtil.IsAttenuation(source))
            {
                numericUpDown.Maximum = 50.0m;
                return;
            }
            double gap = (maxCelsius - minCelsius) / 2.0;
            numericUpDown.Maximum = FormUtil.CelsiusToLocalTempUnit(gap);
        }
    }
}
