using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CompactPlusConnect;
using CompactPlusConnect.UI;
using PyrometerCommunication.Devices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The dialogs MainForm opens, driven through their controls as a person would use them.
    /// Each test starts from fresh preferences, since the dialogs read and write State's.
    /// </summary>
    [Collection("Network stand-in")]
    public class DialogTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one and no test
        /// sees preferences another test changed.
        /// </summary>
        public DialogTests()
        {
            State.Get().Preferences = new Preferences();
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Controls.Find with true also searches nested containers. Single throws if no control
            // or more than one control has the name, so a renamed control fails the test at once.
            return (T)form.Controls.Find(name, true).Single();
        }

        static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
            // Lets the messages the click posts, such as closing or validation, be handled before
            // the caller asserts.
            Application.DoEvents();
        }

        static T Shown<T>(T form) where T : Form
        {
            form.Show();
            // Form.Shown is raised from a posted message, so pumping once lets its handlers run
            // before the test touches the controls.
            Application.DoEvents();
            return form;
        }

        static void WaitUntil(Func<bool> condition, int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            // Pumping in the loop lets updates posted from other threads reach the controls; the
            // 20 ms sleep keeps the loop from spinning.
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked again so that a timeout fails the test instead of passing
            // it silently.
            Assert.True(condition());
        }

        /// <summary>
        /// Runs act on the dialog of type T once a modal loop has shown it.
        /// </summary>
        static void WhenShown<T>(Action<T> act) where T : Form
        {
            // A WinForms timer ticks on the UI thread, including inside the modal loop of a
            // dialog. This must therefore be set up before the call that opens the dialog and
            // blocks.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The Visible filter skips dialogs that exist but are not yet shown.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // The timer is stopped and disposed before act runs, so act cannot run twice. A
                // later WhenShown needs its own timer.
                timer.Stop();
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, true)]
        public void GeneralOptionsStoresTheUnitAndTellsWhetherItChanged(bool fahrenheitBefore, bool chooseFahrenheit)
        {
            State.Get().Preferences.Fahrenheit = fahrenheitBefore;
            using (var form = Shown(new GeneralOptionsForm()))
            {
                Find<RadioButton>(form, chooseFahrenheit ? "FahrenheitRadioButton" : "CelsiusRadioButton").Checked = true;
                Find<CheckBox>(form, "AutoStartCheckBox").Checked = false;
                Click(form, "OKButton");

                Assert.Equal(chooseFahrenheit, State.Get().Preferences.Fahrenheit);
                // TemperatureUnitChanged is true only when the choice differs from the stored
                // unit: (false, true) gives true and (true, true) gives false.
                Assert.Equal(fahrenheitBefore != chooseFahrenheit, form.TemperatureUnitChanged);
                Assert.False(State.Get().Preferences.AutoStart);
            }
        }

        [Theory]
        [InlineData("OKButton")]
        [InlineData("CancelButton_")]
        public void MeasurementFormEditsTheSettingsOnlyOnOK(string button)
        {
            MeasurementSettings settings = MeasurementSettings.GetDefaultSlowMeasurementSetttings();
            using (var form = Shown(new MeasurementForm(1.5, settings)))
            {
                // The comma is replaced so the assertion holds under any decimal separator: 1.5
                // with two decimals gives "1.50 ms".
                Assert.Equal("1.50 ms", Find<Label>(form, "CurrentCycleValueLabel").Text.Replace(',', '.'));
                // The index is the enum value, so this depends on the combo items being in the
                // enum's order.
                Find<ComboBox>(form, "CommunicationModeComboBox").SelectedIndex = (int)CompactPlusConnect.CommunicationMode.Burst;
                Find<ComboBox>(form, "ResolutionComboBox").SelectedIndex = 9;
                Find<NumericUpDown>(form, "MaxDataPointsNumericUpDown").Value = 200000;
                Find<ComboBox>(form, "MemoryModeComboBox").SelectedIndex = 1;
                Find<NumericUpDown>(form, "RealTimeDeltaNumericUpDown").Value = 50;
                Click(form, button);
            }

            bool ok = button == "OKButton";
            // The values expected after cancel are those of the default slow settings, which the
            // form must leave untouched.
            Assert.Equal(ok ? CompactPlusConnect.CommunicationMode.Burst : CompactPlusConnect.CommunicationMode.Standard, settings.CommunicationMode);
            Assert.Equal(ok ? 0.1 : 0.001, settings.DiagramResolution);
            Assert.Equal(ok ? 200000 : 1000000, settings.MaxDataPoints);
            Assert.Equal(ok ? Diagram.MemoryMode.Circular : Diagram.MemoryMode.Slow, settings.MemoryMode);
            // The real-time delta goes where the collector reads it.
            Assert.Equal(ok ? 50 : 20, State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec);
        }

        [Theory]
        [InlineData("OKButton")]
        [InlineData("CancelButton_")]
        public void PeaksPerSecondsAppliesEachChangeAtOnceAndCancelPutsItBack(string button)
        {
            Preferences preferences = State.Get().Preferences;
            preferences.DeviceGraphLists.Update(new[] { GraphName.TProc, GraphName.Attenuation });
            PeaksPerSecond pps = preferences.UI.PeaksPerSecond;
            pps.Source = GraphName.TProc;
            pps.Threshold = 10;
            int changes = 0;

            using (var form = new PeaksPerSecondsForm(null))
            {
                // The handler is subscribed before the form is shown. A count of 2 after two edits
                // means opening the dialog raises no change.
                form.ValueChanged_Ext += (s, e) => changes++;
                Shown(form);
                Find<ComboBox>(form, "SourceComboBox").SelectedIndex = 1;
                Find<NumericUpDown>(form, "ThresholdNumericUpDown").Value = 42;

                // The diagram sees the new setup while the dialog is still open.
                Assert.Equal(GraphName.Attenuation, pps.Source);
                Assert.Equal(1, pps.SourceindexforFastDiagram);
                Assert.Equal(42, pps.Threshold);
                Assert.Equal(2, changes);

                Click(form, button);
                form.Close();
            }

            bool ok = button == "OKButton";
            Assert.Equal(ok ? GraphName.Attenuation : GraphName.TProc, pps.Source);
            Assert.Equal(ok ? 1 : 0, pps.SourceindexforFastDiagram);
            Assert.Equal(ok ? 42 : 10, pps.Threshold);
            // OK keeps the edits and turns Show on without a further event. Cancel restores the
            // old setup and raises one more change, giving 3, so the diagram follows back.
            Assert.Equal(ok, pps.Show);
            Assert.Equal(ok ? 2 : 3, changes);
        }

        [Fact]
        public void PeaksPerSecondsGivesTheDiagramTheSlotOfTheSourceInTheCollectorsOrder()
        {
            // The diagram numbers the graphs in the order the collector reads them
            // (MainForm.UpdateGraphs_Finalizer), which is not the order of the graph options;
            // MainForm passes the device only.
            var device = new PyrometerCommunication.CTRatio.RatioDevice(new LoopbackCommunicator(), CommunicationInterface.CDC);
            var collector = new CompactPlusConnect.CTRatio.RatioDataCollector(device);
            // The collector's read order is what the diagram numbers slots by. The preferences are
            // given the same list here.
            GraphName[] read = collector.GetMaxGraphNames();
            State.Get().Preferences.DeviceGraphLists.Update(read);

            using (var form = Shown(new PeaksPerSecondsForm(device)))
            {
                var source = Find<ComboBox>(form, "SourceComboBox");
                // The source is picked by its localized text, because the combo's order is not the
                // read order.
                source.SelectedIndex = source.Items.IndexOf(GraphName.Attenuation.GetLocalString());
                Click(form, "OKButton");
            }

            Assert.Equal(GraphName.Attenuation, State.Get().Preferences.UI.PeaksPerSecond.Source);
            // The stored slot is the position in the read order, not the combo position.
            Assert.Equal(Array.IndexOf(read, GraphName.Attenuation), State.Get().Preferences.UI.PeaksPerSecond.SourceindexforFastDiagram);
            // The running collector keeps the bursts of its device.
            Assert.Same(collector, ((LoopbackCommunicator)device.comm).Burst.Target);
        }

        [Theory]
        [InlineData("OKButton")]
        [InlineData("CancelButton_")]
        public void GraphOptionsChangeTheActiveGraphsOnlyOnOK(string button)
        {
            State.Get().Preferences.DeviceGraphLists.Update(new[] { GraphName.TProc, GraphName.TRatio });
            using (var form = Shown(new GraphOptionsForm()))
            {
                ListBox graphs = Find<ListBox>(form, "GraphsListBox");
                Assert.Equal(2, graphs.Items.Count);
                graphs.SelectedIndex = 1;
                Find<NumericUpDown>(form, "LineWidthNumericUpDown").Value = 5;
                Find<ComboBox>(form, "AxisComboBox").SelectedIndex = 1;
                Find<CheckBox>(form, "ShowInGraphCheckBox").Checked = true;
                // The index comes from GraphOptions, so the test does not depend on the order of
                // the colour list.
                Find<ComboBox>(form, "ColorComboBox").SelectedIndex = GraphOptions.GetColorIndex(Color.Green);
                Click(form, button);
            }

            bool ok = button == "OKButton";
            GraphOptions ratio = State.Get().Preferences.GetGraphOptions()[GraphName.TRatio];
            // The values expected after cancel are TRatio's fresh defaults: width 2, primary axis,
            // hidden, red.
            Assert.Equal(ok ? 5 : 2, ratio.LineWidth);
            Assert.Equal(!ok, ratio.PrimaryYAxis);
            Assert.Equal(ok, ratio.ShowInGraph);
            Assert.Equal((ok ? Color.Green : Color.Red).ToArgb(), ratio.Color.ToArgb());
        }

        [Theory]
        [InlineData("99.0.1", true)]
        [InlineData("0.0.1", false)]
        [InlineData(null, false)]
        public void AboutFormCheckReportsANewerVersion(string offered, bool newer)
        {
            string file = Path.Combine(Path.GetTempPath(), "dialogtests-version.txt");
            // The file is removed first so a leftover from an earlier run cannot answer the null
            // case. With no file the check must fail.
            File.Delete(file);
            if (offered != null)
                File.WriteAllText(file, "latest: " + offered);
            var lines = new List<string>();

            // A file URI serves as the version address, so the check reads the file written above.
            using (var form = new AboutForm("Connect", "http://download.invalid/", new Uri(file).AbsoluteUri, "http://update.invalid/"))
            {
                // Only messages with index 10 carry the check's result, and exactly one is
                // expected.
                form.InstallCallback((index, commands, text) => { if (index == 10) lines.Add(text); });
                Shown(form);
                Click(form, "CheckButton");

                Assert.Equal(newer, Find<LinkLabel>(form, "UpdateLinkLabel").Visible);
                Assert.Contains(offered == null ? "failed" : "latest " + offered, lines.Single());
            }
        }

        [Theory]
        [InlineData("Meter_Instance_2", true)]
        [InlineData("two words", false)]
        public void InstanceFormStoresAValidNextInstanceName(string name, bool accepted)
        {
            State.Get().Preferences.StartnextInstanceName = "before";
            using (var form = Shown(new CPCplusACKForm("suggested", false)))
            {
                Find<TextBox>(form, "InstanceNameTextBox").Text = name;
                Find<CheckBox>(form, "AutoStartCheckBox").Checked = false;
                Click(form, "OKButton");

                // An accepted name closes the modeless dialog; a refused one shows why.
                Assert.Equal(accepted, form.IsDisposed);
                // Find cannot be used on the disposed form, so the error label is looked at only
                // when the name is refused.
                if (!accepted)
                    Assert.True(Find<Label>(form, "ErrorLabel").Visible);
                Assert.Equal(accepted ? name : "before", State.Get().Preferences.StartnextInstanceName);
                // When the name is accepted, the unchecked box turns auto start off. When it is
                // refused, the flag keeps the fresh preferences' value, which must be true.
                Assert.Equal(!accepted, State.Get().Preferences.AutoStartnextInstance);
            }
        }

        [Fact]
        public void BurstStringGetReturnsTheCheckedNamesAndRefusesNone()
        {
            var available = new[] { GraphName.TProc, GraphName.TRatio, GraphName.TWB };
            // This is registered before Get, because Get blocks in the dialog's modal loop.
            WhenShown<BurstStringForm>(form =>
            {
                var list = Find<CheckedListBox>(form, "GraphNamesCheckedListBox");
                // Item 0, the preselected TProc, is unchecked, so nothing is checked and the first
                // OK must be refused while the dialog stays open.
                list.SetItemChecked(0, false);
                Click(form, "OKButton");
                Assert.True(Find<Label>(form, "ErrorLabel").Visible);
                // Checking TWB leaves it as the only checked name, so Names must be exactly { TWB
                // }.
                list.SetItemChecked(2, true);
                Click(form, "OKButton");
            });

            var result = BurstStringForm.Get(new[] { GraphName.TProc }, available);

            Assert.True(result.Success);
            Assert.Equal(new[] { GraphName.TWB }, result.Names);

            // A fresh WhenShown is needed because the first timer has disposed itself.
            WhenShown<BurstStringForm>(form => Click(form, "CancelButton_"));
            Assert.False(BurstStringForm.Get(new[] { GraphName.TProc }, available).Success);
        }

        [Fact]
        public void FloatingWindowOpensWhereAskedAndShowsItsGraph()
        {
            // as DataCollector.OpenTemperatureWindow asks for a window never opened before: a place, no size
            var descriptor = new FloatingTemperatureFormDescriptor { Location = new Point(40, 50) };
            using (var form = Shown(new FloatingTemperatureForm(GraphName.TProc, descriptor)))
            {
                Assert.Equal(new Point(40, 50), form.Location);

                var values = new Dictionary<GraphName, string> { { GraphName.TProc, "812.4°C" } };
                // The update comes from another thread, so the form has to pass it to the UI
                // thread. WaitUntil pumps until the posted update arrives.
                var thread = new Thread(() => form.OnCurrentValuesUpdated(values));
                thread.Start();
                thread.Join();
                // This graph is not the window's, so the label must keep TProc's value.
                form.OnCurrentValuesUpdated(new Dictionary<GraphName, string> { { GraphName.TRatio, "1.0" } });
                WaitUntil(() => Find<Label>(form, "ValueLabel").Text == "812.4°C", 2000);
            }
        }

        /// <summary>
        /// Takes the stand-ins' links (stubs/standins.txt) down or up, so that a scan finds none.
        /// </summary>
        static void StandInLinks(string state)
        {
            // The test waits for ip to exit so the links have changed before any scan starts.
            foreach (string nameSpace in new[] { "pyro-ratio", "pyro-ctxm" })
                using (var ip = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ip", "link set " + nameSpace + " " + state) { UseShellExecute = false }))
                    ip.WaitForExit();
        }

        [Fact]
        public void SelectDeviceReturnsThePickedDeviceAndDisconnectsTheOthers()
        {
            string address = StandIn.Get("pyro-ratio").Address;
            var others = new List<Device>();
            WhenShown<DeviceSelectionForm>(form =>
            {
                Button scan = Find<Button>(form, "ScanButton");
                // The scan button is disabled while the scan started by opening the dialog runs.
                // The rescan with all serial ports waits for it to finish.
                WaitUntil(() => scan.Enabled, 60000);
                Find<CheckBox>(form, "AllSerialPortsCheckBox").Checked = true;
                Click(form, "ScanButton");
                WaitUntil(() => scan.Enabled, 60000);
                var list = Find<ListBox>(form, "DevicesListBox");
                Assert.True(list.Items.Count >= 2);
                list.SelectedIndex = list.Items.Cast<string>().ToList().FindIndex(item => item.Contains(address));
                // The form's private device list is read by reflection before OK, so the test can
                // check afterwards that every device not picked was disconnected.
                others.AddRange((List<Device>)typeof(DeviceSelectionForm)
                    .GetField("devices", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form));
                Click(form, "OKButton");
            });

            // The call blocks in the modal loop, where the timer runs the steps above.
            Device device = DeviceSelectionForm.SelectDevice(null);
            try
            {
                Assert.NotNull(device);
                Assert.Contains(address, device.PortName);
                Assert.True(device.IsConnected);
                Assert.Equal(DeviceType.Ratio, device.GetDeviceType());
                Assert.All(others.Where(d => d != device), d => Assert.False(d.IsConnected));
            }
            finally
            {
                device?.Disconnect();
            }
        }

        [Fact]
        public void SelectDeviceReturnsNullWhenNoDeviceIsFound()
        {
            // The links come up again in the finally block, so later tests in the collection find
            // the devices.
            StandInLinks("down");
            try
            {
                WhenShown<DeviceSelectionForm>(form =>
                {
                    Button scan = Find<Button>(form, "ScanButton");
                    WaitUntil(() => scan.Enabled, 60000);
                    Find<CheckBox>(form, "AllSerialPortsCheckBox").Checked = true;
                    Click(form, "ScanButton");
                    WaitUntil(() => scan.Enabled, 60000);
                    Assert.Equal(0, Find<ListBox>(form, "DevicesListBox").Items.Count);
                    // With an empty list there is nothing to pick, so OK stays disabled.
                    Assert.False(Find<Button>(form, "OKButton").Enabled);
                    Click(form, "CancelButton_");
                });

                Assert.Null(DeviceSelectionForm.SelectDevice(null));
            }
            finally
            {
                StandInLinks("up");
            }
        }

        [Fact]
        public void DebugTimesShowsHowTheConnectedDeviceIsRead()
        {
            string address = StandIn.Get("pyro-ratio").Address;
            List<Device> devices = DeviceScanner.GetAvailablePyrometers(false, null, true);
            Device device = devices.Single(d => d.PortName.Contains(address));
            // The scan connects every device it finds, so the unused ones are released and only
            // one device stays held.
            foreach (Device other in devices.Where(d => d != device))
                other.Disconnect();
            try
            {
                // As MainForm connects a device: collector, configuration, reading format, reading.
                var collector = new CompactPlusConnect.CTRatio.RatioDataCollector(device);
                // The configuration is loaded before the reading format is set, following the
                // order in the comment above.
                Assert.True(device.load());
                collector.SetReadingFormat(collector.GetMaxGraphNames());
                Assert.True(collector.StartReading());
                using (var form = Shown(new DebugUsbTimesForm(collector)))
                {
                    // The label shows the bool as text ("True") once reading is running.
                    WaitUntil(() => Find<Label>(form, "ReadingValueLabel").Text == true.ToString(), 2000);
                    Assert.Equal(device.PortName, Find<Label>(form, "PortValueLabel").Text);
                }
                // Reading stops before the finally block disconnects the device.
                collector.StopReading();
            }
            finally
            {
                device.Disconnect();
            }
        }
    }
}
