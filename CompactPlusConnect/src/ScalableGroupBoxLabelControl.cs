/*
 * Shows a caption in a group box with a value label filling it, and grows the label's font until
 * the text fills the box's display area. The group box's SizeChanged handler and the LabelText
 * setter both run the fitting routine. That routine keeps the font it applies in a field, so the
 * font can be disposed when a later fit replaces it. GetProportionalSize builds a throwaway
 * instance to measure the label for a given size and text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CompactPlusConnect
{
    public partial class ScalableGroupBoxLabelControl : UserControl
    {
        #region Properties...
        public string GroupBoxText
        {
            get { return CaptionGroupBox.Text; }
            set { CaptionGroupBox.Text = value; }
        }

        public string LabelText
        {
            get { return ValueLabel.Text; }
            set
            {
                // A refit runs only when the new text is non-empty and its length differs from the
                // current text, so "12" replaced by "34" keeps the current font.
                if (!string.IsNullOrEmpty(value) && ValueLabel.Text.Length != value.Length)
                {
                    ValueLabel.Text = value;
                    groupBox1_SizeChanged(null, null);
                }
                else
                {
                    ValueLabel.Text = value;
                }
            }
        }
        public Label ValueLabel { get { return valueLabel; } }
        public GroupBox CaptionGroupBox { get { return captionGroupBox; } }
        #endregion Properties...

        #region Ctor...
        public ScalableGroupBoxLabelControl()
        {
            InitializeComponent();
        }
        #endregion Ctor...

        #region Size for string...
        private Font fittedFont;
        /// <summary>
        /// Starts at 6 points and grows one point at a time while the measured text is strictly
        /// smaller than the available area in both width and height. The loop therefore ends on the
        /// first size that no longer is, and that font is applied. The available height is the
        /// display height minus the caption font's point size, truncated. Empty text returns early
        /// and keeps the current font.
        /// </summary>
        private void groupBox1_SizeChanged(object sender, EventArgs e)
        {
            var text = valueLabel.Text;
            if (string.IsNullOrEmpty(text))
                return;
            var currnetFont = new Font(valueLabel.Font.FontFamily, 6f, valueLabel.Font.Style);
            var currentSize = captionGroupBox.DisplayRectangle.Size;
            currentSize.Height = currentSize.Height - (int)captionGroupBox.Font.Size;

            while (IsSmaller(TextRenderer.MeasureText(text, currnetFont), currentSize))
            {
                var nextFont = new Font(currnetFont.FontFamily, currnetFont.Size + 1, currnetFont.Style);
                currnetFont.Dispose();
                currnetFont = nextFont;
            }
            valueLabel.Font = currnetFont;
            if (fittedFont != null)
                fittedFont.Dispose();
            fittedFont = currnetFont;
        }
        static bool IsSmaller(Size size1, Size size2)
        {
            return ((size1.Height < size2.Height) && (size1.Width < size2.Width));
        }
        /// <summary>
        /// Setting LabelText refits when the length differs from the designer text "Value". Setting
        /// Size resizes the docked group box, whose handler refits again. Heights under 60 get 20
        /// added, so 45 becomes 65 while 60 stays 60.
        /// </summary>
        public static Size GetProportionalSize(int width, int height, string text)
        {
            var scalableGroupBox = new ScalableGroupBoxLabelControl() { LabelText = text };
            scalableGroupBox.ValueLabel.AutoSize = true;
            scalableGroupBox.Size = new Size(width, height);
            var size = scalableGroupBox.ValueLabel.Size;
            if (size.Height < 60)
                size.Height += 20;
            return size;
        }
        #endregion Size for string...
    }
}
