/*
 * Moves a control one step forward or backward in its parent's z-order, counting only the siblings
 * whose bounds overlap it, so each step passes the nearest overlapping sibling. Both methods read
 * child indexes, where a lower index is drawn in front. They pick the nearest overlapping index on
 * the wanted side and pass it to SetChildIndex, which shifts the other siblings. The control must
 * have a parent.
 */
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.Designer
{
    internal class ControlIndexReordering
    {
        public static void BringForward(System.Windows.Forms.Control control)
        {
            if (control == null)
                return;

            var index = control.Parent.Controls.GetChildIndex(control);

            // The list includes the control itself, since its bounds intersect themselves; the
            // index test below skips it.
            var overlappingControls = control.Parent.Controls.Cast<System.Windows.Forms.Control>().Where(c => c.Bounds.IntersectsWith(control.Bounds)).ToList();
            // Example: a control at index 3 with overlapping siblings at 0 and 2 ends at 2, and
            // the sibling at 2 shifts to 3. With no overlapping sibling in front, the value stays
            // 0 and the control goes to the very front.
            var maxLowerOverlapZIndex = 0;
            foreach (var overlappingControl in overlappingControls)
            {
                var overlappingControlIndex = overlappingControl.Parent.Controls.GetChildIndex(overlappingControl);

                if (overlappingControlIndex >= index)
                    continue;

                maxLowerOverlapZIndex = System.Math.Max(maxLowerOverlapZIndex, overlappingControlIndex);
            }
            
            //Becomes the new index. All zorder is shifted then
            control.Parent.Controls.SetChildIndex(control, maxLowerOverlapZIndex);
        }

        public static void SendBackward(System.Windows.Forms.Control control)
        {
            var index = control.Parent.Controls.GetChildIndex(control);

            var overlappingControls = control.Parent.Controls.Cast<System.Windows.Forms.Control>().Where(c => c.Bounds.IntersectsWith(control.Bounds)).ToList();
            // Starts at Count so any overlapping sibling behind is smaller. Example: a control at
            // index 1 with overlapping siblings at 4 and 6 moves to 4.
            var minUpperOverlapZIndex = control.Parent.Controls.Count;
            foreach (var overlappingControl in overlappingControls)
            {
                var overlappingControlIndex = overlappingControl.Parent.Controls.GetChildIndex(overlappingControl);

                if (overlappingControlIndex <= index)
                    continue;

                minUpperOverlapZIndex = System.Math.Min(minUpperOverlapZIndex, overlappingControlIndex);
            }

            //Becomes the new index. All zorder is shifted then
            control.Parent.Controls.SetChildIndex(control, minUpperOverlapZIndex);
        }
    }
}
