/*
 * Holds a device's per-graph settings as two lists keyed by GraphName: drawing options for each
 * graph, plus a TemperatureWindowInformation record for each graph. The XML settings attribute
 * lets the object be saved as XML in application settings. GetDefault builds a fresh list from the
 * built-in defaults, and Merge lays a saved list over a default one. The query methods turn
 * GraphOptions.Active and FastBurst into dictionaries, lists and dense index maps that assign
 * positions to the active graphs. The Update overloads write the chosen graph names back into
 * Active, ID and ShowInGraph, and GetTemperatureWindowInformation can add missing entries to both
 * lists.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CompactPlusConnect
{
    [System.Configuration.SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Xml)]
    public class DeviceGraphList
    {
        /// <summary>
        /// Order matters: the index maps, the IDs set by Update and Merge's output order all follow
        /// this list's order. The dictionary builders below assume each name appears at most once.
        /// </summary>
        public List<GraphOptions> GraphOptionsList { get; set; }

        /// <summary>
        /// Expected to hold one entry per graph name. GetTemperatureWindowInformation adds an entry
        /// when one is missing, and the dictionary builder throws on duplicate names.
        /// </summary>
        public List<TemperatureWindowInformation> TemperatureWindowInformations { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so the loops and Add calls elsewhere work on a
        /// new instance before any data is assigned.
        /// </summary>
        public DeviceGraphList()
        {
            GraphOptionsList = new List<GraphOptions>();
            TemperatureWindowInformations = new List<TemperatureWindowInformation>();
        }

        /// <summary>
        /// Uses a fresh set of default options, so callers can change the result without touching
        /// other defaults. It pairs each option with a new TemperatureWindowInformation of the same
        /// name, giving the two lists matching names in matching order.
        /// </summary>
        public static DeviceGraphList GetDefault()
        {
            var defaultGraphOptions = new DeviceGraphList();
            defaultGraphOptions.GraphOptionsList = GetDefaultGraphOptions().Values.ToList();
            defaultGraphOptions.TemperatureWindowInformations = new List<TemperatureWindowInformation>();
            foreach (var graphOption in defaultGraphOptions.GraphOptionsList)
            {
                defaultGraphOptions.TemperatureWindowInformations.Add(new TemperatureWindowInformation(graphOption.Name));
            }
            return defaultGraphOptions;
        }

        /// <summary>
        /// dgl2 decides which names appear and in what order, and dgl1 supplies the entry for any
        /// name it also has. Names found only in dgl1 are dropped. For example, if dgl1 holds a
        /// changed TProc and dgl2 is GetDefault(), the result has every default name with dgl1's
        /// TProc object in it. Entries are added by reference, not copied, so changes to the result
        /// reach the input objects. A duplicate name in dgl1 makes the dictionary builders throw.
        /// </summary>
        public static DeviceGraphList Merge(DeviceGraphList dgl1, DeviceGraphList dgl2)
        {
            DeviceGraphList ret = new DeviceGraphList();
            // Building lookups first keeps each name check a dictionary lookup instead of a scan
            // of dgl1's list.
            var graphOptions1 = dgl1.GetGraphOptions();
            var temperatureWindowInformation1 = dgl1.GetTemperatureWindowInformations();

            foreach (var graphOption in dgl2.GraphOptionsList)
            {
                if (graphOptions1.ContainsKey(graphOption.Name))
                {
                    ret.GraphOptionsList.Add(graphOptions1[graphOption.Name]);
                }
                else
                {
                    ret.GraphOptionsList.Add(graphOption);
                }
            }

            // Merges the temperature-window list by the same rule, on its own, so the two result
            // lists may disagree if the inputs' lists differ.
            foreach (var temperatureWindowInfo in dgl2.TemperatureWindowInformations)
            {
                if (temperatureWindowInformation1.ContainsKey(temperatureWindowInfo.Name))
                {
                    ret.TemperatureWindowInformations.Add(temperatureWindowInformation1[temperatureWindowInfo.Name]);
                }
                else
                {
                    ret.TemperatureWindowInformations.Add(temperatureWindowInfo);
                }
            }
            return ret;
        }

        /// <summary>
        /// Positions count only active entries, so they run 0..n-1 with no gaps in list order. For
        /// example, with TProc active, TRatio inactive and TWB active, TProc maps to 0 and TWB to
        /// 1. A repeated active name makes Add throw.
        /// </summary>
        public Dictionary<GraphName, int> GetAllActiveGraphIndexes()
        {
            Dictionary<GraphName, int> ret = new Dictionary<GraphName, int>();
            int index = 0;
            foreach (GraphOptions options in GraphOptionsList)
            {
                if (options.Active)
                {
                    ret.Add(options.Name, index);
                    index++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Same dense numbering as GetAllActiveGraphIndexes, but an entry must be both Active and
        /// FastBurst to get a position, so indexes from the two methods can differ for the same
        /// graph.
        /// </summary>
        public Dictionary<GraphName, int> GetActiveGraphIndexes()
        {
            Dictionary<GraphName, int> ret = new Dictionary<GraphName, int>();
            int index = 0;
            foreach (GraphOptions options in GraphOptionsList)
            {
                if (options.Active && options.FastBurst)
                {
                    ret.Add(options.Name, index);
                    index++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Gives only the names that are both Active and FastBurst, because it reads the keys of
        /// GetActiveGraphIndexes.
        /// </summary>
        public GraphName[] GetActiveGraphNames()
        {
            return GetActiveGraphIndexes().Keys.ToArray();
        }

        public GraphName[] GetGraphNames()
        {
            return GraphOptionsList.Select(go => go.Name).ToArray();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two options share a name, so this needs
        /// unique names in GraphOptionsList. Merge relies on it through dgl1.
        /// </summary>
        public Dictionary<GraphName, GraphOptions> GetGraphOptions()
        {
            var ret = new Dictionary<GraphName, GraphOptions>();
            foreach (var option in GraphOptionsList)
            {
                ret.Add(option.Name, option);
            }
            return ret;
        }

        /// <summary>
        /// Keyed by name with Active as the only filter. FastBurst is ignored here, unlike
        /// GetActiveGraphOptionsList.
        /// </summary>
        public Dictionary<GraphName, GraphOptions> GetActiveGraphOptions()
        {
            var ret = new Dictionary<GraphName, GraphOptions>();
            foreach (var option in GraphOptionsList)
            {
                if (option.Active)
                {
                    ret.Add(option.Name, option);
                }
            }
            return ret;
        }

        /// <summary>
        /// Keeps list order and requires both Active and FastBurst, so it matches the order of the
        /// indexes from GetActiveGraphIndexes.
        /// </summary>
        internal List<GraphOptions> GetActiveGraphOptionsList()
        {
            var ret = new List<GraphOptions>();
            foreach (var option in GraphOptionsList)
            {
                if (option.Active && option.FastBurst)
                {
                    ret.Add(option);
                }
            }
            return ret;
        }

        /// <summary>
        /// Keeps list order and filters on Active alone, matching the indexes from
        /// GetAllActiveGraphIndexes.
        /// </summary>
        public List<GraphOptions> GetAllActiveGraphOptionsList()
        {
            var ret = new List<GraphOptions>();
            foreach (var option in GraphOptionsList)
            {
                if (option.Active)
                {
                    ret.Add(option);
                }
            }
            return ret;
        }

        /// <summary>
        /// Like GetGraphOptions, this throws if two records share a name.
        /// </summary>
        public Dictionary<GraphName, TemperatureWindowInformation> GetTemperatureWindowInformations()
        {
            var ret = new Dictionary<GraphName, TemperatureWindowInformation>();
            foreach (var tempWindowInfo in TemperatureWindowInformations)
            {
                ret.Add(tempWindowInfo.Name, tempWindowInfo);
            }
            return ret;
        }

        /// <summary>
        /// This is not a pure lookup. For a name with no record, it appends a new
        /// TemperatureWindowInformation and also a GraphOptions that has only Name set, so later
        /// queries and Update calls see the new graph at the end of both lists.
        /// </summary>
        public TemperatureWindowInformation GetTemperatureWindowInformation(GraphName graphName)
        {
            var tempWindowInfos = GetTemperatureWindowInformations();
            if(!tempWindowInfos.ContainsKey(graphName))
            {
                var newTempWindowInfo = new TemperatureWindowInformation(graphName);
                TemperatureWindowInformations.Add(newTempWindowInfo);
                GraphOptionsList.Add(new GraphOptions() { Name = graphName });
                return newTempWindowInfo;
            }
            return tempWindowInfos[graphName];
        }

        /// <summary>
        /// Returns new GraphOptions objects on every call, so changing the result never changes
        /// later defaults. All defaults use line width 2. TProc is the only entry shown in both
        /// display and graph; Attenuation is shown in the display only. Attenuation and
        /// ActAttenuation are the only entries placed on the secondary Y axis (PrimaryYAxis false).
        /// </summary>
        public static Dictionary<GraphName, GraphOptions> GetDefaultGraphOptions()
        {
            return new Dictionary<GraphName, GraphOptions>()
            {
                { GraphName.TProc, new GraphOptions(){Name = GraphName.TProc, LineWidth = 2, ShowInDisplay = true, ShowInGraph = true, AutoRange = true, Color = Color.Blue, PrimaryYAxis = true} },
                { GraphName.TRatio, new GraphOptions(){Name = GraphName.TRatio, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.Red, PrimaryYAxis = true} },
                { GraphName.TWB, new GraphOptions(){Name = GraphName.TWB, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.Orange, PrimaryYAxis = true} },
                { GraphName.TNB, new GraphOptions(){Name = GraphName.TNB, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.DarkViolet, PrimaryYAxis = true} },
                { GraphName.Attenuation, new GraphOptions(){Name = GraphName.Attenuation, LineWidth = 2, ShowInDisplay = true, ShowInGraph = false, AutoRange = true, Color = Color.Black, PrimaryYAxis = false} },
                { GraphName.UncommittedValue, new GraphOptions(){Name = GraphName.UncommittedValue, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.LightCoral, PrimaryYAxis = true} },
                { GraphName.THead, new GraphOptions(){Name = GraphName.THead, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false, Color = Color.Green, PrimaryYAxis = true} },
                { GraphName.TBox, new GraphOptions(){Name = GraphName.TBox, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false, Color = Color.Brown, PrimaryYAxis = true} },
                { GraphName.TActProc, new GraphOptions(){Name = GraphName.TActProc, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.DarkKhaki, PrimaryYAxis = true} },
                { GraphName.TActRatio, new GraphOptions(){Name = GraphName.TActRatio, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.DarkOrchid, PrimaryYAxis = true} },
                { GraphName.TActWB, new GraphOptions(){Name = GraphName.TActWB, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.DarkGray, PrimaryYAxis = true} },
                { GraphName.TActNB, new GraphOptions(){Name = GraphName.TActNB, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.DarkCyan, PrimaryYAxis = true} },
                { GraphName.ActAttenuation, new GraphOptions(){Name = GraphName.ActAttenuation, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.Violet, PrimaryYAxis = false} },
                { GraphName.Slope, new GraphOptions(){Name = GraphName.Slope, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false, Color = Color.Olive, PrimaryYAxis = true} },
                { GraphName.EpsT1, new GraphOptions(){Name = GraphName.EpsT1, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false, Color = Color.DarkTurquoise, PrimaryYAxis = true} },
                { GraphName.EpsT2, new GraphOptions(){Name = GraphName.EpsT2, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false, Color = Color.Indigo, PrimaryYAxis = true} },
                { GraphName.TRawProc, new GraphOptions(){Name = GraphName.TRawProc, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = false, Color = Color.LightSeaGreen, PrimaryYAxis = true} },
                { GraphName.TAvg, new GraphOptions(){Name = GraphName.TAvg, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.Red, PrimaryYAxis = true} },
                { GraphName.TAct, new GraphOptions(){Name = GraphName.TAct, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.Black, PrimaryYAxis = true} },
                { GraphName.TInt, new GraphOptions(){Name = GraphName.TInt, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.Green, PrimaryYAxis = true} },
                { GraphName.Eps, new GraphOptions(){Name = GraphName.Eps, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.Gray, PrimaryYAxis = true} },
                { GraphName.Trans, new GraphOptions(){Name = GraphName.Trans, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.LightCoral, PrimaryYAxis = true} },
                { GraphName.mVIO1, new GraphOptions(){Name = GraphName.mVIO1, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.LightSteelBlue, PrimaryYAxis = true} },
                { GraphName.mVIO2, new GraphOptions(){Name = GraphName.mVIO2, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.LightGray, PrimaryYAxis = true} },
                { GraphName.mVIO3, new GraphOptions(){Name = GraphName.mVIO3, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.LightPink, PrimaryYAxis = true} },
                { GraphName.AmbTObject, new GraphOptions(){Name = GraphName.AmbTObject, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.LightBlue, PrimaryYAxis = true} },
                { GraphName.AmbTBackgound, new GraphOptions(){Name = GraphName.AmbTBackgound, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.Violet, PrimaryYAxis = true} },
                { GraphName.AmbTWindow, new GraphOptions(){Name = GraphName.AmbTWindow, LineWidth = 2, ShowInDisplay = false, ShowInGraph = false, AutoRange = true, Color = Color.Orange, PrimaryYAxis = true} },
            };
        }

        /// <summary>
        /// Makes exactly the named graphs active and gives them IDs 0, 1, 2… in GraphOptionsList
        /// order, not in the order of graphNames. For example, with a list of TProc, TRatio, TWB
        /// and the names [TWB, TProc], TProc gets ID 0, TWB gets ID 1, and TRatio becomes inactive.
        /// Names not in the list are ignored, and duplicates in graphNames collapse in the set.
        /// </summary>
        public void Update(GraphName[] graphNames)
        {
            if (graphNames == null)
            {
                throw new System.ArgumentException("GraphNames are null but shouldn't");
            }
            // A set gives constant-time membership checks in the loop and removes repeated names.
            HashSet<GraphName> updateGraphNames = new HashSet<GraphName>(graphNames);
            int id = 0;
            foreach (var options in GraphOptionsList)
            {
                if (updateGraphNames.Contains(options.Name))
                {
                    options.Active = updateGraphNames.Contains(options.Name);
                    options.ID = id;
                    id = id + 1;
                }
                else
                {
                    // Inactive entries keep their old ID, so read ID only when Active is true.
                    options.Active = false;
                }
            }
        }

        /// <summary>
        /// Works like the single-argument Update and also sets ShowInGraph for each active graph
        /// according to whether graphNamesEnabled contains it. Inactive graphs keep their
        /// ShowInGraph value.
        /// </summary>
        public void Update(GraphName[] graphNames, GraphName[] graphNamesEnabled)
        {
            if (graphNames == null)
            {
                throw new System.ArgumentException("GraphNames are null but shouldn't");
            }
            HashSet<GraphName> updateGraphNames = new HashSet<GraphName>(graphNames);
            // graphNamesEnabled is not null-checked here. A null array makes the HashSet
            // constructor throw ArgumentNullException.
            HashSet<GraphName> enabledGraphNames = new HashSet<GraphName>(graphNamesEnabled);
            int id = 0;
            foreach (var options in GraphOptionsList)
            {
                if (updateGraphNames.Contains(options.Name))
                {
                    options.Active = updateGraphNames.Contains(options.Name);
                    options.ID = id;
                    if (enabledGraphNames.Contains(options.Name))
                    {
                        options.ShowInGraph = true;
                    }
                    else
                    {
                        options.ShowInGraph = false;
                    }
                    // The ID counter moves only for active entries, so IDs stay dense whatever
                    // ShowInGraph is set to.
                    id = id + 1;
                }
                else
                {
                    options.Active = false;
                }
            }
        }

    }
}
