/*
 * Picture control that shows either a centered message or a screenshot scaled to its client area,
 * with the current screen region outlined in red. In selection mode it shows the image at full
 * size with scroll bars, keeps a magnifier form in step with the mouse, and lets the user drag a
 * rectangle whose coordinates are image pixels; releasing sets ScreenRegion, which raises
 * RegionChanged. Right click or Escape ends selection without changing the region. ShowFullScreen
 * opens a borderless form covering the current screen with a second, borderless instance already
 * in selection mode; when that selection ends, or CloseFullScreen is called, its region is copied
 * back and the form is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

internal class iomyh : ScrollableControl
{
	private bool drawBorder;

	private Image image;

	private string message;

	private StringFormat textFormat;

	private bool isSelecting;

	private Rectangle screenRegion;

	/// <summary>
	/// Width in pixels of the band along each edge where a still mouse makes the view scroll during
	/// selection.
	/// </summary>
	private static readonly int ScrollMargin = 15;

	/// <summary>
	/// Pixels scrolled per tick for each pixel the mouse is inside the band; e.g. 5 px from the
	/// left edge scrolls 3 × (15 − 5) = 30 px every 100 ms.
	/// </summary>
	private static readonly int ScrollSpeed = 3;

	private qualelia.Client.PreviewZoomForm magnifier;

	private Timer scrollTimer;

	private EventHandler regionChanged;

	/// <summary>
	/// Drag points are stored in image coordinates: client position minus AutoScrollPosition, which
	/// is negative when scrolled.
	/// </summary>
	private Point dragStart;

	private Point dragEnd;

	private bool isDragging;

	/// <summary>
	/// Raised by EndSelection; the owner of a full-screen view listens to it to close the form.
	/// </summary>
	protected EventHandler selectionEnded;

	private Form fullScreenForm;

	private iomyh fullScreenView;

	public iomyh()
	{
		this.message = "Not connected";
		this.screenRegion = Rectangle.Empty;
		this.drawBorder = true;
		// Opaque with UserPaint means no background is erased, so OnPaint covers the whole area
		// itself, either with the white fill or with the image drawn over the client area.
		this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		this.Font = new Font("Arial", 18f, FontStyle.Bold);
		this.textFormat = new StringFormat();
		this.textFormat.Alignment = StringAlignment.Center;
		this.textFormat.LineAlignment = StringAlignment.Center;
		this.scrollTimer = new Timer();
		this.scrollTimer.Interval = 100;
		this.scrollTimer.Tick += new EventHandler(this.OnScrollTimerTick);
		this.Dock = DockStyle.Fill;
	}

	/// <summary>
	/// Used only for the full-screen view, which is created without a border.
	/// </summary>
	private iomyh(bool drawBorder) : this()
	{
		this.drawBorder = drawBorder;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			this.scrollTimer.Stop();
			this.scrollTimer.Dispose();
		}
		base.Dispose(disposing);
	}

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams createParams = base.CreateParams;
			if (this.drawBorder)
			{
				// Adds a window style bit when drawBorder is set; the full-screen view passes
				// false and leaves it off.
				createParams.Style |= 8388608;
			}
			return createParams;
		}
	}

	/// <summary>
	/// An unchanged text causes no repaint; otherwise the image is dropped so the message is
	/// painted.
	/// </summary>
	public void ShowMessage(string text)
	{
		if (this.message == text)
		{
			return;
		}
		this.message = text;
		this.image = null;
		this.Invalidate();
	}

	/// <summary>
	/// While a selection is in progress the new image is ignored, so the picture being selected on
	/// does not change under the user; the message is cleared either way.
	/// </summary>
	public void ShowImage(Image newImage)
	{
		this.message = "";
		if (this.isSelecting)
		{
			return;
		}
		this.image = newImage;
		this.Invalidate();
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		if (this.image == null)
		{
			e.Graphics.FillRectangle(Brushes.White, e.ClipRectangle);
			RectangleF layoutRectangle = new RectangleF(0f, 0f, (float)this.Width, (float)this.Height);
			e.Graphics.DrawString(this.message, this.Font, Brushes.Black, layoutRectangle, this.textFormat);
			return;
		}
		if (this.isSelecting)
		{
			this.PaintSelection(e);
			return;
		}
		this.PaintPreview(e);
	}

	private void PaintSelection(PaintEventArgs e)
	{
		// Source rectangle is the visible part of the image at 1:1; e.g. AutoScrollPosition (−200,
		// −100) with an 800×600 client copies image pixels (200, 100, 800, 600).
		Rectangle rectangle = new Rectangle(-1 * this.AutoScrollPosition.X, -1 * this.AutoScrollPosition.Y, this.ClientSize.Width, this.ClientSize.Height);
		e.Graphics.DrawImage(this.image, this.ClientRectangle, rectangle, GraphicsUnit.Pixel);
		if (this.isDragging)
		{
			// Normalises the two drag points into a rectangle that includes both end pixels, e.g.
			// (10, 10) to (20, 15) gives width 11 and height 6, then shifts it from image to
			// client coordinates.
			Rectangle rect = new Rectangle(Math.Min(this.dragStart.X, this.dragEnd.X), Math.Min(this.dragStart.Y, this.dragEnd.Y), Math.Abs(this.dragStart.X - this.dragEnd.X) + 1, Math.Abs(this.dragStart.Y - this.dragEnd.Y) + 1);
			rect.Offset(this.AutoScrollPosition);
			e.Graphics.DrawRectangle(Pens.Red, rect);
		}
	}

	private void PaintPreview(PaintEventArgs e)
	{
		// The image is stretched to the client size, so the region is scaled by client/image per
		// axis; e.g. image width 1920 in a 960 px client gives 0.5, and region X 400 is drawn at
		// 200. The −1 keeps the right and bottom edges inside the scaled area.
		e.Graphics.DrawImage(this.image, 0, 0, this.ClientSize.Width, this.ClientSize.Height);
		if (!this.screenRegion.IsEmpty)
		{
			float num = (float)this.ClientSize.Width / (float)this.image.Width;
			float num2 = (float)this.ClientSize.Height / (float)this.image.Height;
			e.Graphics.DrawRectangle(Pens.Red, (float)this.screenRegion.X * num, (float)this.screenRegion.Y * num2, (float)this.screenRegion.Width * num - 1f, (float)this.screenRegion.Height * num2 - 1f);
		}
	}

	private void OnScrollTimerTick(object sender, EventArgs e)
	{
		// This timer updates dragEnd while dragging (OnMouseUp sets its final value), so the
		// rectangle also follows a still mouse while the view scrolls.
		Point point = this.PointToClient(Control.MousePosition);
		// A mouse outside the control neither scrolls nor moves the drag end.
		Rectangle rectangle = new Rectangle(0, 0, this.Width, this.Height);
		if (!rectangle.Contains(point))
		{
			return;
		}
		// Current scroll offset as a positive position in the image.
		Point point2 = new Point(-1 * this.AutoScrollPosition.X, -1 * this.AutoScrollPosition.Y);
		// The mouse X is clamped to the client area before the band test.
		int num = Math.Max(0, Math.Min(point.X, this.ClientRectangle.Width - 1));
		if (this.HScroll)
		{
			if (num < ScrollMargin)
			{
				point2.X = point2.X - ScrollSpeed * (ScrollMargin - num);
			}
			else if (num > this.ClientRectangle.Right - ScrollMargin)
			{
				// e.g. with Right 800 and X 795, the view scrolls 3 × (795 − 800 + 15) = 30 px
				// right.
				point2.X = point2.X + ScrollSpeed * (num - this.ClientRectangle.Right + ScrollMargin);
			}
		}
		int num2 = Math.Max(0, Math.Min(point.Y, this.ClientRectangle.Height - 1));
		if (this.VScroll)
		{
			if (num2 < ScrollMargin)
			{
				point2.Y = point2.Y - ScrollSpeed * (ScrollMargin - num2);
			}
			else if (num2 > this.ClientRectangle.Bottom - ScrollMargin)
			{
				point2.Y = point2.Y + ScrollSpeed * (num2 - this.ClientRectangle.Bottom + ScrollMargin);
			}
		}
		// AutoScrollPosition is assigned only when an edge band asked for a new offset.
		if (point2.X != -1 * this.AutoScrollPosition.X || point2.Y != -1 * this.AutoScrollPosition.Y)
		{
			this.AutoScrollPosition = point2;
		}
		// Mouse position in image coordinates after any scroll, which the magnifier and the drag
		// end both use.
		Point p = new Point(num - this.AutoScrollPosition.X, num2 - this.AutoScrollPosition.Y);
		if (this.magnifier != null)
		{
			this.magnifier.UpdatePosition(p);
		}
		if (this.isDragging && this.dragEnd != p)
		{
			this.dragEnd = p;
			this.Invalidate();
		}
	}

	public event EventHandler RegionChanged
	{
		add
		{
			// Lock-free subscribe: the new combined delegate is stored only if the field still
			// holds the value read, otherwise the loop retries with the newer value; remove works
			// the same way.
			EventHandler eventHandler = this.regionChanged;
			EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
				eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.regionChanged, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
		remove
		{
			EventHandler eventHandler = this.regionChanged;
			EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
				eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.regionChanged, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
	}

	public Rectangle ScreenRegion
	{
		get
		{
			return this.screenRegion;
		}
		set
		{
			// Setting an equal region does nothing; a new one repaints and notifies listeners,
			// including when the user finishes a drag.
			if (this.screenRegion == value)
			{
				return;
			}
			this.screenRegion = value;
			this.Invalidate();
			if (this.regionChanged != null)
			{
				this.regionChanged(this, EventArgs.Empty);
			}
		}
	}

	public bool IsSelecting
	{
		get
		{
			return this.isSelecting;
		}
	}

	/// <summary>
	/// Needs an image. Setting AutoScrollMinSize to the image size shows scroll bars whenever the
	/// image is larger than the client, giving the 1:1 view. The magnifier opens at the screen's
	/// top-left, and focus is taken so Escape reaches ProcessCmdKey.
	/// </summary>
	public void StartSelection()
	{
		if (this.image == null)
		{
			return;
		}
		this.isSelecting = true;
		this.AutoScrollMinSize = this.image.Size;
		this.scrollTimer.Start();
		this.magnifier = new qualelia.Client.PreviewZoomForm(this.image);
		this.magnifier.UpdatePosition(this.PointToClient(Control.MousePosition));
		this.magnifier.Location = Screen.FromControl(this).Bounds.Location;
		this.magnifier.Show(this.FindForm());
		this.Invalidate();
		this.Focus();
	}

	/// <summary>
	/// Calling it twice is harmless. It resets scrolling to the stretched view, closes the
	/// magnifier and raises selectionEnded whether a region was chosen or the selection was
	/// cancelled.
	/// </summary>
	public void EndSelection()
	{
		if (!this.isSelecting)
		{
			return;
		}
		this.isSelecting = false;
		this.isDragging = false;
		this.scrollTimer.Stop();
		this.AutoScrollMinSize = default(Size);
		if (this.magnifier != null)
		{
			this.magnifier.Hide();
			this.magnifier.Dispose();
			this.magnifier = null;
		}
		this.Invalidate();
		if (this.selectionEnded != null)
		{
			this.selectionEnded(this, EventArgs.Empty);
		}
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		if (this.isSelecting && e.Button == MouseButtons.Left)
		{
			// Mouse capture keeps move and up events coming to this control when the pointer
			// leaves it.
			this.dragStart = new Point(e.X - this.AutoScrollPosition.X, e.Y - this.AutoScrollPosition.Y);
			this.Capture = true;
		}
		base.OnMouseDown(e);
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		if (this.isSelecting && e.Button == MouseButtons.Left && this.Capture)
		{
			Point p = new Point(e.X - this.AutoScrollPosition.X, e.Y - this.AutoScrollPosition.Y);
			// A drag starts only after moving more than 10 px on either axis, so a plain click
			// selects nothing; e.g. 8 px right and 12 px down starts a drag.
			if (!this.isDragging && (Math.Abs(p.X - this.dragStart.X) > 10 || Math.Abs(p.Y - this.dragStart.Y) > 10))
			{
				this.dragEnd = p;
				this.isDragging = true;
			}
		}
		base.OnMouseMove(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		if (this.isSelecting && e.Button == MouseButtons.Left)
		{
			if (this.isDragging)
			{
				this.isDragging = false;
				// The release point is clamped to the client area, so releasing outside the
				// control ends the rectangle at the edge.
				int x = Math.Max(0, Math.Min(e.X, this.ClientRectangle.Width - 1));
				int y = Math.Max(0, Math.Min(e.Y, this.ClientRectangle.Height - 1));
				this.dragEnd = new Point(x - this.AutoScrollPosition.X, y - this.AutoScrollPosition.Y);
				this.ScreenRegion = new Rectangle(Math.Min(this.dragStart.X, this.dragEnd.X), Math.Min(this.dragStart.Y, this.dragEnd.Y), Math.Abs(this.dragStart.X - this.dragEnd.X) + 1, Math.Abs(this.dragStart.Y - this.dragEnd.Y) + 1);
				this.EndSelection();
			}
			// Capture is released on every left-button release, whether or not a drag took place.
			this.Capture = false;
		}
		base.OnMouseUp(e);
	}

	protected override void OnMouseClick(MouseEventArgs e)
	{
		// Right click cancels the selection and keeps the previous region.
		if (this.isSelecting && e.Button == MouseButtons.Right)
		{
			this.EndSelection();
		}
		base.OnMouseClick(e);
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		if (this.isSelecting && keyData == Keys.Escape)
		{
			this.EndSelection();
			return true;
		}
		return base.ProcessCmdKey(ref msg, keyData);
	}

	/// <summary>
	/// Does nothing without an image or while a full-screen view is already open. The form covers
	/// the screen that contains this control, and any way the view's selection ends closes it
	/// through OnFullScreenSelectionEnded.
	/// </summary>
	public void ShowFullScreen()
	{
		if (this.image == null || this.fullScreenView != null)
		{
			return;
		}
		this.fullScreenForm = new Form();
		this.fullScreenForm.FormBorderStyle = FormBorderStyle.None;
		this.fullScreenForm.StartPosition = FormStartPosition.Manual;
		Screen screen = Screen.FromControl(this);
		this.fullScreenForm.Bounds = screen.Bounds;
		this.fullScreenView = new iomyh(false);
		this.fullScreenView.Dock = DockStyle.Fill;
		this.fullScreenView.ShowImage(this.image);
		this.fullScreenForm.Controls.Add(this.fullScreenView);
		this.fullScreenForm.Show();
		this.fullScreenView.selectionEnded += new EventHandler(this.OnFullScreenSelectionEnded);
		this.fullScreenView.StartSelection();
	}

	public void CloseFullScreen()
	{
		if (this.fullScreenView == null)
		{
			return;
		}
		// Detaching first stops EndSelection's event from calling this method again and nulling
		// the fields while this call still uses them.
		this.fullScreenView.selectionEnded -= new EventHandler(this.OnFullScreenSelectionEnded);
		this.fullScreenView.EndSelection();
		// Copies the view's region back, which raises RegionChanged when it differs from the
		// current one.
		this.ScreenRegion = this.fullScreenView.ScreenRegion;
		this.fullScreenForm.Close();
		this.fullScreenForm.Dispose();
		this.fullScreenView = null;
		this.fullScreenForm = null;
	}

	private void OnFullScreenSelectionEnded(object sender, EventArgs e)
	{
		this.CloseFullScreen();
	}
}
