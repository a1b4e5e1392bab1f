/*
 * Tests the main program's state. These tests cover how start arguments pick an instance, how a
 * named instance saves and reloads its settings, and what a real program run leaves on disk. They
 * also cover the collector's data buffer and how language files are read, applied to forms and
 * exported. Each test starts State on a private temp folder, and Dispose restarts State before
 * deleting that folder. The collection runs alone because State is shared by every test in it,
 * including SnapshotTests.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CompactPlusConnect;
using CompactPlusConnect.CTRatio;
using CompactPlusConnect.UI;
using PyrometerCommunication;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.Devices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Disabling parallelization keeps tests that change the shared State and its preferences from
    /// overlapping.
    /// </summary>
    [CollectionDefinition("MainProgramState", DisableParallelization = true)]
    public class MainProgramStateCollection
    {
    }

    /// <summary>
    /// The main program's start and state: start arguments, the settings file of an instance,
    /// the language files (read, applied to a form, exported), the data buffer of the collectors.
    /// </summary>
    [Collection("MainProgramState")]
    public class MainProgramTests : IDisposable
    {
        /// <summary>
        /// The form's full type name serves as its section name in language files.
        /// </summary>
        private const string InformationSection = "CompactPlusConnect.CTRatio.InformationForm";
        /// <summary>
        /// Each test instance gets its own folder, so settings and language files written here
        /// start empty.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MainProgramTests_" + Guid.NewGuid().ToString("N"));

        public MainProgramTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // State is restarted with no arguments on a subfolder this class never writes, so
            // later tests in the collection do not inherit this test's instance name, preferences
            // or language. This happens before the folder is deleted.
            State.Start(new string[0], Path.Combine(folder, "empty"));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Without arguments the default name is used and neither flag is set. "/Name=..." picks
        /// the settings file name and marks a named start; "/Debug" turns on debug mode.
        /// </summary>
        [Theory]
        [InlineData(new string[0], "CompactPlusConnect", false, false)]
        [InlineData(new[] { "/Name=CompactPlusConnect_Instance_3", "/Debug" }, "CompactPlusConnect_Instance_3", true, true)]
        public void StartArgumentsChooseTheInstanceAndDebugMode(string[] args, string instance, bool named, bool debug)
        {
            // The second argument is the folder the instance's settings file is looked up in.
            State state = State.Start(args, folder);

            Assert.Equal(instance, state.currentUserSettingsXMLfileName);
            Assert.Equal(named, state.userdefinedInstanceNameStart);
            Assert.Equal(debug, state.Preferences.Debug);
        }

        [Fact]
        public void SettingsOfANamedInstanceAreSavedAndLoadedBack()
        {
            State state = State.Start(new[] { "/Name=Line_Instance_2" }, folder);
            state.Preferences.LastSelectedDevice.PortName = "COM7";
            state.Preferences.DeviceGraphLists.GraphOptionsList[0].Color = Color.Red;
            state.SavecurrentState();
            // The settings file takes the instance name plus ".xml".
            Assert.True(File.Exists(Path.Combine(folder, "Line_Instance_2.xml")));

            // A new start with the same name reads that file back.
            Preferences loaded = State.Start(new[] { "/Name=Line_Instance_2" }, folder).Preferences;
            Assert.Equal("COM7", loaded.LastSelectedDevice.PortName);
            // Colors are compared by ARGB value, since Color equality also compares how a color
            // was created (named or from its ARGB value).
            Assert.Equal(Color.Red.ToArgb(), loaded.DeviceGraphLists.GraphOptionsList[0].Color.ToArgb());

            // Another instance, without a settings file of its own, starts from the defaults.
            Preferences other = State.Start(new string[0], folder).Preferences;
            // An empty port name is the default a start without a settings file gets.
            Assert.Equal(string.Empty, other.LastSelectedDevice.PortName);
        }

        [Fact]
        public void OnAFirstRunTheFolderAddInstanceScansHasNoSettingsFile()
        {
            // Devices > Add instance numbers the new instance after the *.xml files in
            // <application data>\<app>; with none there, it is <app>_Instance_1. Mono takes the
            // application data from XDG_CONFIG_HOME.
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // XDG_CONFIG_HOME points at the empty temp folder, so the application data folder
            // State uses is one that holds no settings files.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            try
            {
                State state = State.Start(new string[0]);
                string scanned = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), state.currentApplicationNameforInstanceUserSettings);
                // No *.xml files there means the first added instance gets the number 1.
                Assert.Empty(Directory.GetFiles(scanned, "*.xml"));
            }
            finally
            {
                // The variable is restored even on failure, because later tests in this process
                // read the application data folder too.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            }
        }

        [Fact]
        public void TheProgramLogsASettingsFileItCannotReadAndMakesTheSnapshotFolder()
        {
            // Mono takes the application data from XDG_CONFIG_HOME and the documents from HOME.
            string settings = Path.Combine(folder, "config", "CompactPlusConnect");
            Directory.CreateDirectory(settings);
            // An unclosed root element makes this settings file unreadable as XML.
            File.WriteAllText(Path.Combine(settings, "Line2.xml"), "<SavedOptions>");
            // The program runs as a separate mono process, so its environment can be set and its
            // own files land in the temp folder. "/Name=Line2" makes it look for Line2.xml.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CompactPlusConnect.exe") + "\" /Name=Line2") { UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(folder, "config");
            start.EnvironmentVariables["HOME"] = Path.Combine(folder, "home");
            using (Process program = Process.Start(start))
            {
                // Here it ends at the main window, which needs WPF.
                if (!program.WaitForExit(60000))
                    program.Kill();
            }

            // The log is written into the same settings folder.
            Assert.Contains("Line2.xml could not be read", File.ReadAllText(Path.Combine(settings, "CompactPlusConnect.log")));
            // SetVideoShow's write test on a fresh machine needs the default snapshot folder.
            Assert.True(Directory.Exists(Path.Combine(folder, "home", "CompactPlusConnect", "Snapshots")));
        }

        [Fact]
        public void TheRunningGraphKeepsEveryBurstInTheDataBuffer()
        {
            State.Start(new string[0], folder);
            var comm = new LoopbackCommunicator();
            var device = new RatioDevice(comm, CommunicationInterface.CDC);
            device.ratioConfiguration.BurstString = new byte[20];
            // An empty AddDiagramDataPoint takes the points without drawing anything.
            var collector = new RatioDataCollector(device) { AddDiagramDataPoint = (values, time, snapshot) => { } };
            // The reading format gives frame order: TProc then THead, two bytes each, as
            // SendTemperatures packs them.
            collector.SetReadingFormat(new[] { GraphName.TProc, GraphName.THead });

            // Only frames between StartGraph and StopGraph enter the buffer. The frames with 800
            // and 810 land at positions 0 and 1, so GraphDataPosition is 2 and slot 2 is still
            // empty.
            comm.SendTemperatures(700, 25);
            collector.StartGraph();
            comm.SendTemperatures(800, 25);
            comm.SendTemperatures(810, 26);
            collector.StopGraph();
            comm.SendTemperatures(820, 27);

            // Debug > Save data buffer and Debug times read this buffer.
            Assert.Equal(2, collector.GraphDataPosition);
            Assert.Equal(new[] { 800.0, 810.0 }, collector.GraphData[GraphName.TProc].Take(2).Select(p => p.value));
            Assert.Equal(26.0, collector.GraphData[GraphName.THead][1].value);
            Assert.Null(collector.GraphData[GraphName.TProc][2]);
        }

        [Fact]
        public void ALanguageFileIsAppliedToTheCaptionsOfAForm()
        {
            State state = State.Start(new string[0], folder);
            string language = Path.Combine(folder, "Test.lng");
            // The file has one section for the form and one for general texts. FirmwareTextbox
            // names a control that shows a value, not a caption.
            File.WriteAllText(language,
                "[" + InformationSection + "]\n$this=Geräteinformation\nFirmwareLabel=Firmware-Stand\n" +
                "TemperatureRangeLabel=Messbereich\nFirmwareTextbox=not a caption\n\n" +
                "[CompactPlusConnect.General]\nDeviceState_Disconnected=Getrennt\nDeviceState_Measuring=Messung\n");
            state.ReadLanguageFile(language);

            using (var form = new InformationForm())
            {
                // The "$this" key sets the form's own caption.
                Assert.Equal("Geräteinformation", form.Text);
                Assert.Equal("Firmware-Stand", form.Controls.Find("FirmwareLabel", true).Single().Text);
                var unitLabel = (UnitLabel)form.Controls.Find("TemperatureRangeLabel", true).Single();
                // A UnitLabel keeps the translated caption in InternalText and shows it with a
                // bracketed unit in Text.
                Assert.Equal("Messbereich", unitLabel.InternalText);
                Assert.StartsWith("Messbereich [", unitLabel.Text);

                // A language applied again (language menu) leaves the values the form shows.
                Control firmware = form.Controls.Find("FirmwareTextbox", true).Single();
                firmware.Text = "10030";
                // Applying the language again must not overwrite the value typed into the text
                // box.
                state.ApplyLanguage(form, InformationSection);
                Assert.Equal("10030", firmware.Text);
            }

            using (var comboBox = new ComboBox())
            {
                // The combo box is filled from the DeviceState_ keys of the General section; the
                // file gives two of them, so two texts are expected.
                state.FillComboBox(comboBox, "CompactPlusConnect.General", DeviceState.Connected);
                Assert.Equal(new[] { "Getrennt", "Messung" }, comboBox.Items.Cast<string>());
            }
        }

        [Fact]
        public void TheLanguageFileExportWritesAFormsSectionAndReadsBack()
        {
            State state = State.Start(new string[0], folder);
            string export = Path.Combine(folder, "NewLanguage.lng");
            string firmwareCaption;
            using (var form = new InformationForm())
            {
                // The label's caption is taken before the export, so the test can check that the
                // file holds the form's own text.
                firmwareCaption = form.Controls.Find("FirmwareLabel", true).Single().Text;
                form.Controls.Find("FirmwareTextbox", true).Single().Text = "10030";
                // Only captions are exported; the text box's value "10030" must not appear in the
                // file.
                State.SaveControlsToLanguageFile(form, InformationSection, export);
            }
            // Each enum value is written as DeviceState_<name> with its name as the text, so
            // DeviceState_Connected gets "Connected".
            State.WriteLanguageEnumToSection<DeviceState>(export, "CompactPlusConnect.General");
            Strings.WriteStrings(export);

            // The export is read with the same ini reader the program uses.
            var written = new MemIniFile(export);
            written.ReadMemIniFile();
            Assert.Equal(firmwareCaption, written.GetString(InformationSection, "FirmwareLabel", null));
            Assert.Null(written.GetString(InformationSection, "FirmwareTextbox", null));
            Assert.Equal("Connected", written.GetString("CompactPlusConnect.General", "DeviceState_Connected", null));

            // Read back as the language, a text that holds line breaks comes back whole.
            state.ReadLanguageFile(export);
            // After reading the export back, a default text with line breaks must equal what Get
            // returns, so the breaks survive writing and reading.
            Assert.Equal(Strings.QUESTION_AVERAGE_SLOPE_CONTINUE.defaultValue, Strings.QUESTION_AVERAGE_SLOPE_CONTINUE.Get());
        }
    }
}
