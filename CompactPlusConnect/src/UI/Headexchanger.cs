using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CompactPlusConnect.FirmwareUpdate;
using CompactPlusConnect.HeadCaliexchange;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Headexchange;

namespace CompactPlusConnect.UI
{
    /// <summary>
    /// Devices > Head exchange, for CTxM devices with a head-code reader: reads the code of the
    /// head that is plugged in, finds its calibration file (the calibration folder, else the
    /// download server) and writes it into the device. Before that, the calibration the device
    /// holds is saved as &lt;head serial number&gt;.cal in the calibration folder, so that a head can
    /// be exchanged back. The device work runs on the exchanger's own thread, which reports to
    /// the main form: 10 text, 10000 started, 10002 stopped, 1000 when the main form may read
    /// and draw again (after the write or when the window closes).
    /// </summary>
    public partial class Headexchanger : Form
    {
        public delegate void CommandReceiver(int CommandIndex, uint[] Commands, string Text);

        private const string Section = "CompactPlusConnect.UI.Headexchanger";
        private const string CalibrationFileExtension = ".cal";

        private readonly DataCollector dataCollector;
        private readonly CTxMDevice device;
        private readonly string downloadURL;
        private readonly bool debug;
        private readonly AboutForm aboutForm;

        private CommandReceiver commandToMainForm;
        private Thread headexchangeProcess;
        private readonly BlockingCollection<Action> requests = new BlockingCollection<Action>();
        private volatile bool restartSent;

        private int connectedHeadCode;
        private CTv2CalibrationData newCalibration;

        /// <summary>
        /// The folder of the head calibration files (below the settings folder).
        /// </summary>
        private static string CalibrationFolder
        {
            get { return Path.Combine(State.Get().SettingsFolder, "HeadCalibration"); }
        }

        public Headexchanger(DataCollector dataCollector, string downloadURL, string softwareUpdateURL, bool debug, AboutForm aboutForm)
        {
            InitializeComponent();
            State.Get().ApplyLanguage(this, typeof(Headexchanger).FullName);
            this.dataCollector = dataCollector;
            this.device = dataCollector.GetDevice() as CTxMDevice;
            this.downloadURL = downloadURL;
            this.debug = debug;
            this.aboutForm = aboutForm;

            DeviceValueLabel.Text = dataCollector.GetDevice().Info.CorporateName + " #" + dataCollector.GetDevice().Info.SerialNumber;
            ReadHeadButton.Enabled = device != null;
        }

        private static string Localized(string key, string defaultText)
        {
            return State.Get().LocalizedString(Section, key, defaultText);
        }

        public void InstallCallback(CommandReceiver receiver)
        {
            commandToMainForm = receiver;
        }

        /// <summary>
        /// 10002 ends the exchanger's thread (the main form's shutdown waits for its 10002).
        /// </summary>
        public void Command(int CommandIndex, uint[] Commands, string Text)
        {
            if (CommandIndex == 10002)
            {
                requests.CompleteAdding();
            }
        }

        private void Send(int commandIndex, string text)
        {
            commandToMainForm?.Invoke(commandIndex, new uint[1], text);
        }

        private void SendText(string text)
        {
            Send(10, "Headexchanger: " + text);
        }

        private void HeadexchangeProcessFunc()
        {
            Send(10000, "Headexchanger started");
            foreach (Action request in requests.GetConsumingEnumerable())
            {
                try
                {
                    request();
                }
                catch (Exception ex)
                {
                    SendText(ex.Message);
                    ShowStatus(Localized("DeviceError", "The device did not answer: ") + ex.Message);
                }
            }
            Send(10002, "Headexchanger stopped");
        }

        private void Headexchanger_Shown(object sender, EventArgs e)
        {
            headexchangeProcess = new Thread(HeadexchangeProcessFunc) { IsBackground = true, Name = "Headexchanger" };
            headexchangeProcess.Start();
            // The device streams no values while it is being read and written.
            requests.Add(() => dataCollector.StopReading());

            // A head calibration may need a newer program; the about form tells where to get it.
            if (aboutForm != null && aboutForm.CheckForUpdate())
            {
                aboutForm.Show(this);
            }
        }

        private void ShowStatus(string text)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(ShowStatus), text);
                return;
            }
            StatusLabel.Text = text;
        }

        private void ShowCalibration(CTv2CalibrationData calibration, string source)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<CTv2CalibrationData, string>(ShowCalibration), calibration, source);
                return;
            }
            newCalibration = calibration;
            CalibrationValueLabel.Text = calibration == null ? "-" : calibration.ModelString + " #" + calibration.HeadSerialNumber + " (" + source + ")";
            WriteButton.Enabled = calibration != null;
        }

        private void ReadHeadButton_Click(object sender, EventArgs e)
        {
            requests.Add(ReadHead);
        }

        /// <summary>
        /// Reads the code of the plugged-in head and the serial number of the calibration in the
        /// device, then looks for the head's calibration file.
        /// </summary>
        private void ReadHead()
        {
            connectedHeadCode = device.GetHeadCode();
            uint calibratedHead = device.ReadCalibration(HeadCalibrationCommands.HeadSerialNumber);
            SendText("head code " + connectedHeadCode + ", calibration in the device for head " + calibratedHead);
            BeginInvoke(new Action(() =>
            {
                HeadCodeValueLabel.Text = connectedHeadCode.ToString();
                DeviceCalibrationValueLabel.Text = calibratedHead.ToString();
            }));

            if (calibratedHead == (uint)connectedHeadCode)
            {
                ShowCalibration(null, null);
                ShowStatus(Localized("AlreadyCalibrated", "The device already works with the calibration of this head."));
                return;
            }

            string source;
            string file = FindCalibrationFile(connectedHeadCode, out source);
            if (file == null)
            {
                ShowCalibration(null, null);
                ShowStatus(Localized("NoCalibrationFile", "No calibration file found for this head; please load one."));
                return;
            }
            ShowCalibration(new CTv2CalibrationData(file), source);
            ShowStatus(Localized("CalibrationFound", "Calibration found; write it into the device."));
        }

        /// <summary>
        /// &lt;head code&gt;.cal from the calibration folder, else from the download server (the links of
        /// the download list), kept in the calibration folder.
        /// </summary>
        private string FindCalibrationFile(int headCode, out string source)
        {
            string name = headCode + CalibrationFileExtension;
            string file = Path.Combine(CalibrationFolder, name);
            source = Localized("SourceFolder", "calibration folder");
            if (File.Exists(file))
                return file;

            source = Localized("SourceServer", "download server");
            foreach (string link in DownloadLinks.Get(downloadURL))
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        byte[] data = client.DownloadData(new Uri(link.TrimEnd('/') + "/" + name));
                        Directory.CreateDirectory(CalibrationFolder);
                        File.WriteAllBytes(file, data);
                        SendText("calibration " + name + " downloaded from " + link);
                        return file;
                    }
                }
                catch (WebException ex)
                {
                    if (debug)
                        SendText(link + ": " + ex.Message);
                }
            }
            return null;
        }

        private void LoadFileButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "*" + CalibrationFileExtension + "|*" + CalibrationFileExtension })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    ShowCalibration(new CTv2CalibrationData(dialog.FileName), Path.GetFileName(dialog.FileName));
                }
                catch (Exception ex)
                {
                    ShowStatus(Localized("FileError", "The file is no calibration file: ") + ex.Message);
                }
            }
        }

        private void WriteButton_Click(object sender, EventArgs e)
        {
            CTv2CalibrationData calibration = newCalibration;
            WriteButton.Enabled = false;
            ReadHeadButton.Enabled = false;
            LoadFileButton.Enabled = false;
            requests.Add(() =>
            {
                string backup = ExchangeCalibration(device, calibration);
                ShowStatus(Localized("Written", "The calibration is written; the previous one is saved as ") + backup);
                restartSent = true;
                Send(1000, "Headexchanger: calibration written");
            });
        }

        /// <summary>
        /// Saves the device's calibration as &lt;head serial number&gt;.cal in the calibration folder,
        /// writes the new one and lets the device take it over. Returns the saved file.
        /// </summary>
        private static string ExchangeCalibration(CTxMDevice device, CTv2CalibrationData calibration)
        {
            CTv2CalibrationData old = ReadCalibrationFromDevice(device);
            Directory.CreateDirectory(CalibrationFolder);
            string backup = Path.Combine(CalibrationFolder, old.HeadSerialNumber + CalibrationFileExtension);
            old.SaveCTv2CalibrationDataDatatoFile(backup);

            WriteCalibrationToDevice(device, calibration);
            return backup;
        }

        private static CTv2CalibrationData ReadCalibrationFromDevice(CTxMDevice device)
        {
            CTv2CalibrationData data = new CTv2CalibrationData(device.ReadCalibration(HeadCalibrationCommands.ModelWord));
            data.HeadSerialNumber = (int)device.ReadCalibration(HeadCalibrationCommands.HeadSerialNumber);
            data.ModelString = device.ReadCalibration(HeadCalibrationCommands.ModelString);
            data.MinObjTemp = device.ReadCalibration(HeadCalibrationCommands.MinObjTemp);
            data.MaxObjTemp = device.ReadCalibration(HeadCalibrationCommands.MaxObjTemp);
            data.MinHeadTemp = device.ReadCalibration(HeadCalibrationCommands.MinHeadTemp);
            data.MaxHeadTemp = device.ReadCalibration(HeadCalibrationCommands.MaxHeadTemp);
            data.XtcEntries = device.ReadCalibration(HeadCalibrationCommands.XtcEntries);
            data.IrEntries = device.ReadCalibration(HeadCalibrationCommands.IrEntries);
            data.CorrEntries = device.ReadCalibration(HeadCalibrationCommands.CorrEntries);
            data.LaserTHeadMax = device.ReadCalibration(HeadCalibrationCommands.LaserTHeadMax);
            data.HeadFastOffset = device.ReadCalibration(HeadCalibrationCommands.HeadFastOffset);
            data.HeadType = device.ReadCalibration(HeadCalibrationCommands.HeadType);
            data.MinADVavg = device.ReadCalibration(HeadCalibrationCommands.MinADVavg);

            // The same table length as the file format: 3 floats per XTC, 8 per IR and 7 per
            // correction entry.
            int length = data.XtcEntries * 3 + data.IrEntries * 8 + data.CorrEntries * 7;
            data.CaliTable = new float[length];
            for (int index = 0; index < length; index += 4)
            {
                float[] quadruple = device.ReadCalibration(HeadCalibrationCommands.Table[index / 4]);
                if (length - index >= 4)
                    data.Addquadruple(index, quadruple);
                else
                    data.Addremainder(index, length - index, quadruple);
            }
            return data;
        }

        private static void WriteCalibrationToDevice(CTxMDevice device, CTv2CalibrationData data)
        {
            device.WriteCalibration(HeadCalibrationCommands.ModelWord, data.ModelWord);
            device.WriteCalibration(HeadCalibrationCommands.HeadSerialNumber, (uint)data.HeadSerialNumber);
            device.WriteCalibration(HeadCalibrationCommands.ModelString, data.ModelString);
            device.WriteCalibration(HeadCalibrationCommands.MinObjTemp, data.MinObjTemp);
            device.WriteCalibration(HeadCalibrationCommands.MaxObjTemp, data.MaxObjTemp);
            device.WriteCalibration(HeadCalibrationCommands.MinHeadTemp, data.MinHeadTemp);
            device.WriteCalibration(HeadCalibrationCommands.MaxHeadTemp, data.MaxHeadTemp);
            device.WriteCalibration(HeadCalibrationCommands.XtcEntries, data.XtcEntries);
            device.WriteCalibration(HeadCalibrationCommands.IrEntries, data.IrEntries);
            device.WriteCalibration(HeadCalibrationCommands.CorrEntries, data.CorrEntries);
            device.WriteCalibration(HeadCalibrationCommands.LaserTHeadMax, data.LaserTHeadMax);
            device.WriteCalibration(HeadCalibrationCommands.HeadFastOffset, data.HeadFastOffset);
            device.WriteCalibration(HeadCalibrationCommands.HeadType, data.HeadType);
            device.WriteCalibration(HeadCalibrationCommands.MinADVavg, data.MinADVavg);

            // A last, shorter quadruple is filled with NaN, which ends the table.
            for (int index = 0; index < data.CaliTable.Length; index += 4)
            {
                float[] quadruple = Enumerable.Range(index, 4)
                    .Select(i => i < data.CaliTable.Length ? data.CaliTable[i] : float.NaN).ToArray();
                device.WriteCalibration(HeadCalibrationCommands.Table[index / 4], quadruple);
            }
            device.WriteCalibration(HeadCalibrationCommands.Store, true);
        }

        /// <summary>
        /// Preferences > Set default software settings: removes every head calibration file.
        /// </summary>
        public static void DeleteallCalifiles()
        {
            if (!Directory.Exists(CalibrationFolder))
                return;
            foreach (string file in Directory.GetFiles(CalibrationFolder, "*" + CalibrationFileExtension))
            {
                File.Delete(file);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The main form reads and draws again once the window is closed, unless the write has
        /// already told it to; then the thread ends.
        /// </summary>
        private void Headexchanger_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (requests.IsAddingCompleted)
                return;
            requests.Add(() =>
            {
                if (!restartSent)
                    Send(1000, "Headexchanger closed");
            });
            requests.CompleteAdding();
        }
    }
}
