/*
 * Adapts a ratio pyrometer device to the shared data collector. It picks the map from burst
 * channel bytes to graph names by model and firmware, and derives y-axis ranges from the model's
 * temperature limits and IO pin scaling. It also opens the device's maintenance, information,
 * parameter and snapshot windows. The burst map built in Init is reused by GetMaxGraphNames and
 * handed to the parameter and snapshot forms. The parameter form is held in a field only while its
 * modal dialog runs, so live values and close requests reach it only then. Snapshot text commands
 * are answered by decoding two-byte values from a burst buffer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using NLog;

using PyrometerCommunication;
using PyrometerCommunication.Devices;
using PyrometerCommunication.CTRatio;
using CompactPlusConnect.UI;
using CompactPlusConnect.Util;
using FastCameraInterface;



namespace CompactPlusConnect.CTRatio;

public class RatioDataCollector : DataCollector
{
    /// <summary>
    /// Set only for the duration of the modal dialog in OpenParameterForm and null otherwise;
    /// CloseDialogFormsifOpen and UpdateLiveValuesinParameterform rely on that null check.
    /// </summary>
    private CTRatioParameterForm currentParameterForm;



    public RatioDataCollector(Device device)
        : base(device)
    {
    }

    /// <summary>
    /// Chooses the burst layout: the extended map adds the Slope, UncommittedValue and mV IO
    /// channels, while the older map stops at channel 14 plus channel 18.
    /// </summary>
    protected override void Init()
    {
        // The firmware threshold depends on the model kind: 18 for the video ratio model and 10022
        // for others, both strict. Revision 19 of a video model qualifies, but revision 10022 of
        // another model does not.
        bool newautoburst = false;
        if (((RatioDevice)device).ratioConfiguration.RatioModelInfo.IsCSVideoRatio)
        {
            if (((PyroConfig)((RatioDevice)device).ratioConfiguration).FirmwareRevision > 18)
                newautoburst = true;
        }
        else if (((PyroConfig)((RatioDevice)device).ratioConfiguration).FirmwareRevision > 10022)
        {
            newautoburst = true;
        }

        if (newautoburst)
        {
#pragma warning disable format // @formatter:off
            // Keys are the channel bytes as they arrive in a burst; 20 channels in all, numbered 1
            // to 20.
            burstToGraphName = new Dictionary<byte, GraphName>()
            {
                {   1, GraphName.TProc }
              , {   2, GraphName.TRatio }
              , {   3, GraphName.TWB }
              , {   4, GraphName.TNB }
              , {   5, GraphName.TActRatio }
              , {   6, GraphName.TActWB }
              , {   7, GraphName.TActNB }
              , {   8, GraphName.Attenuation }
              , {   9, GraphName.THead }
              , {  10, GraphName.TBox }
              , {  11, GraphName.EpsT1 }
              , {  12, GraphName.EpsT2 }
              , {  13, GraphName.TActProc }
              , {  14, GraphName.TRawProc }
              , {  18, GraphName.ActAttenuation }
              , {  19, GraphName.Slope }
              , {  20, GraphName.UncommittedValue }
              , {  15, GraphName.mVIO1 }
              , {  16, GraphName.mVIO2 }
              , {  17, GraphName.mVIO3 }
            };
#pragma warning restore format // @formatter:on
            // The video ratio model keeps mVIO1 but drops channels 16 and 17, so mVIO2 and mVIO3
            // are never offered for it.
            if (((RatioDevice)device).ratioConfiguration.RatioModelInfo.IsCSVideoRatio)
            {
                burstToGraphName.Remove(16);
                burstToGraphName.Remove(17);
            }
            // Returning here keeps the older map below from overwriting the extended one.
            return;
        }

#pragma warning disable format // @formatter:off
        // Older layout: 15 channels, with no entries for 15 to 17, 19 or 20, so Slope,
        // UncommittedValue and the mV graphs are unavailable.
        burstToGraphName = new Dictionary<byte, GraphName>()
        {
            {  1, GraphName.TProc }
          , {  2, GraphName.TRatio }
          , {  3, GraphName.TWB }
          , {  4, GraphName.TNB }
          , {  5, GraphName.TActRatio }
          , {  6, GraphName.TActWB }
          , {  7, GraphName.TActNB }
          , {  8, GraphName.Attenuation }
          , {  9, GraphName.THead }
          , { 10, GraphName.TBox }
          , { 11, GraphName.EpsT1 }
          , { 12, GraphName.EpsT2 }
          , { 13, GraphName.TActProc }
          , { 14, GraphName.TRawProc }
          , { 18, GraphName.ActAttenuation }
        };
#pragma warning restore format // @formatter:on
    }

    /// <summary>
    /// While the device is reading, the cached configuration value is used and no query is sent;
    /// otherwise the device is asked directly.
    /// </summary>
    public override string GetProcessSource()
    {
        if (device.IsReading)
        {
            return ((RatioDevice)device).ratioConfiguration.ProcessSource.ToString();
        }

        return ((RatioDevice)device).GetProcessSource().ToString();
    }

    /// <summary>
    /// Same source as GetProcessSource, turned into a GraphName by matching the enum member name;
    /// Enum.Parse throws ArgumentException if no GraphName member has that name.
    /// </summary>
    public override GraphName GetProcessSourceasGraphName()
    {
        if (device.IsReading)
        {
            return
                (GraphName)Enum.Parse(typeof(GraphName),
                    ((RatioDevice)device).ratioConfiguration.ProcessSource.ToString());
        }

        return (GraphName)Enum.Parse(typeof(GraphName), ((RatioDevice)device).GetProcessSource().ToString());
    }

    /// <summary>
    /// Returns limits in Celsius. ObjectTemperature spans the union of the main, top and bottom
    /// ranges, so minima of 500, 600 and 450 give a lower bound of 450. Attenuation is fixed at 0
    /// to 100, and an unhandled type throws.
    /// </summary>
    public override DoublePair GetYaxesBoundaries_NoFahrenheitConvert(GraphType type)
    {
        RatioModelInfo ratioModel = ((RatioDevice)device).ratioConfiguration.RatioModelInfo;
        switch (type)
        {
            case GraphType.AmbientTemperature:
                return new DoublePair(ratioModel.minHeadTemp, ratioModel.maxHeadTemp);
            case GraphType.ObjectTemperature:
            {
                double minT = Math.Min(Math.Min(ratioModel.minTemp, ratioModel.minTopTemp), ratioModel.minBottomTemp);
                double maxT = Math.Max(Math.Max(ratioModel.maxTemp, ratioModel.maxTopTemp), ratioModel.maxBottomTemp);
                return new DoublePair(minT, maxT);
            }
            case GraphType.TopTemperature:
                return new DoublePair(ratioModel.minTopTemp, ratioModel.maxTopTemp);
            case GraphType.BottomTemperature:
                return new DoublePair(ratioModel.minBottomTemp, ratioModel.maxBottomTemp);
            case GraphType.Attenuation:
                return new DoublePair(0.0, 100.0);
            case GraphType.ArbitraryValue:
                return getMinMaxForArbitraryValueofIOPins(((RatioDevice)device).ratioConfiguration.IOPins);
            default:
                throw new ArgumentException("Unknown GraphType: " + type);
        }
    }

    /// <summary>
    /// Combines the ranges of every shown graph per axis: first it ORs the graph types on each axis
    /// into a mask, then it merges the limits of each type present in that mask.
    /// </summary>
    public override YAxesBounds GetYAxesBoundaries()
    {
        // Every graph name that can appear in the preferences must be a key here; a missing one
        // throws KeyNotFoundException at the lookup below.
        Dictionary<GraphName, GraphType> data = new Dictionary<GraphName, GraphType>
        {
            { GraphName.TProc, GraphType.ObjectTemperature },
            { GraphName.TRatio, GraphType.ObjectTemperature },
            { GraphName.TWB, GraphType.TopTemperature },
            { GraphName.TNB, GraphType.BottomTemperature },
            { GraphName.THead, GraphType.AmbientTemperature },
            { GraphName.TBox, GraphType.AmbientTemperature },
            { GraphName.Attenuation, GraphType.Attenuation },
            { GraphName.ActAttenuation, GraphType.Attenuation },
            { GraphName.TActProc, GraphType.ObjectTemperature },
            { GraphName.TRawProc, GraphType.ObjectTemperature },
            { GraphName.TActRatio, GraphType.ObjectTemperature },
            { GraphName.TActWB, GraphType.TopTemperature },
            { GraphName.TActNB, GraphType.BottomTemperature },
            { GraphName.EpsT1, GraphType.ArbitraryValue },
            { GraphName.EpsT2, GraphType.ArbitraryValue },
            { GraphName.mVIO1, GraphType.ArbitraryValue },
            { GraphName.mVIO2, GraphType.ArbitraryValue },
            { GraphName.mVIO3, GraphType.ArbitraryValue },
            { GraphName.Slope, GraphType.ArbitraryValue },
            { GraphName.UncommittedValue, GraphType.ArbitraryValue }
        };
        // Stays true only while no shown graph sits on the secondary axis; it is handed to
        // NewPlus10 as its last argument. With the default options, Attenuation is shown on the
        // secondary axis, so this ends up false.
        bool log = true;
        // GraphType values are combined with OR as bit flags; 0 means no type on that axis.
        GraphType primaryGraphType = 0;
        GraphType secondaryGraphType = 0;
        Dictionary<GraphName, GraphOptions> options = State.Get().Preferences.GetGraphOptions();
        GraphName[] array = graphNames;
        foreach (GraphName g in array)
        {
            if (!options.ContainsKey(g))
            {
                continue;
            }

            GraphOptions graphOptions = options[g];
            // The lookup happens before the ShowInGraph test, so hidden graphs still need an entry
            // in the map above.
            GraphType type = data[graphOptions.Name];
            if (!graphOptions.ShowInGraph)
            {
                continue;
            }

            if (graphOptions.PrimaryYAxis)
            {
                primaryGraphType |= type;
            }
            else
            {
                secondaryGraphType |= type;
                log = false;
            }
        }

        // Seeded with an inverted range; if no type is flagged for an axis, this seed reaches
        // NewPlus10 unchanged.
        DoublePair primaryYValues = new DoublePair(double.MaxValue, double.MinValue);
        DoublePair secondaryYValues = new DoublePair(double.MaxValue, double.MinValue);
        // Every defined GraphType member is visited, so a member without a case in
        // GetYaxesBoundaries_NoFahrenheitConvert would throw there.
        foreach (GraphType value in Enum.GetValues(typeof(GraphType)))
        {
            DoublePair doublePair = GetYaxesBoundaries_NoFahrenheitConvert(value);
            if (doublePair == null)
            {
                continue;
            }

            // Conversion happens before merging, so both axes are compared in the unit the user
            // selected.
            if (State.Get().Preferences.Fahrenheit && GraphNameUtil.NeedFahrenheitConvert(value))
            {
                doublePair = DoublePair.CelsiusToFahrenheit(doublePair);
            }

            // A type counts for an axis when all of its flag bits are set in that axis' mask; one
            // type can feed both axes.
            if (primaryGraphType.HasFlag(value))
            {
                primaryYValues = primaryYValues.MinMax(doublePair);
            }

            if (secondaryGraphType.HasFlag(value))
            {
                secondaryYValues = secondaryYValues.MinMax(doublePair);
            }
        }

        return YAxesBounds.NewPlus10(primaryYValues.x, primaryYValues.y, secondaryYValues.x, secondaryYValues.y, log);
    }

    /// <summary>
    /// Extrapolates the pin's linear scaling, defined by the points (mVLow, Low) and (mVHigh,
    /// High), to the input ends 0 and 10. With mV 2 to 8 mapped to 100 to 400, factor is 300/6 =
    /// 50, so the low end is 50*(0-2)+100 = 0 and the high end is 50*(10-8)+400 = 500. Pins with
    /// any other function return EMPTY.
    /// </summary>
    private DoublePair getMinMaxForArbitraryValueOfIOPin(IOPin pin)
    {
        if (pin.Function != IOPinFunction.UncommittedValue)
        {
            return DoublePair.EMPTY;
        }

        double minmV = pin.UncommittedValuemVLow;
        double maxmV = pin.UncommittedValuemVHigh;
        double minValue = pin.UncommittedValueLow;
        double maxValue = pin.UncommittedValueHigh;
        // When the pin window already spans 0 to 10, its values are used directly without scaling.
        if (minmV == 0.0 && maxmV == 10.0)
        {
            return new DoublePair(minValue, maxValue);
        }

        double factor = (maxValue - minValue) / (maxmV - minmV);
        double minT = factor * (0.0 - minmV) + minValue;
        double maxT = factor * (10.0 - maxmV) + maxValue;
        return new DoublePair(minT, maxT);
    }

    /// <summary>
    /// Merges the ranges of all pins, skipping any range whose two ends are equal. If every pin is
    /// skipped, or there are no pins, the inverted seed is returned.
    /// </summary>
    private DoublePair getMinMaxForArbitraryValueofIOPins(IOPin[] pins)
    {
        DoublePair retVal = new DoublePair(double.MaxValue, double.MinValue);
        foreach (IOPin item in pins)
        {
            DoublePair doublePair = getMinMaxForArbitraryValueOfIOPin(item);
            if (doublePair.x != doublePair.y)
            {
                retVal = retVal.MinMax(doublePair);
            }
        }

        return retVal;
    }

    /// <summary>
    /// Opens modally at the given screen position, so the caller blocks until the window closes.
    /// </summary>
    public override void OpenLoopMaintenanceWindow(Point MainFormScreenposition)
    {
        new LoopMaintenance_Rev2((RatioDevice)device)
        {
            StartPosition = FormStartPosition.Manual, 
            Location = MainFormScreenposition
        }.ShowDialog();
    }

    public override void OpenInformationForm()
    {
        new InformationForm((RatioDevice)device).ShowDialog();
    }

    /// <summary>
    /// Refreshes settings from the device before the form is built. The video ratio model reads
    /// only the camera filter position; other models read baud rate, laser, unit, attenuation,
    /// slope, emissivity, averaging and hold mode.
    /// </summary>
    public override void OpenParameterForm(CameraInterface currentCameraInterface)
    {
        if (((RatioDevice)device).ratioConfiguration.RatioModelInfo.IsCSVideoRatio)
        {
            ((RatioDevice)device).GetCameraFilterPosition();
        }
        else
        {
            ((RatioDevice)device).GetBaudRateConfig();
            ((RatioDevice)device).GetLaser();
            ((RatioDevice)device).GetTemperatureUnit();
            ((RatioDevice)device).GetMaxAttenuation();
            ((RatioDevice)device).GetSlope();
            ((RatioDevice)device).GetEmissivity();
            ((RatioDevice)device).GetAverageTime();
            ((RatioDevice)device).GetHoldMode();
        }

        // The tab last used is restored from preferences here and saved again after the dialog
        // closes.
        currentParameterForm = new CTRatioParameterForm(State.Get().Preferences.LastCTRatioParameterPage,
            (RatioDevice)device, burstToGraphName, currentCameraInterface);
        currentParameterForm.StartPosition = FormStartPosition.CenterParent;
        currentParameterForm.ShowDialog();
        State.Get().Preferences.LastCTRatioParameterPage = currentParameterForm.SelectedTabControlIndex;
        // After the dialog, the collector takes over the form's pyrometer object, so later calls
        // use whatever device the form ended with.
        device = currentParameterForm.pyrometer;
        // Cleared so that later close requests and live values are not sent to the closed form.
        currentParameterForm = null;
    }

    /// <summary>
    /// Only has an effect while the parameter dialog is open.
    /// </summary>
    public override void CloseDialogFormsifOpen()
    {
        if (currentParameterForm != null)
        {
            currentParameterForm.Close();
        }
    }

    /// <summary>
    /// Always stores the latest values, but forwards them only while the parameter form is open.
    /// </summary>
    public override void UpdateLiveValuesinParameterform(Dictionary<GraphName, double> loc_Values)
    {
        currentValues = loc_Values;
        if (currentParameterForm != null)
        {
            currentParameterForm.LiveValueDisplay(currentValues);
        }
    }

    /// <summary>
    /// Sixteen defaults with line width 2. Only TProc, TWB, TNB and Attenuation are shown at first;
    /// Attenuation and ActAttenuation use the secondary axis. The mV IO graphs have no default
    /// entry.
    /// </summary>
    public static List<GraphOptions> GetDefaultGraphOptions()
    {
        return new List<GraphOptions>
        {
            new GraphOptions
            {
                Name = GraphName.TProc, LineWidth = 2, ShowInDisplay = true, ShowInGraph = true, AutoRange = true,
                Color = Color.Black, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.TRatio, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true,
                Color = Color.Blue, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.TWB, LineWidth = 2, ShowInDisplay = true, ShowInGraph = true, AutoRange = true,
                Color = Color.Red, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.TNB, LineWidth = 2, ShowInDisplay = true, ShowInGraph = true, AutoRange = true,
                Color = Color.Green, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.Attenuation, LineWidth = 2, ShowInDisplay = true, ShowInGraph = true, AutoRange = true,
                Color = Color.Gray, PrimaryYAxis = false
            },
            new GraphOptions
            {
                Name = GraphName.UncommittedValue, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false,
                AutoRange = true, Color = Color.LightCoral, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.THead, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false,
                Color = Color.LightGreen, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.TBox, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false,
                Color = Color.Brown, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.TActProc, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true,
                Color = Color.Violet, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.TActRatio, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true,
                Color = Color.Orange, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.TActWB, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true,
                Color = Color.DarkGray, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.TActNB, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true,
                Color = Color.DarkCyan, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.ActAttenuation, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false,
                AutoRange = true, Color = Color.DarkMagenta, PrimaryYAxis = false
            },
            new GraphOptions
            {
                Name = GraphName.Slope, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false,
                Color = Color.Olive, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.EpsT1, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false,
                Color = Color.AliceBlue, PrimaryYAxis = true
            },
            new GraphOptions
            {
                Name = GraphName.EpsT2, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false,
                Color = Color.Indigo, PrimaryYAxis = true
            }
        };
    }

    /// <summary>
    /// Smart ratio is the device's dirty window setting; the second argument is always passed as
    /// false.
    /// </summary>
    public override void SetSmartRatioActive(bool value)
    {
        ((RatioDevice)device).SetDirtyWindowActive(value, false);
    }

    /// <summary>
    /// Reports active only when the model supports a dirty window and the configuration flag is
    /// set.
    /// </summary>
    public override bool SmartRatioActive()
    {
        return ((RatioDevice)device).ratioConfiguration.RatioModelInfo.HasDirtyWindow() &&
               ((RatioDevice)device).ratioConfiguration.DirtyWindowActive;
    }

    public override bool SmartRatioSupported()
    {
        return ((RatioDevice)device).ratioConfiguration.RatioModelInfo.HasDirtyWindow();
    }

    /// <summary>
    /// Lists the graphs the burst map provides, dropping UncommittedValue unless the model reports
    /// support for it. That test uses ModelInfo of the base configuration, not RatioModelInfo.
    /// </summary>
    public override GraphName[] GetMaxGraphNames()
    {
        List<GraphName> list = new List<GraphName>();
        foreach (GraphName value in burstToGraphName.Values)
        {
            if (value == GraphName.UncommittedValue)
            {
                if (((PyroConfig)((RatioDevice)device).ratioConfiguration).ModelInfo
                    .HasUncommittedValue())
                {
                    list.Add(value);
                }

                continue;
            }

            list.Add(value);
        }

        return list.ToArray();
    }

    /// <summary>
    /// Shown non-modally; the form gets callbacks to move the trigger line in the diagram and to
    /// drive the internal timer trigger.
    /// </summary>
    public override void OpenAutomaticSnapshotForm(Point MainFormScreenposition)
    {
        new VideoSnapshot.AutomaticSnapshotForm((RatioDevice)device,burstToGraphName)
        {
            StartPosition = FormStartPosition.Manual,
            Location = MainFormScreenposition,
            UpdateDiagramTriggerLine = UpdateTriggerLevelinDiagrammControl,
            OperateInternalTimerTriggerSource = OperateInternalTimerTriggerSource
        }.Show();
    }

    /// <summary>
    /// Shown non-modally; the form resolves its text placeholders through
    /// ExecuteCommandfromVideoSnaphotForm and lays out from the current burst data.
    /// </summary>
    public override void OpenVideoSnapshotForm(Point MainFormScreenposition)
    {
        new VideoSnapshot.VideoSnapshotForm((RatioDevice)device,burstToGraphName)
        {
            StartPosition = FormStartPosition.Manual,
            Location = MainFormScreenposition,
            currentExecuteStringCommand = ExecuteCommandfromVideoSnaphotForm,
            SnapshotBurstDataforlayout = currentBurstData
        }.Show();
    }

    /// <summary>
    /// Turns one snapshot text command into a string returned through Result; any command not
    /// listed leaves Result as it was.
    /// </summary>
    public override void ExecuteCommandfromVideoSnaphotForm(VideoSnapshot.VideoSnapshotForm.TextCommands currentCommand, GraphName requestedgraphname, byte[] locSnapshotBurstData, ref string Result)
    {
        bool isOff = false;
        switch (currentCommand)
        {
            case VideoSnapshot.VideoSnapshotForm.TextCommands.TAB:
                // Handle TAB
                Result = "\t";
                break;
                
            case VideoSnapshot.VideoSnapshotForm.TextCommands.DATE:
                // Handle DATE
                Result = DateTime.Now.ToString("yyyy - dd - M");
                break;
                
            case VideoSnapshot.VideoSnapshotForm.TextCommands.TIME:
                // Handle TIME
                Result = DateTime.Now.ToString("HH:mm:ss");
                break;
                
            case VideoSnapshot.VideoSnapshotForm.TextCommands.VALUE:
            {
                // If the graph is not in the current burst layout, isOff stays true and the text
                // becomes "isOFF". If the burst data is null, isOff stays false and the converted
                // value of 0 is shown.
                double currentvalue = GetDataoutofBurstStringfromGraphname(requestedgraphname, locSnapshotBurstData, ref isOff);
                // Handle VALUE
                Result = FormUtil.CelsiusToLocalTempUnit(currentvalue).ToString(format: "0.0");
                if (isOff)
                    Result = "isOFF" ;
                break;
            }
                
            case VideoSnapshot.VideoSnapshotForm.TextCommands.SERNO:
                // Handle SERNO
                Result = GetDevice().Info.SerialNumber.ToString();
                break;
                
            case VideoSnapshot.VideoSnapshotForm.TextCommands.RANGE:
            {
                // A true result marks temperature bounds, which are converted to the local unit
                // and shown as whole numbers. A false result marks Attenuation, THead or TBox,
                // whose 0 to 100 is shown unconverted with one decimal.
                double min = default(double);
                double max = default(double);
                // Handle RANGE
                if (GetBoundaryInformationfromGraphNameasValue(requestedgraphname, ref min, ref max))
                {
                    Result = string.Format("{0:0} - {1:0}",FormUtil.CelsiusToLocalTempUnit(min), FormUtil.CelsiusToLocalTempUnit(max));
                }
                else
                {
                    Result = string.Format("{0:0.0} - {1:0.0}", min, max);
                }
                break;
            }
                
            case VideoSnapshot.VideoSnapshotForm.TextCommands.FWREV:
                // Handle FWREV
                Result = GetDevice().Info.FirmwareRevision.ToString();
                break;
                
            case VideoSnapshot.VideoSnapshotForm.TextCommands.DEV:
                // Handle DEV
                Result = GetDevice().Info.DeviceType.ToString();
                break;
                
            case VideoSnapshot.VideoSnapshotForm.TextCommands.DEVNAME:
                // Handle DEVNAME
                Result = GetDevice().Info.CorporateName;
                break;
        }
    }

    //Default is Celsius
    public override bool GetBoundaryInformationfromGraphNameasValue(GraphName requestedgraphname, ref double lowerBoundary, ref double upperBoundary)
    {
        // Bounds are in Celsius. The result is false only for Attenuation, THead and TBox, which
        // tells the RANGE text not to convert their bounds. Names without a case, such as Slope or
        // the mV graphs, fall back to the main temperature limits.
        bool retVal = true;
        switch (requestedgraphname)
        {
            case GraphName.TProc:
            case GraphName.TRatio:
            case GraphName.TActRatio:
            case GraphName.TActProc:
            case GraphName.TRawProc:
                lowerBoundary = ((RatioDevice)device).ratioConfiguration.RatioModelInfo.minTemp;
                upperBoundary = ((RatioDevice)device).ratioConfiguration.RatioModelInfo.maxTemp;
                break;
            case GraphName.TWB:
            case GraphName.TActWB:
                lowerBoundary = ((RatioDevice)device).ratioConfiguration.RatioModelInfo.minTopTemp;
                upperBoundary = ((RatioDevice)device).ratioConfiguration.RatioModelInfo.maxTopTemp;
                break;
            case GraphName.TNB:
            case GraphName.TActNB:
                lowerBoundary = ((RatioDevice)device).ratioConfiguration.RatioModelInfo.minBottomTemp;
                upperBoundary = ((RatioDevice)device).ratioConfiguration.RatioModelInfo.maxBottomTemp;
                break;
            case GraphName.Attenuation:
            case GraphName.THead:
            case GraphName.TBox:
                lowerBoundary = 0.0;
                upperBoundary = 100.0;
                retVal = false;
                break;
            case GraphName.EpsT1:
            case GraphName.EpsT2:
                lowerBoundary = 0.001;
                upperBoundary = 2.0;
                break;
            // Takes the merged range of the IO pins set to uncommitted value, as computed by
            // getMinMaxForArbitraryValueofIOPins.
            case GraphName.UncommittedValue:
                DoublePair values = GetYaxesBoundaries_NoFahrenheitConvert(GraphType.ArbitraryValue);
                lowerBoundary = values.x;
                upperBoundary = values.y;
                break;
            default:
                lowerBoundary = ((RatioDevice)device).ratioConfiguration.RatioModelInfo.minTemp;
                upperBoundary = ((RatioDevice)device).ratioConfiguration.RatioModelInfo.maxTemp;
                break;
        }

        return retVal;
    }

    /// <summary>
    /// Finds the requested graph among the current graph names; its position gives the byte offset,
    /// two bytes each, so the third name starts at offset 4. Temperature-like values are
    /// big-endian, offset by 1000 and scaled by 10, so bytes 5 and 220 give 1500, which becomes
    /// 50.0. Ratio-like values are divided by 1000, so bytes 3 and 232 give 1.0.
    /// </summary>
    private double GetDataoutofBurstStringfromGraphname(GraphName requestedgraphname, byte[] SnapshotBurstString, ref bool IsOFF)
    {
        // Passed by ref to GetcurrentGraphnames, whose result supplies the order of values in the
        // burst.
        GraphName[] Dataarry = new GraphName[1];
        double  currentresult = 0;

        if (SnapshotBurstString != null)
        {
            GetcurrentGraphnames(ref Dataarry);

            // IsOFF is set first and cleared only on a decoded match. A missing name, or a name in
            // neither case group, leaves it true and yields 0.
            IsOFF = true;

            int currentIndex = 0;
            foreach (GraphName currentgraph in Dataarry)
            {
                if (currentgraph == requestedgraphname)
                {
                    switch (requestedgraphname)
                    {
                        case GraphName.TProc:
                        case GraphName.TRatio:
                        case GraphName.TWB:
                        case GraphName.TNB:
                        case GraphName.TActRatio:
                        case GraphName.TActWB:
                        case GraphName.TActNB:
                        case GraphName.Attenuation:
                        case GraphName.THead:
                        case GraphName.TBox:
                        case GraphName.ActAttenuation:
                        case GraphName.UncommittedValue:
                        case GraphName.TActProc:
                        case GraphName.TRawProc:
                        case GraphName.TAvg:
                        case GraphName.TAct:
                        case GraphName.TInt:
                            currentresult = (SnapshotBurstString[currentIndex] * 256
                                              + SnapshotBurstString[currentIndex + 1] - 1000) / 10.0;
                            IsOFF = false;
                            break;

                        case GraphName.EpsT1:
                        case GraphName.EpsT2:
                        case GraphName.mVIO1:
                        case GraphName.mVIO2:
                        case GraphName.mVIO3:
                        case GraphName.Slope:
                        case GraphName.Trans:
                        case GraphName.Eps:
                            currentresult = (SnapshotBurstString[currentIndex] * 256
                                              + SnapshotBurstString[currentIndex + 1]) / 1000.0;
                            IsOFF = false;
                            break;
                    }

                    return currentresult;
                }

                // Each burst value occupies two bytes, so the offset advances by two per graph
                // name.
                currentIndex += 2;
            }
        }
        // Null burst data returns 0 without touching IsOFF.
        return 0.0;
    }
}
