/*
 * Holds the application's user preferences and the small settings types they contain, all marked
 * for XML storage through the settings system. Preferences gathers graph lists, measurement
 * settings, the last selected device and UI, video and diagram options, and fills every one with
 * defaults in its constructor. Most graph queries pass straight through to DeviceGraphLists, and a
 * few filter a caller's names against the options it holds. GetUsedCommunicationMode turns the
 * Auto mode into Burst or Standard by comparing the slow settings' diagram resolution with
 * USE_BURST_THRESHOLD. MeasurementSettings accepts only the resolutions listed in its table, and
 * two further tables map each one to an index and a display label.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using CompactPlusConnect.CTRatio;
using Diagram;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class Preferences: ICloneable
    {
        /// <summary>
        /// Seconds per diagram step below which Auto mode picks Burst; the comparison is strict, so
        /// 0.01 gives Burst while 0.02 itself gives Standard.
        /// </summary>
        public const double USE_BURST_THRESHOLD = 0.02;
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy, so the clone shares DeviceGraphLists, UI, the
            // measurement settings and the other nested objects with the original, and a change
            // inside any of them shows in both.
            return this.MemberwiseClone();
        }

        public DeviceGraphList DeviceGraphLists { get; set; }
        public VidepSnapshotSettings VideoSnapshotSetting { get; set; }
        public DiagramSettings DiagramSettings { get; set; }
        public UncommittedValueParameter UncommittedValueParameter { get; set; }

        public GraphName[] GetGraphNames()
        {
            return DeviceGraphLists.GetActiveGraphNames();
        }

        /// <summary>
        /// Keeps the entries of names whose graph options have FastBurst set, in the caller's order
        /// and with repeats kept; for example, names [A, B, A] with only A flagged gives [A, A].
        /// </summary>
        public GraphName[] GetFastBurstGraphNames(GraphName[] names)
        {
            var burstGraphNames = new HashSet<GraphName>();
            
            // A HashSet holds the flagged names, so the lookup for each entry of names does not
            // scan the whole options list again.
            foreach(var grapOptions in DeviceGraphLists.GraphOptionsList)
            {
                if (grapOptions.FastBurst)
                {
                    burstGraphNames.Add(grapOptions.Name);
                }
            }

            var selectedBurstGraphNames = new List<GraphName>();
            foreach(var gn in names)
            {
                if (burstGraphNames.Contains(gn))
                {
                    selectedBurstGraphNames.Add(gn);
                }
            }
            return selectedBurstGraphNames.ToArray();
        }

        public Dictionary<GraphName, GraphOptions> GetGraphOptions()
        {
            return DeviceGraphLists.GetGraphOptions();
        }

        public List<GraphOptions> GetAllActiveGraphOptionsList()
        {
            return DeviceGraphLists.GetAllActiveGraphOptionsList();
        }

        public List<GraphOptions> GetActiveGraphOptionsList()
        {
            return DeviceGraphLists.GetActiveGraphOptionsList();
        }

        /// <summary>
        /// Names with no entry in the options dictionary are skipped, so the result can be shorter
        /// than names, and a name given twice appears twice.
        /// </summary>
        public List<GraphOptions> GetGraphOptionsList(GraphName[] names)
        {
            var graphOptions = DeviceGraphLists.GetGraphOptions();
            var list = new List<GraphOptions>();
            foreach (var name in names)
            {
                if (graphOptions.ContainsKey(name))
                {
                    list.Add(graphOptions[name]);
                }
            }
            return list;
        }

        

        internal Dictionary<GraphName, GraphOptions> GetActiveGraphOptions()
        {
            return DeviceGraphLists.GetActiveGraphOptions();
        }

        /// <summary>
        /// Starts with an empty descriptor here and is set again in the constructor, so a new
        /// Preferences always has an empty port name and DeviceType.None.
        /// </summary>
        private DeviceDescriptor lastSelectedDevice = new DeviceDescriptor();
        public DeviceDescriptor LastSelectedDevice
        {
            get
            {
                return lastSelectedDevice;
            }
            set
            {
                this.lastSelectedDevice = value;
            }
        }
        public bool AutoStart { get; set; }
        public String StartnextInstanceName { get; set; }
        public bool AutoStartnextInstance { get; set; }
        public bool ClassicParameterSetupenabledforCT { get; set; }
        public bool AutoStartnextInstance_suppressed { get; set; }
        public bool Fahrenheit { get; set; }
        public bool Omit_ethernet_while_startup { get; set; }
        public bool Debug { get; set; }
        public bool Cali { get; set; }
        public bool ManualFirmwareUpdate { get; set; }
        private UISettings ui = new UISettings();
        public UISettings UI
        {
            get
            {
                return ui;
            }
            set
            {
                this.ui = value;
            }
        }
        /// <summary>
        /// The initializer gives VideoSettings an instance whose fields are all false or zero,
        /// since VideoSettings sets no defaults of its own.
        /// </summary>
        public VideoSettings VideoSettings { get; set; } = new VideoSettings();

        public SmartRatioMeasurement SmartRatioMeasurement { get; set; }
        public int LastCTRatioParameterPage { get; set; }
        public int LastCTxMParameterPage { get; set; }
        
        public string languageFileName { get; set; }
        public MeasurementSettings FastMeasurementSettings { get; set; }
        public MeasurementSettings SlowMeasurementSettings { get; set; }
        /// <summary>
        /// Sets every default, so a new instance never holds null measurement settings, graph
        /// lists, smart ratio, snapshot, uncommitted value or diagram settings;
        /// StartnextInstanceName is the only reference left null.
        /// </summary>
        public Preferences()
        {
            AutoStart = true;
            ClassicParameterSetupenabledforCT = false;
            StartnextInstanceName = null;
            AutoStartnextInstance = true;
            this.AutoStartnextInstance_suppressed = false;
            Fahrenheit = false;
            Omit_ethernet_while_startup = false;
            Debug = false;
            Cali = false;
            // The fast defaults use Burst and 0.0001 s, the slow defaults use Standard and 0.001
            // s; see the two factory methods below.
            FastMeasurementSettings = MeasurementSettings.GetDefaultFastMeasurementSetttings();
            SlowMeasurementSettings = MeasurementSettings.GetDefaultSlowMeasurementSetttings();
            LastSelectedDevice = new DeviceDescriptor();
            DeviceGraphLists = DeviceGraphList.GetDefault();
            SmartRatioMeasurement = new SmartRatioMeasurement();
            this.languageFileName = "";
            VideoSnapshotSetting = new VidepSnapshotSettings();
            this.UncommittedValueParameter = new UncommittedValueParameter();
            this.DiagramSettings = new DiagramSettings();
        }

        /// <summary>
        /// The window is looked up by graph name alone through DeviceGraphLists.
        /// </summary>
        public TemperatureWindowInformation GetTemperatureWindowInformation(DeviceType deviceType, GraphName graphName)
        {
            return DeviceGraphLists.GetTemperatureWindowInformation(graphName);
        }

        /// <summary>
        /// Returns SlowMeasurementSettings for every device type; FastMeasurementSettings is not
        /// read here, so GetUsedCommunicationMode depends on the slow settings only.
        /// </summary>
        public MeasurementSettings GetMeasurementSettings(DeviceType type)
        {
            return SlowMeasurementSettings;
        }

        /// <summary>
        /// An explicit Burst or Standard mode is returned unchanged, and only Auto is resolved from
        /// the resolution. With the defaults the mode is Standard, so Standard is returned; Auto
        /// with 0.001 s would give Burst, and Auto with 0.05 s would give Standard.
        /// </summary>
        internal CommunicationMode GetUsedCommunicationMode(DeviceType type)
        {
            MeasurementSettings s = GetMeasurementSettings(type);
            if (s.CommunicationMode == CommunicationMode.Auto)
            {
                if (s.DiagramResolution<USE_BURST_THRESHOLD)
                    return CommunicationMode.Burst;
                else
                    return CommunicationMode.Standard;
            }
            else
            {
                return s.CommunicationMode;
            }
        }

        public bool AutoCalculateUserFieldCalPoints { get; set; }
        public bool AutoCalculateDistiFieldCalPoints { get; set; }
        public bool SaveFieldCalibrationHistory { get; set; }
    }
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class PeaksPerSecond
    {
        public bool Show { get; set; }
        public double Threshold { get; set; }
        public double Hysteresis { get; set; }
        public GraphName Source { get; set; }
        public int SourceindexforFastDiagram { get; set; }
        public bool ShowTriggerline { get; set; }
        public string Name { get; set; }
        public double Factor { get; set; }
        public string Unit { get; set; }

        /// <summary>
        /// Copies each property into a new instance, so the copy shares only the strings, which
        /// cannot be changed in place. A property added later must be added here too, or clones
        /// will lose its value.
        /// </summary>
        public object Clone()
        {
            var p = new PeaksPerSecond();
            p.Show = this.Show;
            p.Threshold = this.Threshold;
            p.Hysteresis = this.Hysteresis;
            p.Source = this.Source;
            p.SourceindexforFastDiagram = this.SourceindexforFastDiagram;
            p.ShowTriggerline = this.ShowTriggerline;
            p.Name = this.Name;
            p.Factor = this.Factor;
            p.Unit = this.Unit;
            return p;
        }
    }
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class DeviceDescriptor
    {
        public string PortName { get; set; }
        public DeviceType DeviceType { get; set; } 
        /// <summary>
        /// An empty port name and DeviceType.None are the starting state used by Preferences for
        /// LastSelectedDevice.
        /// </summary>
        public DeviceDescriptor()
        {
            this.PortName = "";
            this.DeviceType = DeviceType.None;
        }
    }
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class SmartRatioMeasurement
    {
        public bool UserSetPolynomOrder { get; set; }
        public int PolynomOrder { get; set; }
        public bool UserAverageSlope { get; set; }
        public double AverageSlope { get; set; }
        public double FixedTRef { get; set; }
        public  TRefMode TRefMode { get; set; }
        public  double TRefForDynamicSlope { get; set; }
        /// <summary>
        /// TRefForDynamicSlope is not set here and keeps its default of 0; the reference mode
        /// starts as FixedTRef, with FixedTRef at 0.
        /// </summary>
        public SmartRatioMeasurement()
        {
            this.UserSetPolynomOrder = false;
            this.PolynomOrder = 0;
            this.UserAverageSlope = false;
            this.AverageSlope = 1.0;
            this.FixedTRef = 0;
            this.TRefMode = TRefMode.FixedTRef;
        }
        
    }
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class MeasurementSettings
    {
        public static MeasurementSettings GetDefaultSlowMeasurementSetttings()
        {
            // The object initializer writes the private field diagramResolution directly, which
            // skips the check in the DiagramResolution setter; 0.001 is a key in the table, so the
            // value is still valid.
            return new MeasurementSettings()
            {
                MaxDataPoints = 1000000,
                MemoryMode = MemoryMode.Slow,
                diagramResolution = 0.001,
                InitialTime = 10,
                CommunicationMode = CommunicationMode.Standard
            };
        }

        public static MeasurementSettings GetDefaultFastMeasurementSetttings()
        {
            // Differs from the slow defaults only in resolution (0.0001, index 0) and in
            // CommunicationMode Burst; MemoryMode is Slow in both.
            return new MeasurementSettings()
            {
                MaxDataPoints = 1000000,
                MemoryMode = MemoryMode.Slow,
                diagramResolution = 0.0001,
                InitialTime = 10,
                CommunicationMode = CommunicationMode.Burst
            };
        }

        /// <summary>
        /// The default 0.0001 is the smallest entry in DiagramResolutionToIndex (index 0), so an
        /// instance is valid before any value is set.
        /// </summary>
        private double diagramResolution = 0.0001;

        public int MaxDataPoints { get; set; }

        /// <summary>
        /// Defaults to 20; the value only travels with the settings here and is not used in this
        /// code.
        /// </summary>
        public int RealTimeModedeltatinmicsec { get; set; } = 20;
        public CommunicationMode CommunicationMode { get; set; }
        public MemoryMode MemoryMode { get; set; }
        public double InitialTime { get; set; }
        /// <summary>
        /// Maps each allowed resolution in seconds to an index from 0 to 21 in ascending order. The
        /// setter matches doubles exactly, so a value must equal one of these literals; a computed
        /// value that differs in its last bits is rejected.
        /// </summary>
        public static  Dictionary<double, int> DiagramResolutionToIndex = new Dictionary<double, int>()
            {
                {0.0001,0},
                {0.0002,1},
                {0.0005,2},
                {0.001,3},
                {0.002,4},
                {0.005,5},
                {0.01,6},
                {0.02,7},
                {0.05,8},
                {0.1,9},
                {0.2,10},
                {0.5,11},
                {1.0,12},
                {2.0,13},
                {5.0,14},
                {10.0,15},
                {20.0,16},
                {30.0,17},
                {60.0,18},
                {120.0,19},
                {300.0,20},
                {600.0,21},
            };

        public double DiagramResolution 
        {
            get 
            { 
                return this.diagramResolution;
            }
            set 
            {
                // For example, 0.002 is stored, while 0.0015 throws ArgumentException and leaves
                // the previous value in place.
                if(!DiagramResolutionToIndex.ContainsKey(value))
                {
                    throw new ArgumentException();
                }
                this.diagramResolution = value; 
            } 
         }

        public static double DiagramIndexToResolution(int index)
        {
            // Searches the table linearly for the index; 3 gives 0.001. An index that is not
            // present makes FirstOrDefault return a default pair whose key is 0.0, and assigning
            // 0.0 to DiagramResolution would then throw.
            return DiagramResolutionToIndex.Where(x => x.Value == index).FirstOrDefault().Key;
        }
        /// <summary>
        /// Display labels for the same 22 indexes, so a resolution becomes its label through the
        /// index; for example, 1.0 maps to 12, which maps to "1 sec".
        /// </summary>
        public static Dictionary<int, string> DiagramIndextoString = new Dictionary<int, string>()
            {
                {0,"100 µs"},
                {1,"200 µs"},
                {2,"500 µs"},
                {3,"1 msec"},
                {4,"2 msec"},
                {5,"5 msec"},
                {6,"10 msec"},
                {7,"20 msec"},
                {8,"50 msec"},
                {9,"100 msec"},
                {10,"200 msec"},
                {11,"500 msec"},
                {12,"1 sec"},
                {13,"2 sec"},
                {14,"5 sec"},
                {15,"10 sec"},
                {16,"20 sec"},
                {17,"30 sec"},
                {18,"1 min"},
                {19,"2 min"},
                {20,"5 min"},
                {21,"10 min"},
            };







    }
    /// <summary>
    /// Public fields without initializers, so a new instance has false flags and zero angle and
    /// zoom factor.
    /// </summary>
    public class VideoSettings
    {
        public bool UserDisabledState;
        public bool ShowFullImage;
        public double RotationAngle;
        public bool AntiFlicker;
        public double Zoomfactor;
    }

    
    public class DiagramSettings
    {
        public double X_divsec_per_cm;
        public double[] ZoomOffsets_Y;
        /// <summary>
        /// Starts with a scale of 1.0 on the time axis and two Y zoom offsets of 1.0; the array
        /// always has exactly two entries after construction.
        /// </summary>
        public DiagramSettings()
        {
            X_divsec_per_cm = 1.0;
            ZoomOffsets_Y = new double[2];
            ZoomOffsets_Y[0] = 1.0;
            ZoomOffsets_Y[1] = 1.0;
        }
    }
}
