/*
 * A vertical strip of buttons that zooms and pans a graph's x axis and opens a pop-up date-time
 * picker for jumping to a timestamp. Setting Manager decides whether the auto-zoom button shows,
 * and the check runs again on each XAxisChanged. LayoutButtons places everything inside the given
 * rectangle, flipping the order by layout direction. On its first call it creates the picker in
 * the parent's controls, so it needs a parent by then. Clicks go to the axis through
 * IZoomButtonAxis, or to HdGraphManager commands.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.View;
using System.Globalization;
using qualelia.View.Utility;

#nullable enable
namespace qualelia.View.GraphMan
{
	public class XAxisZoomButtonsVertical : UserControl, IXAxisZoomButtons
	{
		private GraphManager? manager = null;
		private RippleDateTimePicker? m_dtPicker = null;
		private WaitIndicator m_wtIndic;

		private System.ComponentModel.IContainer? components = null;
		public RepeatButton btZoomOut;
		public RepeatButton btZoomIn;
		public RepeatButton btPanUpFast;
		public RepeatButton btPanUp;
		public RepeatButton btPanDownFast;
		public RepeatButton btPanDown;
		public Button btDateTimePicker;
		public RepeatButton btZoomAuto;
		private ToolTip toolTip1;

		public XAxisZoomButtonsVertical()
		{
			this.InitializeComponent();
			this.SuspendLayout();
			// The wait indicator is added outside InitializeComponent, and LayoutButtons positions
			// it.
			m_wtIndic = new WaitIndicator();
			this.Controls.Add(m_wtIndic);
			this.ResumeLayout();
		}

		public RippleDateTimePicker? DTPicker { get { return m_dtPicker; } }

		public GraphManager? Manager
		{
			get { return manager; }
			set
			{
				manager = value;
				btZoomAuto.Visible = manager is HdGraphManager && manager.XAxis is TimeAxis;
				// The handler reads the manager field when the event fires, not the value captured
				// at subscription.
				if(manager != null)
					manager.XAxisChanged += (object? sender, EventArgs args) =>
					{
						btZoomAuto.Visible = manager is HdGraphManager && manager.XAxis is TimeAxis;
					};
			}
		}

		public void LayoutButtons(Rectangle rectangle)
		{
			// TopToBottom puts the zoom group at the bottom and the picker button at the top; any
			// other layout swaps them.
			bool reverse = manager != null && manager.LayoutType == LayoutType.TopToBottom;
			int h = btZoomIn.Size.Height;
			// The pan buttons are centred on this midpoint, two above and two below. With Top 0,
			// Bottom 200 and h 20, v is 100, so the four sit at 60, 80, 100 and 120.
			int v = ((rectangle.Top + rectangle.Bottom) >> 1);

			if (reverse)
			{
				// With Bottom 200 and h 20, Auto sits at 140, Out at 160 and In at 180, so the
				// last button ends flush with the bottom.
				btZoomAuto.Location = new Point(0, rectangle.Bottom - 3 * h);
				btZoomOut.Location = new Point(0, rectangle.Bottom - 2 * h);
				btZoomIn.Location = new Point(0, rectangle.Bottom - h);
			}
			else
			{
				btZoomOut.Location = new Point(0, rectangle.Top);
				btZoomIn.Location = new Point(0, rectangle.Top + h);
				btZoomAuto.Location = new Point(0, rectangle.Top + 2 * h);
			}

			btPanUpFast.Location = new Point(0, v - (h << 1));
			btPanUp.Location = new Point(0, v - h);
			btPanDown.Location = new Point(0, v);
			btPanDownFast.Location = new Point(0, v + h);

			// The picker is seven buttons wide and sits beside the strip at x = h, so it is hosted
			// by the parent rather than by this control.
			if (m_dtPicker == null)
			{
				m_dtPicker = new RippleDateTimePicker();
				m_dtPicker.Format = DateTimePickerFormat.Custom;
				// Shows the culture's short date followed by 24-hour time with seconds.
				m_dtPicker.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
				m_dtPicker.Size = new Size(7 * btZoomIn.Size.Width, btZoomIn.Size.Height);
				m_dtPicker.Visible = false;
				m_dtPicker.Leave += new EventHandler(m_dtPicker_Leave);
				m_dtPicker.KeyDown += new KeyEventHandler(m_dtPicker_KeyDown);
				m_dtPicker.KeyUp += new KeyEventHandler(m_dtPicker_KeyUp);

				this.Parent.Controls.Add(m_dtPicker);
			}
			if (reverse)
			{
				btDateTimePicker.Location = new Point(0, rectangle.Top);
				m_dtPicker.Location = new Point(h, rectangle.Top + 1);

				// Tab order follows the on-screen order from top to bottom.
				btDateTimePicker.TabIndex = 0;
				m_dtPicker.TabIndex = 1;
				btPanUpFast.TabIndex = 2;
				btPanUp.TabIndex = 3;
				btPanDown.TabIndex = 4;
				btPanDownFast.TabIndex = 5;
				btZoomOut.TabIndex = 6;
				btZoomIn.TabIndex = 7;
			}
			else
			{
				btDateTimePicker.Location = new Point(0, rectangle.Bottom - h);
				m_dtPicker.Location = new Point(h, rectangle.Bottom - h + 1);

				btZoomOut.TabIndex = 0;
				btZoomIn.TabIndex = 1;
				btPanUpFast.TabIndex = 2;
				btPanUp.TabIndex = 3;
				btPanDown.TabIndex = 4;
				btPanDownFast.TabIndex = 5;
				btDateTimePicker.TabIndex = 6;
				m_dtPicker.TabIndex = 7;
			}

			// Centres the indicator in a column one button wide; with h 20 and width 16 the offset
			// is 2. The indicator goes in a slot just above the rectangle when reversed, and just
			// below it otherwise.
			int offset = (h - m_wtIndic.Size.Width) >> 1;
			if (reverse)
			{
				m_wtIndic.Location = new Point(offset, rectangle.Top - h + offset);
			}
			else
			{
				m_wtIndic.Location = new Point(offset, offset + rectangle.Bottom);
			}

			if (manager != null)
				BackColor = manager.Config.BackgroundColor;
		}

		#region events

		/// <summary>
		/// Records whether Return was pressed while the picker had focus, so KeyUp acts only on a
		/// Return whose press also happened here.
		/// </summary>
		void m_dtPicker_KeyDown(object? sender, KeyEventArgs e)
		{
			m_bEnterKeyDown = false;
			if (e.KeyData == Keys.Return)
			{
				m_bEnterKeyDown = true;
			}
		}

		void m_dtPicker_KeyUp(object? sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return && m_bEnterKeyDown)
			{
				// The picker is visible at this point, so the toggle takes its apply branch.
				this.btDateTimePicker_Click(null, null);
				e.Handled = true;
				this.btDateTimePicker.Focus();
			}
			else if (e.KeyData == Keys.Escape)
			{
				// Escape hides the picker without applying its value.
				this.m_dtPicker_Leave(null, null);
				e.Handled = true;
				this.btDateTimePicker.Focus();
			}
			m_bEnterKeyDown = false;
		}
		private void btZoomOut_Click(object sender, EventArgs e)
		{
			(this.manager?.XAxis as IZoomButtonAxis)?.ButtonZoom(true);
		}

		private void btZoomIn_Click(object sender, EventArgs e)
		{
			(this.manager?.XAxis as IZoomButtonAxis)?.ButtonZoom(false);
		}

		private void btZoomAuto_Click(object sender, EventArgs e)
		{
			if (manager is HdGraphManager hdGraphManager)
				hdGraphManager.ExecuteCommand(new HDTimeAxisCommand(DateTime.Now, HDTimeAxisCommandType.ApplyTimeSpanAccordingToZoomOfOtherManagers));
		}

		/// <summary>
		/// The direction flag depends on layout, so up and down always pass opposite flags. Under
		/// BottomToTop, up passes true and down passes false.
		/// </summary>
		private void btPanUpFast_Click(object sender, EventArgs e)
		{
			(this.manager?.XAxis as IZoomButtonAxis)?.ButtonPan(this.manager.LayoutType == LayoutType.BottomToTop, true);
		}

		private void btPanUp_Click(object sender, EventArgs e)
		{
			(this.manager?.XAxis as IZoomButtonAxis)?.ButtonPan(this.manager.LayoutType == LayoutType.BottomToTop, false);
		}

		private void btPanDown_Click(object sender, EventArgs e)
		{
			(this.manager?.XAxis as IZoomButtonAxis)?.ButtonPan(this.manager.LayoutType == LayoutType.TopToBottom, false);
		}

		private void btPanDownFast_Click(object sender, EventArgs e)
		{
			(this.manager?.XAxis as IZoomButtonAxis)?.ButtonPan(this.manager.LayoutType == LayoutType.TopToBottom, true);
		}

		/// <summary>
		/// Works as a toggle: the first press shows the picker seeded with the axis reference time,
		/// and the second press applies the picker's value.
		/// </summary>
		private void btDateTimePicker_Click(object sender, EventArgs e)
		{
			if (!m_dtPicker.Visible)
			{
				ITimeScale scale = (this.manager?.XAxis as IZoomButtonAxis)?.ZoomedTimeScale;
				if (scale == null) return;

				DateTime dt = scale.GetReferenceLocalTime(this.manager);
				// Assigning a Value outside MinDate and MaxDate throws, so the current time is
				// used instead.
				if (dt < m_dtPicker.MinDate || dt > m_dtPicker.MaxDate)
					dt = DateTime.Now;

				m_dtPicker.Value = dt;

				m_dtPicker.Visible = true;
				// The image swap marks that the next press applies the value.
				this.btDateTimePicker.Image = Properties.Resources.gotoTimestamp;
				m_dtPicker.BringToFront();
				m_dtPicker.Focus();
			}
			else
			{
				m_dtPicker.Visible = false;
				if (this.manager == null) return;

				if (manager is HdGraphManager hdGraphManager)
				{
					hdGraphManager.ExecuteCommand(new TimeStampCommand(m_dtPicker.Value));
					return;
				}
				IZoomButtonAxis? zoomButtonAxis = this.manager.XAxis as IZoomButtonAxis;
				ITimeScale timeScale = zoomButtonAxis?.ZoomedTimeScale;
				if (timeScale == null)
					return;
				// Realtime is switched off first. The scale is then changed and assigned back so
				// the axis setter receives it.
				manager.Realtime = false;

				timeScale.SetReferenceLocalTime(manager, m_dtPicker.Value);
				zoomButtonAxis.ZoomedTimeScale = timeScale;
				btDateTimePicker.Image = Properties.Resources.DateTimePicker;
			}
		}

		private void m_dtPicker_Leave(object? sender, EventArgs? e)
		{
			// Focus moving to the picker button is ignored, so that button's click performs the
			// toggle itself.
			if (btDateTimePicker.Focused) return;
			m_dtPicker.Visible = false;
			btDateTimePicker.Image = Properties.Resources.DateTimePicker;
		}

		#endregion events

		/// <summary>
		/// Set only by KeyDown and cleared after every KeyUp.
		/// </summary>
		private bool m_bEnterKeyDown = false;

		internal void SetWaitIndicator(bool wait, bool force)
		{
			if (wait)
				m_wtIndic.Start(force);
			else
				m_wtIndic.Stop(force);
		}

		/// <summary>
		/// Runs the same toggle as a click on the picker button.
		/// </summary>
		public void EnterKeyPressed()
		{
			btDateTimePicker_Click(null, null);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XAxisZoomButtonsVertical));
			this.btZoomOut = new RepeatButton();
			this.btZoomIn = new RepeatButton();
			this.btPanUpFast = new RepeatButton();
			this.btPanUp = new RepeatButton();
			this.btPanDownFast = new RepeatButton();
			this.btPanDown = new RepeatButton();
			this.btDateTimePicker = new Button();
			this.btZoomAuto = new RepeatButton();
			this.toolTip1 = new ToolTip(this.components);
			this.SuspendLayout();
			// 
			// btZoomOut
			// 
			this.btZoomOut.Image = Properties.Resources.ZoomOut;
			resources.ApplyResources(this.btZoomOut, "btZoomOut");
			this.btZoomOut.Name = "btZoomOut";
			this.btZoomOut.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btZoomOut, resources.GetString("btZoomOut.ToolTip"));
			this.btZoomOut.UseVisualStyleBackColor = true;
			this.btZoomOut.Click += new EventHandler(this.btZoomOut_Click);
			// 
			// btZoomIn
			// 
			this.btZoomIn.Image = Properties.Resources.ZoomIn;
			resources.ApplyResources(this.btZoomIn, "btZoomIn");
			this.btZoomIn.Name = "btZoomIn";
			this.btZoomIn.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btZoomIn, resources.GetString("btZoomIn.ToolTip"));
			this.btZoomIn.UseVisualStyleBackColor = true;
			this.btZoomIn.Click += new EventHandler(this.btZoomIn_Click);
			// 
			// btPanUpFast
			// 
			this.btPanUpFast.Image = Properties.Resources.PanUpFast;
			resources.ApplyResources(this.btPanUpFast, "btPanUpFast");
			this.btPanUpFast.Name = "btPanUpFast";
			this.btPanUpFast.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btPanUpFast, resources.GetString("btPanUpFast.ToolTip"));
			this.btPanUpFast.UseVisualStyleBackColor = true;
			this.btPanUpFast.Click += new EventHandler(this.btPanUpFast_Click);
			// 
			// btPanUp
			// 
			this.btPanUp.Image = Properties.Resources.PanUp;
			resources.ApplyResources(this.btPanUp, "btPanUp");
			this.btPanUp.Name = "btPanUp";
			this.btPanUp.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btPanUp, resources.GetString("btPanUp.ToolTip"));
			this.btPanUp.UseVisualStyleBackColor = true;
			this.btPanUp.Click += new EventHandler(this.btPanUp_Click);
			// 
			// btPanDownFast
			// 
			this.btPanDownFast.Image = Properties.Resources.PanDownFast;
			resources.ApplyResources(this.btPanDownFast, "btPanDownFast");
			this.btPanDownFast.Name = "btPanDownFast";
			this.btPanDownFast.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btPanDownFast, resources.GetString("btPanDownFast.ToolTip"));
			this.btPanDownFast.UseVisualStyleBackColor = true;
			this.btPanDownFast.Click += new EventHandler(this.btPanDownFast_Click);
			// 
			// btPanDown
			// 
			this.btPanDown.Image = Properties.Resources.PanDown;
			resources.ApplyResources(this.btPanDown, "btPanDown");
			this.btPanDown.Name = "btPanDown";
			this.btPanDown.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btPanDown, resources.GetString("btPanDown.ToolTip"));
			this.btPanDown.UseVisualStyleBackColor = true;
			this.btPanDown.Click += new EventHandler(this.btPanDown_Click);
			// 
			// btDateTimePicker
			// 
			resources.ApplyResources(this.btDateTimePicker, "btDateTimePicker");
			this.btDateTimePicker.Image = Properties.Resources.DateTimePicker;
			this.btDateTimePicker.Name = "btDateTimePicker";
			this.toolTip1.SetToolTip(this.btDateTimePicker, resources.GetString("btDateTimePicker.ToolTip"));
			this.btDateTimePicker.UseVisualStyleBackColor = true;
			this.btDateTimePicker.Click += new EventHandler(this.btDateTimePicker_Click);
			// 
			// btZoomAuto
			// 
			this.btZoomAuto.Image = Properties.Resources.ZoomAll;
			resources.ApplyResources(this.btZoomAuto, "btZoomAuto");
			this.btZoomAuto.Name = "btZoomAuto";
			this.btZoomAuto.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btZoomAuto, resources.GetString("btZoomAuto.ToolTip"));
			this.btZoomAuto.UseVisualStyleBackColor = true;
			this.btZoomAuto.Click += new EventHandler(this.btZoomAuto_Click);
			// 
			// XAxisZoomButtonsVertical
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.btZoomAuto);
			this.Controls.Add(this.btDateTimePicker);
			this.Controls.Add(this.btPanDownFast);
			this.Controls.Add(this.btPanDown);
			this.Controls.Add(this.btPanUp);
			this.Controls.Add(this.btPanUpFast);
			this.Controls.Add(this.btZoomIn);
			this.Controls.Add(this.btZoomOut);
			this.Name = "XAxisZoomButtonsVertical";
			this.ResumeLayout(false);
		}
	}
}
