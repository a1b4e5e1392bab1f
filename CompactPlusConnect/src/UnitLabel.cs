/*
 * A Label whose shown text is rebuilt from InternalText and the unit sign whenever either one is
 * set.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CompactPlusConnect
{
  public class UnitLabel : Label
  {
    private string text = "";
    private Unit unit = Unit.Celsius;

    [Category("Appearance")]
    [Localizable(true)]
    [SettingsBindableAttribute(true)]
    public string InternalText
    {
      get { return this.text; }
      set
      {
        this.text = value;
        this.UpdateLabelText();
      }
    }

    [Category("Appearance")]
    public Unit Unit
    {
      get { return this.unit; }
      set
      {
        this.unit = value;
        this.UpdateLabelText();
      }
    }

    public void UpdateUnit(Enum source)
    {
      Unit = FormUtil.GetUnit(source);
    }
    private void UpdateLabelText()
    {
      // For example, "Temp" with Celsius shows "Temp [°C]", and a unit without a sign leaves empty
      // brackets.
      this.Text = this.text + " [" + this.Unit.Sign() + "]";
    }
  }
}
