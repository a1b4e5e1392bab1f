using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CompactPlusConnect;
using CompactPlusConnect.CTxM;
using CompactPlusConnect.DeviceTypes.CTxM;
using CompactPlusConnect.Util;
using PyrometerCommunication.CT;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The CTxM jobs of the main program against the CTxM stand-in (stubs/standin.sh, pyro-ctxm):
    /// live values, device information, outputs, IO pins and interface, material table. Each
    /// test connects as the program does and puts the stand-in back to its factory settings.
    /// </summary>
    [Collection("Network stand-in")]
    public class CTxMTests : IDisposable
    {
        private readonly CTxMDevice device;

        /// <summary>
        /// The order follows the program: the Ethernet scan first, then selecting one device, then
        /// loading its configuration.
        /// </summary>
        public CTxMTests()
        {
            // The Ethernet part of the program's scan (DeviceScanner), then MainForm.SelectDevice
            // and LoadDeviceConfigFunc.
            var devices = new List<Device>();
            CTDeviceDecider.GetEthernetDevice(devices, null);
            device = (CTxMDevice)devices.Single(d => d.PortName.StartsWith(StandIn.Get("pyro-ctxm").Address + ":"));
            // Every other device found is disconnected, so only the one under test keeps a
            // connection.
            foreach (Device other in devices.Where(d => d != device))
                other.Disconnect();
            // LastError is the assertion message, so a failed load reports its cause.
            Assert.True(device.load(false), device.LastError);
        }

        public void Dispose()
        {
            if (device == null)
                return;
            // Reading stops before the reset, and the reset comes before Disconnect while the
            // device is still connected, so the next test starts from factory settings.
            device.StopReading();
            device.ResetFactoryDefault();
            device.Disconnect();
        }

        static object Call(object target, string method, params object[] args)
        {
            // Reaches private methods too. The name must not be overloaded, or GetMethod throws
            // AmbiguousMatchException; an unknown name returns null and the call then throws.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls; the name must match exactly one of them.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// What the stand-in holds now: a fresh configuration read back from it.
        /// </summary>
        CTxMConfiguration ReadBack()
        {
            // A new, empty object first, so every value returned comes from the device and none is
            // left over from the object the test changed.
            device.ctxMConfiguration = new CTxMConfiguration();
            Assert.True(device.load(true), device.LastError);
            return device.ctxMConfiguration;
        }

        [Fact]
        public void CollectorDeliversTheDecodedValuesOfItsBurstString()
        {
            Assert.True(device.SetEmissivity(0.85));
            var collector = new CTxMDataCollector(device);
            var rows = new List<double[]>();
            // The row is copied and the list locked, because this handler and the polling loop
            // below touch the rows from different threads.
            collector.AddDiagramDataPoint = (values, time, snapshot) => { lock (rows) rows.Add((double[])values.Clone()); };
            collector.CommandToMainForm = (index, commands, text) => { };

            // MainForm.StartReadingFinalizer
            GraphName[] names = collector.GetMaxGraphNames();
            collector.SetReadingFormat(names);
            collector.SetCommunicationMode(CompactPlusConnect.CommunicationMode.Standard);
            Assert.True(collector.StartReading());
            // At most 50 polls of 100 ms, so 5 s in all, waiting for five rows.
            for (int i = 0; i < 50 && rows.Count < 5; i++)
                Thread.Sleep(100);
            collector.StopReading();
            // Taken before ReadBack, which replaces device.ctxMConfiguration.
            ModelInfo model = device.ctxMConfiguration.ModelInfo;

            // StartReading must have written the burst string of the chosen names to the device.
            Assert.Equal(collector.GraphNamesToBurstString(names), ReadBack().BurstString);
            double[] row;
            lock (rows)
                row = rows.Last();
            // One value per graph name, at the same index as in names.
            Assert.Equal(names.Length, row.Length);
            Assert.Equal(0.85, row[Array.IndexOf(names, GraphName.Eps)], 3);
            Assert.Equal(1.0, row[Array.IndexOf(names, GraphName.Trans)], 3);
            double tProc = row[Array.IndexOf(names, GraphName.TProc)];
            Assert.InRange(tProc, model.minTemp, model.maxTemp);
            Assert.InRange(row[Array.IndexOf(names, GraphName.TInt)], -20, 180);
        }

        [Theory]
        [InlineData(1234567, "1-234-567")]
        [InlineData(0, null)]
        public void InformationFormShowsTheIdentityAndHeadCode(int headCode, string shown)
        {
            // Only the configuration object is changed here. A head code of 0 hides the box;
            // 1234567 is shown grouped as 1-234-567.
            Assert.Equal(1234567, device.ctxMConfiguration.HeadCode);
            device.ctxMConfiguration.HeadCode = headCode;

            using (var form = new InformationForm(device))
            {
                form.Show();
                Assert.Equal("23456", Find<TextBox>(form, "SerialTextbox").Text);
                Assert.Equal("12", Find<TextBox>(form, "FirmwareTextbox").Text);
                Assert.Equal("-50 - 975", Find<TextBox>(form, "TemperatureRangeTextbox").Text);
                Assert.Equal(device.Info.CorporateName, Find<TextBox>(form, "DeviceTypeTextbox").Text);
                var headCodeBox = Find<TextBox>(form, "HeadCodeTextBox");
                Assert.Equal(shown != null, headCodeBox.Visible);
                if (shown != null)
                    Assert.Equal(shown, headCodeBox.Text);
            }
        }

        [Fact]
        public void OutputSettingsAppliedReachTheStandIn()
        {
            var outputs = new[] { new OutputControl(), new OutputControl() };
            for (int o = 0; o < 2; o++)
            {
                Call(outputs[o], "BindEnumsToComboBoxes");
                // Boundaries are set before Fill, because NumericUpDown throws when given a Value
                // outside its Minimum..Maximum.
                Call(outputs[o], "AdjustBoundaries", device.ctxMConfiguration.ModelInfo, device.ctxMConfiguration.Outputs[o]);
                Call(outputs[o], "Fill", device.ctxMConfiguration, o);
            }
            // The combo box items are in OutputMode order, so the enum value is the index.
            Find<ComboBox>(outputs[0], "ModeComboBox").SelectedIndex = (int)OutputMode.AlarmHigh_mA;
            // Choosing an alarm mode must show the alarm settings.
            Assert.True(Find<GroupBox>(outputs[0], "AlarmGroupBox").Parent.Visible);
            Find<NumericUpDown>(outputs[0], "ThresholdNumericUpDown").Value = 412.5m;
            Find<NumericUpDown>(outputs[0], "AlarmOnNumericUpDown_mA").Value = 12;
            Find<ComboBox>(outputs[1], "ModeComboBox").SelectedIndex = (int)OutputMode.Analog_mV;
            Find<NumericUpDown>(outputs[1], "TMaxNumericUpDown").Value = 600;
            Find<NumericUpDown>(outputs[1], "ValueMaxNumericUpDown_mV").Value = 5000;
            // A thermocouple source is the analog source of the same output.
            Find<ComboBox>(Find<TckControl>(outputs[1], "tckControl"), "SourceComboBox").SelectedIndex = (int)Source.TempHead;
            for (int o = 0; o < 2; o++)
                Call(outputs[o], "Apply", device, o, false);

            CTxMConfiguration config = ReadBack();
            Assert.Equal(OutputMode.AlarmHigh_mA, config.Outputs[0].Mode);
            Assert.Equal(412.5, config.Outputs[0].Alarm.Threshold, 1);
            Assert.Equal(12.0, config.Outputs[0].Alarm.OnValue_mA, 3);
            Assert.Equal(OutputMode.Analog_mV, config.Outputs[1].Mode);
            Assert.Equal(600.0, config.Outputs[1].Analog.TMax, 1);
            Assert.Equal(5000.0, config.Outputs[1].Analog.ValueMax_mV, 1);
            Assert.Equal(Source.TempHead, config.Outputs[1].TckSource);
        }

        [Fact]
        public void InterfaceAndIOPinSettingsAppliedReachTheStandIn()
        {
            var interfaceControl = new CompactPlusConnect.DeviceTypes.CTxM.InterfaceControl();
            Call(interfaceControl, "BindEnumsToComboBoxes", device);
            Call(interfaceControl, "Fill", device.ctxMConfiguration);
            Find<ComboBox>(interfaceControl, "ModeComboBox").SelectedIndex = 4;   // RS485
            Find<ComboBox>(interfaceControl, "RS485Baudrate_comboBox_CT").SelectedItem = "921600";
            Find<NumericUpDown>(interfaceControl, "RS485_BaseAddress_CT").Value = 7;
            Call(interfaceControl, "Apply", device, false);

            var pin = new IOPinControl();
            Call(pin, "BindEnumsToComboBoxes", device.ctxMConfiguration.ModelInfo);
            Call(pin, "Fill", device.ctxMConfiguration, 2);
            var function = Find<ComboBox>(pin, "FunctionComboBox");
            // The items are function names, so the index is looked up by name rather than cast
            // from the enum.
            function.SelectedIndex = function.Items.IndexOf(nameof(IOPinFunction.UncommittedValue));
            Find<NumericUpDown>(pin, "InputHighNumericUpDown").Value = 10;
            Find<NumericUpDown>(pin, "ValueLowNumericUpDown").Value = -20;
            Find<NumericUpDown>(pin, "ValueHighNumericUpDown").Value = 180;
            Call(pin, "Apply", device, 2, false);

            CTxMConfiguration config = ReadBack();
            Assert.Equal(7, config.MultiDropAddress);
            // The baud rate item "921600" must come back as Permanent921600.
            Assert.Equal(BaudRateConfig.Permanent921600, config.BaudRateConfig);
            Assert.Equal(IOPinFunction.UncommittedValue, config.IOPins[2].Function);
            Assert.Equal(10.0, config.IOPins[2].UncommittedValuemVHigh, 3);
            Assert.Equal(-20.0, config.IOPins[2].UncommittedValueLow, 1);
            Assert.Equal(180.0, config.IOPins[2].UncommittedValueHigh, 1);
        }

        /// <summary>
        /// The laser levels of an IO pin are temperatures of the model's range (-50..975 °C), the
        /// hysteresis a difference, both in the unit of the preferences, as the ratio's.
        /// </summary>
        [Fact]
        public void LaserLevelsOfAnIOPinAreTemperatures()
        {
            Assert.True(device.SetIOPinFunction(1, IOPinFunction.LaserOnHigh, true));
            Assert.True(device.SetIOPinParameter(1, IOPinParameter.LaserOnHighThreshold, 500));
            Assert.True(device.SetIOPinParameter(1, IOPinParameter.LaserOnHighHysteresis, 5));
            // The preference is global; the finally block restores Celsius so later tests are
            // unaffected.
            State.Get().Preferences.Fahrenheit = true;
            try
            {
                var pin = new IOPinControl();
                Call(pin, "BindEnumsToComboBoxes", device.ctxMConfiguration.ModelInfo);
                Call(pin, "AdjustBoundaries", device.ctxMConfiguration.ModelInfo, device.ctxMConfiguration.IOPins[1].Alarm.Source);
                Call(pin, "Fill", device.ctxMConfiguration, 1);
                // 500 °C is shown as 500 × 9/5 + 32 = 932 °F; the 5 K hysteresis as 5 × 9/5 = 9,
                // without the 32 offset because it is a difference.
                Assert.Equal(932m, Find<NumericUpDown>(pin, "ThresholdNumericUpDown").Value);
                Assert.Equal(9m, Find<NumericUpDown>(pin, "HysteresisNumericUpDown").Value);
                // 1112 °F is (1112 − 32) × 5/9 = 600 °C, which is what the device must hold
                // afterwards.
                Find<NumericUpDown>(pin, "ThresholdNumericUpDown").Value = 1112;
                Call(pin, "Apply", device, 1, false);
            }
            finally
            {
                State.Get().Preferences.Fahrenheit = false;
            }
            Assert.Equal(600.0, ReadBack().IOPins[1].LaserOnHighThreshold, 1);
        }

        /// <summary>
        /// The arbitrary-value axis spans the uncommitted value of the IO pins, extrapolated from
        /// their input scaling to the whole 0..10 input.
        /// </summary>
        [Theory]
        [InlineData(0, 10, 100, 400, 100, 400)]
        [InlineData(2, 8, 100, 400, 0, 500)]
        public void ArbitraryValueAxisFollowsTheIOPinScaling(double mVLow, double mVHigh, double low, double high, double min, double max)
        {
            foreach (IOPin pin in device.ctxMConfiguration.IOPins)
            {
                // Every pin gets the same scaling, so the axis cannot depend on which pin is used.
                pin.Function = IOPinFunction.UncommittedValue;
                pin.UncommittedValuemVLow = mVLow;
                pin.UncommittedValuemVHigh = mVHigh;
                pin.UncommittedValueLow = low;
                pin.UncommittedValueHigh = high;
            }
            var collector = new CTxMDataCollector(device);

            DoublePair range = collector.GetYaxesBoundaries_NoFahrenheitConvert(GraphType.ArbitraryValue);

            // Example for the second row: 2..8 maps to 100..400, which is 50 per unit, so input 0
            // gives 100 − 2 × 50 = 0 and input 10 gives 400 + 2 × 50 = 500.
            Assert.Equal(min, range.x, 6);
            Assert.Equal(max, range.y, 6);
        }

        [Theory]
        [InlineData(7, false)]
        [InlineData(8, true)]
        public void UncommittedValueIsCollectedFromFirmware8(int firmware, bool collected)
        {
            // Only the in-memory revision changes; the device is not written.
            device.Info.FirmwareRevision = firmware;

            GraphName[] names = new CTxMDataCollector(device).GetMaxGraphNames();

            Assert.Equal(collected, names.Contains(GraphName.UncommittedValue));
            // TProc is collected on every revision.
            Assert.Contains(GraphName.TProc, names);
        }
    }
}
