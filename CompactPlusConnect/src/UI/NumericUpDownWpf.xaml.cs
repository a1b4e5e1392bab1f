/*
 * A numeric text box with up and down buttons whose Value stays between Minimum and Maximum
 * through coercion and clamping. It parses the text on every change rather than after a delay.
 * Values in range go straight into Value, values above Maximum snap to it, and other text is
 * either left as typed or reverted. Each Value change rewrites the text in the current culture and
 * raises ValueChanged. Parsing is suppressed only where _isUpdating is set around a rewrite.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CompactPlusConnect.UI
{
    public partial class NumericUpDownWpf : UserControl
    {
        #region dependency properties

        /// <summary>
        /// Binds two-way by default, and the coerce callback caps any incoming value at the current
        /// bounds.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(NumericUpDownWpf),
            new FrameworkPropertyMetadata(
                0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnValueChanged),
                new CoerceValueCallback(CoerceValue)
            )
        );

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(NumericUpDownWpf),
            new PropertyMetadata(0.0, OnMinMaxChanged)
        );

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(NumericUpDownWpf),
            new PropertyMetadata(100.0, OnMinMaxChanged)
        );

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(double), typeof(NumericUpDownWpf),
            new PropertyMetadata(1.0)
        );

        /// <summary>
        /// Allows an optional leading minus, digits, and one '.' or ',' with more digits. Empty
        /// text and "-" match, so partial numbers can be typed.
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

        #endregion

        /// <summary>
        /// Increment is a hundredth of the range when the range exceeds 10, and a tenth otherwise.
        /// Minimum 0 and Maximum 100 give 1; a range of 8 gives 0.8. A negative range falls back to
        /// 1.
        /// </summary>
        public void SetIncrement()
        {
            if (Maximum - Minimum > 10)
            {
                Increment = (Maximum - Minimum) / 100;
            }
            else
            {
                Increment = (Maximum - Minimum) / 10;
            }
            if (Increment < 0)
            {
                Increment = 1;
            }
        }

        #region event

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        #endregion

        public NumericUpDownWpf()
        {
            InitializeComponent();
            UpdateTextBox();
        }

        /// <summary>
        /// Coerces again against the current bounds, shows the new value, then reports the old and
        /// new values to ValueChanged listeners.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDownWpf control = (NumericUpDownWpf)d;
            control.CoerceValue(ValueProperty);
            control.UpdateTextBox();
            control.ValueChanged?.Invoke(control, new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue));
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            NumericUpDownWpf control = (NumericUpDownWpf)d;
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
        /// Clamps Value into the new bounds. If Minimum ends up above Maximum, Value becomes
        /// Minimum.
        /// </summary>
        private static void OnMinMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDownWpf control = (NumericUpDownWpf)d;
            control.Value = Math.Max(control.Minimum, Math.Min(control.Value, control.Maximum));
        }

        /// <summary>
        /// The step is clamped here as well as by coercion, so a click at Maximum leaves Value as
        /// it is and raises no change.
        /// </summary>
        private void ButtonUp_Click(object sender, RoutedEventArgs e)
        {
            Value = Math.Min(Value + Increment, Maximum);
        }

        private void ButtonDown_Click(object sender, RoutedEventArgs e)
        {
            Value = Math.Max(Value - Increment, Minimum);
        }
        /// <summary>
        /// Blocks any keystroke whose resulting text would fail the pattern.
        /// </summary>
        private void PART_TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string predictedText = GetTextAfterInput(e.Text);
            e.Handled = !_regex.IsMatch(predictedText);
        }

        /// <summary>
        /// Predicts the result by replacing the selection with the typed text at the caret. Typing
        /// "5" after "1" with nothing selected yields "15".
        /// </summary>
        private string GetTextAfterInput(string input)
        {
            var textBox = PART_TextBox;
            string currentText = textBox.Text;
            int selectionStart = textBox.SelectionStart;
            int selectionLength = textBox.SelectionLength;
            return currentText.Remove(selectionStart, selectionLength).Insert(selectionStart, input);
        }

        /// <summary>
        /// Set around text writes that must not be parsed again.
        /// </summary>
        private bool _isUpdating;
        private void PART_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_isUpdating) return;

            // Parses with the current culture, reading either '.' or ',' as its decimal separator.
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (double.TryParse(PART_TextBox.Text.Replace(",", sep).Replace(".", sep), NumberStyles.Any, CultureInfo.CurrentCulture, out double parsedValue))
            {
                // A value above Maximum is replaced by the bound at once, and setting Value then
                // rewrites the text; a value below Minimum is left as typed and Value stays as it was.
                if (parsedValue < Minimum)
                {
                    return;
                }

                if (parsedValue > Maximum)
                {
                    Value = Maximum;
                    return;
                }

                Value = parsedValue;
            }
            else
            {
                // Unparseable text such as "." reverts to the current value; an empty box or a
                // lone "-" is left as typed and Value stays as it was.
                if (!string.IsNullOrEmpty(PART_TextBox.Text) && PART_TextBox.Text != "-")
                {
                    _isUpdating = true;
                    UpdateTextBox();
                    _isUpdating = false;
                }
            }
        }

        /// <summary>
        /// Writes Value with the culture's default formatting and moves the caret to the end. It
        /// does not set _isUpdating, so the resulting TextChanged parses the written text unless
        /// the caller sets the flag first.
        /// </summary>
        private void UpdateTextBox()
        {
            PART_TextBox.Text = Value.ToString(CultureInfo.CurrentCulture);
            PART_TextBox.SelectionStart = PART_TextBox.Text.Length;
        }

        /// <summary>
        /// Swallows Space so it cannot enter the text.
        /// </summary>
        private void PART_TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

    }
}
