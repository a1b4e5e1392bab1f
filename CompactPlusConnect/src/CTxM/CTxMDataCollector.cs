/*
 * Adapts the generic data collector to CTxM pyrometers: it maps burst channel bytes to graph names
 * depending on the model, derives Y-axis ranges from model limits and I/O pin scaling, and opens
 * the device's modal dialogs. GetYAxesBoundaries merges the user's graph options with per-type
 * ranges taken from GetYaxesBoundaries_NoFahrenheitConvert. The parameter form is kept in a field
 * only while its dialog is open, so live values and close requests can reach it. Afterwards the
 * device reference is replaced by the form's pyrometer. The snapshot and video hooks do nothing
 * for this device.
 */
using CompactPlusConnect.Util;
using CompactPlusConnect.VideoSnapshot;
using FastCameraInterface;
using PyrometerCommunication;
using PyrometerCommunication.CTxM;
using PyrometerCommunication.Devices;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace CompactPlusConnect.CTxM
{
    public class CTxMDataCollector : DataCollector
    {
        /// <summary>
        /// Non-null only while OpenParameterForm is showing its dialog;
        /// UpdateLiveValuesinParameterform and CloseDialogFormsifOpen check it for null before
        /// using it.
        /// </summary>
        private CTxMParameterForm currentParameterForm;

        public CTxMDataCollector(Device device) : base(device)
        {

        }

        protected override void Init()
        {
            // Models with process charts also map bytes 12, 13 and 15 to the ambient object,
            // background and window temperatures. Byte 8 is mapped in neither table, so that
            // channel has no graph name.
            if (((PyroConfig)((CTxMDevice)device).ctxMConfiguration).ModelInfo.HasProcesscharts())
            {
                burstToGraphName = new Dictionary<byte, GraphName>
                {
                { 1, GraphName.TAvg },
                { 2, GraphName.TAct },
                { 3, GraphName.TInt },
                { 4, GraphName.TBox },
                { 5, GraphName.Eps },
                { 6, GraphName.Trans },
                { 7, GraphName.TProc },
                { 9, GraphName.mVIO1 },
                { 10, GraphName.mVIO2 },
                { 11, GraphName.mVIO3 },
                { 12, GraphName.AmbTObject},
                { 13, GraphName.AmbTBackgound},
                { 14, GraphName.UncommittedValue},
                { 15, GraphName.AmbTWindow }
                };
            }
            else
            {
                burstToGraphName = new Dictionary<byte, GraphName>
                {
                { 1, GraphName.TAvg },
                { 2, GraphName.TAct },
                { 3, GraphName.TInt },
                { 4, GraphName.TBox },
                { 5, GraphName.Eps },
                { 6, GraphName.Trans },
                { 7, GraphName.TProc },
                { 9, GraphName.mVIO1 },
                { 10, GraphName.mVIO2 },
                { 11, GraphName.mVIO3 },
                { 14, GraphName.UncommittedValue }
                };
            }
        }
        public override String GetProcessSource()
        {
            return ("Target");
        }
        public override GraphName GetProcessSourceasGraphName()
        {
            return GraphName.None;
        }
        /// <summary>
        /// Returns the raw range for a graph type with no Fahrenheit conversion. Top and bottom
        /// temperature give null, which callers must skip, and any other unlisted type throws.
        /// </summary>
        public override DoublePair GetYaxesBoundaries_NoFahrenheitConvert(GraphType type)
        {
            ModelInfo modelInfo = device.GetConfig().ModelInfo;

            switch (type)
            {
                case GraphType.AmbientTemperature:
                    return new DoublePair(modelInfo.minHeadTemp, modelInfo.maxHeadTemp);
                case GraphType.ObjectTemperature:
                    return new DoublePair(modelInfo.minTemp, modelInfo.maxTemp);
                case GraphType.Attenuation:
                    return new DoublePair(0, 100);
                case GraphType.ArbitraryValue:
                    // One range covering every I/O pin, built by
                    // getMinMaxForArbitraryValueofIOPins.
                    return getMinMaxForArbitraryValueofIOPins(((CTxMDevice)device).ctxMConfiguration.IOPins);
                case GraphType.TopTemperature:
                    return null;
                case GraphType.BottomTemperature:
                    return null;
                default:
                    throw new ArgumentException("Unknown GraphType: " + type);
            }
        }

        public override YAxesBounds GetYAxesBoundaries()
        {
            bool singleAxes = true;

            GraphType primaryGraphTypes = 0;
            GraphType secondaryGraphTypes = 0;
            Dictionary<GraphName, GraphOptions> graphOptions = State.Get().Preferences.GetGraphOptions();

            // Every name in graphNames needs an entry in the preferences dictionary, or the
            // indexer throws KeyNotFoundException. Types are ORed together as flags per axis, and
            // singleAxes turns false as soon as one shown graph sits on the secondary axis.
            foreach (GraphName graphName in graphNames)
            {
                GraphOptions options = graphOptions[graphName];
                GraphType graphType = GraphNameUtil.GetGraphType(options.Name);

                if (options.ShowInGraph)
                {
                    if (options.PrimaryYAxis)
                    {
                        primaryGraphTypes |= graphType;
                    }
                    else
                    {
                        secondaryGraphTypes |= graphType;
                        singleAxes = false;
                    }
                }
            }

            /* Now find the min and max for the values of both axes. */
            DoublePair primaryPair = new DoublePair(double.MaxValue, double.MinValue);
            // Both pairs start with x at MaxValue and y at MinValue. If no type contributes to an
            // axis, these extremes are passed unchanged to NewPlus10.
            DoublePair secondaryPair = new DoublePair(double.MaxValue, double.MinValue);

            // Only these three types feed the axes. Attenuation, top and bottom temperature never
            // widen them here.
            GraphType[] graphTypes = {
                GraphType.ObjectTemperature,
                GraphType.AmbientTemperature,
                GraphType.ArbitraryValue,
            };
            foreach (GraphType graphType in graphTypes)
            {
                DoublePair pair = GetYaxesBoundaries_NoFahrenheitConvert(graphType);
                if (pair != null)
                {
                    /* We don't want PRT to appear in Fahrenheit. */
                    if (State.Get().Preferences.Fahrenheit &&
                            GraphNameUtil.NeedFahrenheitConvert(graphType))
                    {
                        pair = DoublePair.CelsiusToFahrenheit(pair);
                    }

                    // A type can widen both axes when graphs of that type are shown on both sides.
                    if (primaryGraphTypes.HasFlag(graphType))
                    {
                        primaryPair = primaryPair.MinMax(pair);
                    }
                    if (secondaryGraphTypes.HasFlag(graphType))
                    {
                        secondaryPair = secondaryPair.MinMax(pair);
                    }
                }
            }

            return YAxesBounds.NewPlus10(
                primaryPair.x, primaryPair.y,
                secondaryPair.x, secondaryPair.y,
                singleAxes);
        }

        /// <summary>
        /// Folds the range of each pin into the seed pair. With no pins, the seed pair is returned
        /// as is.
        /// </summary>
        private DoublePair getMinMaxForArbitraryValueofIOPins(IOPin[] pins)
        {
            DoublePair res = new DoublePair(double.MaxValue, double.MinValue);
            foreach (var one in pins)
            {
                var minmax = getMinMaxForArbitraryValueOfIOPin(one);
                res = res.MinMax(minmax);
            }
            return res;
        }

        /// <summary>
        /// Pins with any other function add DoublePair.EMPTY. For an uncommitted value, the pin's
        /// two points are extended linearly to the 0 to 10 span.
        /// </summary>
        private DoublePair getMinMaxForArbitraryValueOfIOPin(IOPin pin)
        {
            // Nur UncommittedValue hat eine Range
            if (pin.Function != IOPinFunction.UncommittedValue)
            {
                return DoublePair.EMPTY;
            }
            double mVlow = pin.UncommittedValuemVLow;
            double mVhigh = pin.UncommittedValuemVHigh;
            double actlow = pin.UncommittedValueLow;
            double acthigh = pin.UncommittedValueHigh;
            // When the configured span is already 0 to 10, the configured values are the range.
            if (mVlow == 0 && mVhigh == 10)
            {
                return new DoublePair(actlow, acthigh);
            }
            else
            {
                // Example: mVlow 2, mVhigh 8, actlow 0, acthigh 600 gives slope 100. Low is then
                // 100*(0-2)+0 = -200 and high is 100*(10-8)+600 = 800.
                double steigung = (acthigh - actlow) / (mVhigh - mVlow);
                double low = steigung * (0 - mVlow) + actlow;
                double high = steigung * (10 - mVhigh) + acthigh;
                return new DoublePair(low, high);
            }
        }

        /// <summary>
        /// Shows the loop maintenance dialog modally, with its top-left corner at the given screen
        /// point.
        /// </summary>
        public override void OpenLoopMaintenanceWindow(Point MainFormScreenposition)
        {
            Form form = new LoopMaintenance_Rev2((CTxMDevice)device) {
                StartPosition = FormStartPosition.Manual,
                Location = MainFormScreenposition
            };
            form.ShowDialog();
        }

        public override void OpenInformationForm()
        {
            Form infoForm = new InformationForm((CTxMDevice)device);
            infoForm.ShowDialog();
        }

        /// <summary>
        /// Left empty, so automatic snapshots, video snapshots and their commands do nothing for
        /// this device.
        /// </summary>
        public override void OpenAutomaticSnapshotForm(Point MainFormScreenposition)
        {

        }

        public override void OpenVideoSnapshotForm(Point MainFormScreenposition)
        {

        }

        public override void ExecuteCommandfromVideoSnaphotForm(VideoSnapshotForm.TextCommands currentCommand, GraphName requestedgraphname, byte[] locSnapshotBurstData, ref string Result)
        {

        }

        /// <summary>
        /// Queries emissivity, transmission, average time, hold mode, unit, laser and baud rate
        /// before the form is built, and discards the results.
        /// </summary>
        public override void OpenParameterForm(CameraInterface currentCamerinterface)
        {
            /* We don't need the result of these calls for now.
             */
            ((CTxMDevice)device).GetEmissivity();
            ((CTxMDevice)device).GetTransmission();
            ((CTxMDevice)device).GetAverageTime();
            ((CTxMDevice)device).GetHoldMode();
            ((Device)(CTxMDevice)device).GetTemperatureUnit();
            ((CTxMDevice)device).GetLaser();
            ((Device)(CTxMDevice)device).GetBaudRateConfig();

            // The form opens on the tab last saved in the preferences and gets the same
            // burst-to-graph mapping that Init chose.
            currentParameterForm = new CTxMParameterForm(
                State.Get().Preferences.LastCTxMParameterPage,
                (CTxMDevice)device,
                burstToGraphName);

            // Text set from inside the form is routed to this collector's SetText.
            currentParameterForm.SetText = new CTxMParameterForm.SetTextDelegate(this.SetText);

            currentParameterForm.StartPosition = FormStartPosition.CenterParent;
            // The chosen tab is remembered only when the dialog closes with OK.
            if (currentParameterForm.ShowDialog() == DialogResult.OK)
            {
                State.Get().Preferences.LastCTxMParameterPage =
                    currentParameterForm.SelectedTabControlIndex;
            }

            // The device is taken from the form whatever the dialog result was. The field is then
            // cleared, so later live updates and close requests skip the form.
            device = currentParameterForm.pyrometer;
            currentParameterForm = null;
        }

        /// <summary>
        /// Calling Close on the modal form ends ShowDialog in OpenParameterForm, which then carries
        /// on from the device hand-over.
        /// </summary>
        public override void CloseDialogFormsifOpen()
        {
            if (currentParameterForm != null)
            {
                currentParameterForm.Close();
            }
        }

        public override void UpdateLiveValuesinParameterform(Dictionary<GraphName, double> loc_Values)
        {
            // Values are stored even when no parameter form is open.
            currentValues = loc_Values;
            if (currentParameterForm != null)
            {
                currentParameterForm.LiveValueDisplay(currentValues);
            }
        }

        public override GraphName[] GetMaxGraphNames()
        {
            // Firmware revisions below 8 count as old.
            bool oldFirmware = device.Info.FirmwareRevision < 8;
            List<GraphName> graphNames = new List<GraphName>();
            foreach (GraphName graphName in burstToGraphName.Values)
            {
                /* Older firmware does not deliver the uncommitted value. */
                if (!(graphName == GraphName.UncommittedValue & oldFirmware))
                {
                    graphNames.Add(graphName);
                }
            }
            return graphNames.ToArray();
        }

        /// <summary>
        /// Fills the bounds for one graph name. It returns false only for TBox and TInt, which use
        /// the fixed -50 to 250 range; every other case returns true.
        /// </summary>
        public override bool GetBoundaryInformationfromGraphNameasValue(GraphName requestedgraphname,
                                                                        ref double lowerBoundary,
                                                                        ref double upperBoundary)
        {
            bool Normal = true;

            switch (requestedgraphname)
            {
                case GraphName.TProc:
                case GraphName.TAvg:
                case GraphName.TAct:
                    lowerBoundary = ((PyroConfig)((CTxMDevice)device).ctxMConfiguration).ModelInfo.minTemp;
                    upperBoundary = ((PyroConfig)((CTxMDevice)device).ctxMConfiguration).ModelInfo.maxTemp;
                    break;
                case GraphName.TBox:
                case GraphName.TInt:
                    lowerBoundary = -50;
                    upperBoundary = 250;
                    Normal = false;
                    break;
                case GraphName.Trans:
                case GraphName.Eps:
                    // Emissivity and transmission share the 0.001 to 2.0 range.
                    lowerBoundary = 0.001;
                    upperBoundary = 2.0;
                    break;
                case GraphName.UncommittedValue:
                    // Uses the pin-derived range without Fahrenheit conversion.
                    DoublePair pair = GetYaxesBoundaries_NoFahrenheitConvert(GraphType.ArbitraryValue);
                    lowerBoundary = pair.x;
                    upperBoundary = pair.y;
                    break;
                default:
                    // Names not listed, such as the mVIO and ambient graphs, fall back to the
                    // model's object temperature range.
                    lowerBoundary = ((PyroConfig)((CTxMDevice)device).ctxMConfiguration).ModelInfo.minTemp;
                    upperBoundary = ((PyroConfig)((CTxMDevice)device).ctxMConfiguration).ModelInfo.maxTemp;
                    break;
            }
            return Normal;
        }
    }
}
