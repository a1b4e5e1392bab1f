/*
 * Shows a hint message with an optional warning icon and OK button, and stays hidden until Show is
 * called. Show sets the text, icon and button state and stores one YesClicked callback, which the
 * OK button runs after collapsing the control. Clicking the border or calling Hide fades the
 * control out. The two measure methods size the text, or the whole control, at a fixed width so
 * callers can find out the height it needs.
 */
using CompactPlusConnect.UI;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CompactPlusConnect;
using System.Windows.Input;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace CompactPlusConnect.UI
{
    /// <summary>
    /// Interaktionslogik für HintMessage.xaml
    /// </summary>
    public partial class HintMessage : UserControl
    {
        /// <summary>
        /// Show assigns this field directly, so passing a non-null handler there replaces every
        /// handler attached before.
        /// </summary>
        public event EventHandler YesClicked;

        public HintMessage()
        {
            InitializeComponent();

            // Loaded can fire again when the control is re-added to a visual tree, and each time
            // it collapses the control so it stays hidden until Show runs. The design-mode check
            // keeps it visible in the XAML designer.
            this.Loaded += (s, e) =>
            {
                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    this.Visibility = Visibility.Collapsed;
                    IconImage.Source = BitmapToImageSource(System.Drawing.SystemIcons.Warning.ToBitmap());
                }
            };
        }

        public string Message
        {
            get { return MessageTextBlock.Text; }
            set { MessageTextBlock.Text = value; }
        }

        /// <summary>
        /// A null message or null onYesClicked keeps the text or callback from the previous call.
        /// </summary>
        public void Show(string message, bool buttons, bool exclamation_mark, EventHandler onYesClicked)
        {
            if (onYesClicked != null)
            {
                YesClicked = onYesClicked;
            }

            if (message != null)
            {
                Message = message;
            }

            if (buttons == false)
            {
                OKButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                OKButton.Visibility = Visibility.Visible;
            }

            if (exclamation_mark == false)
            {
                IconImage.Visibility = Visibility.Collapsed;
            }
            else
            {
                IconImage.Source = BitmapToImageSource(System.Drawing.SystemIcons.Warning.ToBitmap());
                IconImage.Visibility = Visibility.Visible;
            }

            this.Fade(1000);
        }
        /// <summary>
        /// The text stays in MessageTextBlock, so this also replaces Message. An infinite height
        /// lets wrapping decide the height at the given width.
        /// </summary>
        public Size MeasureMessageForText(string text, double fixedWidth)
        {
            MessageTextBlock.Text = text;
            // TextBlock allows you to specify a fixed width
            MessageTextBlock.Measure(new Size(fixedWidth, double.PositiveInfinity));
            // Now, we get the total dimension required for this TextBlock object
            return MessageTextBlock.DesiredSize;
        }

        /// <summary>
        /// This sets Width permanently, not just for the measurement. UpdateLayout runs the pending
        /// layout pass before DesiredSize is read.
        /// </summary>
        public Size MeasureAtFixedWidth(double fixedWidth)
        {
            this.Width = fixedWidth;
            this.Measure(new Size(fixedWidth, double.PositiveInfinity));
            this.UpdateLayout();

            return this.DesiredSize;
        }
        public void Hide()
        {
            this.FadeOut(1000);
        }

        private void HintBorder_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Hide();
        }

        private void OnClick(object sender, MouseButtonEventArgs e)
        {
        }

        public void OkButton_Click(object sender, EventArgs e)
        {
            // The control collapses at once instead of fading, then the callback stored by Show
            // runs.
            this.Visibility = Visibility.Collapsed;
            YesClicked?.Invoke(this, EventArgs.Empty);
        }

        public void OnCancelClicked(object sender, EventArgs e) => this.FadeOut(100);

        private BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        { //need to use system.drawing.bitmap
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Png);
                // Save leaves the stream position at the end, so it is rewound for the decoder to
                // read from the first byte.
                memory.Position = 0;
                BitmapImage bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = memory;
                // OnLoad makes EndInit read the whole stream, which matters because the using
                // block disposes the stream before the image is drawn.
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();

                return bitmapimage;

            }
        }
    }
}
