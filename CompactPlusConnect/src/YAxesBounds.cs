/*
 * Holds fixed minimum and maximum values for a primary and a secondary y axis, plus a flag for
 * using only one axis. NewPlus10 widens each range outward before storing it.
 */
using System;

namespace CompactPlusConnect
{
  public class YAxesBounds
  {
    public readonly double y1Min;
    public readonly double y1Max;
    public readonly double y2Min;
    public readonly double y2Max;
    public readonly bool useOneAxis;

    public YAxesBounds(double y1Min, double y1Max, double y2Min, double y2Max, bool useOneAxis)
    {
      this.y1Min = y1Min;
      this.y1Max = y1Max;
      this.y2Min = y2Min;
      this.y2Max = y2Max;
      this.useOneAxis = useOneAxis;
    }

    public static YAxesBounds NewPlus10(double y1Min, double y1Max, double y2Min, double y2Max, bool useOneAxis)
    {
      return new YAxesBounds(
        Minus10Percent(y1Min), 
        Plus10Percent(y1Max), 
        Minus10Percent(y2Min), 
        Plus10Percent(y2Max), useOneAxis);
    }

    private const double min = 100;

    /// <summary>
    /// Above 100 the bound grows by 10 percent, so 200 becomes 220. At 100 or below, including
    /// negatives, it grows by 10, so 50 becomes 60.
    /// </summary>
    private static double Plus10Percent(double d)
    {
      if (d > min)
        return d * 1.1;
      else
        return d + 10;
    }
    private static double Minus10Percent(double d)
    {
      // Uses the absolute value, so -500 becomes -550, which pulls away from zero, and 20 becomes 10.
      if (Math.Abs(d) > min)
        return d - Math.Abs(d) * 0.1;
      else
        return d - 10;
    }
  }
}
