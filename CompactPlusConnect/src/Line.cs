/*
 * Models editable decimal points and two-point lines for property grids, where
 * ExpandableObjectConverter lets each one expand into its members. A point raises its change event
 * only when a coordinate actually changes. A line raises its events only when a whole point is
 * replaced, not when the coordinates inside a point change.
 */
using System;
using System.ComponentModel;

namespace CompactPlusConnect
{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ValuePoint
  {
    private Decimal x;
    private Decimal y;

    public event EventHandler OnValueChanged;

    public Decimal X
    {
      get
      {
        return x;
      }
      set
      {
        // Assigning the current value again raises no event.
        if (x != value)
        {
          x = value;
          if (OnValueChanged != null)
            OnValueChanged(this, null);
        }
      }
    }
    public Decimal Y
    {
      get { return y; }
      set
      {
        if (y != value)
        {
          y = value;
          if (OnValueChanged != null)
            OnValueChanged(this, null);
        }
      }
    }

    public ValuePoint()
    { }
    public ValuePoint(Decimal x, Decimal y)
    {
      X = x;
      Y = y;
    }
  }
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Line
  {
    private ValuePoint p1 = new ValuePoint();
    private ValuePoint p2 = new ValuePoint();

    public event EventHandler OnP1ValueChanged;
    public event EventHandler OnP2ValueChanged;

    public ValuePoint P1
    {
      get { return p1; }
      set
      {
        // Raised on every assignment, even when the same instance is assigned again.
        p1 = value;
        if (OnP1ValueChanged != null)
          OnP1ValueChanged(this, null);
      }
    }

    public ValuePoint P2
    {
      get { return p2; }
      set
      {
        p2 = value;
        if (OnP2ValueChanged != null)
          OnP2ValueChanged(this, null);
      }
    }
  }
}
