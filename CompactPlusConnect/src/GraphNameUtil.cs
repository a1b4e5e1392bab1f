/*
 * Maps measurement channel names to GraphName values and derives each value's unit, unit sign,
 * display label and graph category. Text names are matched against enum names plus a few alias
 * spellings. The unit, sign and label results read the shared State preferences and language file
 * on every call. A change to the Fahrenheit setting, the active uncommitted-value channel or the
 * language therefore shows up on the next call.
 */
using System;
using System.Text;

namespace CompactPlusConnect
{
  public static class GraphNameUtil
  {
    /// <summary>
    /// Walks the GraphName values in declaration order and returns the first one whose name equals
    /// the text or whose alias matches. For example, "T1" gives TWB and "TDet" gives THead, and the
    /// comparison is case-sensitive.
    /// </summary>
    public static GraphName GetGraphName(string name)
    {
      foreach (GraphName type in Enum.GetValues(typeof(GraphName)))
      {
        if (type.ToString() == name)
          return type;
        // The member with underlying value zero also accepts "TProcxM".
        if (type == 0 && name == "TProcxM")
          return type;
        if (type == GraphName.TWB && name == "T1")
          return type;
        if (type == GraphName.TNB && name == "T2")
          return type;
        if (type == GraphName.TActWB && name == "TAct1")
          return type;
        if (type == GraphName.TActNB && name == "TAct2")
          return type;
        if (type == GraphName.THead && name == "TDet")
          return type;
      }

      // Unmatched or null text falls through to None rather than throwing.
      return GraphName.None;
    }
    public static Unit GetUnit(this GraphName graphName)
    {
      switch (graphName)
      {
        case GraphName.UncommittedValue:
          return Unit.Arb;
        case GraphName.Attenuation:
        case GraphName.ActAttenuation:
          return Unit.Percent;
        case GraphName.mVIO1:
        case GraphName.mVIO2:
        case GraphName.mVIO3:
          return Unit.V;
        case GraphName.EpsT1:
        case GraphName.EpsT2:
        case GraphName.Slope:
      case GraphName.Trans:
      case GraphName.Eps:
          return Unit.None;

        // Every other name counts as a temperature, so its unit follows the Fahrenheit preference
        // at call time.
        default:
          if (!State.Get().Preferences.Fahrenheit)
            return Unit.Celsius;
          else
            return Unit.Fahrenheit;
      }
    }
    public static string Sign(this Unit unit)
    {
      switch (unit)
      {
        case Unit.None: return "";
        case Unit.Celsius: return "°C";
        case Unit.Fahrenheit: return "°F";
        case Unit.Kelvin: return "K";
        case Unit.mA: return "mA";
        case Unit.mV: return "mV";
        case Unit.Percent: return "%";
        case Unit.V: return "V";
        // The arbitrary unit is a user-set string taken from the preferences entry of the
        // currently active uncommitted-value channel.
        case Unit.Arb:
          return State.Get().Preferences.UncommittedValueParameter.Unit[State.Get().Preferences.UncommittedValueParameter.ActiveChannel];
      }
      // Units without a case here get an empty sign.
      return "";
    }
    public static string GetLocalString(this GraphName graphName)
    {
      if (graphName == GraphName.UncommittedValue)
        return State.Get().Preferences.UncommittedValueParameter.Name[State.Get().Preferences.UncommittedValueParameter.ActiveChannel];

      // For example, TWB is looked up as "GraphName_TWB" in the general section. The enum name
      // itself is the default when the key is missing or no language file is loaded.
      string key = "GraphName_" + graphName.ToString();
      if (State.Get().LanguageIni != null)
        return State.Get().LanguageIni.GetString("CompactPlusConnect.General", key, graphName.ToString());
      else
        return graphName.ToString();
    }
    public static bool NeedFahrenheitConvert(this GraphType type)
    {
      // Only attenuation and arbitrary values skip Fahrenheit conversion; every other category is
      // converted.
      if (type == GraphType.Attenuation || type == GraphType.ArbitraryValue)
        return false;
      else
        return true;
    }
    public static GraphType GetGraphType(this GraphName name)
    {
      switch(name)
      {
        case GraphName.TProc:            return GraphType.ObjectTemperature;
        case GraphName.TRatio:           return GraphType.ObjectTemperature;
        case GraphName.TWB:              return GraphType.TopTemperature;
        case GraphName.TNB:              return GraphType.BottomTemperature;
        case GraphName.THead:            return GraphType.AmbientTemperature;
        case GraphName.TBox:             return GraphType.AmbientTemperature;
        case GraphName.Attenuation:      return GraphType.Attenuation;
        case GraphName.ActAttenuation:   return GraphType.Attenuation;
        case GraphName.TActProc:         return GraphType.ObjectTemperature;
        case GraphName.TRawProc:         return GraphType.ObjectTemperature;
        case GraphName.TActRatio:        return GraphType.ObjectTemperature;
        case GraphName.TActWB:           return GraphType.TopTemperature;
        case GraphName.TActNB:           return GraphType.BottomTemperature;
        case GraphName.EpsT1:            return GraphType.ArbitraryValue;
        case GraphName.EpsT2:            return GraphType.ArbitraryValue;
        case GraphName.mVIO1:            return GraphType.ArbitraryValue;
        case GraphName.mVIO2:            return GraphType.ArbitraryValue;
        case GraphName.mVIO3:            return GraphType.ArbitraryValue;
        case GraphName.Slope:            return GraphType.ArbitraryValue;
        case GraphName.UncommittedValue: return GraphType.ArbitraryValue;
        case GraphName.TAvg:             return GraphType.ObjectTemperature;
        case GraphName.TAct:             return GraphType.ObjectTemperature;
        case GraphName.TInt:             return GraphType.AmbientTemperature;
        case GraphName.Eps:              return GraphType.ArbitraryValue;
        case GraphName.Trans:            return GraphType.ArbitraryValue;
        case GraphName.AmbTObject:       return GraphType.ObjectTemperature;
        case GraphName.AmbTBackgound:    return GraphType.ObjectTemperature;
        case GraphName.AmbTWindow:       return GraphType.ObjectTemperature;
      }
      // Names without a case here, such as None, throw, so callers must pass a measured channel.
      throw new ArgumentException("Unknown GraphType for GraphName: " + name.ToString());
    }
  }
}
