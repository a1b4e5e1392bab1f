using PyrometerCommunication.Devices;
using FastCameraInterface;
using CompactPlusConnect.VideoSnapshot;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CompactPlusConnect.Util;
using PyrometerCommunication.CTRatio;
using static CompactPlusConnect.GraphNameUtil;

namespace CompactPlusConnect
{
  /// <summary>
  /// Base class for all the DataCollectors.
  /// 
  /// This is a current implementation detail that we probably want to do away as soon as possible.
  /// The <see cref="Connector"/> should not know anything about the underlying implementation of the individual meters.
  /// For now we will have to casting to the individual derived classes in order to call
  /// methods that aren't defined in this class.
  /// </summary>
  public abstract class DataCollector
  {
    /// <summary>
    /// Starts at PreOperate (the default enum value) and is never changed by the code in this
    /// class.
    /// </summary>
    private InterbufferProcess_States currentInterbufferProcess_States;

    /// <summary>
    /// Callback delegates
    /// </summary>
    public delegate void CommandReceiver(int CommandIndex, uint[] Commands, string Text);
    public CommandReceiver CommandToMainForm;

    public delegate void DeleagteTriggeredSnapshot(string FilnameIdentiefier, byte[] SnapshotBurstData);
    public delegate void DeleagteTriggeredSnapshot_ReassignProcess();
    public delegate void DeleagtecurrentDeviceTimeOut();
    public delegate void DelegateAddDiagramDataPoint(double[] values, Int64 TimeStamp, string Snapshottriggername);
    public delegate void DelegateOperateInternalTimerTriggerSourcetoMainform();
    public delegate void DelegateUpdateTriggerLineinDiagramCallbacktoMainform(GraphName triggersourceGraphname);
    private enum InterbufferProcess_States
    {
      PreOperate,
      Operate
    }
    /// <summary>
    /// device specific data collector initialitation
    /// </summary>
    protected abstract void Init();

    /// <summary>
    /// number of measurement values - data lengh of graph
    /// default value = 50,000
    /// the computer speed determinies the lengh of diagramm per time unit 
    /// pyrometer measurement value would be added per millisecond
    /// 
    /// </summary>
    protected const int GRAPH_DATA_LENGTH = 50000;

    public PyrometerCommunication.Devices.Device device;

    /// <summary>
    /// is set to the current DeviceType burstBite mapping 
    /// </summary>
    protected Dictionary<byte, GraphName> burstToGraphName;

    /// <summary>
    /// Video and Snapshot settings
    /// </summary>
    private VidepSnapshotSettings currentVideoSnapshotsetting;
    private GraphName TriggerGraphName;
    private GraphName TriggerAssignmentGraphName;
    public double TriggerLevel;
    public volatile bool currentTrigerState;
    public bool TriggersourceEnabled;

    public volatile bool VideoDisplayON;

    public DeleagteTriggeredSnapshot TriggeredSnapshot;
    public DelegateAddDiagramDataPoint AddDiagramDataPoint;

    // Snapshot trigger conditions
    public DateTime lastTriggerHappened;
    public int TriggerEdgeMode;
    public double TriggerTimehysteresis;
    public double TriggerValuehysteresis;
    public bool DeviceisableforTriggeredSnapshots;
    //
    // delegate to Mainform to display the Trigger line in Diagram control
    //
    public DelegateUpdateTriggerLineinDiagramCallbacktoMainform UpdateTriggerLineinDiagramCallbacktoMainform;

    // Callback public 
    public DelegateOperateInternalTimerTriggerSourcetoMainform
      OperateInternalTimerTriggerSourcetoMainform;
    public byte[] currentBurstData;
    public bool ManualSnapshotrequestforDiagram;
    public bool Snaphostassigned_to_differentGraph;
    /// <summary>
    /// Delegates
    /// </summary>
    public DeleagtecurrentDeviceTimeOut DeviceTimeOut;

    /// <summary>
    /// collects the incoming Device data between the time stamps
    /// </summary>
    double[,] Interbuffer;

    /// <summary>
    /// capture the Snapshot signal between burst data
    /// </summary>
    string[] InterbufferSnapshotidentifier;
    /// <summary>
    /// time stamp capture
    /// </summary>
    Int64[] InterBufferTimeStamps;

    /// <summary>
    /// buffer address for storing the burstdata in the Interbuffer
    /// </summary>
    int currentInterbufferAddress;

    /// <summary>
    /// current address the processed buffer index
    /// </summary>
    int currentInterbufferAddress_processed;

    /// <summary>
    /// max number of entries for the Interbuffer
    /// </summary>
    int InterbufferDataSize;

    /// <summary>
    /// muximum number of graphs for each megssage
    /// </summary>
    int InterbufferNumberodGraphs;

    Int64 StartTimeforcurrentBurstepisode;

    Int64 Timespan3msinTicks;
    /// <summary>
    /// boolean managed if teh celsius unit are converted to fahrenheit unit
    /// </summary>
    bool converttoFahrenheit;

    /// <summary>
    /// a debugg counter 
    /// </summary>
    int countDebug;

    /// <summary>
    /// Increased once for every gap that gets filled with interpolated entries; nothing in this
    /// class reads it.
    /// </summary>
    int delivr_counter;

    /// <summary>
    /// When true, temperature words are decoded with the diagnostic test bit stripped. It is only
    /// false for a RatioDevice whose model has SRM errors disabled.
    /// </summary>
    bool remove15thdiagnosticbitfromtemperature;
    /// <summary>
    /// Returns the graph names supported by the device.
    /// </summary>
    public abstract GraphName[] GetMaxGraphNames();
    /// <summary>
    /// Provides the current control process name
    /// </summary>
    public abstract string GetProcessSource();

    public abstract GraphName GetProcessSourceasGraphName();

    public abstract YAxesBounds GetYAxesBoundaries();
    public abstract DoublePair GetYaxesBoundaries_NoFahrenheitConvert(GraphType type);

    /// <summary>
    /// Shows the LoopMainenanceForm.
    /// </summary>
    public abstract void OpenLoopMaintenanceWindow(Point MainFormScreenposition);

    /// <summary>
    /// Shows the InformationForm.
    /// </summary>
    public abstract void OpenInformationForm();

    /// <summary>
    /// Opens the ParameterForm
    /// </summary>
    /// <param name="currentCameraInterface">Reference to the currently active Snapshot camera interface.</param>
    public abstract void OpenParameterForm(CameraInterface currentCameraInterface);

    /// <summary>
    /// Display the live values of the pyrometer measurements in the parameterform.
    /// </summary>
    /// <param name="loc_Values">A dictionary, matching GraphNames to live values.</param>
    public abstract void UpdateLiveValuesinParameterform(Dictionary<GraphName, double> loc_Values);

    /// <summary>
    /// Shows the AutomaticSnapshotForm window
    /// </summary>
    /// <param name="MainFormScreenposition">The screen position, in pixels, of the MainForm, for positioning the dialog.</param>
    public abstract void OpenAutomaticSnapshotForm(Point MainFormScreenposition);

    /// <summary>
    /// Show the VideoSnapshotForm.
    /// </summary>
    public abstract void OpenVideoSnapshotForm(Point MainFormScreenposition);

    /// <summary>
    /// Asks all device specific open dialogs to close.
    /// </summary>
    public abstract void CloseDialogFormsifOpen();
    
    /// <summary>
    /// Execute a call from the VideoSnsapshotForm
    /// </summary>
    public abstract void ExecuteCommandfromVideoSnaphotForm(VideoSnapshotForm.TextCommands currentCommand, GraphName requestedgraphname, byte[] locSnapshotBurstData, ref string Result);
    /// <summary>
    /// Provides the Boundary information for the upper and lower graph areas 
    /// used for the triggered snapshots
    /// </summary>
    public abstract bool GetBoundaryInformationfromGraphNameasValue(GraphName requestedgraphname, ref double lowerBoundary, ref double upperBoundary);

    public string PortName { get { return device.PortName; } }
    public bool IsOpen { get { return device.IsConnected; } }
    public bool IsReading { get { return device.IsReading; } }

    /// <summary>
    /// Clamped between [0, GRAPH_DATA_LENGTH).
    /// 
    /// While writing to the graphData at GraphDataPosition, this will point to the last written
    /// data position. When the graphData array is full, we set the position to 0 and overwrite
    /// the old measurement data.
    /// </summary>
    public int GraphDataPosition { get; private set; }
    public int GraphDataLength { get; private set; }
    public bool GraphActive { get; private set; }
    /// <summary>
    /// A binary array of measurement data, that stores the values sent from the pyrometer by burst index.
    /// 
    /// This array is never larger than the array of <see cref="GraphData"/>.
    /// </summary>
    protected Dictionary<GraphName, TimeValuePoint[]> graphData = new Dictionary<GraphName, TimeValuePoint[]>();


    /// <summary>
    /// The names associated with the burst data.
    /// 
    /// These are defined when a burst header message is sent back from the pyrometer.
    /// </summary>
    public GraphName[] graphNames = new GraphName[0];

    /// <summary>
    /// Records the rate at which burst data is sent from the pyrometer.
    /// </summary>
    protected Stopwatch stopwatch = new Stopwatch();

    public Dictionary<GraphName, TimeValuePoint[]> GraphData { get { return graphData; } }
    public Dictionary<GraphName, double> currentValues = new Dictionary<GraphName, double>();

    /// <summary>
    /// Registers the burst, error and timeout callbacks before Init runs, so a derived Init that
    /// starts traffic already has handlers in place.
    /// </summary>
    public DataCollector(Device device)
    {
      this.device = device;
      device.SetCallbacks(OnNewBurst, (ex) => { State.Get().ShowError(ex); }, this.CommunicatorDeviceTimeOutMessage);
      GraphDataLength = GRAPH_DATA_LENGTH;

      // VideoSnapshot
      VideoDisplayON= false;

      TriggerGraphName = State.Get().Preferences.VideoSnapshotSetting.Triggersource;
      TriggerLevel = State.Get().Preferences.VideoSnapshotSetting.TriggerLevel;
      TriggersourceEnabled = State.Get().Preferences.VideoSnapshotSetting.TriggersourceEnabled;
      TriggerEdgeMode = State.Get().Preferences.VideoSnapshotSetting.TriggerEdgeenum;
      TriggerTimehysteresis = State.Get().Preferences.VideoSnapshotSetting.Timehysteresis;
      TriggerValuehysteresis = State.Get().Preferences.VideoSnapshotSetting.Valuehysteresis;
      currentTrigerState = false;
      // since we must not wait for a valid trigger signal under all circumlances, 
      // of course the first Video-snapshot would be taked without any delay
      lastTriggerHappened = DateTime.MinValue;
      // by default false      before it became true by calling SetReadingFormat()
      DeviceisableforTriggeredSnapshots = false;

      // used for triggered snapshots
      currentBurstData = new byte[100];
      ManualSnapshotrequestforDiagram = false;
      Snaphostassigned_to_differentGraph = false;

      StartTimeforcurrentBurstepisode = 0;
      // This is 3 ms in DateTime ticks, i.e. 30,000 ticks at 100 ns each. Bursts arriving within
      // this window of the episode start are only buffered.
      Timespan3msinTicks = new TimeSpan(0, 0, 0, 0, 3).Ticks;
      converttoFahrenheit = State.Get().Preferences.Fahrenheit;
      countDebug = 0;
      delivr_counter = 0;
      remove15thdiagnosticbitfromtemperature = true;

      // The derived Init is called from inside the base constructor, so it runs before any
      // constructor body of the derived class.
      this.Init();
    }

    public void SetText(string Text)
    {
      // Command index 10 carries a text message to the main form. CommandToMainForm must already
      // be assigned, or this call throws.
      CommandToMainForm(10, new uint[1], Text);
    }

    public PyrometerCommunication.Devices.DeviceType GetDeviceType()
    {
      return device.GetDeviceType();
    }

    /// <summary>
    /// Returns the human readable form of all the data that is sent back from the devices.
    /// 
    /// This build a lookup dictionary from the burst data. This burst data can change depending on the device.
    /// </summary>
    public GraphName[] BurstStringToGraphNames(byte[] burstString)
    {
      // Reading stops at the first 0 byte (a slot GraphNamesToBurstString leaves unused), so the
      // returned array can be shorter than the burst string.
      GraphName graphName;
      List<GraphName> names = new List<GraphName>();
      for (int i = 0; i < burstString.Length; ++i)
      {
        byte b = burstString[i];
        if (b == 0)
          return names.ToArray();

        if (burstToGraphName.TryGetValue(b, out graphName))
          names.Add(graphName);
        else
        {
          // An unknown byte is mapped to the entry for key 0, which keeps later names at their
          // byte positions. If key 0 is missing, the default GraphName is added instead.
          burstToGraphName.TryGetValue(0, out graphName);
          names.Add(graphName);
        }
      }
      return names.ToArray();
    }

    public byte[] GraphNamesToBurstString(GraphName[] names)
    {
      // The burst string is always 20 bytes. Slots that are not used stay 0, which ends decoding
      // in BurstStringToGraphNames. Passing more than 20 names throws.
      byte[] burstString = new byte[20];
      for (int i = 0; i < names.Length; ++i)
      {
        foreach (KeyValuePair<byte, GraphName> item in burstToGraphName)
        {
          // A name that has no mapping leaves its byte at 0.
          if (item.Value == names[i])
          {
            burstString[i] = item.Key;
            break;
          }
        }
      }

      return burstString;
    }

    /// <summary>
    /// Returns data commnicator <see cref="Device"/>.
    /// </summary>
    public Device GetDevice()
    {
      return device;
    }

    public void SetReadingFormat(GraphName[] newGraphNames)
    {
      GraphName[] currentGraphNames = BurstStringToGraphNames(device.GetConfig().BurstString);
      // The burst string is only written to the device when the decoded current names differ from
      // the requested ones.
      if (currentGraphNames == null || !currentGraphNames.SequenceEqual(newGraphNames))
      {
        device.SetBurstString(GraphNamesToBurstString(newGraphNames), false);
      }
      // send burst string to device

      this.graphNames = newGraphNames;

      // special activities for optical triggered snapshot process
      StartTimeforcurrentBurstepisode = 0;
      converttoFahrenheit = State.Get().Preferences.Fahrenheit;
      // The interbuffer ring is rebuilt here with 10,000 slots, each holding one value per graph.
      // It must be reallocated whenever the graph count changes, because OnNewBurst copies rows of
      // exactly that width.
      this.InterbufferDataSize = 10000;
      this.InterbufferNumberodGraphs = graphNames.Length;
      currentInterbufferAddress = 0;
      this.Interbuffer = new double[this.InterbufferDataSize, this.InterbufferNumberodGraphs];
      InterbufferSnapshotidentifier = new string[this.InterbufferDataSize];
      InterBufferTimeStamps = new Int64[this.InterbufferDataSize];
      remove15thdiagnosticbitfromtemperature = true;
      // does apply for Ratio without SRM
      if (device.GetType() == typeof(RatioDevice) && ((RatioDevice)device).ratioConfiguration.RatioModelInfo.SRMerror_DISABLED())
      {
        remove15thdiagnosticbitfromtemperature = false;
      }
    }

    /// <summary>
    /// Auto is resolved by the measurement settings' diagram resolution (Preferences.GetUsedCommunicationMode).
    /// </summary>
    public void SetCommunicationMode(CommunicationMode commMode)
    {
      if (commMode == CommunicationMode.Auto)
        commMode = State.Get().Preferences.GetUsedCommunicationMode(GetDeviceType());
      SetCommunicationMode(commMode == CommunicationMode.Burst ? PyrometerCommunication.Devices.CommunicationMode.Burst : PyrometerCommunication.Devices.CommunicationMode.Standard);
    }

    public void SetCommunicationMode(PyrometerCommunication.Devices.CommunicationMode commMode)
    {
      device.SetCommunicationMode(commMode, State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec);
    }

    /// <summary>
    /// SetReadingFormat must have run first; otherwise InterBufferTimeStamps is null and the loop
    /// below throws.
    /// </summary>
    public bool StartReading()
    {
      Int64 CurrentTime = DateTime.Now.Ticks;
      for (int i = 0; i < InterbufferDataSize; i++)
      {
        // A value of -2 marks a timestamp slot that has not been filled yet.
        InterBufferTimeStamps[i] = -2;
      }
      // The last slot is seeded with the current time, because the first gap fill steps back one
      // slot from index 0 to InterbufferDataSize - 1 and reads its timestamp as the base.
      InterBufferTimeStamps[InterbufferDataSize - 1] = CurrentTime;
      currentInterbufferAddress_processed = 0;
      currentInterbufferAddress = 0;

      currentVideoSnapshotsetting = State.Get().Preferences.VideoSnapshotSetting;
      this.remove15thdiagnosticbitfromtemperature = true;
      // does apply for Ratio without SRM
      if (device.GetType() == typeof(RatioDevice) && ((RatioDevice)device).ratioConfiguration.RatioModelInfo.SRMerror_DISABLED())
      {
        this.remove15thdiagnosticbitfromtemperature = false;
      }

      device.StartReading(State.Get().Preferences.FastMeasurementSettings.RealTimeModedeltatinmicsec);
      return true;
    }

    public void StopReading()
    {
      device.StopReading();
    }

    public void StartGraph()
    {
      // The lock on graphData keeps readers from seeing a partly rebuilt dictionary while the
      // arrays are reallocated.
      lock (graphData)
      {
        graphData.Clear();
        foreach (var key in graphNames)
        {
          graphData.Add(key, new TimeValuePoint[GraphDataLength]);
        }
        GraphDataPosition = 0;
        stopwatch.Restart();
        GraphActive = true;
      }
    }

    public void StopGraph()
    {
      lock (graphData)
      {
        GraphActive = false;
      }
    }
    private void CommunicatorDeviceTimeOutMessage()
    {
      if (DeviceTimeOut != null)
      {
        DeviceTimeOut();
      }
    }

    /// <summary>
    /// decode the burst packets send from the device and display them in graph.
    /// "r" is the record counter of the temperature report.
    /// "don't care" bytes are sent only for even alignment of the record, so they are discarded.
    /// </summary>
    private void OnNewBurst(byte[] burstData, int ChunkBurstCount, int burstSize)
    {
      Int64 burstTimeStamp;
      string currentTimeStamp = null;
      int offset = 2;
      int i, graphIx = 0;
      double value = 0;
      double[] values = new double[graphNames.Length];
      Int64 CurrentTime, Timeintervall;
      Int64 TimeSpanofBurstepisode = 0;
      CurrentTime = DateTime.Now.Ticks;
      // A value of 0 means no episode is running; SetReadingFormat resets it to 0.
      if (StartTimeforcurrentBurstepisode == 0)
      {
        // initialize the start of the burst episode
        StartTimeforcurrentBurstepisode = CurrentTime;
      }
      TimeSpanofBurstepisode = CurrentTime - StartTimeforcurrentBurstepisode;
      // Bursts that arrive before SetReadingFormat has allocated the buffers are dropped.
      if (InterBufferTimeStamps == null)
      {
        return;
      }
      if (TimeSpanofBurstepisode > Timespan3msinTicks)
      {
        converttoFahrenheit = State.Get().Preferences.Fahrenheit;
        //
        // fill preceding missing data with extrapolations
        //
        int missingentries = currentInterbufferAddress - currentInterbufferAddress_processed;
        if (missingentries < 0)
        {
          // overflow case
          missingentries = InterbufferDataSize - Math.Abs(missingentries) - 1;
        }
        // extrapolate only if last burst is ok
        if ((ChunkBurstCount == 0) && (missingentries > 0))
        {
          //
          // now we have a gap of relevant time using Interbuffer for storing the burst data, 
          // Our current Burstdata corresponds to the address currentInterbufferAddress - 1, 
          // go back to last properly updated segment. The tricky processing part is dealing with the overflow
          // of the buffer.
          //
          StartTimeforcurrentBurstepisode = CurrentTime;
          // The elapsed episode time is split evenly over the pending rows. Example: 40,000 ticks
          // across 4 rows gives 10,000 ticks (1 ms) per row.
          Timeintervall = TimeSpanofBurstepisode / missingentries;
          // Steps back to the last delivered slot so its timestamp can serve as the base; from
          // index 0 it wraps to the final slot.
          currentInterbufferAddress_processed--;
          if (currentInterbufferAddress_processed < 0)
          {
            currentInterbufferAddress_processed = InterbufferDataSize - 1;
          }
          // hurry up process timer step per burst 
          burstTimeStamp = InterBufferTimeStamps[currentInterbufferAddress_processed];
          // extrapolate the time step for each injected data slice  
          burstTimeStamp = burstTimeStamp + Timeintervall;
          currentInterbufferAddress_processed++;
          currentInterbufferAddress_processed %= InterbufferDataSize;

          delivr_counter++;

          for (int j = 0; j < missingentries; j++)
          {
            InterBufferTimeStamps[currentInterbufferAddress_processed] = burstTimeStamp;
            // The offset is in bytes: row index times the graph count times 8 bytes per double.
            Buffer.BlockCopy(Interbuffer, currentInterbufferAddress_processed * InterbufferNumberodGraphs * 8, values, 0, InterbufferNumberodGraphs * 8);
            AddDiagramDataPoint(values, InterBufferTimeStamps[currentInterbufferAddress_processed],
              InterbufferSnapshotidentifier[currentInterbufferAddress_processed]);
            currentInterbufferAddress_processed++;
            currentInterbufferAddress_processed %= InterbufferDataSize;
            // increment 
            burstTimeStamp = burstTimeStamp + Timeintervall;

          }
        }

        // is the Snapshotngine is enabled in the Options
        if (DeviceisableforTriggeredSnapshots)
        {
          currentVideoSnapshotsetting = State.Get().Preferences.VideoSnapshotSetting;
          TriggerGraphName = currentVideoSnapshotsetting.Triggersource;
          TriggerAssignmentGraphName = currentVideoSnapshotsetting.TriggerAssignment;
          if (TriggerAssignmentGraphName != TriggerGraphName)
          {
            Snaphostassigned_to_differentGraph = true;
          }
          else
          {
            Snaphostassigned_to_differentGraph = false;
          }
          TriggerLevel = currentVideoSnapshotsetting.TriggerLevel;
          TriggersourceEnabled = currentVideoSnapshotsetting.TriggersourceEnabled;
          TriggerEdgeMode = currentVideoSnapshotsetting.TriggerEdgeenum;
          TriggerTimehysteresis = currentVideoSnapshotsetting.Timehysteresis;
          TriggerValuehysteresis = currentVideoSnapshotsetting.Valuehysteresis;

          //
          // store the burst in the global currentburstdata to be used by the snapshot trigger process
          //
          Array.Copy(burstData, offset, currentBurstData, 0, burstSize - offset);
        }

      }
      // One value is decoded per 2-byte word after the header. If the burst holds more words than
      // graphNames has entries, the indexing throws.
      for (i = 0; i < (burstSize - 2) / 2; i++)
      {
        GraphName gname = graphNames[i];
        graphIx = i * 2 + offset;

        switch (gname)
        {
          case GraphName.TProc:
          case GraphName.TRatio:
          case GraphName.TWB:
          case GraphName.TNB:
          case GraphName.TActRatio:
          case GraphName.TActWB:
          case GraphName.TActNB:
          case GraphName.THead:
          case GraphName.TBox:
          case GraphName.TActProc:
          case GraphName.TRawProc:
          case GraphName.TAvg:
          case GraphName.TAct:
          case GraphName.TInt:
          case GraphName.AmbTObject:
          case GraphName.AmbTBackgound:
          case GraphName.AmbTWindow:
            if (remove15thdiagnosticbitfromtemperature)
            {
              value = PyrometerCommunication.ByteUtil.BytesToTemperature_removeTestBit(burstData, graphIx);
            }
            else
            {
              value = PyrometerCommunication.ByteUtil.BytesToTemperature(burstData, graphIx);
            }
            if (converttoFahrenheit)
              value = (double)FormUtil.CelsiusToLocalTempUnit(value);
            break;

          case GraphName.Attenuation:
          case GraphName.ActAttenuation:
          case GraphName.UncommittedValue:
            value = PyrometerCommunication.ByteUtil.BytesToTemperature(burstData, graphIx);
            break;


          case GraphName.EpsT1:
          case GraphName.EpsT2:
          case GraphName.mVIO1:
          case GraphName.mVIO2:
          case GraphName.mVIO3:
          case GraphName.Slope:
          case GraphName.Trans:
          case GraphName.Eps:
            // Two bytes are read and scaled by 1000, so a raw 950 becomes 0.95.
            value = PyrometerCommunication.ByteUtil.BytesToDouble(burstData, graphIx, 2, 1000);
            break;
        }

        // it is caller of SnaphottriggerProcess
        if (DeviceisableforTriggeredSnapshots && VideoDisplayON)
        {

          if (ManualSnapshotrequestforDiagram)
          {
            //
            // manual trigger and trigger source its self is not set           
            //
            if (lastTriggerHappened < DateTime.Now)
            {
              if (TriggerAssignmentGraphName == gname) // use trigger assignment as threshold for the Temperature value of the device
              {
                lastTriggerHappened = DateTime.Now.AddSeconds(TriggerTimehysteresis);
                // The timestamp is used as the snapshot file identifier and is also stored in the
                // interbuffer row, which links the diagram point to the snapshot.
                currentTimeStamp = DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss");
                Array.Copy(burstData, 2, currentBurstData, 0, burstSize - 2);
                TriggeredSnapshot(currentTimeStamp, currentBurstData);
                ManualSnapshotrequestforDiagram = false;
              }
              else if ((TriggerGraphName == GraphName.None) && (gname == TriggerAssignmentGraphName))
              {
                lastTriggerHappened = DateTime.Now.AddSeconds(TriggerTimehysteresis);
                currentTimeStamp = DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss");
                Array.Copy(burstData, 2, currentBurstData, 0, burstSize - 2);
                TriggeredSnapshot(currentTimeStamp, currentBurstData);
                ManualSnapshotrequestforDiagram = false;
              }

            }

          }
          else if (TriggersourceEnabled && (TriggerGraphName == gname))
          {
            // Arming happens above TriggerLevel and re-arming only below TriggerLevel -
            // TriggerValuehysteresis. Example: level 800 and hysteresis 5 means a rise past 800
            // only triggers again after the value drops below 795.
            if (value > TriggerLevel)
            {
              // snapshot happens on edge change only - so we need to monitor any transitions
              if (!currentTrigerState)
              {
                // for higher priorty handling - to be monitored in burst generating process
                // because of the Priority different graph could come as source graph 
                // to zheck from View it required some granulation because 
                // each new burst frame come with time delay.
                if (TriggeredSnapshot != null && TriggerEdgeMode == 0) // rising edge
                {
                  // Trigger original source graph differs from assignment graph
                  if (Snaphostassigned_to_differentGraph)
                  {
                    // When the assignment graph differs from the trigger source, the snapshot is
                    // deferred to the manual path so it is taken while that assignment graph is
                    // being decoded.
                    ManualSnapshotrequestforDiagram = true;
                  }
                  else if (lastTriggerHappened < DateTime.Now)
                  {
                    // apply the timehysteresis before capturing the next snapshot, to prevent
                    // memory and disk space overflows in case of side effect like temperature could be very tougle
                    // old approach tocalculate difference between last trigger signal and current one easly cause
                    // a discrepancy in mmillsec area - because trigger signal come at any point in time - on the other hand 
                    // some dealy of trigger signal generating is acceptable, because no need to capture all potential trigger 
                    // signals due to the temperature noise around the confugured threshold or limitations in performance for writing on disk

                    lastTriggerHappened = DateTime.Now.AddSeconds(TriggerTimehysteresis);
                    currentTimeStamp = DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss");

                    Array.Copy(burstData, 2, currentBurstData, 0, burstSize - 2);
                    TriggeredSnapshot(currentTimeStamp, currentBurstData);
                  }
                }
                // The state follows the crossing even when no snapshot is taken, so a single
                // crossing can never fire twice.
                currentTrigerState = true;
              }
            }
            else if (value < (TriggerLevel - TriggerValuehysteresis))
            {
              // snapshot happens on edge change only - so we need to monitor any transitions
              if (currentTrigerState)
              {
                // for higher priorty handling - to be monitored in burst generating process
                // because of the Priority different graph could come as  source graph 
                // to zheck from View it required some granulation because 
                // each new burst frame come with time delay.
                if (TriggeredSnapshot != null && TriggerEdgeMode == 1) // falling edge
                {
                  // Snapshot trigger source graph differs from assignment graph
                  if (Snaphostassigned_to_differentGraph)
                  {
                    ManualSnapshotrequestforDiagram = true;
                  }
                  else if (lastTriggerHappened < DateTime.Now)
                  {
                    // apply the timehysteresis before capturing the next snapshot, to prevent
                    // memory and disk space overflows in case of side effect like temperature could be very tougle
                    // old approach tocalculate difference between last trigger signal and current one easly cause
                    // a discrepancy in mmillsec area - because trigger signal come at any point in time - on the other hand 
                    // some dealy of trigger signal generating is acceptable, because no need to capture all potential trigger 
                    // signals due to the temperature noise around the confugured threshold or limitations in performance for writing on disk
                    lastTriggerHappened = DateTime.Now.AddSeconds(TriggerTimehysteresis);
                    currentTimeStamp = DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss");


                    Array.Copy(burstData, 2, currentBurstData, 0, burstSize - 2);
                    TriggeredSnapshot(currentTimeStamp, currentBurstData);
                  }
                }
                currentTrigerState = false;
              }
            }
          }
        }

        values[i] = value;
      }

      // The row is stored even if no gap fill happens now; it is delivered by a later burst that
      // passes the 3 ms check.
      Buffer.BlockCopy(values, 0, Interbuffer, currentInterbufferAddress * InterbufferNumberodGraphs * 8, InterbufferNumberodGraphs * 8);
      // This is null unless a snapshot fired during this burst.
      InterbufferSnapshotidentifier[currentInterbufferAddress] = currentTimeStamp;
      currentInterbufferAddress++;
      currentInterbufferAddress %= InterbufferDataSize;

      // While the graph runs, every burst is also kept in GraphData at GraphDataPosition (the
      // next slot to write), with the time since StartGraph; the ring overwrites its oldest row.
      lock (graphData)
      {
        if (GraphActive)
        {
          TimeSpan time = stopwatch.Elapsed;
          for (i = 0; i < values.Length; i++)
          {
            TimeValuePoint[] points;
            if (graphData.TryGetValue(graphNames[i], out points))
              points[GraphDataPosition] = new TimeValuePoint(time, values[i], currentTimeStamp);
          }
          GraphDataPosition = (GraphDataPosition + 1) % GraphDataLength;
        }
      }
    }

    /// <summary>
    /// Provides the current data collector instance the current burst name array.
    /// </summary>
    /// <param name="locGraphnames">Reference to Pointer of the data collector instance names in an string array.</param>
    public void GetcurrentGraphnames(ref GraphName[] locGraphnames)
    {
      // The caller receives the live array, not a copy.
      locGraphnames = this.graphNames;
    }

    /// <summary>
    /// shows the burst string form
    /// </summary>
    public bool ConfigureBurstString()
    {
      var graphNames = BurstStringToGraphNames(device.GetConfig().BurstString);
      var aviablableGraphNames = burstToGraphName.Values.ToArray();

      var result = BurstStringForm.Get(graphNames, aviablableGraphNames);
      if (!result.Success)
        return false;

      // This only changes the stored configuration; the device is updated by SetReadingFormat.
      device.GetConfig().BurstString = GraphNamesToBurstString(result.Names);
      return true;
    }

    public string GraphNameToString(GraphName graphName)
    {
      return GraphNameUtil.GetLocalString(graphName);
    }

    public GraphName LocalizedStringToGraphName(string localizedName)
    {
      GraphName graphName;
      if (GetGraphName(localizedName, out graphName))
        return graphName;

      return GraphName.None;
    }

    /// <summary>
    /// returns data sample names tha are supported still 
    /// so it is source of truth
    /// </summary>
    public GraphName[] GetCurrentGraphNames()
    {
      return BurstStringToGraphNames(device.GetConfig().BurstString);
    }

    private bool GetGraphName(string localizedName, out GraphName graphName)
    {
      foreach (GraphName loopGraphName in Enum.GetValues(typeof(GraphName)))
      {
        if (GraphNameUtil.GetLocalString(loopGraphName) == localizedName)
        {
          graphName = loopGraphName;
          return true;
        }
      }

      graphName = GraphName.None;
      return false;
    }

    public bool NeedFahrenheitConvert(GraphName graphName)
    {
      if (!State.Get().Preferences.Fahrenheit)
        return false;

      GraphType type = GraphNameUtil.GetGraphType(graphName);
      // Only the four temperature types are converted to Fahrenheit.
      if (type == GraphType.ObjectTemperature || type == GraphType.AmbientTemperature || type == GraphType.TopTemperature || type == GraphType.BottomTemperature)
      {
        return true;
      }

      return false;
    }

    public void GetYAxesUnits(out HashSet<string> primaryUnits, out HashSet<string> secondaryUnits)
    {
      primaryUnits = new HashSet<string>();
      secondaryUnits = new HashSet<string>();

      foreach (var item in State.Get().Preferences.GetActiveGraphOptions())
      {
        GraphName graphName = item.Key;
        GraphOptions options = item.Value;

        if (!options.ShowInGraph)
          continue;

        string unit = GraphNameUtil.Sign(GraphNameUtil.GetUnit(graphName));

        if (options.PrimaryYAxis)
          primaryUnits.Add(unit);
        else
          secondaryUnits.Add(unit);
      }
    }

    public void ToggleLaser(bool laserOn)
    {
      device.SetLaser(laserOn, false);
    }

    public void Disconnect()
    {
      device.Disconnect();
    }

    public void DisconnectTimeOut()
    {
      device.DisconnectTimeout();
    }

    /// <summary>
    /// Get the current value, as displayed in graph legend.
    /// </summary>
    /// <param name="graphName"></param>
    /// <param name="value"></param>
    /// <returns>true, if new value has been read from device.</returns>
    public bool GetCurrentValue(GraphName graphName, out double value)
    {
      return currentValues.TryGetValue(graphName, out value);
    }

    public bool IsLaserOn()
    {
      return device.GetConfig().Laser;
    }

    public void OpenTemperatureWindow(GraphOptions graphOptions, object sender, MainForm currentMainForm)
    {
      Point point = (sender as Label).PointToScreen(Point.Empty);

      State.Get().Preferences.GetTemperatureWindowInformation(GetDeviceType(), graphOptions.Name).WindowLocation = point;
      State.Get().ShowFloatingTemperatureWindow(this, graphOptions, currentMainForm);
    }

    /// <summary>
    /// Estimates the cycle time (measured as the time between bursts.)
    /// 
    /// This takes the recent 100 bursts, and the rate at which they were received to calculate the rate.
    /// </summary>
    public TimeSpan LastCycleTime()
    {
      if (!device.IsReading || GraphDataPosition < 2)
        return new TimeSpan();

      // Looks back 101 slots from the position and wraps around the ring. Example: position 50
      // with length 50,000 gives index 49,949.
      int index1 = GraphDataPosition - 100 - 1;

      if (index1 < 0)
        index1 += GraphDataLength;

      TimeValuePoint[] points = graphData.Values.First();
      TimeValuePoint point1 = points[index1];

      // A null slot means the ring has not been filled that far back, so no estimate is made.
      if (point1 == null)
        return new TimeSpan();

      TimeSpan span = points[GraphDataPosition - 1].time - point1.time;
      // The span covers 100 intervals, so dividing by 100 gives the average time per burst.
      return TimeSpan.FromTicks(span.Ticks / 100);
    }
    // callback upport functions
    public void UpdateTriggerLevelinDiagrammControl(GraphName triggersourceGraphname)
    {
      if (UpdateTriggerLineinDiagramCallbacktoMainform!=null)
      {
        UpdateTriggerLineinDiagramCallbacktoMainform(triggersourceGraphname);
      }
    }
    public void OperateInternalTimerTriggerSource()
    {
      if (OperateInternalTimerTriggerSourcetoMainform!=null)
      {
        OperateInternalTimerTriggerSourcetoMainform();
      }
    }

    public virtual bool SmartRatioSupported()
    {
      return false;
    }

    public virtual bool SmartRatioActive()
    {
      return false;
    }
    public virtual void SetSmartRatioActive(bool value)
    {
      // The base class only accepts turning smart ratio off; a derived class must override this to
      // support turning it on.
      if (value)
        throw new NotSupportedException();
    }
  }
}
