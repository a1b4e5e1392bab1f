/*
 * A numeric text box whose Value stays between Minimum and Maximum through coercion and through
 * clamping wherever the code writes it. Typed characters are checked against a regular expression
 * before they reach the box, and each accepted edit restarts a two-second timer. The text becomes
 * Value only when that timer fires or Return is pressed. Arrow keys and the mouse wheel step Value
 * by Increment. Every Value change rewrites the text, rounded to MaxDecimalPlaces, and raises
 * ValueChanged. The _isUpdating flag keeps those rewrites from restarting the timer.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace CompactPlusConnect.UI
{
    public partial class NumericInputWpf : UserControl
    {
        #region dependency properties

        /// <summary>
        /// Binds two-way by default, so a plain binding gets clamped or parsed values written back
        /// to its source. The coerce callback caps any incoming value at the current bounds.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(NumericInputWpf),
            new FrameworkPropertyMetadata(
                0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnValueChanged),
                new CoerceValueCallback(CoerceValue)
            )
        );

        /// <summary>
        /// Changing either bound clamps Value again through OnMinMaxChanged.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(NumericInputWpf),
            new PropertyMetadata(0.0, OnMinMaxChanged)
        );

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(NumericInputWpf),
            new PropertyMetadata(100.0, OnMinMaxChanged)
        );

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(double), typeof(NumericInputWpf),
            new PropertyMetadata(1.0)
        );

        /// <summary>
        /// UpdateTextBox passes this as the digits argument of Math.Round, which accepts only 0 to
        /// 15.
        /// </summary>
        public static readonly DependencyProperty MaxDecimalPlacesProperty = DependencyProperty.Register(
            "MaxDecimalPlaces", typeof(int), typeof(NumericInputWpf),
            new PropertyMetadata(1)
        );

        /// <summary>
        /// Accepts an optional leading minus, then digits, then at most one '.' or ',' followed by
        /// more digits. Empty text, "-" and "3." all match, so partial entries can be typed.
        /// </summary>
        private static readonly Regex _regex = new Regex(@"^-?[0-9]*(?:[.,][0-9]*)?$");

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public int MaxDecimalPlaces
        {
            get { return (int)GetValue(MaxDecimalPlacesProperty); }
            set { SetValue(MaxDecimalPlacesProperty, value); }
        }

        #endregion

        #region event

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        #endregion

        /// <summary>
        /// Restarted by every user edit; its tick is the normal way typed text reaches Value.
        /// </summary>
        private DispatcherTimer _debounceTimer;
        private const int DebounceMilliseconds = 2000;
        /// <summary>
        /// True while the control writes the text itself, so PART_TextBox_TextChanged ignores that
        /// write.
        /// </summary>
        private bool _isUpdating;

        public NumericInputWpf()
        {
            InitializeComponent();
            _debounceTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(DebounceMilliseconds)
            };
            _debounceTimer.Tick += DebounceTimer_Tick;
            // Must come after InitializeComponent because it writes PART_TextBox; it shows the
            // default Value of 0.
            UpdateTextBox();
        }

        /// <summary>
        /// Increment is a hundredth of the range divided by factor when the range exceeds 10, and a
        /// tenth otherwise. Minimum 0, Maximum 200 and factor 2 give 200 / 200 = 1. A range of 5
        /// with factor 1 gives 0.5. A negative result becomes 1.
        /// </summary>
        public void SetIncrement(double factor)
        {
            if (Maximum - Minimum > 10)
            {
                Increment = (Maximum - Minimum) / (100 * factor);
            }
            else
            {
                Increment = (Maximum - Minimum) / (10 * factor);
            }
            if (Increment < 0)
            {
                Increment = 1;
            }
        }

        /// <summary>
        /// Coerces again against the current bounds, shows the new value, then passes the old and
        /// new values to ValueChanged listeners.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericInputWpf control = (NumericInputWpf)d;
            control.CoerceValue(ValueProperty);
            control.UpdateTextBox();
            control.ValueChanged?.Invoke(control, new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue));
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            NumericInputWpf control = (NumericInputWpf)d;
            double value = (double)baseValue;
            if (value < control.Minimum)
            {
                return control.Minimum;
            }
            if (value > control.Maximum)
            {
                return control.Maximum;
            }
            return value;
        }

        /// <summary>
        /// Clamps Value into the new bounds: lowering Maximum from 100 to 50 with Value 80 sets
        /// Value to 50. If Minimum exceeds Maximum, the outer Math.Max makes Value equal Minimum.
        /// </summary>
        private static void OnMinMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericInputWpf control = (NumericInputWpf)d;
            control.Value = Math.Max(control.Minimum, Math.Min(control.Value, control.Maximum));
        }

        /// <summary>
        /// The check runs on the whole text the keystroke would produce, not on the typed character
        /// alone.
        /// </summary>
        private void PART_TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string predictedText = GetTextAfterInput(e.Text);
            e.Handled = !_regex.IsMatch(predictedText);
        }

        /// <summary>
        /// Predicts the text by replacing the current selection with the input at the caret. With
        /// "12" fully selected and "7" typed, it returns "7".
        /// </summary>
        private string GetTextAfterInput(string input)
        {
            var textBox = PART_TextBox;
            string currentText = textBox.Text;
            int selectionStart = textBox.SelectionStart;
            int selectionLength = textBox.SelectionLength;
            return currentText.Remove(selectionStart, selectionLength).Insert(selectionStart, input);
        }

        private void PART_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_isUpdating)
            {
                return;
            }
            // Stopping before starting resets the interval, so parsing waits for two seconds with
            // no further edits.
            _debounceTimer.Stop();
            _debounceTimer.Start();
        }

        private void DebounceTimer_Tick(object sender, EventArgs e)
        {
            // Stopping here makes the tick fire once per pause in typing rather than every two
            // seconds.
            _debounceTimer.Stop();
            ProcessInputNow();
        }

        private void UpdateTextBox()
        {
            // Rounds to MaxDecimalPlaces and prints without trailing zeros; with 1 place, 1234.56
            // becomes 1234.6. The own write does not restart the debounce.
            _isUpdating = true;
            PART_TextBox.Text = Math.Round(Value, MaxDecimalPlaces).ToString("G", CultureInfo.CurrentCulture);
            PART_TextBox.SelectionStart = PART_TextBox.Text.Length;
            _isUpdating = false;
        }

        /// <summary>
        /// Up and Down step Value by Increment within the bounds, and Space is swallowed. Return
        /// stops the pending timer and parses at once, so no later tick parses the same text again.
        /// </summary>
        private void PART_TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                Value = Math.Min(Value + Increment, Maximum);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                Value = Math.Max(Value - Increment, Minimum);
                e.Handled = true;
            }
            else if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                _debounceTimer.Stop();
                ProcessInputNow();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Treats '.' and ',' alike by replacing both with the culture's decimal separator, so
        /// "3.5" and "3,5" both parse as 3.5 under either a point or a comma culture. A parsed
        /// value is clamped before it is assigned.
        /// </summary>
        private void ProcessInputNow()
        {
            string input = PART_TextBox.Text.Trim();
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (double.TryParse(input.Replace(",", decimalSeparator).Replace(".", decimalSeparator), NumberStyles.Any, CultureInfo.CurrentCulture, out double parsedValue))
            {
                parsedValue = Math.Max(Minimum, Math.Min(parsedValue, Maximum));
                Value = parsedValue;
            }
            // The text is rewritten even when parsing fails or Value is unchanged. Unparseable
            // input therefore reverts to the current value, and an equal entry such as "5.00" is
            // shown as "5".
            _isUpdating = true;
            UpdateTextBox();
            _isUpdating = false;
        }

        /// <summary>
        /// Scrolling up steps up and scrolling down steps down, within the bounds; a zero delta
        /// leaves Value alone. The event is always marked handled, so it does not bubble to
        /// enclosing controls.
        /// </summary>
        private void PART_TextBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                Value = Math.Min(Value + Increment, Maximum);
            }
            else if (e.Delta < 0)
            {
                Value = Math.Max(Value - Increment, Minimum);
            }
            e.Handled = true;
        }
    }
}
