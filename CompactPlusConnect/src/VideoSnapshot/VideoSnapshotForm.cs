using PyrometerCommunication.CTRatio;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CompactPlusConnect.VideoSnapshot
{
    /// <summary>
    /// Edits the text that is written over each video snapshot, and writes the snapshot pictures.
    /// The layout is plain text with commands in angle brackets, e.g. "&lt;DATE&gt; &lt;TIME&gt;" or
    /// "&lt;VALUE:TProc&gt;"; VALUE and RANGE name the graph after a colon. The data collector
    /// turns each command into its text (ExecuteCommandfromVideoSnaphotForm).
    /// </summary>
    public partial class VideoSnapshotForm : Form
    {
        public enum TextCommands
        {
            TAB,
            DATE,
            TIME,
            VALUE,
            SERNO,
            RANGE,
            FWREV,
            DEV,
            DEVNAME
        }

        public delegate void DelegateExecuteStringCommand(TextCommands currentCommand, GraphName requestedgraphname, byte[] locSnapshotBurstData, ref string Result);

        /// <summary>
        /// Set by the data collector that opens the form; the preview is composed through it.
        /// </summary>
        public DelegateExecuteStringCommand currentExecuteStringCommand;

        /// <summary>
        /// The burst values the preview shows, the collector's latest burst.
        /// </summary>
        public byte[] SnapshotBurstDataforlayout;

        private static readonly Regex CommandPattern = new Regex(@"<(\w+)(?::(\w+))?>");

        private readonly List<GraphName> graphNames = new List<GraphName>();

        private VideoSnapshotForm()
        {
            InitializeComponent();
            State.Get().ApplyLanguage(this, typeof(VideoSnapshotForm).FullName);
            MaximizeBox = false;

            foreach (TextCommands command in Enum.GetValues(typeof(TextCommands)))
            {
                CommandComboBox.Items.Add(command.ToString());
            }
            CommandComboBox.SelectedIndex = 0;

            LayoutTextBox.Text = State.Get().Preferences.VideoSnapshotSetting.SnapshotTextLayout;
        }

        public VideoSnapshotForm(RatioDevice loc_device, Dictionary<byte, GraphName> locBursttoGraphName)
            : this()
        {
            foreach (GraphName gname in locBursttoGraphName.Values)
            {
                graphNames.Add(gname);
                GraphComboBox.Items.Add(gname.GetLocalString());
            }
            if (GraphComboBox.Items.Count > 0)
            {
                GraphComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Replaces every known command of the layout by the collector's text for it; unknown
        /// commands stay as they are written.
        /// </summary>
        private static string ComposeText(string layout, DelegateExecuteStringCommand executeCommand, byte[] burstData)
        {
            if (string.IsNullOrEmpty(layout) || executeCommand == null)
            {
                return layout ?? string.Empty;
            }

            return CommandPattern.Replace(layout, match =>
            {
                TextCommands command;
                if (!Enum.TryParse(match.Groups[1].Value, false, out command))
                {
                    return match.Value;
                }

                GraphName graphName = GraphName.None;
                if (match.Groups[2].Success && !Enum.TryParse(match.Groups[2].Value, false, out graphName))
                {
                    return match.Value;
                }

                string result = string.Empty;
                executeCommand(command, graphName, burstData, ref result);
                return result;
            });
        }

        /// <summary>
        /// Writes the picture as &lt;snapshot folder&gt;\&lt;identifier&gt;.jpg, the name under which the
        /// diagram looks it up (VideoSnapshotSetting.FilePath, identifier from the data collector).
        /// With addTextOverlay the layout text, composed from the given burst values, is drawn
        /// at the top left. Returns the file written.
        /// </summary>
        public static string GenerateSnapshot(Bitmap snapshot, bool addTextOverlay, string filenameIdentifier,
            DelegateExecuteStringCommand executeCommand, byte[] snapshotBurstData)
        {
            string folder = State.Get().Preferences.VideoSnapshotSetting.FilePath;
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, filenameIdentifier + ".jpg");

            // A 32-bit copy, because Graphics cannot draw on every pixel format a camera frame has.
            using (Bitmap picture = new Bitmap(snapshot.Width, snapshot.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(picture))
                {
                    graphics.DrawImage(snapshot, 0, 0, snapshot.Width, snapshot.Height);
                    if (addTextOverlay)
                    {
                        string text = ComposeText(State.Get().Preferences.VideoSnapshotSetting.SnapshotTextLayout,
                            executeCommand, snapshotBurstData);
                        DrawOverlayText(graphics, text, snapshot.Height);
                    }
                }
                picture.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        /// <summary>
        /// White text on a half transparent black box; the font grows with the picture, a line
        /// being a 24th of its height.
        /// </summary>
        private static void DrawOverlayText(Graphics graphics, string text, int pictureHeight)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            float fontSize = Math.Max(8f, pictureHeight / 24f);
            using (Font font = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold, GraphicsUnit.Pixel))
            using (StringFormat format = new StringFormat())
            using (Brush background = new SolidBrush(Color.FromArgb(128, Color.Black)))
            {
                format.SetTabStops(0, new float[] { fontSize * 6 });
                SizeF size = graphics.MeasureString(text, font, new PointF(0, 0), format);
                float margin = fontSize / 2;
                graphics.FillRectangle(background, margin, margin, size.Width + margin, size.Height + margin);
                graphics.DrawString(text, font, Brushes.White, new PointF(margin * 1.5f, margin * 1.5f), format);
            }
        }

        private void UpdatePreview()
        {
            PreviewLabel.Text = ComposeText(LayoutTextBox.Text, currentExecuteStringCommand, SnapshotBurstDataforlayout);
        }

        private void VideoSnapshotForm_Shown(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        private void LayoutTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        /// <summary>
        /// Inserts the chosen command at the caret; VALUE and RANGE take the chosen graph.
        /// </summary>
        private void InsertButton_Click(object sender, EventArgs e)
        {
            TextCommands command = (TextCommands)CommandComboBox.SelectedIndex;
            StringBuilder token = new StringBuilder("<").Append(command);
            if ((command == TextCommands.VALUE || command == TextCommands.RANGE) && GraphComboBox.SelectedIndex >= 0)
            {
                token.Append(':').Append(graphNames[GraphComboBox.SelectedIndex]);
            }
            token.Append('>');

            int caret = LayoutTextBox.SelectionStart;
            LayoutTextBox.Text = LayoutTextBox.Text.Remove(caret, LayoutTextBox.SelectionLength).Insert(caret, token.ToString());
            LayoutTextBox.SelectionStart = caret + token.Length;
            LayoutTextBox.Focus();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            State.Get().Preferences.VideoSnapshotSetting.SnapshotTextLayout = LayoutTextBox.Text;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
