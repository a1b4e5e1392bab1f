/*
 * Holds per-graph-type y-axis bounds for a snapshot file. Together with the active graph options
 * in State, it turns them into bounds for a primary and a secondary y axis. GetBounds groups
 * visible graphs by axis into GraphType flag sets and merges the bounds of each set. It converts
 * to Fahrenheit when preferred, then passes the result to YAxesBounds.NewPlus10. GetYAxesUnits
 * sorts unit signs into primary and secondary sets the same way.
 */
using System;
using System.Collections.Generic;
using PyrometerCommunication.Devices;
using CompactPlusConnect.Util;

namespace CompactPlusConnect.DeviceTypes.Snapshots
{
	public class Snapshot
	{
		private DeviceType deviceType;
		public string SnapshotFileName;

		public DeviceType DeviceType
		{
			get { return deviceType; }
			// Defaults are filled only while no bounds exist, so changing the type later keeps any
			// bounds already set.
			set
			{
				deviceType = value;
				if (BoundsOfGraphType == null)
				{
					BoundsOfGraphType = GetDefaultBounds(deviceType);
				}
			}
		}

		public Dictionary<GraphType, DoublePair> BoundsOfGraphType { get; set; }



		public Snapshot(string locSnapshotFileName)
		{
			SnapshotFileName = locSnapshotFileName;
			// The setter first fills the CT defaults because the bounds are still null. The next
			// line then replaces them with -100..3000 for every GraphType.
			DeviceType = DeviceType.CT;
			BoundsOfGraphType = new Dictionary<GraphType, DoublePair>();

			foreach (GraphType item in Enum.GetValues(typeof(GraphType)))
			{
				BoundsOfGraphType.Add(item, new DoublePair(-100,3000));
			}
		}

		/// <summary>
		/// Throws ArgumentException for any type but CT and CacheF. The two types differ only in
		/// their ObjectTemperature range.
		/// </summary>
		public static Dictionary<GraphType, DoublePair> GetDefaultBounds(DeviceType type)
		{
			Dictionary<GraphType, DoublePair> defaultBounds = new Dictionary<GraphType, DoublePair>();

			DoublePair objectTempBounds;
			switch (type)
			{
				case DeviceType.CT:
					objectTempBounds = new DoublePair(250, 2000);
					break;
				case DeviceType.CacheF:
					objectTempBounds = new DoublePair(0, 500);
					break;
				default:
					throw new ArgumentException("Unknown Type " + type.ToString());
			}
			defaultBounds.Add(GraphType.ObjectTemperature, objectTempBounds);
			defaultBounds.Add(GraphType.AmbientTemperature, new DoublePair(-100, 100));
			defaultBounds.Add(GraphType.ArbitraryValue, new DoublePair(0, 10));
			defaultBounds.Add(GraphType.Attenuation, new DoublePair(0, 100));
			defaultBounds.Add(GraphType.BottomTemperature, new DoublePair(250, 2000));
			defaultBounds.Add(GraphType.TopTemperature, new DoublePair(250, 2000));
			return defaultBounds;
		}

		public void GetYAxesUnits(out HashSet<string> primaryUnits, out HashSet<string> secondaryUnits)
		{
			primaryUnits = new HashSet<string>();
			secondaryUnits = new HashSet<string>();
			foreach (KeyValuePair<GraphName, GraphOptions> kv in State.Get().Preferences.DeviceGraphLists.GetActiveGraphOptions())
			{
				GraphName graphName = kv.Key;
				GraphOptions graphOptions = kv.Value;
				if (graphOptions.ShowInGraph)
				{
					// HashSets keep each unit sign once per axis, however many graphs share it.
					string unit = GraphNameUtil.Sign(GraphNameUtil.GetUnit(graphName));
					if (graphOptions.PrimaryYAxis)
					{
						primaryUnits.Add(unit);
					}
					else
					{
						secondaryUnits.Add(unit);
					}
				}
			}
		}
		
		internal YAxesBounds GetBounds()
		{
			bool isSecondarySpaceUsed = true;
			// GraphType values are combined as flags, with 0 meaning no graph on that axis.
			GraphType primaryActiveAxesGraphTypes = 0;
			GraphType secondaryActiveAxesGraphTypes = 0;
			foreach (KeyValuePair<GraphName, GraphOptions> kv in State.Get().Preferences.GetActiveGraphOptions())				
			{
				GraphOptions graphOptions = kv.Value;
				GraphType graphType = GraphNameUtil.GetGraphType(kv.Key);

				if (graphOptions.ShowInGraph)
				{
					if (graphOptions.PrimaryYAxis)
					{
						primaryActiveAxesGraphTypes |= graphType;
					}
					else
					{
						secondaryActiveAxesGraphTypes |= graphType;

						// Becomes false as soon as any visible graph is placed on the secondary
						// axis, and stays true otherwise.
						isSecondarySpaceUsed = false;
					}
				}
			}

			// Starts with x at double.MaxValue and y at double.MinValue. If no active graph type
			// lands on an axis, those values reach NewPlus10 unchanged.
			DoublePair primaryAxesBounds = new DoublePair(double.MaxValue, double.MinValue);
			DoublePair secondaryAxesBounds = new DoublePair(double.MaxValue, double.MinValue);

			foreach (GraphType graphType in Enum.GetValues(typeof(GraphType)))
			{
				if (BoundsOfGraphType.ContainsKey(graphType))
				{
					DoublePair boundsOfGraphType = BoundsOfGraphType[graphType];
					if (State.Get().Preferences.Fahrenheit && GraphNameUtil.NeedFahrenheitConvert(graphType))
					{
						// Only the local copy is converted, so the stored bounds keep their
						// original values.
						boundsOfGraphType = DoublePair.CelsiusToFahrenheit(boundsOfGraphType);
					}
					if (primaryActiveAxesGraphTypes.HasFlag(graphType))
					{
						primaryAxesBounds = primaryAxesBounds.MinMax(boundsOfGraphType);
					}
					if (secondaryActiveAxesGraphTypes.HasFlag(graphType))
					{
						secondaryAxesBounds = secondaryAxesBounds.MinMax(boundsOfGraphType);
					}
				}
			}

			return YAxesBounds.NewPlus10(primaryAxesBounds.x, primaryAxesBounds.y, secondaryAxesBounds.x, secondaryAxesBounds.y, isSecondarySpaceUsed);
		}
	}
}
