/*
 * A combo box that draws each item in its own text colour and rejects user picks of chosen
 * indices. The constructor switches to owner drawing, so the DrawItem handler paints every row
 * using the per-index colour map. When the user commits an excluded index, the commit handler
 * posts a revert to the last accepted index and sets a flag that holds back SelectedIndexChanged
 * until the revert has run. Colours and exclusions are stored by position, so if Items changes
 * they stay with the index, not the item.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CompactPlusConnect.UI
{
    public class ColorCombobox : ComboBox
    {
        private Dictionary<int, Color> itemColors = new Dictionary<int, Color>();
        private HashSet<int> excludedIndices = new HashSet<int>();
        /// <summary>
        /// This is the index a rejected pick reverts to, and -1 means no item. Only accepted user
        /// commits and InitializeLastValidIndex update it.
        /// </summary>
        private int lastValidIndex = -1;
        /// <summary>
        /// While this is true, OnSelectedIndexChanged drops the event, so listeners see neither the
        /// rejected pick nor its revert.
        /// </summary>
        private bool suppressEvents = false;

        public ColorCombobox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DrawItem += ComboBoxCustom_DrawItem;
            SelectionChangeCommitted += ComboBoxCustom_SelectionChangeCommitted;
        }

        public void SetItemColor(int index, Color color)
        {
            if (index < 0 || index >= Items.Count)
                throw new ArgumentOutOfRangeException(nameof(index));

            itemColors[index] = color;
            Invalidate(); // Forces redraw
        }

        public void ExcludeIndexFromSelection(int index)
        {
            if (index < 0 || index >= Items.Count)
                throw new ArgumentOutOfRangeException(nameof(index));

            excludedIndices.Add(index);
        }

        public void ClearExcludedIndices()
        {
            excludedIndices.Clear();
        }

        private void ComboBoxCustom_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count)
                return;

            e.DrawBackground();

            Color textColor = itemColors.TryGetValue(e.Index, out Color color) ? color : ForeColor;
            string itemText = Items[e.Index].ToString();

            using (Brush textBrush = new SolidBrush(textColor))
            {
                e.Graphics.DrawString(itemText, e.Font, textBrush, e.Bounds);
            }

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Call this after setting the selection in code. SelectionChangeCommitted fires only on
        /// user changes, so otherwise the revert target stays -1 and a rejected pick clears the
        /// selection.
        /// </summary>
        public void InitializeLastValidIndex()
        {
            lastValidIndex = SelectedIndex;
        }

        private void ComboBoxCustom_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (excludedIndices.Contains(SelectedIndex))
            {
                suppressEvents = true;

                // BeginInvoke posts the revert to the message queue, so it runs after the control
                // has finished handling the current commit.
                BeginInvoke(new Action(() =>
                {
                    // If the revert target is itself excluded, it is un-excluded first so the
                    // restored index can be selected again.
                    if (excludedIndices.Contains(lastValidIndex))
                    {
                        excludedIndices.Remove(lastValidIndex);
                    }

                    SelectedIndex = lastValidIndex;
                    // Text is set only for an in-range index; with -1 the selection is just
                    // cleared.
                    if (lastValidIndex >= 0 && lastValidIndex < Items.Count)
                        Text = GetItemText(Items[lastValidIndex]);

                    suppressEvents = false;
                }));
            }
            else
            {
                lastValidIndex = SelectedIndex;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!suppressEvents)
            {
                base.OnSelectedIndexChanged(e);
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion
    }
}
