/*
 * Lays out the x-axis button strip and passes clicks to the GraphManager set through Manager. Zoom
 * and pan go to an axis that implements IZoomButtonAxis, while fit-to-view and jump-to-time go as
 * commands to an HdGraphManager. The calendar button or Enter toggles a hidden date-time picker,
 * which loads the axis reference time when it opens and applies the picked time when it closes.
 * LayoutButtons reads the manager, so Manager must be set first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using qualelia.Client.View;

namespace qualelia.View.GraphMan
{
	public class XAxisZoomButtonsHorizontal : UserControl, IXAxisZoomButtons
	{
		/// <summary>
		/// Set only when Enter is pressed while the picker has focus. A release whose press went
		/// elsewhere, such as the Enter that opened the picker through EnterKeyPressed, therefore
		/// does not also close it.
		/// </summary>
		private bool m_bEnterKeyDown;
		private GraphManager manager;
		private qualelia.View.Utility.RippleDateTimePicker m_dtPicker;
		private WaitIndicator m_wtIndic;
		private IContainer components;
		public qualelia.View.Utility.RepeatButton btPanRightFast;
		public qualelia.View.Utility.RepeatButton btPanLeftFast;
		public qualelia.View.Utility.RepeatButton btPanLeft;
		public qualelia.View.Utility.RepeatButton btPanRight;
		public qualelia.View.Utility.RepeatButton btZoomIn;
		public qualelia.View.Utility.RepeatButton btZoomOut;
		public Button btDateTimePicker;
		public qualelia.View.Utility.RepeatButton btZoomAuto;
		private ToolTip toolTip1;
		
		public XAxisZoomButtonsHorizontal()
		{
			InitializeComponent();
			this.SuspendLayout();

			m_dtPicker = new qualelia.View.Utility.RippleDateTimePicker();
			m_dtPicker.Format = DateTimePickerFormat.Custom;
			m_dtPicker.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
			// Seven button widths, which fills the gap LayoutButtons leaves to the left of the
			// calendar button.
			m_dtPicker.Size = new Size(7 * btZoomIn.Size.Width, btZoomIn.Size.Height);

			m_dtPicker.Visible = false;
			m_dtPicker.Leave += new EventHandler(m_dtPicker_Leave);
			m_dtPicker.KeyDown += new KeyEventHandler(m_dtPicker_KeyDown);
			m_dtPicker.KeyUp += new KeyEventHandler(m_dtPicker_KeyUp);
			this.Controls.Add(m_dtPicker);

			m_wtIndic = new WaitIndicator();
			this.Controls.Add(m_wtIndic);			

			m_dtPicker.BringToFront();
			this.ResumeLayout();
		}

		private void m_dtPicker_KeyDown(object sender, KeyEventArgs e)
		{
			m_bEnterKeyDown = false;
			if (e.KeyData == Keys.Enter)
				m_bEnterKeyDown = true;
		}

		private void m_dtPicker_KeyUp(object sender, KeyEventArgs e)
		{
			if(e.KeyData == Keys.Enter && m_bEnterKeyDown)
			{
				btDateTimePicker_Click(null, null);
				e.Handled = true;
				btDateTimePicker.Focus();
			}
			else if (e.KeyData == Keys.Escape) 
			{
				m_dtPicker_Leave(null, null);
				e.Handled = true;
				btDateTimePicker.Focus();
			}
			m_bEnterKeyDown = false;
		}

		public qualelia.View.Utility.RippleDateTimePicker DTPicker
		{
			get
			{
				return m_dtPicker;
			}
		}

		/// <summary>Gets the parent GraphManager of this UserControl.</summary>
		public GraphManager Manager 
		{ 
			get {return manager;}
			set 
			{ 
				manager = value;
				// False when manager is null, because the type test fails before XAxis is read.
				// The handler below repeats this check whenever XAxisChanged fires.
				btZoomAuto.Visible = manager is HdGraphManager && manager.XAxis is TimeAxis;
				if (manager != null) manager.XAxisChanged += (a, b) =>
				{
					btZoomAuto.Visible = manager is HdGraphManager && manager.XAxis is TimeAxis;
				};
			} 
		}


		public void LayoutButtons(Rectangle rectangle)
		{
			int width = btZoomIn.Size.Width;
			// With buttons 24 wide and a rectangle from 100 to 500, the zoom buttons sit at 100,
			// 124 and 148, and the pan buttons at 252, 276, 300 and 324 around the centre 300. The
			// calendar button goes at 476, and the picker runs from 308 to 476.
			int middleWidth = (rectangle.Left + rectangle.Right) / 2;
			this.btZoomOut.Location = new Point(rectangle.Left, 0);
			this.btZoomIn.Location = new Point(rectangle.Left + width, 0);
			btZoomAuto.Location = new Point(rectangle.Left + 2 * width, 0);
			this.btPanLeftFast.Location = new Point(middleWidth - 2 * width, 0);
			this.btPanLeft.Location = new Point(middleWidth - width, 0);
			this.btPanRight.Location = new Point(middleWidth, 0);
			this.btPanRightFast.Location = new Point(middleWidth + width, 0);
			this.btDateTimePicker.Location = new Point(rectangle.Right-width, 0);
			m_dtPicker.Location = new Point(rectangle.Right - 8*width, 1);
			this.BackColor = manager.Config.BackgroundColor;

			// Centres the indicator in a button-sized slot outside the rectangle, on the left for
			// LeftToRight and on the right otherwise. A 16-wide indicator and 24-wide buttons give
			// an offset of 4, so on the left x is Left-20.
			int offset = (width - m_wtIndic.Size.Width) / 2;
			if (manager.LayoutType == LayoutType.LeftToRight)
			{				
				m_wtIndic.Location = new Point(rectangle.Left - width + offset, offset);
			}
			else
			{				
				m_wtIndic.Location = new Point(rectangle.Right + offset, offset);
			}
				
		}

		//LINKED FUNCTIONS

		private void btZoomOut_Click(object sender, EventArgs e)
		{
			(manager?.XAxis as IZoomButtonAxis)?.ButtonZoom(true);						
		}

		private void btZoomIn_Click(object sender, EventArgs e)
		{
			(manager?.XAxis as IZoomButtonAxis)?.ButtonZoom(false);						
		}

		private void btZoomAuto_Click(object sender, EventArgs e)
		{
			var hdmanager = manager as HdGraphManager;
			hdmanager?.ExecuteCommand(new HDTimeAxisCommand(DateTime.Now, HDTimeAxisCommandType.ZoomFitView));
		}

		/// <summary>
		/// The first argument is true for the left buttons only in RightToLeft layout, and for the
		/// right buttons only in LeftToRight layout. The second argument picks the fast step.
		/// </summary>
		private void btPanLeftFast_Click(object sender, EventArgs e)
		{
			(manager?.XAxis as IZoomButtonAxis)?.ButtonPan(manager.LayoutType == LayoutType.RightToLeft, true);
		}

		private void btPanLeft_Click(object sender, EventArgs e)
		{
			(manager?.XAxis as IZoomButtonAxis)?.ButtonPan(manager.LayoutType == LayoutType.RightToLeft, false);	
		}

		private void btPanRight_Click(object sender, EventArgs e)
		{
			(manager?.XAxis as IZoomButtonAxis)?.ButtonPan(manager.LayoutType == LayoutType.LeftToRight, false);			
		}

		private void btPanRightFast_Click(object sender, EventArgs e)
		{
			(manager?.XAxis as IZoomButtonAxis)?.ButtonPan(manager.LayoutType == LayoutType.LeftToRight, true);
		}

		private void btDateTimePicker_Click(object sender, EventArgs e)
		{
			// Acts as a toggle: a hidden picker is opened and preset, and a visible one is closed
			// and its value applied.
			if (!m_dtPicker.Visible)
			{
				ITimeScale xScale = (manager?.XAxis as IZoomButtonAxis)?.ZoomedTimeScale;
				if (xScale == null) return;

				DateTime lastTime = xScale.GetReferenceLocalTime(manager);
				// Values outside the picker's MinDate to MaxDate range fall back to the current
				// time, because the picker cannot hold them.
				if (lastTime < m_dtPicker.MinDate || lastTime > m_dtPicker.MaxDate)
				    lastTime = DateTime.Now;
				m_dtPicker.Value = lastTime;

				btDateTimePicker.Image = Properties.Resources.gotoTimestamp;
				m_dtPicker.Show();
				m_dtPicker.Focus();
			}
			else
			{				
				m_dtPicker.Visible = false;
				if (manager == null) return;

				var hdmanager = manager as HdGraphManager;
                if (hdmanager != null)
                {
				    hdmanager.ExecuteCommand(new TimeStampCommand(m_dtPicker.Value));
                    return;             
                }

				var axis = (manager.XAxis as IZoomButtonAxis);
                ITimeScale ts = axis?.ZoomedTimeScale;

                if (ts == null) return;

                // For other managers the time is applied to the zoomed scale directly: realtime
                // mode is left, and the scale is written back through the axis property.
                manager.Realtime = false;
                ts.SetReferenceLocalTime(manager, m_dtPicker.Value);
                axis.ZoomedTimeScale = ts;
                btDateTimePicker.Image = Properties.Resources.DateTimePicker;
			}
			
		}

		private void m_dtPicker_Leave(object sender, EventArgs e)
		{
			// When focus moves to the calendar button the picker stays visible, so that button's
			// Click finds it open and applies the value instead of reopening it.
			if (!this.btDateTimePicker.Focused)
				m_dtPicker.Visible = false;
			btDateTimePicker.Image = Properties.Resources.DateTimePicker;
		}

		private void XAxisZoomButtonsHorizontal_MouseUp(object sender, MouseEventArgs e)
		{			
			if (!this.btDateTimePicker.Focused)
				m_dtPicker.Visible = false;
			btDateTimePicker.Image = Properties.Resources.DateTimePicker;
		}
		internal void SetWaitIndicator(bool wait, bool force)
		{
			if (wait)
			{				
				m_wtIndic.Start(force);
			}
			else						
				m_wtIndic.Stop(force);
		}

		#region IXAxisZoomButtons Members

		public void EnterKeyPressed()
		{
			btDateTimePicker_Click(null, null);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(XAxisZoomButtonsHorizontal));
			this.btPanRightFast = new qualelia.View.Utility.RepeatButton();
			this.btPanLeftFast = new qualelia.View.Utility.RepeatButton();
			this.btPanLeft = new qualelia.View.Utility.RepeatButton();
			this.btPanRight = new qualelia.View.Utility.RepeatButton();
			this.btZoomIn = new qualelia.View.Utility.RepeatButton();
			this.btZoomOut = new qualelia.View.Utility.RepeatButton();
			this.btDateTimePicker = new Button();
			this.btZoomAuto = new qualelia.View.Utility.RepeatButton();
			this.toolTip1 = new ToolTip(this.components);
			this.SuspendLayout();
			// 
			// btPanRightFast
			// 
			resources.ApplyResources(this.btPanRightFast, "btPanRightFast");
			this.btPanRightFast.Image = qualelia.View.Properties.Resources.PanRightFast;
			this.btPanRightFast.Name = "btPanRightFast";
			this.btPanRightFast.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btPanRightFast, resources.GetString("btPanRightFast.ToolTip"));
			this.btPanRightFast.UseVisualStyleBackColor = true;
			this.btPanRightFast.Click += new EventHandler(this.btPanRightFast_Click);
			// 
			// btPanLeftFast
			// 
			resources.ApplyResources(this.btPanLeftFast, "btPanLeftFast");
			this.btPanLeftFast.Image = qualelia.View.Properties.Resources.PanLeftFast;
			this.btPanLeftFast.Name = "btPanLeftFast";
			this.btPanLeftFast.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btPanLeftFast, resources.GetString("btPanLeftFast.ToolTip"));
			this.btPanLeftFast.UseVisualStyleBackColor = true;
			this.btPanLeftFast.Click += new EventHandler(this.btPanLeftFast_Click);
			// 
			// btPanLeft
			// 
			resources.ApplyResources(this.btPanLeft, "btPanLeft");
			this.btPanLeft.Image = qualelia.View.Properties.Resources.PanLeft;
			this.btPanLeft.Name = "btPanLeft";
			this.btPanLeft.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btPanLeft, resources.GetString("btPanLeft.ToolTip"));
			this.btPanLeft.UseVisualStyleBackColor = true;
			this.btPanLeft.Click += new EventHandler(this.btPanLeft_Click);
			// 
			// btPanRight
			// 
			resources.ApplyResources(this.btPanRight, "btPanRight");
			this.btPanRight.Image = qualelia.View.Properties.Resources.PanRight;
			this.btPanRight.Name = "btPanRight";
			this.btPanRight.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btPanRight, resources.GetString("btPanRight.ToolTip"));
			this.btPanRight.UseVisualStyleBackColor = true;
			this.btPanRight.Click += new EventHandler(this.btPanRight_Click);
			// 
			// btZoomIn
			// 
			resources.ApplyResources(this.btZoomIn, "btZoomIn");
			this.btZoomIn.Image = qualelia.View.Properties.Resources.ZoomIn;
			this.btZoomIn.Name = "btZoomIn";
			this.btZoomIn.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btZoomIn, resources.GetString("btZoomIn.ToolTip"));
			this.btZoomIn.UseVisualStyleBackColor = true;
			this.btZoomIn.Click += new EventHandler(this.btZoomIn_Click);
			// 
			// btZoomOut
			// 
			resources.ApplyResources(this.btZoomOut, "btZoomOut");
			this.btZoomOut.Image = qualelia.View.Properties.Resources.ZoomOut;
			this.btZoomOut.Name = "btZoomOut";
			this.btZoomOut.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btZoomOut, resources.GetString("btZoomOut.ToolTip"));
			this.btZoomOut.UseVisualStyleBackColor = true;
			this.btZoomOut.Click += new EventHandler(this.btZoomOut_Click);
			// 
			// btDateTimePicker
			// 
			resources.ApplyResources(this.btDateTimePicker, "btDateTimePicker");
			this.btDateTimePicker.Image = qualelia.View.Properties.Resources.DateTimePicker;
			this.btDateTimePicker.Name = "btDateTimePicker";
			this.toolTip1.SetToolTip(this.btDateTimePicker, resources.GetString("btDateTimePicker.ToolTip"));
			this.btDateTimePicker.UseVisualStyleBackColor = true;
			this.btDateTimePicker.Click += new EventHandler(this.btDateTimePicker_Click);
			// 
			// btZoomAuto
			// 
			resources.ApplyResources(this.btZoomAuto, "btZoomAuto");
			this.btZoomAuto.Image = qualelia.View.Properties.Resources.ZoomAll;
			this.btZoomAuto.Name = "btZoomAuto";
			this.btZoomAuto.RepeatInterval = 250;
			this.toolTip1.SetToolTip(this.btZoomAuto, resources.GetString("btZoomAuto.ToolTip"));
			this.btZoomAuto.UseVisualStyleBackColor = true;
			this.btZoomAuto.Click += new EventHandler(this.btZoomAuto_Click);
			// 
			// XAxisZoomButtonsHorizontal
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.btZoomAuto);
			this.Controls.Add(this.btDateTimePicker);
			this.Controls.Add(this.btPanRightFast);
			this.Controls.Add(this.btPanLeftFast);
			this.Controls.Add(this.btPanLeft);
			this.Controls.Add(this.btPanRight);
			this.Controls.Add(this.btZoomIn);
			this.Controls.Add(this.btZoomOut);
			this.Name = "XAxisZoomButtonsHorizontal";
			this.MouseUp += new MouseEventHandler(this.XAxisZoomButtonsHorizontal_MouseUp);
			this.ResumeLayout(false);
		}
	}
}
