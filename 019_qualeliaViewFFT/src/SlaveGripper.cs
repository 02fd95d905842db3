/*
 * Provides a small header control for one slave pane. It paints two vertical grip lines under a
 * close button, selects the slave on a left press and starts a move drag once the pointer travels
 * more than five pixels. It reads bounds, colors, lock state and selection from its
 * SlaveManagerBase, and leaves closing and drag bookkeeping to the AllSlavesManager. The drag
 * carries a ChangeSlavePositionDragObject holding the source slave, its current position and its
 * view.
 */
using System;
using System.Drawing;
using qualelia.Utility;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    public class SlaveGripper : Control
    {
		public SlaveManagerBase slaveManager;
		private Button closeButton;
		private Rectangle rectLine1;
		private Rectangle rectLine2;
		private const int lineWidth = 3;

        /// <summary>
        /// Set by a left press and cleared on release or when a drag ends; OnMouseMove starts a
        /// drag only while it is set.
        /// </summary>
        protected bool bMouseDown = false;
        protected Point mouseDownPoint = new Point(0, 0);
        
		public SlaveGripper(SlaveManagerBase slaveManager)
        {
			this.slaveManager = slaveManager;
            this.SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.DoubleBuffer, true);

			closeButton = new Button();
			closeButton.UseVisualStyleBackColor = true;
			closeButton.Image = qualelia.View.FFT.Properties.Resources.close;
			closeButton.ImageAlign = ContentAlignment.BottomRight;

			int buttonSize = slaveManager.AllSlavesManager.HeaderSize;
			// Two pixels smaller than the header size, leaving room for the one-pixel offset the
			// button gets in DoLayout.
			closeButton.Size = new Size(buttonSize - 2, buttonSize - 2);
			
			closeButton.Click += new EventHandler(closeButton_Click);
			Controls.Add(closeButton);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Parent = null;
				slaveManager = null;
			}
			base.Dispose(disposing);
		}
        
        public bool Selected
        {
            get
            {
				return slaveManager.IsSelected();
            }
        }
        
        public void DoLayout()
        {
            DoLayout(closeButton.Size);
        }
        
        protected void DoLayout(Size buttonSize)
		{
			Rectangle bounds = slaveManager.GripperBounds;
			slaveManager.SlaveGripper.Visible = false;
			if (bounds.IsEmpty)
				return;

			slaveManager.SlaveGripper.Bounds = bounds;
			slaveManager.SlaveGripper.Visible = true;
			slaveManager.SlaveGripper.Invalidate();

			closeButton.Location = new Point(1, 1);

			rectLine1 = new Rectangle(closeButton.Left + buttonSize.Width / 2 - 1 - lineWidth, closeButton.Top + buttonSize.Height +4, lineWidth, Height - (closeButton.Top + buttonSize.Height) -6);
			rectLine2 = new Rectangle(rectLine1.Right + 2, rectLine1.Top, lineWidth, rectLine1.Height);
        }
        
        
        /// <summary>
        /// Fills the background with the slave's back color, then draws the grip lines as solid
        /// dark bars when the slave is selected and as raised 3D outlines otherwise.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
			e.Graphics.FillRectangle(slaveManager.ResourceManager.ManagedBrush(slaveManager.BackColor), e.ClipRectangle);

			Color clrControlDark = SystemColors.ControlDarkDark;
			if (Selected)
			{
				var brushDark = slaveManager.ResourceManager.ManagedBrush(clrControlDark);
				e.Graphics.FillRectangle(brushDark, rectLine1.X + 1, rectLine1.Y, 2, rectLine1.Height);
				e.Graphics.FillRectangle(brushDark, rectLine2.X + 1, rectLine2.Y, 2, rectLine2.Height);
			}
			else
			{
				Draw3dRect(e.Graphics, rectLine1.X, rectLine1.Y, rectLine1.Width, rectLine1.Height, SystemColors.ControlLightLight, clrControlDark);
				Draw3dRect(e.Graphics, rectLine2.X, rectLine2.Y, rectLine2.Width, rectLine2.Height, SystemColors.ControlLightLight, clrControlDark);
			}

            base.OnPaint(e);
        }


		/// <summary>
		/// Light top and left edges with dark right and bottom edges. The dark edges run the full
		/// length, so they cover the corner pixels.
		/// </summary>
		private void Draw3dRect(Graphics g, int x, int y, int width, int height, 
			Color clrTopLeft, Color clrBottomRight)
		{
			Brush brushTopLeft = slaveManager.ResourceManager.ManagedBrush(clrTopLeft);
			Brush brushBottomRight = slaveManager.ResourceManager.ManagedBrush(clrBottomRight);
			{
				g.FillRectangle(brushTopLeft, x, y, width - 1, 1);
				g.FillRectangle(brushTopLeft, x, y, 1, height - 1);
				g.FillRectangle(brushBottomRight, x + width - 1, y, 1, height);
				g.FillRectangle(brushBottomRight, x, y + height - 1, width, 1);
			}
		}

		/// <summary>
		/// Ignored while the view is locked. The layout is refreshed and the affected graph
		/// managers invalidated before the slave is closed.
		/// </summary>
		private void closeButton_Click(object sender, EventArgs e)
		{
			if (slaveManager.View.IsLocked())
				return;

			var toInvalidate = new System.Collections.Generic.HashSet<IGraphManager>();
			slaveManager.DoLayout(toInvalidate);
			slaveManager.AllSlavesManager.View.Invalidate(toInvalidate);

			slaveManager.AllSlavesManager.CloseSlave(slaveManager);
		}

		/// <summary>
		/// Only the left button arms dragging, and the press also makes this slave the selected
		/// graph.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
        
				bMouseDown = true;
				mouseDownPoint = new Point(e.X, e.Y);

				slaveManager.View.SetSelectedGraph(slaveManager);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
        
      // A drag starts only when the view is unlocked, the button is down and the pointer has moved
      // more than 5 pixels on either axis. DoDragDrop blocks until the drop completes, so the
      // overlay window stays visible for the whole drag and EndDrag runs afterwards.
      if(!slaveManager.View.IsLocked() && bMouseDown)
      {
        int dx = Math.Abs(e.X - mouseDownPoint.X);
        int dy = Math.Abs(e.Y - mouseDownPoint.Y);
		if (dx > 5 || dy > 5)
          {
				if (slaveManager == null)
					return;
					
				slaveManager.AllSlavesManager.BeginDrag();
				var ow = slaveManager.AllSlavesManager.OverlayWindow;
				ow.Visible = true;
				  slaveManager.SetShowFrame(true);

				ChangeSlavePositionDragObject dob = new ChangeSlavePositionDragObject();
				  dob.SourceSlave = slaveManager;
				  // CurrentPostion keeps its constructor value of -1 here.
				  dob.OldPostion = slaveManager.GetSlavePosition();
				  dob.FFTView = slaveManager.View;

				  // Start drag&drop...
				  DoDragDrop(dob, DragDropEffects.Move);
				  bMouseDown = false;//Otherwise Drag&Drop when right mouse button is down.

				slaveManager.AllSlavesManager.EndDrag();
				if (ow != null)
					ow.Visible = false;
			}
		}
      else
        Cursor = Cursors.Arrow;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
        
			// Clearing the flag here stops a later move from starting a drag without a new left
			// press.
			bMouseDown = false;
		}
    }
}
