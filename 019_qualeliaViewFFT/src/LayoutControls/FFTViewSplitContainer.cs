/*
 * Hosts the FFT main view above a scroll panel of slave views and lays them out with a draggable
 * horizontal splitter between them. The split height lives in mainWindowHeight.
 * GetCorrectedMainWindowHeight clamps it, and DoGeneralLayout applies it. A resize timer and a
 * drag timer both trigger that layout. Keyboard, wheel, drag-and-drop, click and mouse-leave
 * events are routed to either the main manager or the all-slaves manager, depending on cursor
 * position and the selected manager. Printing splits the target rectangle between main view and
 * slaves in proportion to their on-screen heights and pauses the main manager until PostPrint.
 * Offline calculations hide both views behind an animated label. Init must run before any layout,
 * input or printing, because it wires the managers and timers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.Controls;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.View.FFT.LayoutControls
{
	public class FFTViewSplitContainer : CustomPrintControl, IPrintableOffline, IPrintable
	{
		private FFTView					fftView;
		private AllSlavesControl		allSlavesControl;
		private ManualScrollPanel		allSlavesScrollPanel;
		private Label					calculationLabel;
		
		// this is basically the MainManager
		private Manager					manager;
		// this is the AllSlavesManager
		private AllSlavesManager		allSlavesManager;

		private ToolStrip				toolbar;

		private Space_Z_M_KeyFilter		space_z_m_keyFilter;
		private SKeyFilter				sKeyFilter;

		/// <summary>
		/// Height in pixels of the main view above the splitter; zero or less means unset, and
		/// DoGeneralLayout then derives it as half the control height when slaves exist.
		/// </summary>
		private int						mainWindowHeight;
		/// <summary>
		/// Each OnResize starts this timer, and its 150 ms tick stops it and lays out once, so
		/// layout is deferred until after the resize.
		/// </summary>
		private Timer					resizeTimer;

		/// <summary>
		/// Enabled only while the splitter is being dragged; IsDraggingDragLine reports exactly
		/// this state, and each 230 ms tick moves the splitter to the cursor.
		/// </summary>
		private Timer					dragLineTimer;
		/// <summary>
		/// Last corrected drag point applied, so ticks with an unmoved cursor skip relayout.
		/// </summary>
		private Point					lastDragLocation;
		/// <summary>
		/// Left end of the splitter line set by DoGeneralLayout; Point.Empty when no slaves are
		/// active, which makes MouseOverDragLine always false.
		/// </summary>
		private Point					dragLinePointLeft;
		public const int				MinimumHeight = 60;
		/// <summary>
		/// Pixel gap between main view and slave panel; the splitter hit zone is half of it, i.e.
		/// less than 2 px from the line.
		/// </summary>
		public const int				SplitterDistance = 4;

		/// <summary>
		/// Width of the strip at the right edge that is excluded from splitter hit-testing when
		/// slave collapsing is supported.
		/// </summary>
		public const int CollapseAndDragDistance = 60;
		/// <summary>
		/// Set by InitMainWindowHeightOnFirstResize; the next resize tick with a non-empty client
		/// area zeroes mainWindowHeight so DoGeneralLayout recomputes it.
		/// </summary>
		private bool					bInitMainWindowHeightOnFirstResize;
		/// <summary>
		/// While set, the next Space key-up is forwarded as SpaceUp and the flag cleared.
		/// </summary>
		private bool					spaceDownSent;

		/// <summary>
		/// Only stores the view; all other wiring happens in Init.
		/// </summary>
		public FFTViewSplitContainer(FFTView fftView)
		{
			this.fftView = fftView;
			AllowDrop = true;
		}

		/// <summary>
		/// Takes the toolbar and both managers from the view and the panel, creates both timers and
		/// adds the two children.
		/// </summary>
		public void Init(ManualScrollPanel allSlavesScrollPanel)
		{
			if (!fftView.Plr)
			{
				Dock = DockStyle.Fill;
			}
			MinimumSize = new Size(0, MinimumHeight);
			this.allSlavesScrollPanel = allSlavesScrollPanel;
			allSlavesControl = allSlavesScrollPanel.AllSlavesManager.AllSlavesControl;
			toolbar = fftView.Toolbar;
			allSlavesManager = allSlavesScrollPanel.AllSlavesManager;
			manager = fftView.Manager;
			dragLineTimer = new Timer();
			dragLineTimer.Interval = 230;
			dragLineTimer.Tick += dragLineTimer_Tick;
			resizeTimer = new Timer();
			resizeTimer.Interval = 150;
			resizeTimer.Tick += resizeTimer_Tick;
			// Adding children runs OnControlAdded, which hooks MouseLeave and add/remove events
			// across each child's whole subtree.
			Controls.Add(fftView);
			Controls.Add(allSlavesScrollPanel);
			// Needed for OnNotifyMessage to receive messages, which is how clicks on child
			// controls reach fftView.MouseClickMethod.
			SetStyle(ControlStyles.EnableNotifyMessage,true);

			space_z_m_keyFilter = new Space_Z_M_KeyFilter(allSlavesScrollPanel.AllSlavesManager);
			sKeyFilter = new SKeyFilter(fftView.Manager);

			if (fftView.Plr)
			{
				//this is the initial size for the window when it is opened through a pipeline report
				//because the size is not set in the form view file
				Size = new Size(450, 300);
			}
		}

		/// <summary>
		/// Stops, unhooks and nulls all three timers and disposes the key filters; later timer
		/// handlers and IsDraggingDragLine check for null and then do nothing.
		/// </summary>
		public void InternalDispose
			()
		{
			if (space_z_m_keyFilter != null)
				space_z_m_keyFilter.Dispose();
			if (sKeyFilter != null)
			    sKeyFilter.Dispose();
			space_z_m_keyFilter = null;
			sKeyFilter = null;
			if (resizeTimer != null)
			{
				resizeTimer.Stop();
				resizeTimer.Tick -= resizeTimer_Tick;
				resizeTimer.Dispose();
				resizeTimer = null;
			}
			if (dragLineTimer != null)
			{
				dragLineTimer.Stop();
				dragLineTimer.Tick -= dragLineTimer_Tick;
				dragLineTimer.Dispose();
				dragLineTimer = null;
			}
			if (offlineCalcTimer != null)
			{
				offlineCalcTimer.Stop();
				offlineCalcTimer.Tick -= offlineCalcTimer_Tick;
				offlineCalcTimer.Dispose();
				offlineCalcTimer = null;
			}
		}

		public FFTView FFTView
		{
			get { return fftView; }
		}

		public ManualScrollPanel ScrollPanel
		{
			get { return allSlavesScrollPanel; }
		}

		public int MainWindowHeight
		{
			get { return mainWindowHeight; }
			// Keeps the previous height when correction fails, unlike LoadMainWindowHeight, which
			// stores the raw value.
			set
			{
				bool ok;
				int proposedMainWindowHeightOk = GetCorrectedMainWindowHeight(value, out ok);
				if (ok)
					mainWindowHeight = proposedMainWindowHeightOk;
			}
		}

		public void InitMainWindowHeightOnFirstResize()
		{
			bInitMainWindowHeightOnFirstResize = true;
		}

		public void LoadMainWindowHeight(int mainWindowHeight)
		{
			this.mainWindowHeight = mainWindowHeight;
		}

		/// <summary>
		/// With active slaves the proposal is raised to at least MinimumHeight (25 becomes 60, 200
		/// stays 200). Without slaves the same clamp applies only while this control is at least 60
		/// tall; otherwise ok is false and 0 must be ignored.
		/// </summary>
		public int GetCorrectedMainWindowHeight(int mainWindowHeightProposal, out bool ok)
		{
			ok = true;
			if (allSlavesManager.GetNumberOfActiveSlaves() > 0)
			{
				if (mainWindowHeightProposal < MinimumHeight)
					mainWindowHeightProposal = MinimumHeight;
				return mainWindowHeightProposal;
			}
			//only make it smaller than the minimum if there are NO slaves
			if (Height >= MinimumHeight)
			{
				return Math.Max(MinimumHeight, mainWindowHeightProposal);
			}
			ok = false;
			return 0;
		}

		/// <summary>
		/// Invalidating with children included repaints the moved splitter and both panes.
		/// </summary>
		private void UpdateLayout()
		{
			DoGeneralLayout();
			Invalidate(true);
		}

		/// <summary>
		/// Polls the live cursor instead of relying on mouse-move events, so the splitter follows
		/// the cursor even over child controls.
		/// </summary>
		private void dragLineTimer_Tick(object sender, EventArgs e)
		{
			ChangeChartBoundsWhileDragging(PointToClient(Cursor.Position));
		}

		/// <summary>
		/// Only Y is corrected: with slaves, a cursor at y=30 becomes 60. The comparison uses the
		/// whole point, so a purely horizontal move still relayouts at the same height.
		/// </summary>
		protected void ChangeChartBoundsWhileDragging(Point clientLocation)
		{
			Point locationClient = clientLocation;

			bool ok;
			int yProposal = clientLocation.Y;
			int mainWindowHeightProposalOk = GetCorrectedMainWindowHeight(yProposal, out ok);
			if (!ok)
				return;
			locationClient.Y = mainWindowHeightProposalOk;

			if (locationClient.Equals(lastDragLocation)) return;

			MainWindowHeight = mainWindowHeightProposalOk;
			UpdateLayout();
			lastDragLocation = locationClient;
		}

		public bool IsDraggingDragLine()
		{
			if (dragLineTimer == null)
				return false;
			return dragLineTimer.Enabled;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			IManager selectedManager = fftView.GetSelectedIManager();
			// 257 is WM_KEYUP; the Space release is forwarded once per spaceDownSent.
			if (spaceDownSent && msg.Msg == 257 && ((keyData & Keys.KeyCode) == Keys.Space))
			{
				allSlavesManager.SpectrumManager.SpaceUp();
				spaceDownSent = false;
			}
			// 256 is WM_KEYDOWN. Delete over the spectrum graph or the main chart becomes
			// DeleteDown on that manager and is kept from the selected manager; every other
			// key-down goes to the selected manager.
			if (msg.Msg == 256)
			{
				bool aSlaveIsShowingACursorLine = allSlavesManager.SpectrumManager.GraphVisible;
				bool mainManagerIsShowingACursorLine = !manager.LayoutManager.MainWindowInvisible;

				bool delete = (keyData & Keys.KeyCode) == Keys.Delete;
				bool control = (keyData & Keys.Control) == Keys.Control;

				bool newLinesForSelectedManager = true;
				
				if (aSlaveIsShowingACursorLine || mainManagerIsShowingACursorLine) //if there are any visible cursorlines
				{
					if (control || (delete && !control)) //if control/delete is pressed
					{
						// Focusing the spectrum chart sends the following key events through it.
						if ((control || delete) && allSlavesManager.SpectrumManager.MouseIsInGraphBounds())
						{
								//make sure all events go through the graph
							allSlavesManager.SpectrumManager.Chart.Focus();
							if (delete) //makes the deletion of spectral lines work with key
							{
								allSlavesManager.SpectrumManager.DeleteDown();
								newLinesForSelectedManager = false;
							}
						}
						if (delete)
						{
							// Checked independently of the spectrum graph test, using the cursor
							// converted to main-chart coordinates.
							if (manager.Chart.ClientRectangle.Contains(manager.Chart.PointToClient(Cursor.Position)))
							{
								manager.DeleteDown();
								newLinesForSelectedManager = false;
							}
						}
					}
				}
				if (newLinesForSelectedManager && selectedManager != null)
				{
					// WParam carries the bare virtual key without the modifier bits that keyData
					// has; a true result consumes the key.
					bool res = selectedManager.ProcessKeyDown((Keys)msg.WParam);
					if (res)
						return res;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Key stepping on both managers also stops on key-up in ProcessKeyPreview and on a real
		/// mouse leave.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			manager.StopKeyStepTimers();
			allSlavesManager.StopKeyStepTimers(null);
		}

		/// <summary>
		/// On every key-up the selected manager gets ProcessKeyUp. The main manager's timers stop
		/// unless it is the selected one, and the slaves manager is passed the selected manager.
		/// The key is never consumed here.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message msg)
		{
			IManager selectedManager = fftView.GetSelectedIManager();
			
			if (selectedManager != null && msg.Msg == 257)
			{
				selectedManager.ProcessKeyUp((Keys)msg.WParam);
				if (!ReferenceEquals(selectedManager, manager))
				{
					manager.StopKeyStepTimers();
				}
				allSlavesManager.StopKeyStepTimers(selectedManager);
			}
			return base.ProcessKeyPreview(ref msg);
		}

		protected override void OnNotifyMessage(Message m)
		{
			base.OnNotifyMessage(m);
			// parent notify for left & right button down
			if (m.Msg == 0x0210 && (m.WParam.ToInt32() == 513 || m.WParam.ToInt32() == 516))
			{
                // get mouse coordinates
			    int x = m.LParam.ToInt32() & 65535;
                int y = m.LParam.ToInt32() >> 16;

                fftView.MouseClickMethod(x, y);
			}
		}

		public bool ContainsMouseCursor()
		{
			// Uses the live cursor, so it is valid outside mouse events.
			Point posMouse = PointToClient(Cursor.Position);
			return ClientRectangle.Contains(posMouse);
		}
		
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Outside the main manager's bounds, the wheel goes to the slaves with the point
			// converted through screen coordinates into scroll panel coordinates.
			if (manager.Bounds.Contains(e.Location))
				manager.HandleMouseWheel(e.Delta);
			else
			{
				Point locationManualScrollPanel = ScrollPanel.PointToClient(PointToScreen(e.Location));
				allSlavesManager.ProcessMouseWheel(e.Delta, locationManualScrollPanel);
			}
			base.OnMouseWheel(e);
		}

		/// <summary>
		/// Works because the constructor sets AllowDrop; enter, over and drop are all forwarded to
		/// the main manager's legend handlers.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			manager.OnDragEnterFromLegend(drgevent);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			manager.OnDragDropFromLegend(drgevent, null);
		}

		protected override void OnDragOver(DragEventArgs drgEvent)
		{
			base.OnDragOver(drgEvent);
			manager.OnDragOverFromLegend (drgEvent);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (e.Button == MouseButtons.Right)
			{
				// A new one-item menu is built on each right click. It is disabled while the view
				// is locked, and its Tag carries the item the slaves manager picks for the click
				// location.
				ToolStripMenuItem tsmi = new ToolStripMenuItem(Properties.Resources.Properties + "...", Properties.Resources.prop, manager.OnShowProperties);
				{
					tsmi.Enabled = !manager.View.Locked;
					tsmi.Tag = allSlavesManager.GetItemToSelectInPreferences(e.Location);
				};
				new ContextMenuStrip
				{
					Items =  {tsmi}
				}.Show(PointToScreen(e.Location));
			}

			// Stopping the timer first means no tick runs after release; the final update uses the
			// release point.
			if (IsDraggingDragLine())
			{
				if (dragLineTimer != null)
					dragLineTimer.Stop();
				ChangeChartBoundsWhileDragging(e.Location);
				Cursor = Cursors.Default;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A drag starts only for a left click on the splitter when no slave drag is under way;
			// the timer then drives it.
			if (!IsDraggingDragLine())
			{
				if (e.Button == MouseButtons.Left && MouseOverDragLine(e.Location) && !allSlavesManager.IsDragging())
				{
					if (dragLineTimer != null)
						dragLineTimer.Start();
				}
			}

            // Every click is forwarded, as child clicks are via OnNotifyMessage.
            fftView.MouseClickMethod(e.X, e.Y);

		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			DragOnMouseMoveHelpMethod(e.Button == MouseButtons.Left, e.Location);
		}

		private void DragOnMouseMoveHelpMethod(bool buttonLeft, Point mouseLocation)
		{
			// The gripper test needs AllSlavesControl coordinates, so the point goes through
			// screen coordinates.
			Point mouseLocationForAllSlavesScrollPanel = allSlavesManager.AllSlavesControl.PointToClient(PointToScreen(mouseLocation));

			if ( MouseOverDragLine(mouseLocation) && !IsDraggingDragLine() && !allSlavesManager.MouseIsInGripperRegion(mouseLocationForAllSlavesScrollPanel) )
			{
					Cursor = Cursors.SizeNS;
					return;
			}
			// Resets the resize cursor except during a left-button splitter drag, so the cursor
			// keeps its shape while dragging.
			if( !(IsDraggingDragLine() && buttonLeft ) && Cursor == Cursors.SizeNS)
					Cursor = Cursors.Default;
		}

		/// <summary>
		/// With collapsing supported, the right 60 px are excluded, e.g. Bounds.Right 500 rejects x
		/// above 440. Then |y − line| &lt; 2 (SplitterDistance / 2 in integer math) counts as on
		/// the line, which sits mid-gap.
		/// </summary>
		protected bool MouseOverDragLine(Point location)
		{
			if (!dragLinePointLeft.Equals(Point.Empty))
			{
				int collapseAndDragDistance = CollapseAndDragDistance;
				if (fftView.GetSlaveCollapsingSupported())
				{
					if (Bounds.Right - collapseAndDragDistance < location.X)
						return false;
				}
				if (Math.Abs(location.Y - dragLinePointLeft.Y) < SplitterDistance / 2)
					return true;
				return false;
			}
			return false;
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
		}

		/// <summary>
		/// MouseLeave also fires when the cursor enters a child, so the real-leave check tests the
		/// cursor position; the cursor is not reset while either kind of drag is active.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			CheckAndActUponRealMouseLeave();
			if(!fftView.IsDraggingDragLine() && !allSlavesManager.IsDragging() )
				if (Cursor == Cursors.SizeNS) 
					Cursor = Cursors.Default;
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Acts only when the cursor is outside the client area. It is run by this control's
		/// MouseLeave and by every hooked descendant's MouseLeave.
		/// </summary>
		private void CheckAndActUponRealMouseLeave()
		{
			Point posMouse = PointToClient(Cursor.Position);
			if (!ClientRectangle.Contains(posMouse))
			{
				if (Cursor == Cursors.SizeNS)
					Cursor = Cursors.Default;
				manager.StopKeyStepTimers();
				allSlavesManager.OnMouseReallyLeftView();
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			SubscribeEvents(e.Control);
			base.OnControlAdded(e);
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			UnsubscribeEvents(e.Control);
			base.OnControlRemoved(e);
		}

		/// <summary>
		/// Hooks the control and all current descendants; ControlAdded on any of them hooks later
		/// additions the same way, and UnsubscribeEvents mirrors this on removal.
		/// </summary>
		private void SubscribeEvents (Control control)
		{
			control.MouseLeave += control_MouseLeave;
			control.ControlAdded += control_ControlAdded;
			control.ControlRemoved += control_ControlRemoved;
			foreach (Control child in control.Controls)
			{
				SubscribeEvents(child);
			}
		}

		private void UnsubscribeEvents(Control control)
		{
			control.MouseLeave -= control_MouseLeave;
			control.ControlAdded -= control_ControlAdded;
			control.ControlRemoved -= control_ControlRemoved;
			foreach (Control child in control.Controls)
			{
				UnsubscribeEvents(child);
			}
		}

		private void control_ControlAdded(object sender, ControlEventArgs e)
		{
			SubscribeEvents(e.Control);
		}

		private void control_ControlRemoved(object sender, ControlEventArgs e)
		{
			UnsubscribeEvents(e.Control);
		}

		void control_MouseLeave(object sender, EventArgs e)
		{
			CheckAndActUponRealMouseLeave();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Layout waits for the timer tick instead of running on every resize event.
			if (resizeTimer != null)
				resizeTimer.Start();
		}

        private void resizeTimer_Tick(object sender, EventArgs e)
	    {
	        try
	        {
                if (resizeTimer == null) return;
                // Stopping at once makes each tick one-shot.
                resizeTimer.Stop();
                // Skipped during printing; PostPrint lays out afterwards.
                if (Printing) return;
                // A zero width or height (e.g. before first sizing) would give a zero initial
                // height, so layout waits.
                if (ClientRectangle.Width * ClientRectangle.Height > 0)
                {
                    if (bInitMainWindowHeightOnFirstResize)
                    {
                        mainWindowHeight = 0;
                        bInitMainWindowHeightOnFirstResize = false;
                    }

                    DoGeneralLayout();
                }
	        }
	        catch (Exception ex)
	        {	
                qualeliaLogger.DebugFormat("Message: resizeTimer_Tick");
                qualeliaLogger.Log(ex);
	        }
	    }

	    /// <summary>
	    /// Half the current height, e.g. 400 gives 200.
	    /// </summary>
	    public int GetInitialMainWindowHeight()
		{
			return Height / 2;
		}

		/// <summary>
		/// Without slaves the main view gets the full Height. With slaves and no height set, half
		/// the height is stored via the clamping setter. Example: Height 400 and mainWindowHeight 0
		/// give main 200, panel top 204, panel height 196, splitter line y 202.
		/// </summary>
		public void DoGeneralLayout()
		{
			bool allSlavesManagerGetNumberOfActiveSlaves = allSlavesManager.GetNumberOfActiveSlaves() > 0;

			int screenHeight = mainWindowHeight;

			//in the event that there are no active slaves
			//the mainwindow should be maximized
			if (!allSlavesManagerGetNumberOfActiveSlaves)
			{
				screenHeight = Height;
			}
			else if (mainWindowHeight <= 0)
			{
				int newMainWindowHeight = GetInitialMainWindowHeight();
				if (newMainWindowHeight > 0)
				{
					MainWindowHeight = newMainWindowHeight;
					screenHeight = mainWindowHeight;
				}
			}
			screenHeight = Math.Min(screenHeight, Height);
			
			// MAIN VIEW
			fftView.Visible = false;
			// Sub-controls are turned off during resizing and turned on afterwards only when the
			// view is active.
			manager.VisualizeSubControls(false);
			fftView.Location = new Point(0,0);
			Size fftViewSize = fftView.ClientSize;
			// A hidden main window keeps only the toolbar's height.
			fftViewSize.Height = Math.Max(0, manager.LayoutManager.MainWindowInvisible ? toolbar.Height : screenHeight);

			int bottomAllSlavesScrollPanel = fftViewSize.Height + SplitterDistance + ClientRectangle.Top;

			int heightAllSlavesScrollPanel = Math.Max(0, ClientRectangle.Bottom - bottomAllSlavesScrollPanel);

			int offset = 0;
			if (ScrollPanel != null)
			{
				// The main view is narrowed by the right offset the scroll panel reports for its
				// height; the panel itself spans the full width.
				offset = ScrollPanel.RightOffsetNeeded(heightAllSlavesScrollPanel, Printing);
			}
			fftViewSize.Width = Math.Max(0, Width - offset);
			fftView.Size = fftViewSize;
			fftView.Visible = true;
			manager.VisualizeSubControls(fftView.Active);

			//ALL SLAVES view
			allSlavesScrollPanel.Visible = false;
			allSlavesControl.Visible = false;

			if(allSlavesManagerGetNumberOfActiveSlaves)
			{
				allSlavesScrollPanel.Location = new Point(0, bottomAllSlavesScrollPanel);
				Size all = allSlavesScrollPanel.ClientSize;
				all.Height = Math.Max(0, ClientRectangle.Bottom - allSlavesScrollPanel.Location.Y);
				all.Width = Width;
				allSlavesScrollPanel.Size = all;

				// Plus 2 puts the hit line in the middle of the 4 px gap.
				int yLocation = fftViewSize.Height + 2;

				//position of draglines
				dragLinePointLeft = new Point(0, yLocation);
			}
			else
			{
				dragLinePointLeft = Point.Empty;
			}

			// Visibility is set after positioning; the slave control shows only for an active
			// view.
			allSlavesScrollPanel.Visible = allSlavesManagerGetNumberOfActiveSlaves;
			allSlavesControl.Visible = allSlavesManagerGetNumberOfActiveSlaves && fftView.Active;
			if (fftView.Active)
				allSlavesManager.VisualizeSubControls();

			// do the general work for subviews
			fftView.DoLayoutMainwindow();
			fftView.DoLayoutAllManagers();
		}

		#region IPrintable Members

		public Size PixelSize
		{
			get { return ClientSize; }
		}

		/// <summary>
		/// Gives a maximized-view entry, a main-window entry and one entry per active slave keyed
		/// by its Id; these commands later reach PrintTo.
		/// </summary>
		public List<PrintObject> GetPrintableObjects()
		{
			List<PrintObject> allObjects = new List<PrintObject>();

			// add object for maximized view
            PrintObject po = new PrintObject(PrintCommand.MaximizedView, Guid.Empty, fftView.Name);
			allObjects.Add(po);

			// add object for main window
			PrintObject po2 = new PrintObject(PrintCommand.MainWindow, Guid.Empty, "Main window");
			allObjects.Add(po2);

			foreach (SlaveManagerBase manager in allSlavesManager.ActiveSlaves)
			{
				PrintObject poSlave = new PrintObject(PrintCommand.SlaveWindow, manager.Id, manager.GetDisplayName(false));
				allObjects.Add(poSlave);
			}

			return allObjects;
		}

        /// <summary>
        /// Lets PostPrint unpause only if PrintTo did the pausing.
        /// </summary>
        private bool bPausedBeforePrinting = false;

        /// <summary>
        /// The main share is hMain / (hSlaves + hMain): main 200 and panel 200 on a 600 px page
        /// give 300 and 300. MainWindow forces share 1 and no slaves, MaximizedView keeps the
        /// ratio, and other commands give 0, so only slaves print.
        /// </summary>
        protected override void PrintTo(Graphics printGfx, Rectangle printRect, PrintCommand printCommand, object[] printCommandInfo)
        {
	        try
	        {
		        base.PrintTo(printGfx, printRect);
		        // when printRect is too small, don't print anything
		        if (printRect.Height < 10 || printRect.Width < 10) return;

		        // switch to printing resources
		        manager.UsePrintResources = true;

		        if (printCommand != PrintCommand.MaximizedView)
			        fftView.DisableLeftWidthBeforePrinting();

		        // fill all with background colour
		        printGfx.FillRectangle(manager.ResourceManager.ManagedBrush(manager.Res.backColor, false), printRect);

		        bPausedBeforePrinting = manager.Paused;
		        if (!bPausedBeforePrinting) manager.Pause();

		        bool slaveControlVisible = allSlavesManager.GetNumberOfActiveSlaves() > 0;
		        double heightMainWindow = (manager.LayoutManager.MainWindowInvisible 
			        ? 0 
			        : (slaveControlVisible
				        ? mainWindowHeight
				        : fftView.Height));

		        double firstSlaveManagerHeight = allSlavesManager.GetNumberOfActiveSlaves() > 0
			        ? allSlavesManager.ScrollPanel.Height
			        : 0;
		        
		        // Without slaves the denominator would be zero, so the main height becomes the
		        // page height and the share 1; a hidden main window with slaves keeps 0, so the
		        // share is 0.
		        if (heightMainWindow <= 0 && (firstSlaveManagerHeight <= 0 || !manager.LayoutManager.MainWindowInvisible))
		            heightMainWindow = printRect.Height;

		        double nominalPartFirstSlaveManager = heightMainWindow / (firstSlaveManagerHeight + heightMainWindow);

		        if (printCommand == PrintCommand.MainWindow)
			        nominalPartFirstSlaveManager = 1;
		        else if (printCommand != PrintCommand.MaximizedView)
			        nominalPartFirstSlaveManager = 0;

		        int heightFirstPrintRegion = (int)Math.Round(nominalPartFirstSlaveManager * printRect.Height);
		        int heightSecondPrintRegion = printRect.Height - heightFirstPrintRegion;

		        int numberOfSlavesToPrint = allSlavesManager.GetNumberOfActiveSlaves();
		        if (printCommand == PrintCommand.MainWindow)
			        numberOfSlavesToPrint = 0;
		        
		        if (!manager.LayoutManager.MainWindowInvisible && nominalPartFirstSlaveManager > 0)
				{
					// The main region is narrowed as in DoGeneralLayout, but the offset is
					// computed for the slave region's print height.
					int offsetDueToScrollPanel = (ScrollPanel == null || !slaveControlVisible)
                        ? 0
                        : ScrollPanel.RightOffsetNeeded(heightSecondPrintRegion, true);

					int firstPrintRegionWidth = Math.Max(0, printRect.Width - offsetDueToScrollPanel);

			        Rectangle mainRectangle = new Rectangle(new Point(0, 0), 
				        new Size(firstPrintRegionWidth, heightFirstPrintRegion));
			        fftView.Print(printGfx, mainRectangle);
		        }
		        if (numberOfSlavesToPrint > 0)
		        {
			        Rectangle allSlaveRectangle = new Rectangle(new Point(0, heightFirstPrintRegion),
				        new Size(printRect.Width, heightSecondPrintRegion));
			        // The slaves get the remaining strip at full width, along with the command and
			        // info identifying which slave to print.
			        allSlavesManager.Print(printGfx, allSlaveRectangle, printCommand, printCommandInfo);
		        }
		        manager.UsePrintResources = false;

		        if (printCommand != PrintCommand.MaximizedView)
			        fftView.ReEnableLeftWidthAfterPrinting();
	        }
	        catch (Exception ex)
	        {
		        qualeliaLogger.DebugFormat("Exception thrown during printing of the fft view.");
		        qualeliaLogger.Log(ex);
	        }
        }

		/// <summary>
		/// Prints nothing without a spectrum manager; otherwise prints the maximized view.
		/// </summary>
		protected override void PrintTo(Graphics printGfx, Rectangle printRect)
		{
			if (allSlavesManager.SpectrumManager == null)
				return;

			PrintTo(printGfx, printRect, PrintCommand.MaximizedView, new object[]{Guid.Empty});
		}

		/// <summary>
		/// Restores the screen layout after print sizing, then unpauses if PrintTo paused, then
		/// repaints.
		/// </summary>
		protected override void PostPrint()
		{
            try
            {
	            DoGeneralLayout();

	            if (!bPausedBeforePrinting)
					manager.UnPause(false);

	            fftView.FullInvalidate();
            }
	        catch (Exception)
		        {
			    throw;
		    }
		}

		#endregion

		#region IPrintableOffline members

		/// <summary>
		/// Created on the first OfflineCalculationsStarted; animates the label every 600 ms.
		/// </summary>
		private Timer offlineCalcTimer;
		/// <summary>
		/// Dot count cycling 0, 1, 2, 3, 0.
		/// </summary>
		private int calculatingTimerStep;

		/// <summary>
		/// Moves the toolbar from fftView into this container so it stays visible while fftView is
		/// hidden. The label is created once, and the tick is called directly so the text is set
		/// before the first interval.
		/// </summary>
		public void OfflineCalculationsStarted()
		{
			if (fftView.Controls.Contains(fftView.Toolbar))
				fftView.Controls.Remove(fftView.Toolbar);
			if (!Controls.Contains(fftView.Toolbar))
				Controls.Add(fftView.Toolbar);

			fftView.Visible = false;
			allSlavesScrollPanel.Visible = false;

			if (offlineCalcTimer == null)
			{
				offlineCalcTimer = new Timer();
				offlineCalcTimer.Tick += offlineCalcTimer_Tick;
				offlineCalcTimer.Interval = 600;
			}

			if (calculationLabel == null)
			{
				calculationLabel = new Label();
				calculationLabel.Text = Properties.Resources.Calculating;
				calculationLabel.TextAlign = ContentAlignment.MiddleCenter;
				if(!Controls.Contains(calculationLabel))
					Controls.Add(calculationLabel);
			}
			offlineCalcTimer_Tick(null, null);
			calculationLabel.Visible = true;
			UpdateCalculationLabelPosition();
			offlineCalcTimer.Start();
		}

		private void UpdateCalculationLabelPosition()
		{
			if (calculationLabel == null)
				return;
			// The label fills the area under the toolbar when the toolbar is visible.
			int top = fftView.Toolbar.Visible ? fftView.Toolbar.Height : 0;
			calculationLabel.Top = top;
			calculationLabel.Left = 0;
			calculationLabel.Height = Height - top;
			calculationLabel.Width = Width;
		}

		public void OfflineCalculationsAlmostFinished()
		{
			if (calculationLabel != null)
			{
				calculationLabel.Text = Properties.Resources.CalculatingFinishing;
				// Update repaints at once instead of waiting for the message loop.
				calculationLabel.Update();
			}
		}

		/// <summary>
		/// Does nothing if offline calculations never started; moves the toolbar back, and the
		/// layout shows the views again.
		/// </summary>
		public void OfflineCalculationsFinished()
		{
			if (offlineCalcTimer == null)
				return;
			offlineCalcTimer.Stop();
			if (Controls.Contains(fftView.Toolbar))
				Controls.Remove(fftView.Toolbar);
			if (!fftView.Controls.Contains(fftView.Toolbar))
				fftView.Controls.Add(fftView.Toolbar);

			if (calculationLabel != null)
				calculationLabel.Visible = false;

			DoGeneralLayout();
		}

		/// <summary>
		/// Shows the dots for the step before incrementing, so successive ticks add 0, 1, 2, 3,
		/// then 0 dots again.
		/// </summary>
		private void offlineCalcTimer_Tick(object sender, EventArgs e)
		{
			if (calculationLabel == null)
				return;
			int step_prev = calculatingTimerStep;

			string s = Properties.Resources.Calculating;

			for (int i = 0; i < step_prev; ++i)
				s += ".";

			calculationLabel.Text = s;
			calculatingTimerStep++;
			if (calculatingTimerStep > 3)
				calculatingTimerStep = 0;
		}

		#endregion

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if(fftView!=null)
				fftView.TryToSelectOneGraph();
		}

	    #region IPrintable Members

	    /// <summary>
	    /// Both explicit interface methods forward to the CustomPrintControl Print overloads.
	    /// </summary>
	    void IPrintableOffline.Print(Graphics printGfx, Rectangle printRect, PrintCommand printCommand, object[] printCommandInfo)
	    {
	        base.Print(printGfx, printRect, printCommand, printCommandInfo);
	    }

	    void IPrintable.Print(Graphics printGfx, Rectangle printRect)
        {
            base.Print(printGfx, printRect);
        }

	    #endregion
	}
}
