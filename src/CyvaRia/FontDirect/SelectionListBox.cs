/*
 * Draws the crosscheck image, 13 by 13 pixels and one pixel inside the item bounds, over each
 * indeterminate item after the base drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvaRia.FontDirect
{
    public class SelectionListBox : CheckedListBox
    {
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            if (this.Items.Count > 0 &&
                this.GetItemCheckState(e.Index) == CheckState.Indeterminate)
            {
                e.Graphics.DrawImage(Resources.crosscheck, e.Bounds.Location.X + 1, e.Bounds.Location.Y + 1, 13, 13);
            }
        }
    }
}
