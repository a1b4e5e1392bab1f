/*
 * Makes a DataGridView turn typed '.' and ',' into the current culture's decimal separator. Every
 * control added to the grid, such as a cell's editing control, gets the key handler. The
 * subscription follows nested child controls recursively as they are added or removed, so the
 * handler covers the whole control tree and is detached when a control leaves it.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace CompactPlusConnect
{
  /// <summary>
  /// Based on <href=http://stackoverflow.com/questions/7896590/is-there-any-alternative-in-datagridview-to-the-keydown-event-of-a-cell>stackoverflow.com/questions/7896590/is-there-any-alternative-in-datagridview-to-the-keydown-event-of-a-cell</href>
  /// </summary>
  class KeyPressAwareDataGridView : DataGridView
  {
    protected override void OnControlAdded(ControlEventArgs e)
    {
      this.SubscribeEvents(e.Control);
      base.OnControlAdded(e);
    }

    protected override void OnControlRemoved(ControlEventArgs e)
    {
      this.UnsubscribeEvents(e.Control);
      base.OnControlRemoved(e);
    }

    private void SubscribeEvents(Control control)
    {
      control.KeyPress += new KeyPressEventHandler(control_KeyPress);
      control.ControlAdded += new ControlEventHandler(control_ControlAdded);
      control.ControlRemoved += new ControlEventHandler(control_ControlRemoved);

      foreach (Control subControl in control.Controls)
      {
        this.SubscribeEvents(subControl);
      }
    }

    private void UnsubscribeEvents(Control control)
    {
      // Unsubscribing with a new delegate instance works because delegates for the same method on
      // the same target compare equal.
      control.KeyPress -= new KeyPressEventHandler(control_KeyPress);
      control.ControlAdded -= new ControlEventHandler(control_ControlAdded);
      control.ControlRemoved -= new ControlEventHandler(control_ControlRemoved);

      foreach (Control subControl in control.Controls)
      {
        this.UnsubscribeEvents(subControl);
      }
    }

    private void control_ControlAdded(object sender, ControlEventArgs e)
    {
      this.SubscribeEvents(e.Control);
    }

    private void control_ControlRemoved(object sender, ControlEventArgs e)
    {
      this.UnsubscribeEvents(e.Control);
    }

    private void control_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Only the first character of the separator string is used, and all other keys pass through
      // unchanged.
      if (e.KeyChar.Equals('.') || e.KeyChar.Equals(',')) 
          e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
    }
  }
}
