/*
 * Teaches smart ratio points and turns them into emissivity and slope on a ratio device. A
 * teach-in click saves the averaging time, shortens averaging, sets the reference temperature and
 * stamps the start. The main form's timer tick then calls in, and once SettleTime has passed
 * FinishMeasurement reads both epsilons, restores the device and redraws the grid. One list of
 * points feeds the grid, the file save and the write to the device, and closing the form also goes
 * through FinishMeasurement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PyrometerCommunication.CTRatio;

namespace CompactPlusConnect.CTRatio
{
    /// <summary>
    /// Teach-in for smart ratio: at each reference temperature the device measures the epsilon of
    /// the top and the bottom channel (the same steps as the slope calculation of the parameter
    /// form). The points (x = reference temperature in Celsius, y = top epsilon, z = bottom
    /// epsilon) are kept sorted by temperature; writing them sets emissivity and slope of the
    /// device from their mean, and they can be saved to a text file (the parameter form loads one).
    /// </summary>
    public class SmartRatioMeasurementForm : Form
    {
        public delegate void CompletionRoutine();

        /// <summary>
        /// Called after the taught values were written to the device.
        /// </summary>
        public CompletionRoutine CompletionRoutineinCTRatioParameterForm;

        /// <summary>
        /// Shared by the save dialog of the form and the open dialog of the static loader, so both
        /// offer the same file type.
        /// </summary>
        private const string FileFilter = "Smart ratio tables (*.srm)|*.srm|All files (*.*)|*.*";
        /// <summary>
        /// Minimum time between starting a step and reading the epsilons; the readout only happens
        /// on a timer tick, so the real wait can be longer.
        /// </summary>
        private static readonly TimeSpan SettleTime = TimeSpan.FromSeconds(2);

        private readonly RatioDevice ratioDevice;
        /// <summary>
        /// Each point holds x in Celsius and y, z as the top and bottom epsilon; every point is
        /// added through AddSorted.
        /// </summary>
        private readonly List<D3Point> points = new List<D3Point>();
        /// <summary>
        /// True from the teach-in click until FinishMeasurement; it blocks a second step and makes
        /// a second finish return at once.
        /// </summary>
        private bool measuring;
        private DateTime measurementStart;
        private double measurementTRef;
        private double originalAverageTime;

        private UnitLabel TRefLabel;
        private NumericUpDown TRefNumericUpDown;
        private Button TeachInPointButton;
        private DataGridView PointsDataGridView;
        private Button SaveToFileButton;
        private Button WriteToDeviceButton;
        private Button CloseButton;
        private Label StatusLabel;

        public SmartRatioMeasurementForm()
        {
            InitializeComponent();
            State.Get().ApplyLanguage(this, typeof(SmartRatioMeasurementForm).FullName);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before their limits are
        /// set; the limits are the model's Celsius range shown in the local unit.
        /// </summary>
        public SmartRatioMeasurementForm(RatioDevice ratioDevice)
            : this()
        {
            this.ratioDevice = ratioDevice;
            RatioModelInfo modelInfo = ratioDevice.ratioConfiguration.RatioModelInfo;
            TRefLabel.Unit = FormUtil.GetUnit(Source.TRatio);
            TRefNumericUpDown.Minimum = FormUtil.CelsiusToLocalTempUnit(modelInfo.minTemp);
            TRefNumericUpDown.Maximum = FormUtil.CelsiusToLocalTempUnit(modelInfo.maxTemp);
            FormUtil.SetNumericUpDown(TRefNumericUpDown, State.Get().Preferences.SmartRatioMeasurement.TRefForDynamicSlope);
            // Finishes without taking a point, which does nothing unless a step is still running.
            this.FormClosing += (s, e) => FinishMeasurement(false);
        }

        /// <summary>
        /// Called with every live value tick of the main form. A running teach-in step is read
        /// out once the device had the settle time at the reference temperature.
        /// </summary>
        public void TriggerFromMainFormCurrentValueTimer_Tick()
        {
            // Example: for a step started at time t, a tick at t + 1.5 s returns here and the
            // first tick at or after t + 2 s finishes the step.
            if (!measuring || DateTime.Now - measurementStart < SettleTime)
            {
                return;
            }
            FinishMeasurement(true);
        }

        /// <summary>
        /// Asks for a table file and writes its values to the device.
        /// </summary>
        public static void LoadSRMTableFromFileAndSaveToDevice(RatioDevice ratioDevice)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog { Filter = FileFilter };
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // A cancelled dialog writes nothing; an empty file gives an empty table, which
            // WriteTableToDevice refuses.
            WriteTableToDevice(ratioDevice, LoadTable(openFileDialog.FileName));
        }

        /// <summary>
        /// Emissivity is the mean top epsilon and slope the mean of top / bottom epsilon over all
        /// points. Returns false (and writes nothing) for an empty table.
        /// </summary>
        private static bool WriteTableToDevice(RatioDevice ratioDevice, List<D3Point> table)
        {
            if (table.Count == 0)
            {
                return false;
            }
            D3Point[] array = table.ToArray();
            double[] top = array.YValues();
            double[] bottom = array.ZValues();
            // Example: points (0.90, 0.80) and (0.80, 0.80) give ratios 1.125 and 1.0, so the
            // slope is 1.0625, and the emissivity is the mean top epsilon 0.85.
            double slope = top.Select((e1, i) => e1 / bottom[i]).Average();
            ratioDevice.SetEmissivity(top.Average(), false);
            ratioDevice.SetSlope(slope, false);
            return true;
        }

        /// <summary>
        /// One point per line: reference temperature in Celsius, top and bottom epsilon, separated
        /// by ';' in invariant culture.
        /// </summary>
        private static void SaveTable(string fileName, List<D3Point> table)
        {
            // A point at 950 °C with epsilons 0.9 and 0.8 becomes the line "950;0.9;0.8"; the
            // invariant culture lets LoadTable read the file under any culture.
            File.WriteAllLines(fileName, table.Select(p => string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", p.x, p.y, p.z)));
        }

        private static List<D3Point> LoadTable(string fileName)
        {
            List<D3Point> table = new List<D3Point>();
            foreach (string line in File.ReadAllLines(fileName))
            {
                // Lines with fewer than three fields, such as blank ones, are skipped and fields
                // after the third are ignored; a field that is not a number makes double.Parse
                // throw, so the whole load fails.
                string[] parts = line.Split(';');
                if (parts.Length < 3)
                {
                    continue;
                }
                AddSorted(table, new D3Point(double.Parse(parts[0], CultureInfo.InvariantCulture),
                    double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[2], CultureInfo.InvariantCulture)));
            }
            return table;
        }

        private static void AddSorted(List<D3Point> table, D3Point point)
        {
            // A negative index appends the point at the end; any other index inserts it in front
            // of the entry at that index.
            int index = table.FindIndex(point.x);
            if (index < 0)
            {
                table.Add(point);
            }
            else
            {
                table.Insert(index, point);
            }
        }

        private void TeachInPointButton_Click(object sender, EventArgs e)
        {
            if (measuring)
            {
                return;
            }
            // Averaging is shortened so the readings settle within the settle time.
            originalAverageTime = ratioDevice.ratioConfiguration.AveragingTime;
            // The reference temperature is kept in Celsius for the device and the point, while the
            // preference stores the local-unit value that the constructor puts back into the box.
            measurementTRef = FormUtil.LocalTempUnitToCelsius(TRefNumericUpDown.Value);
            ratioDevice.SetAverageTime(0.1, false);
            ratioDevice.SetTRefForDynamicSlope(measurementTRef, false);
            ratioDevice.SetDynamicSlopeAverageTime(0.5);
            State.Get().Preferences.SmartRatioMeasurement.TRefForDynamicSlope = (double)TRefNumericUpDown.Value;
            measurementStart = DateTime.Now;
            measuring = true;
            TeachInPointButton.Enabled = false;
            StatusLabel.Text = "Measuring ...";
        }

        /// <summary>
        /// Reads the epsilons (if asked) and restores the reference temperature and averaging time.
        /// </summary>
        private void FinishMeasurement(bool takePoint)
        {
            if (!measuring)
            {
                return;
            }
            // Cleared first so a later call, for example from FormClosing after the step already
            // finished, returns at once.
            measuring = false;
            if (takePoint)
            {
                double e1 = ratioDevice.GetEpsilonTopForDynamicSlope();
                double e2 = ratioDevice.GetEpsilonBottomForDynamicSlope();
                AddSorted(points, new D3Point(measurementTRef, e1, e2));
            }
            // Runs whether or not a point was taken, so an aborted step on close restores the
            // device as well.
            ratioDevice.SetTRefForDynamicSlope(0, false);
            ratioDevice.SetAverageTime(originalAverageTime, false);
            TeachInPointButton.Enabled = true;
            StatusLabel.Text = "";
            ShowPoints();
        }

        private void ShowPoints()
        {
            // The grid is rebuilt from the list each time; its Slope column is top / bottom
            // epsilon, the same ratio that WriteTableToDevice averages.
            PointsDataGridView.Rows.Clear();
            foreach (D3Point p in points)
            {
                PointsDataGridView.Rows.Add(FormUtil.CelsiusToLocalTempUnit(p.x).ToString("0.0"), p.y.ToString("0.000"), p.z.ToString("0.000"),
                    (p.y / p.z).ToString("0.000"));
            }
        }

        private void SaveToFileButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog { Filter = FileFilter, DefaultExt = "srm" };
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                SaveTable(saveFileDialog.FileName, points);
            }
        }

        private void WriteToDeviceButton_Click(object sender, EventArgs e)
        {
            // An empty table writes nothing and leaves the form open; otherwise the completion
            // routine runs before the form closes.
            if (!WriteTableToDevice(ratioDevice, points))
            {
                return;
            }
            CompletionRoutineinCTRatioParameterForm?.Invoke();
            Close();
        }

        /// <summary>
        /// The grid is read-only with four columns that ShowPoints fills by position; Escape closes
        /// the form through CloseButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.TRefLabel = new UnitLabel();
            this.TRefNumericUpDown = new NumericUpDown();
            this.TeachInPointButton = new Button();
            this.PointsDataGridView = new DataGridView();
            this.SaveToFileButton = new Button();
            this.WriteToDeviceButton = new Button();
            this.CloseButton = new Button();
            this.StatusLabel = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.TRefNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PointsDataGridView)).BeginInit();
            this.SuspendLayout();
            this.TRefLabel.Name = "TRefLabel";
            this.TRefLabel.InternalText = "Reference temperature";
            this.TRefLabel.Location = new Point(12, 15);
            this.TRefLabel.AutoSize = true;
            this.TRefNumericUpDown.Name = "TRefNumericUpDown";
            this.TRefNumericUpDown.DecimalPlaces = 1;
            this.TRefNumericUpDown.Maximum = 5000;
            this.TRefNumericUpDown.Location = new Point(190, 12);
            this.TRefNumericUpDown.Size = new Size(90, 20);
            this.TeachInPointButton.Name = "TeachInPointButton";
            this.TeachInPointButton.Text = "Teach in point";
            this.TeachInPointButton.Location = new Point(290, 10);
            this.TeachInPointButton.Size = new Size(120, 23);
            this.TeachInPointButton.Click += new EventHandler(this.TeachInPointButton_Click);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Location = new Point(420, 15);
            this.StatusLabel.Size = new Size(90, 20);
            this.PointsDataGridView.Name = "PointsDataGridView";
            this.PointsDataGridView.AllowUserToAddRows = false;
            this.PointsDataGridView.AllowUserToDeleteRows = false;
            this.PointsDataGridView.ReadOnly = true;
            this.PointsDataGridView.RowHeadersVisible = false;
            this.PointsDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.PointsDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.PointsDataGridView.Columns.Add("TRef", "TRef");
            this.PointsDataGridView.Columns.Add("EpsilonTop", "Epsilon top");
            this.PointsDataGridView.Columns.Add("EpsilonBottom", "Epsilon bottom");
            this.PointsDataGridView.Columns.Add("Slope", "Slope");
            this.PointsDataGridView.Location = new Point(12, 45);
            this.PointsDataGridView.Size = new Size(498, 200);
            this.SaveToFileButton.Name = "SaveToFileButton";
            this.SaveToFileButton.Text = "Save to file";
            this.SaveToFileButton.Location = new Point(12, 255);
            this.SaveToFileButton.Size = new Size(95, 23);
            this.SaveToFileButton.Click += new EventHandler(this.SaveToFileButton_Click);
            this.WriteToDeviceButton.Name = "WriteToDeviceButton";
            this.WriteToDeviceButton.Text = "Write to device";
            this.WriteToDeviceButton.Location = new Point(315, 255);
            this.WriteToDeviceButton.Size = new Size(105, 23);
            this.WriteToDeviceButton.Click += new EventHandler(this.WriteToDeviceButton_Click);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Text = "Close";
            this.CloseButton.Click += (s, e) => Close();
            this.CloseButton.Location = new Point(426, 255);
            this.CloseButton.Size = new Size(84, 23);
            this.Controls.Add(this.TRefLabel);
            this.Controls.Add(this.TRefNumericUpDown);
            this.Controls.Add(this.TeachInPointButton);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.PointsDataGridView);
            this.Controls.Add(this.SaveToFileButton);
            this.Controls.Add(this.WriteToDeviceButton);
            this.Controls.Add(this.CloseButton);
            this.CancelButton = this.CloseButton;
            this.ClientSize = new Size(522, 290);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Name = "SmartRatioMeasurementForm";
            this.Text = "Smart ratio teach-in";
            ((System.ComponentModel.ISupportInitialize)(this.TRefNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PointsDataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
