/*
 * Decides when a left-button drag has moved far enough to count as dragging out. MouseDown records
 * the cursor's screen position, and MouseMove compares the current position against it to set
 * Activated.
 */
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library.UI
{
    using System.Drawing;

    internal class DragOutBehavior
    {
        private readonly int minimumDistance;

        private Point markedPoint;

        public bool Activated { get; private set; }

        public DragOutBehavior(int minimumDistance)
        {
            this.minimumDistance = minimumDistance;
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.markedPoint = Cursor.Position;
            }
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The squared distance is compared with the squared minimum, which avoids a square
                // root. With a minimum of 4, a move of (3, 3) gives 18 > 16, so Activated turns
                // true.
                var distance = (Cursor.Position.X - this.markedPoint.X) * (Cursor.Position.X - this.markedPoint.X) + (Cursor.Position.Y - this.markedPoint.Y) * (Cursor.Position.Y - this.markedPoint.Y);
                this.Activated = distance > this.minimumDistance * this.minimumDistance;
            }
            else
            {
                this.Activated = false;
            }
        }
    }
}
