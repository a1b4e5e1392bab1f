namespace CompactPlusConnect
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    using ColorSlider;

    using CompactPlusConnect.Util;

    using NLog;

    using PyrometerCommunication;

    /// <summary>
    /// Class with static helper methods for dealing with forms.
    /// </summary>
    public static class FormUtil
    {
        /// <summary>
        /// The double format.
        /// </summary>
        public const string DOUBLE_FORMAT = "0.0";

        /// <summary>
        /// The double format with higher precision.
        /// </summary>
        public const string DOUBLE_FORMAT_EPS = "0.000";

        /// <summary>
        /// Read on every access rather than cached, so a change to the preference takes effect on
        /// the next conversion without re-creating anything.
        /// </summary>
        private static bool Fahrenheit
        {
            get
            {
                return State.Get().Preferences.Fahrenheit;
            }
        }

        /// <summary>
        /// Formats a global double to string always temp double format.
        /// </summary>
        /// <param name="d">double to format</param>
        /// <returns>Formatted string</returns>
        public static string FormatDouble(double d)
        {
            // Uses the current culture, so the decimal separator follows the user's locale; 12.345
            // becomes "12.3" in one decimal place.
            return d.ToString(DOUBLE_FORMAT);
        }

        /// <summary>
        /// Formats a global double to string always temp double format.
        /// </summary>
        /// <param name="d">double to format</param>
        /// <returns>Formatted string</returns>
        public static string FormatDoubleEps(double d)
        {
            // Three decimals, e.g. 0.12345 becomes "0.123"; like FormatDouble it follows the
            // current culture.
            return d.ToString(DOUBLE_FORMAT_EPS);
        }

        /// <summary>
        /// Initializes a combobox from a global enum.
        /// </summary>
        /// <typeparam name="T">Type of enum</typeparam>
        /// <param name="comboBox">The combobox that is binded</param>
        public static void BindEnumToComboBox<T>(ComboBox comboBox)
        {
            // The constraint cannot be expressed by the signature, so a non-enum type is rejected
            // at run time.
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("Type  is not Enum");
            }

            // The check only looks at DataSource, which this overload never sets, so it only
            // short-circuits when the other overload filled the box first.
            if (isAlreadyFilled<T>(comboBox))
            {
                return;
            }

            var arr = Enum.GetValues(typeof(T));
            // Cleared before filling so repeated calls do not duplicate entries.
            comboBox.Items.Clear();
            foreach (var obj in arr)
            {
                // The lookup key is the full type name, an underscore and the member name; members
                // without a translated string fall back to their plain name.
                string key = typeof(T).ToString() + "_" + obj.ToString();
                LogUtil.LogOnce("enums.dat", key);
                string val;
                // Items are display strings, not enum values, so the selected index must match the
                // enum order returned by Enum.GetValues.
                if (State.GenStrings.TryGetValue(key, out val))
                {
                    comboBox.Items.Add(val);
                }
                else
                {
                    comboBox.Items.Add(obj.ToString());
                }
            }
        }

        /// <summary>
        /// Initializes a combobox from a global enum.
        /// </summary>
        /// <typeparam name="T">Type of enum</typeparam>
        /// <param name="comboBox">The combobox that is binded</param>
        /// <param name="DoNotAddThese">The items of the combo box</param>
        public static void BindEnumToComboBox<T>(ComboBox comboBox, params T[] DoNotAddThese)
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("Type  is not Enum");
            }

            // When every enum value is already in DataSource the box is left as is, so a repeated
            // call cannot narrow an already filled list.
            if (isAlreadyFilled<T>(comboBox))
            {
                return;
            }

            // Items must be cleared before DataSource is assigned, because a bound ComboBox does
            // not allow editing its Items collection directly.
            comboBox.DataSource = null;
            comboBox.Items.Clear();
            var arr = Enum.GetValues(typeof(T));
            var lst = new List<T>();
            foreach (var obj in arr)
            {
                bool add = true;
                // An exclusion that matches nothing has no effect; duplicates in the exclusion
                // list are harmless.
                foreach (var doNot in DoNotAddThese)
                {
                    if (doNot.Equals(obj))
                    {
                        add = false;
                    }
                }

                if (add)
                {
                    lst.Add((T)obj);
                }
            }

            // Binds typed enum values, so SelectedItem yields T and SelectedIndex no longer
            // follows the enum's numeric values once members are excluded.
            comboBox.DataSource = lst.ToArray();
        }

         /// <summary>
        /// Returns whether the items are already filled in.
        /// </summary>
        /// <typeparam name="T">Type of enum</typeparam>
        /// <param name="comboBox">The combobox calling these ltems</param>
        /// <returns>Wether the item is already filled in or not.</returns>
        private static bool isAlreadyFilled<T>(ComboBox comboBox)
        {
            bool res = true;
            // The cast throws if DataSource holds something other than a T array, and null means
            // nothing was bound yet.
            T[] enums = (T[])comboBox.DataSource;
            if (enums == null)
            {
                res = false;
            }
            else
            {
                foreach (var item in Enum.GetValues(typeof(T)))
                {
                    // True only if every defined member is present; an empty enum yields true for
                    // any bound array.
                    res &= enums.Contains((T)item);
                }
            }

            return res;
        }

        /// <summary>
        /// Sets a NumericUpDown safely, keeping it between the min and max.
        /// </summary>
        /// <param name="numericUpdown">The NumericUpDown to edit</param>
        /// <param name="value">The value to set the NumericUpDown to</param>
        public static void SetNumericUpDown(this NumericUpDown numericUpdown, decimal value)
        {
            // Out-of-range values are clamped rather than assigned, because assigning outside
            // Minimum and Maximum makes NumericUpDown throw.
            if (value < numericUpdown.Minimum)
            {
                numericUpdown.Value = numericUpdown.Minimum;
                return;
            }
            
            if (value > numericUpdown.Maximum)
            {
                numericUpdown.Value = numericUpdown.Maximum;
                return;
            }

            // Only assigns on a real change so ValueChanged handlers do not fire needlessly.
            if (numericUpdown.Value != value)
            {
                numericUpdown.Value = value;
            }
        }

        /// <summary>
        /// Sets a NumericUpDown safely, changing if its outside of the range.
        /// </summary>
        /// <param name="numericUpdown">The NumericUpDown to to check</param>
        public static void CheckNumericUpDown(NumericUpDown numericUpdown)
        {
            decimal value = numericUpdown.Value;
            if (value < numericUpdown.Minimum)
            {
                // Resets to the midpoint of the range, which always lies between Minimum and
                // Maximum.
                numericUpdown.Value = numericUpdown.Minimum + ((numericUpdown.Maximum - numericUpdown.Minimum) / 2);
                return;
            }

            if (value > numericUpdown.Maximum)
            {
                numericUpdown.Value = numericUpdown.Minimum + ((numericUpdown.Maximum - numericUpdown.Minimum) / 2);
            }
        }

        /// <summary>
        /// Sets a NumericUpDown safely, keeping it between the min and max.
        /// </summary>
        /// <param name="numericUpdown">The NumericUpDown to edit</param>
        /// <param name="value">The value to set the NumericUpDown to</param>
        public static void SetNumericUpDown(this NumericUpDown numericUpdown, double value)
        {
            // The decimal cast throws OverflowException for NaN, infinity or magnitudes beyond
            // decimal's range.
            SetNumericUpDown(numericUpdown, (decimal)value);
        }

        /// <summary>
        /// Sets a ColorSlider safely, keeping it between the min and max.
        /// </summary>
        /// <param name="colorSlider">The ColorSlider to edit</param>
        /// <param name="value">The value to set the ColorSlider to</param>
        public static void SetColorSlider(ColorSlider colorSlider, decimal value)
        {
            // Same clamping as SetNumericUpDown; the equality check avoids raising value-change
            // events when nothing changes.
            if (value < colorSlider.Minimum)
            {
                colorSlider.Value = colorSlider.Minimum;
                return;
            }

            if (value > colorSlider.Maximum)
            {
                colorSlider.Value = colorSlider.Maximum;
                return;
            }

            if (colorSlider.Value != value)
            {
                colorSlider.Value = value;
            }
        }

        /// <summary>
        /// Sets a ColorSlider safely, keeping it between the min and max.
        /// </summary>
        /// <param name="colorSlider">The ColorSlider to edit</param>
        /// <param name="value">The value to set the ColorSlider to</param>
        public static void SetColorSlider(ColorSlider colorSlider, double value)
        {
            // The decimal cast throws OverflowException for NaN, infinity or magnitudes beyond
            // decimal's range.
            SetColorSlider(colorSlider, (decimal)value);
        }

        /// <summary>
        /// Gets the corresponding unit for a given alarm source based on user preference.
        /// </summary>
        /// <param name="alarmSource">The alarm source</param>
        /// <returns>The unit to use</returns>
        public static Unit GetUnit(Enum alarmSource)
        {
            // Attenuation is a ratio, so it is shown in percent regardless of the temperature
            // preference.
            if (IsAttenuation(alarmSource))
            {
                return Unit.Percent;
            }
            else if (!Fahrenheit)
            {
                return Unit.Celsius;
            }
            else
            {
                return Unit.Fahrenheit;
            }
        }

        /// <summary>
        /// Gets whether the given source is an attenuation.
        /// </summary>
        /// <param name="alarmSource">The source</param>
        /// <returns>True if this is a attenuation, false if it is a temperature</returns>
        public static bool IsAttenuation(Enum alarmSource)
        {
            // Only CTRatio.Source.Attenuation counts; any other enum type, and null, gives false.
            if (alarmSource is PyrometerCommunication.CTRatio.Source)
            {
                return (PyrometerCommunication.CTRatio.Source)alarmSource == PyrometerCommunication.CTRatio.Source.Attenuation;
            }

            return false;
        }
        
        /// <summary>
        /// Checks so that a point is visible on the screen,
        /// </summary>
        /// <param name="location">The point to check</param>
        /// <returns>True if it is within the visible area, false otherwise.</returns>
        public static bool IsOnScreen(Point location)
        {
            // Only the working area counts, so a point under the taskbar is treated as off screen.
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains(location))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks so that a point is visible on the screen,
        /// </summary>
        /// <param name="form">The form to check</param>
        /// <returns>True if it is within the visible area, false otherwise.</returns>
        public static bool IsFullyOnScreen(Form form)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                // The form must fit inside a single screen; a window spanning two monitors returns
                // false.
                Rectangle r = new Rectangle(form.Left, form.Top, form.Width, form.Height);
                if (screen.WorkingArea.Contains(r))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks so that a point is visible on the screen,
        /// </summary>
        /// <param name="form">The form to check</param>
        /// <returns>True if it is within the visible area, false otherwise.</returns>
        public static Rectangle BiggestRectangleStillOnScreen(Form form)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                // Chooses the screen holding the top-left corner; if no screen holds it, the
                // primary working area is returned whole.
                if (screen.WorkingArea.Contains(form.Location))
                {
                    Rectangle r = new Rectangle(form.Left, form.Top, form.Width, form.Height);
                    double aspectRatio = ((double)r.Width) / r.Height;
                    // Moves the rectangle to the screen's top-left before clipping, so clipping
                    // only trims the size that overhangs.
                    r.X = screen.WorkingArea.X;
                    r.Y = screen.WorkingArea.Y;
                    r.Intersect(screen.WorkingArea);
                    double newAspectRatio = ((double)r.Width) / r.Height;
                    // Shrinks the longer side to restore the original aspect ratio: 1600x1200
                    // clipped to 1600x900 becomes 1200x900.
                    if (aspectRatio != newAspectRatio)
                    {
                        if (aspectRatio > newAspectRatio)
                        {
                            r.Height = (int)(r.Width / aspectRatio);
                        }
                        else
                        {
                            r.Width = (int)(r.Height * aspectRatio);
                        }
                    }

                    return r;
                }
            }

            return Screen.PrimaryScreen.WorkingArea;
        }

        /// <summary>
        /// Sets a combo box to the specified value.
        /// If the value is not a valid enum member, sets the first index.
        /// </summary>
        /// <returns>true if the value is a valid enum member. false otherwise.</returns>
        public static bool SetComboBox<T>(ComboBox comboBox, T value)
            where T : struct, IConvertible
        {
            // Accepts either an enum value or its underlying number.
            var enumValue = (T)Enum.ToObject(typeof(T), value);
            if (!Enum.IsDefined(typeof(T), enumValue))
            {
                // Falls back to default(T), the zero value, whose index is 0 only when the items
                // follow the enum's numeric order.
                enumValue = default(T);
                comboBox.SelectedIndex = enumValue.ToInt32(CultureInfo.InvariantCulture);
                return false;
            }
            else
            {
                // Uses the numeric value as the index, so enums with gaps or non-zero starts, or
                // boxes filled by the excluding overload, can select the wrong item or throw.
                comboBox.SelectedIndex = enumValue.ToInt32(CultureInfo.InvariantCulture);
                return true;
            }
        }

        /// <summary>
        /// Converts a double value from Celsius to the local temp unit.
        /// </summary>
        /// <param name="value">The value in Celsius</param>
        /// <param name="alarmSource">The source for the value.</param>
        /// <returns>The value in local temp unit, not converted for attenuation</returns>
        public static decimal CelsiusToLocalTempUnit(double value, Enum alarmSource)
        {
            if (IsAttenuation(alarmSource))
            {
                // Attenuation passes through unchanged; only temperatures depend on the unit
                // preference.
                return (decimal)value;
            }

            return CelsiusToLocalTempUnit(value);
        }

        /// <summary>
        /// Converts a double value from Celsius to the local temp unit.
        /// </summary>
        /// <param name="value">The value in Celsius</param>
        /// <returns>The value in local temp unit, not converted for attenuation</returns>
        public static decimal CelsiusToLocalTempUnit(double value)
        {
            if (!Fahrenheit)
            {
                return (decimal)value;
            }
            else
            {
                // The cast to decimal throws for NaN or infinity.
                return (decimal)CelsiusToFahrenheit(value);
            }
        }

        /// <summary>
        /// Converts a double value from celsius difference to the local temp unit difference.
        /// </summary>
        /// <param name="value">The value in Celsius</param>
        /// <param name="alarmSource">The source for the value.</param>
        /// <returns>The value in local temp unit difference</returns>
        public static decimal CelsiusDifferenceToLocalTempUnit(double value, Enum alarmSource)
        {
            if (IsAttenuation(alarmSource))
            {
                return (decimal)value;
            }

            return CelsiusDifferenceToLocalTempUnit(value);
        }

        /// <summary>
        /// Converts a double value from celsius difference to the local temp unit difference.
        /// </summary>
        /// <param name="value">The value in Celsius</param>
        /// <returns>The value in local temp unit difference</returns>
        public static decimal CelsiusDifferenceToLocalTempUnit(double value)
        {
            if (!Fahrenheit)
            {
                return (decimal)value;
            }
            else
            {
                // Differences scale by 9/5 without the 32 offset: a 10 °C span is 18 °F, whereas
                // the absolute 10 °C is 50 °F.
                return (decimal)CelsiusDifferenceToFahrenheit(value);
            }
        }
        
        /// <summary>
        /// Converts a decimal value from the local temp unit to Celsius.
        /// </summary>
        /// <param name="value">The value in local temp unit</param>
        /// <param name="alarmSource">The source for the value.</param>
        /// <returns>The value in Celsius, not converted for attenuation</returns>
        public static double LocalTempUnitToCelsius(this decimal value, Enum alarmSource)
        {
            if (IsAttenuation(alarmSource))
            {
                return (double)value;
            }

            return LocalTempUnitToCelsius(value);
        }

        /// <summary>
        /// Converts a decimal value from the local temp unit to Celsius.
        /// </summary>
        /// <param name="value">The value in local temp unit</param>
        /// <returns>The value in Celsius, not converted for attenuation</returns>
        public static double LocalTempUnitToCelsius(this decimal value)
        {
            if (!Fahrenheit)
            {
                return (double)value;
            }
            else
            {
                // Inverse of CelsiusToLocalTempUnit: 50 °F becomes 10 °C.
                return FahrenheitToCelsius((double)value);
            }
        }

        /// <summary>
        /// Converts a decimal value from the local temp unit difference to Celsius difference.
        /// </summary>
        /// <param name="value">The value in local temp unit difference</param>
        /// <param name="alarmSource">The source for the value.</param>
        /// <returns>The value in Celsius difference</returns>
        public static double LocalTempUnitDifferenceToCelsius(this decimal value, Enum alarmSource)
        {
            if (IsAttenuation(alarmSource))
            {
                return (double)value;
            }

            return LocalTempUnitDifferenceToCelsius(value);
        }

        /// <summary>
        /// Converts a decimal value from the local temp unit difference to Celsius difference.
        /// </summary>
        /// <param name="value">The value in local temp unit difference</param>
        /// <returns>The value in Celsius difference</returns>
        public static double LocalTempUnitDifferenceToCelsius(this decimal value)
        {
            if (!Fahrenheit)
            {
                return (double)value;
            }
            else
            {
                // No 32 offset for differences: an 18 °F span becomes 10 °C.
                return FahrenheitDifferenceToCelsius((double)value);
            }
        }

        /// <summary>
        /// Converts Celsius to Fahrenheit.
        /// </summary>
        /// <param name="celsius">The celsius value</param>
        /// <returns>Fahrenheit value</returns>
        private static double CelsiusToFahrenheit(double celsius)
        {
            // 100 °C gives 212 °F.
            return (celsius * (9.0 / 5.0)) + 32;
        }

        /// <summary>
        /// Converts Fahrenheit to Celsius.
        /// </summary>
        /// <param name="fahrenheit">The fahrenheit value</param>
        /// <returns>Celsius value</returns>
        private static double FahrenheitToCelsius(double fahrenheit)
        {
            // 212 °F gives 100 °C.
            return (fahrenheit - 32) / (9.0 / 5.0);
        }

        /// <summary>
        /// Converts Celsius difference to Fahrenheit difference.
        /// </summary>
        /// <param name="celsiusDiff">The celsius value</param>
        /// <returns>Fahrenheit value</returns>
        private static double CelsiusDifferenceToFahrenheit(double celsiusDiff)
        {
            return celsiusDiff * (9.0 / 5.0);
        }

        /// <summary>
        /// Converts Fahrenheit difference to Celsius difference.
        /// </summary>
        /// <param name="fahrenheitDiff">The fahrenheit value</param>
        /// <returns>Celsius value</returns>
        private static double FahrenheitDifferenceToCelsius(double fahrenheitDiff)
        {
            return (fahrenheitDiff) / (9.0 / 5.0);
        }
    }
}
