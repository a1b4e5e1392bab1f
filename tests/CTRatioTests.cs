using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CompactPlusConnect;
using CompactPlusConnect.CTRatio;
using CompactPlusConnect.DeviceTypes.CTRatio;
using CompactPlusConnect.Util;
using PyrometerCommunication.CTRatio;
using PyrometerCommunication.Devices;
using Xunit;
using CommunicationMode = PyrometerCommunication.Devices.CommunicationMode;

namespace Tests
{
    /// <summary>
    /// The ratio pyrometer as the main program handles it, against the ratio stand-in
    /// (stubs/standins.txt): the data collector, the dialogs and controls of the parameter form
    /// (the form itself hosts WPF and does not open under Mono), and the rules beneath them.
    /// </summary>
    [Collection("Network stand-in")]
    public class CTRatioTests : IClassFixture<ScannedDevices>, IDisposable
    {
        private readonly RatioDevice device;
        /// <summary>
        /// The "N" format gives the GUID as 32 hex digits without hyphens, so each test instance
        /// has a folder name of its own.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "CTRatioTests_" + Guid.NewGuid().ToString("N"));

        public CTRatioTests(ScannedDevices scanned)
        {
            // Started before the device is loaded; the tests and Dispose reach this instance
            // through State.Get().
            State.Start(new string[0], folder);
            // The cast throws if the fixture holds another device type under this name, which
            // fails the test before it runs.
            device = (RatioDevice)scanned.Of("pyro-ratio");
            Assert.True(device.load(true), device.LastError);
        }

        public void Dispose()
        {
            // Tests switch this preference; resetting it to Celsius keeps the next test from
            // starting in Fahrenheit.
            State.Get().Preferences.Fahrenheit = false;
            // Recursive, so files written during the test, such as ratio.cfg, go with the folder.
            Directory.Delete(folder, true);
        }

        private static object Call(object target, string method, params object[] args)
        {
            // Looks up an instance method, public or not, by name alone; an overloaded or renamed
            // method makes the lookup throw or return null and fails the test. The return value is
            // null for void methods.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls by their Name; Single throws on none or several, so a
            // renamed control fails the test.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Reads the device's configuration afresh, so a value seen afterwards is the stand-in's.
        /// </summary>
        private RatioConfiguration Reloaded()
        {
            Assert.True(device.load(true), device.LastError);
            return device.ratioConfiguration;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CollectorDeliversTheDecodedValuesOfItsBurstString(bool fahrenheit)
        {
            State.Get().Preferences.Fahrenheit = fahrenheit;
            var rows = new List<double[]>();
            // The form callback is a no-op: only the data points matter here.
            var collector = new RatioDataCollector(device);
            collector.CommandToMainForm = (i, c, t) => { };
            // Rows are copied under the lock, and read under the same lock below, because the
            // callback can run while the test thread reads the list.
            collector.AddDiagramDataPoint = (values, time, snapshot) => { lock (rows) rows.Add(values.ToArray()); };
            // as MainForm.StartReadingFinalizer: every graph the device offers
            GraphName[] graphs = collector.GetMaxGraphNames();
            collector.SetReadingFormat(graphs);
            collector.SetCommunicationMode(CommunicationMode.Burst);
            try
            {
                Assert.True(collector.StartReading());
                // Polls every 50 ms for at most 100 rounds, about 5 s, and stops early once 20
                // rows have arrived.
                for (int i = 0; i < 100 && rows.Count < 20; i++)
                    Thread.Sleep(50);
            }
            finally
            {
                // In finally, so the stream is stopped even when StartReading or the wait fails.
                collector.StopReading();
            }
            double tRatio = device.GetTRatio();

            Assert.Equal(graphs, collector.GetCurrentGraphNames());
            Assert.True(rows.Count >= 20);
            double[] last;
            lock (rows) last = rows.Last();
            Assert.Equal(graphs.Length, last.Length);
            Func<GraphName, double> value = g => last[Array.IndexOf(graphs, g)];
            // the stand-in moves a few kelvin in the time between the last row and the value read
            // just after it
            double kelvin = fahrenheit ? 1.8 : 1;
            // For example, 1000 °C is expected as 1832 °F, and the 15 K window becomes 27 °F.
            double expected = fahrenheit ? tRatio * 1.8 + 32 : tRatio;
            Assert.InRange(value(GraphName.TRatio), expected - 15 * kelvin, expected + 15 * kelvin);
            // the stand-in puts T1 12 K and T2 20 K (times the emissivity) below the ratio temperature
            double emissivity = device.ratioConfiguration.Emissivity;
            // With emissivity 0.95 the gap must be 11.4 K ± 0.2, that is 11.2 to 11.6 K, or 20.16
            // to 20.88 °F in Fahrenheit.
            Assert.InRange(value(GraphName.TRatio) - value(GraphName.TWB), (12 * emissivity - 0.2) * kelvin, (12 * emissivity + 0.2) * kelvin);
            Assert.InRange(value(GraphName.TRatio) - value(GraphName.TNB), (20 * emissivity - 0.2) * kelvin, (20 * emissivity + 0.2) * kelvin);
            Assert.InRange(value(GraphName.Attenuation), 9.5, 30.5);
            // Slope is unitless, so the row must match the configuration to three decimal places
            // in either unit.
            Assert.Equal(device.ratioConfiguration.Slope, value(GraphName.Slope), 3);
        }

        [Fact]
        public void InformationFormShowsTheIdentityOfTheDevice()
        {
            using (var form = new CompactPlusConnect.CTRatio.InformationForm(device))
            {
                Assert.Equal(device.Info.CorporateName, Find<TextBox>(form, "DeviceTypeTextbox").Text);
                Assert.Equal("12345", Find<TextBox>(form, "SerialTextbox").Text);
                Assert.Equal("10030", Find<TextBox>(form, "FirmwareTextbox").Text);
                Assert.Equal("700 - 1800", Find<TextBox>(form, "TemperatureRangeTextbox").Text);
                Assert.Equal("Temperature range [°C]", Find<UnitLabel>(form, "TemperatureRangeLabel").Text);
            }
        }

        /// <summary>
        /// 1500 °C is shown as 1500 × 1.8 + 32 = 2732.0 °F; entering 2012 °F is (2012 − 32) / 1.8 =
        /// 1100 °C, so both cases must store 1100 °C.
        /// </summary>
        [Theory]
        [InlineData(false, "1500.0", 1100)]
        [InlineData(true, "2732.0", 2012)]
        public void AnAnalogOutputEditedInOutputControlReachesTheDevice(bool fahrenheit, string tMaxShown, int tMaxEntered)
        {
            State.Get().Preferences.Fahrenheit = fahrenheit;
            int output = 1;
            OutputMode oldMode = device.ratioConfiguration.Outputs[output].Mode;
            double oldTMax = device.ratioConfiguration.Outputs[output].Analog.TMax;
            double oldValueMin = device.ratioConfiguration.Outputs[output].Analog.ValueMin;
            try
            {
                // Puts a known TMax on the device before Fill, so the shown value can be checked.
                Assert.True(device.SetAnalogTMax(output, 1500));
                using (var control = new OutputControl())
                {
                    // Enums are bound first, then boundaries, then Fill, so the combo boxes hold
                    // items and the numeric limits allow the values before they are set.
                    Call(control, "BindEnumsToComboBoxes");
                    Call(control, "AdjustBoundaries", device.ratioConfiguration.RatioModelInfo, device.ratioConfiguration.Outputs[output]);
                    Call(control, "Fill", device.ratioConfiguration, output);
                    NumericUpDown tMax = Find<NumericUpDown>(control, "TMaxNumericUpDown");
                    Assert.Equal(tMaxShown, tMax.Value.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));

                    // Assigning the enum value as an index relies on the combo box listing the
                    // modes in enum order.
                    Find<ComboBox>(control, "ModeComboBox").SelectedIndex = (int)OutputMode.Analog;
                    tMax.Value = tMaxEntered;
                    Find<NumericUpDown>(control, "ValueMinNumericUpDown").Value = 0;
                    Call(control, "Apply", device, output, false);
                }

                // 2012 °F is 1100 °C
                RatioConfiguration config = Reloaded();
                Assert.Equal(OutputMode.Analog, config.Outputs[output].Mode);
                // Compared to one decimal, which leaves room for rounding in the Fahrenheit
                // conversion.
                Assert.Equal(1100, config.Outputs[output].Analog.TMax, 1);
                Assert.Equal(0, config.Outputs[output].Analog.ValueMin);
            }
            finally
            {
                // Restores mode, TMax and lower value, so later tests find output 1 as before.
                device.SetOutputMode(output, oldMode);
                device.SetAnalogTMax(output, oldTMax);
                device.SetAnalogValueMin(output, oldValueMin);
            }
        }

        [Fact]
        public void TheInterfaceModeChosenInInterfaceControlReachesTheDevice()
        {
            byte oldAddress = device.ratioConfiguration.MultiDropAddress;
            try
            {
                using (var control = new InterfaceControl())
                {
                    Call(control, "BindEnumsToComboBoxes", device);
                    Call(control, "Fill", device.ratioConfiguration);
                    ComboBox mode = Find<ComboBox>(control, "ModeComboBox");
                    // the items are the modes this model offers, one each
                    Assert.Equal(7, mode.Items.Count);

                    mode.SelectedIndex = 4; // RS485 of the internal interface
                    Find<NumericUpDown>(control, "RS485_BaseAddress_CT").Value = 17;
                    Call(control, "Apply", device, false);
                }

                Assert.Equal(BusMode.Rs485Internal, device.ratioConfiguration.SessionInterfaceModeSelected);
                Assert.Equal(17, Reloaded().MultiDropAddress);
            }
            finally
            {
                // The multidrop address is written back to its old value.
                device.SetMultidropAddress(oldAddress);
            }
        }

        [Fact]
        public void IOPinSettingsGoIntoTheConfigurationFileAndComeBack()
        {
            string file = Path.Combine(folder, "ratio.cfg");
            IOPin old = device.ratioConfiguration.IOPins[2];
            IOPinFunction oldFunction = old.Function;
            IOPinParameter[] parameters = { IOPinParameter.AnalogEmissivitymVLow, IOPinParameter.AnalogEmissivityLow, IOPinParameter.AnalogEmissivitymVHigh, IOPinParameter.AnalogEmissivityHigh };
            // The four parameters of the analog-emissivity function are saved in order, to be
            // written back in finally.
            double[] oldValues = parameters.Select(p => old.Get(p)).ToArray();
            try
            {
                using (var control = new IOPinControl { IOPinNumber = 2 })
                {
                    Call(control, "BindEnumsToComboBoxes", device.ratioConfiguration.RatioModelInfo);
                    Call(control, "Fill", device.ratioConfiguration, 2);
                    ComboBox function = Find<ComboBox>(control, "FunctionComboBox");
                    function.SelectedIndex = function.Items.IndexOf("AnalogEmissivity");
                    // Value1 to Value4 map to the parameters in the order checked later: 2 mV low,
                    // 0.5 low emissivity, 8 mV high, 0.95 high emissivity.
                    Find<NumericUpDown>(control, "Value1NumericUpDown").Value = 2;
                    Find<NumericUpDown>(control, "Value2NumericUpDown").Value = 0.5m;
                    Find<NumericUpDown>(control, "Value3NumericUpDown").Value = 8;
                    Find<NumericUpDown>(control, "Value4NumericUpDown").Value = 0.95m;
                    Call(control, "Apply", device, 2, false);
                }
                using (StreamWriter writer = new StreamWriter(file))
                    device.SaveDeviceConfigurationToFile(writer);
                // The pin is changed on the device after the save, so a passing check proves the
                // file load put the values back rather than them being left untouched.
                Assert.True(device.SetIOPinFunction(2, IOPinFunction.None));
                Assert.True(device.SetIOPinParameter(2, IOPinParameter.AnalogEmissivityHigh, 0.1));

                Assert.True(device.LoadDeviceConfigurationFromFile(file), device.LastError);

                RatioConfiguration config = Reloaded();
                Assert.Equal(IOPinFunction.AnalogEmissivity, config.IOPins[2].Function);
                Assert.Equal(new[] { 2, 0.5, 8, 0.95 }, parameters.Select(p => config.IOPins[2].Get(p)));
                // the control shows the pin as the device holds it
                using (var control = new IOPinControl { IOPinNumber = 2 })
                {
                    Call(control, "BindEnumsToComboBoxes", config.RatioModelInfo);
                    Call(control, "Fill", config, 2);
                    Assert.Equal("AnalogEmissivity", Find<ComboBox>(control, "FunctionComboBox").Text);
                    Assert.Equal(0.95m, Find<NumericUpDown>(control, "Value4NumericUpDown").Value);
                    Assert.Equal("Emissivity at high input", Find<UnitLabel>(control, "Value4Label").InternalText);
                }
            }
            finally
            {
                device.SetIOPinFunction(2, oldFunction);
                for (int i = 0; i < parameters.Length; i++)
                    device.SetIOPinParameter(2, parameters[i], oldValues[i]);
            }
        }

        [Fact]
        public void LoopMaintenanceSetsTheTestValuesAndReadsThemBack()
        {
            // Test mode on with 4 before the form opens, so the form's first reading must show 4.
            Assert.True(device.SetLoopMaintenance1(4, true));
            using (var form = new LoopMaintenance_Rev2(device))
            {
                form.Show();
                NumericUpDown output1 = Find<NumericUpDown>(form, "Output1NumericUpDown");
                Assert.Equal(4, output1.Value);
                output1.Value = 12.5m;
                Find<NumericUpDown>(form, "Output2NumericUpDown").Value = 20;
                Find<Button>(form, "ApplyButton").PerformClick();
            }

            // Read back from the device, not from the form, which is disposed here.
            Assert.Equal(12.5, device.GetLoopMaintenance1());
            Assert.Equal(20, device.GetLoopMaintenance2());
        }

        [Fact]
        public void SmartRatioTeachInSetsSlopeAndEmissivityFromTheMeasuredEpsilons()
        {
            double oldSlope = device.ratioConfiguration.Slope, oldEmissivity = device.ratioConfiguration.Emissivity;
            double oldAverageTime = device.ratioConfiguration.AveragingTime;
            bool completed = false;
            try
            {
                using (var form = new SmartRatioMeasurementForm(device))
                {
                    form.Show();
                    // Set after Show; the write to the device must call it, as asserted below.
                    form.CompletionRoutineinCTRatioParameterForm = () => completed = true;
                    Find<NumericUpDown>(form, "TRefNumericUpDown").Value = 1000;
                    Find<Button>(form, "TeachInPointButton").PerformClick();
                    // Starting the teach-in point sets the averaging time to 0.1 on the device's
                    // configuration; after the write it must be back at its old value.
                    Assert.Equal(0.1, device.ratioConfiguration.AveragingTime);
                    form.TriggerFromMainFormCurrentValueTimer_Tick(); // too early: nothing is read yet
                    Assert.Equal(0, Find<DataGridView>(form, "PointsDataGridView").Rows.Count);
                    // Waits a little over two seconds so that the next tick has a reading to show.
                    Thread.Sleep(2100);
                    form.TriggerFromMainFormCurrentValueTimer_Tick();
                    DataGridViewRow row = Find<DataGridView>(form, "PointsDataGridView").Rows.Cast<DataGridViewRow>().Single();
                    // The columns are the reference temperature, the two measured values and their
                    // quotient: 0.950 / 0.930 ≈ 1.0215, shown as 1.022.
                    Assert.Equal(new object[] { "1000.0", "0.950", "0.930", "1.022" }, row.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray());
                    Find<Button>(form, "WriteToDeviceButton").PerformClick();
                }

                Assert.True(completed);
                RatioConfiguration config = Reloaded();
                Assert.Equal(0.95, config.Emissivity, 3);
                Assert.Equal(0.95 / 0.93, config.Slope, 2);
                Assert.Equal(oldAverageTime, config.AveragingTime);
            }
            finally
            {
                // Only slope and emissivity are written back here; the averaging time is restored
                // by the form, as checked above.
                device.SetSlope(oldSlope);
                device.SetEmissivity(oldEmissivity);
            }
        }

        [Theory]
        [InlineData(false, 1000, 990, 1200, 1185)]
        [InlineData(true, 1832, 1814, 2192, 2165)]
        [InlineData(false, 500, 510, 900, 510)]
        public void TwoPointFieldCalibrationMapsBothMeasuredPointsOntoTheirSetPoints(bool fahrenheit, double set1, double is1, double set2, double is2)
        {
            State.Get().Preferences.Fahrenheit = fahrenheit;
            // GainAndOffset is a private nested type, so it and its static Calculate are found by
            // name.
            Type gainAndOffset = typeof(CTRatioParameterForm).GetNestedType("GainAndOffset", BindingFlags.NonPublic);
            object result = gainAndOffset.GetMethod("Calculate").Invoke(null, new object[] { (decimal)set1, (decimal)is1, (decimal)set2, (decimal)is2 });
            double gain = (double)(decimal)gainAndOffset.GetProperty("Gain").GetValue(result);
            double offset = (double)(decimal)gainAndOffset.GetProperty("Offset").GetValue(result);

            if (is1 == is2)
            {
                // no slope between equal readings: the calibration stays as it is
                Assert.Equal(1, gain);
                Assert.Equal(0, offset);
                return;
            }
            // the device corrects its raw values (tenths of °C + 1000) by gain and offset; the
            // offset is a temperature difference in the unit shown
            Func<double, double> raw = t => (fahrenheit ? (t - 32) / 1.8 : t) * 10 + 1000;
            double offsetRaw = (fahrenheit ? offset / 1.8 : offset) * 10;
            // In the first case the raw points are 10900 to 11000 and 12850 to 13000, which only
            // gain 2000/1950 ≈ 1.0256 and raw offset ≈ −179.5 (offset ≈ −17.95 °C) satisfy.
            Assert.Equal(raw(set1), gain * raw(is1) + offsetRaw, 2);
            Assert.Equal(raw(set2), gain * raw(is2) + offsetRaw, 2);
        }
    }
}
