/*
 * Hosts a scope display as a WinForms control: a toolbar and an overview strip across the top, a
 * status picture at the top right, and a horizontal split panel with the ScopeManager chart above
 * the ScopeSignalGrid. Most view, persistence and drag calls are forwarded to the manager, which
 * the overview and grid are built on. DoLayout places the children and reruns after debounced
 * resizes, XML loads and splitter double-clicks. ShowProperties edits a fresh copy of the
 * manager's settings and applies it back on save.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.View.selleTro.Properties;
using System.Collections.Generic;
using qualelia.Client.Data;
using System.ComponentModel;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Summary description for ScopeView.
	/// </summary>
	[ToolboxItem(false)]
	class ScopeView : Control, IMultiSourceView, IViewWithProperties2
	{
		private IViewHost host;
		
		private string title = Properties.Resources.ScopeView;

		private ToolTip toolTip;
		private ToolStrip toolBar;
		private ScopeOverview overview;

		/// <summary>
		/// While true, DoLayout sizes the splitter so the signal grid gets its desired height; a
		/// splitter drag clears it and a double-click sets it again.
		/// </summary>
		private bool splitterAutoSizes;

		private SplitContainer splitter;
		private ScopeManager manager;
		private ScopeSignalGrid signalGrid;
		private PictureBox statePicBox;

		/// <summary>
		/// Debounces resizing: OnResize starts it only if stopped and the tick stops it before
		/// laying out, so resizes within 100 ms cause one layout.
		/// </summary>
		private Timer resizeTimer;
		private ContextMenuStrip menu;
		private bool mousePressed;

		public const string PluginViewType = "ScopeView";

		private bool bLocked = false;
		private bool bHidden = false;

		private bool bAllowInteraction = true;

		public ScopeView(bool plrHost, IViewHost host)
		{
			this.host = host;
			
            resizeTimer = new Timer();
			resizeTimer.Interval = 100;
			resizeTimer.Tick += new EventHandler(resizeTimer_Tick);
						
			toolBar = new ToolStrip();
			toolBar.AutoSize = true;
			toolBar.Dock = DockStyle.None;
			toolBar.Location = new System.Drawing.Point(0, 0);
			toolBar.GripStyle = ToolStripGripStyle.Hidden;
            toolBar.ImageScalingSize = Resources.ToolbarImages.ImageSize;

			// Created before the toolbar visibility, overview and signal grid are set up, because
			// the first is read from its general settings and the others take it.
			manager = new ScopeManager(this, plrHost);
			manager.Dock = DockStyle.Fill;
			toolBar.Visible = manager.GeneralSettings.showToolbar;

			overview = new ScopeOverview(manager);
			signalGrid = new ScopeSignalGrid(manager);
			signalGrid.Control.Dock = DockStyle.Fill;

			splitter = new SplitContainer();
			splitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
			splitter.Panel1MinSize = 50;
			splitter.Panel2MinSize = 25;
			splitter.SplitterWidth = 2;
			splitterAutoSizes = true;
			splitter.MouseDown += new MouseEventHandler(splitter_MouseDown);
			splitter.MouseMove += new MouseEventHandler(splitter_MouseMove);
			splitter.MouseUp += new MouseEventHandler(splitter_MouseUp);
			splitter.MouseDoubleClick += new MouseEventHandler(splitter_MouseDoubleClick);

			statePicBox = new PictureBox();
			statePicBox.BackColor = System.Drawing.Color.Transparent;
			statePicBox.SizeMode = PictureBoxSizeMode.AutoSize;
			statePicBox.Image = Resources.StateScanImages.Images[0];

			SuspendLayout();
			toolTip = new ToolTip();
			toolTip.IsBalloon = true;
			toolTip.InitialDelay = 1000;
			toolTip.SetToolTip(statePicBox, Properties.Resources.StatusIndication);

			splitter.Panel1.Controls.Add(manager);
			splitter.Panel2.Controls.Add(signalGrid.Control);

			this.Controls.Add(toolBar);
			this.Controls.Add(overview);
			this.Controls.Add(statePicBox);
			this.Controls.Add(splitter);
			
			UpdateActiveState(); // Hides some of the child controls if needed
			DoLayout();
			ResumeLayout();

			MinimumSize = new Size(150, 150);
		}

		#region UI event handling
		private void splitter_MouseDown(object sender, MouseEventArgs e)
		{
			mousePressed = true;
		}

		/// <summary>
		/// A move with the button held counts as a drag and ends automatic sizing.
		/// </summary>
		private void splitter_MouseMove(object sender, MouseEventArgs e)
		{
			if (mousePressed)
				splitterAutoSizes = false;
		}

		/// <summary>
		/// Each release ends the press; a right-button release opens the context menu, created once
		/// and refilled each time with a Properties item that is disabled while Locked.
		/// </summary>
		private void splitter_MouseUp(object sender, MouseEventArgs e)
		{
			mousePressed = false;

			if (e.Button != MouseButtons.Right)
				return;

			if (menu == null)
				menu = new ContextMenuStrip();

			menu.Items.Clear();
			ToolStripMenuItem item = new ToolStripMenuItem(
				Properties.Resources.Properties + "...",
				Properties.Resources.properties_small,
				new EventHandler(OnShowProperties));
			item.Enabled = !Locked;
			menu.Items.Add(item);

			menu.Show(PointToScreen(e.Location));
		}

		private void splitter_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			splitterAutoSizes = true;
			DoLayout();
		}
		#endregion

		#region IView Members
		public Control MainControl
		{
			get { return this; }
		}

		public string ViewType
		{
			get { return PluginViewType; }
		}

		public string ViewName
		{
			get { return title; }
			set { title = value; }
		}

		public bool Locked
		{
			get { return bLocked; }
			set
			{
				bLocked = value;
				UpdateToolbar();
			}
		}

		public bool Hidden
		{
			get { return bHidden; }
			set
			{
				bHidden = value;
				if (!IsDisposed) DoLayout();
			}
		}

		public bool Realtime
		{
			get { return manager.TriggerEnabled; }
			set { if (manager.TriggerEnabled != value) manager.TriggerEnabled = value; }
		}

		/// <summary>
		/// Interval reported through UpdateTime; ShowProperties raises it to 250 ms while its
		/// dialog is open and then restores 50 ms.
		/// </summary>
		private TimeSpan updateSpan = TimeSpan.FromMilliseconds(50);
		public TimeSpan UpdateTime
		{
			get { return updateSpan; }
		}

		public void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			manager.AdvanceTime(advanceInfos);
		}
		public void AdvanceTime(long timeRef, bool bTimeResync)
		{
        }


		private bool bDragPlay;

		/// <summary>
		/// Curve count at drag start, compared at the end to detect curves added or removed by the
		/// drop.
		/// </summary>
		private int preDragCount;

		public void HandleBeginDrag()
		{
            preDragCount = manager.AxisCurveManager.Curves.Count;
			bDragPlay = manager.TriggerEnabled;
			manager.TriggerEnabled = false;
		}

		/// <summary>
		/// Triggering resumes if it ran before the drag or the curve count changed: 3 curves at the
		/// start and 4 at the end turn it on even if it was paused.
		/// </summary>
		public void HandleEndDrag()
		{
            manager.TriggerEnabled = bDragPlay || !(preDragCount == manager.AxisCurveManager.Curves.Count);
		}

		public event EventHandler BeginDrag;
		public event EventHandler EndDrag;
		public void RaiseBeginDrag()
		{
			HandleBeginDrag();
			if (BeginDrag != null)
				BeginDrag(this, EventArgs.Empty);
		}
		public void RaiseEndDrag()
		{
			HandleEndDrag();
			if (EndDrag != null)
				EndDrag(this, EventArgs.Empty);
		}

		public void OnChannelsUpdated()
		{
			manager.OnChannelsUpdated();
		}
		
		public void SaveToXml(System.Xml.XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement(PluginViewType);
			manager.SaveToXml(xmlOut);
			signalGrid.SaveToXml(xmlOut);
			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// Expects the parent of a ScopeView element, read in the order SaveToXml writes;
		/// afterwards the overview, grid and layout are recomputed for the loaded settings.
		/// </summary>
		public void LoadFromXml(System.Xml.XmlNode xmlIn)
		{
			xmlIn = xmlIn[PluginViewType];
			manager.LoadFromXml(xmlIn);
			signalGrid.LoadFromXml(xmlIn);
			overview.CalcAll(true);
			signalGrid.UpdateAll();
			DoLayout();
		}

        /// <summary>
        /// Ignored when the manager disallows signal changes or the host has no channel parser;
        /// only Analog and Digital ids become curves.
        /// </summary>
        public void AddChannel(string id)
        {
            if (!manager.AllowChangeSignals || ChannelParser == null)
                return;

            ChannelType type = ChannelParser.GetChannelType(id);
            if (type == ChannelType.Analog || type == ChannelType.Digital)
                manager.AxisCurveManager.AddCurve(id);
        }

        public void GetChannels(List<string> channels)
        {
            foreach (var curve in manager.AxisCurveManager.Curves)
                channels.Add(curve.Id);
        }
		#endregion

		/// <summary>
		/// Used to allow operations other than dragging 'n' dropping of signals.
		/// </summary>
		public bool AllowInteraction
		{
			// False only when interaction is off and the view is Locked; UpdateToolbar disables
			// the toolbar in that case or when the manager is inactive.
			get { return bAllowInteraction || !bLocked; }
			set
			{
				bAllowInteraction = value;
				UpdateToolbar();
			}
		}

		public void UpdateToolbar()
		{
			if (toolBar == null)
				return;
			
			if (!bAllowInteraction && bLocked || !manager.Active)
			{
				toolBar.Enabled = false;
				return;
			}
			toolBar.Enabled = true;
		}

        #region IViewWithProperties2 Members

        /// <summary>
        /// Working copy edited by the settings pages and applied on save; each ShowProperties call
        /// disposes the previous copy's resources and replaces it.
        /// </summary>
        private ScopeManagerSettings propertiesSettings = null;
        private object propCaller = null;

        public void ShowProperties(System.Windows.Forms.IWin32Window parent)
        {
            if (BeforePropertiesShown != null)
                BeforePropertiesShown(null, this);

            if (propertiesSettings != null)
                propertiesSettings.resourcesSettings.Dispose();

            propertiesSettings = manager.CreateSettings();

            GenericViewProperties objProps = new GenericViewProperties();

            // Each page lambda reads this.propertiesSettings when it runs, not when the node is
            // added.
            var node = objProps.AddNode(Properties.Resources.ScopeView, Properties.Resources.scope_small,
                null, () => new Settings.ControlMain(false, false, this.propertiesSettings), false);

            if (this.PropertiesShown != null)
                this.PropertiesShown(node, this);

            var nodeSig = objProps.AddNode(Properties.Resources.Signals, Properties.Resources.signals_small,
                node, () => new Settings.ControlSignals(false, this.propertiesSettings, Host), false);

            var nodeBase = objProps.AddNode(Properties.Resources.BaseAxis, Properties.Resources.x_axis,
                node, () => new Settings.ControlAxisBase(false, this.propertiesSettings.axisBaseSettings, Host), false);

            IViewPreferencesNode nodeValue = null;
            // Index of the calling value axis among the manager's value axes, or 0 when the caller
            // is not a value axis.
            int yIndex = propCaller is AxisValue ? this.manager.AxisCurveManager.ValueAxes.IndexOf(propCaller as AxisValue) : 0;
            // Added only when value axes exist, so nodeValue stays null otherwise.
            if (this.propertiesSettings.axisValueSettingsList.Count > 0)
                nodeValue = objProps.AddNode(Properties.Resources.ValueAxes, Properties.Resources.y_axis,
                    node, () => new Settings.ControlAxisValue(false, this.propertiesSettings, yIndex), false);

            var nodeTrigger = objProps.AddNode(Properties.Resources.Trigger, Properties.Resources.trigger_small,
                node, () => new Settings.ControlTrigger(false, this.propertiesSettings, ChannelParser), false);

            node.Nodes.Add(new UserInteractionPropertiesNode(this.propertiesSettings.userInteractionSettings));
            node.Nodes.Add(new PrintPropertiesNode((PrintColorSettings)this.propertiesSettings.printSettings));
            var dialog = new ViewPropertiesForm(objProps);

            // The caller picks the starting page; with no matching caller, such as the splitter
            // menu item, which this class creates without a Tag, no page is selected here.
            if (propCaller is AxisBase)
                dialog.SelectNode(nodeBase);
            else if (propCaller is AxisValue)
                dialog.SelectNode(nodeValue);
            else if (propCaller is ScopeTrigger)
                dialog.SelectNode(nodeTrigger);
            else if (propCaller is ScopeSignalGrid)
                dialog.SelectNode(nodeSig);

            // Save is handled only while the dialog is open; the removal below matches this
            // handler by method and target.
            objProps.Save += new EventHandler(OnApplyProperties);

            updateSpan = TimeSpan.FromMilliseconds(250);
            dialog.ShowDialog(parent);
            dialog.Dispose();
            updateSpan = TimeSpan.FromMilliseconds(50);

            objProps.Save -= new EventHandler(OnApplyProperties);
        }

        /// <summary>
        /// Event handler for context menu
        /// </summary>
        public void OnShowProperties(object sender, EventArgs e)
        {
            // The clicked item's Tag becomes the caller for page selection and is cleared after
            // the modal dialog closes.
            propCaller = (sender as ToolStripMenuItem).Tag;
            ShowProperties(this.FindForm());
            propCaller = null;
        }

        /// <summary>
        /// Applies current settings to the scope manager.
        /// </summary>
        private void OnApplyProperties(object sender, EventArgs e)
        {
            // Skipped once the manager is disposed; listeners are notified only after the manager
            // has applied the copy.
            if (this.manager.IsDisposed)
                return;

            this.manager.ApplySettings(this.propertiesSettings);

            if (PropertiesApplied != null)
                PropertiesApplied(null, this);
        }

        /// <summary>
        /// Raised before properties object is created. 
        /// Allows an IView to register its objects before they are used.
        /// </summary>
        public event DynamicPropertiesEventHandler BeforePropertiesShown;

        /// <summary>
        /// Raised when properties are shown. 
        /// Allows an IView to register its objects before they are used.
        /// </summary>
        public event DynamicPropertiesEventHandler PropertiesShown;

        /// <summary>
        /// Raised when properties are applied
        /// </summary>
        public event DynamicPropertiesEventHandler PropertiesApplied;

        #endregion

        #region IPrintable Members

        public System.Drawing.Size PixelSize
        {
            get { return this.ClientSize; }
        }

        /// <summary>
        /// Scales each part's height from its on-screen size, draws the signal grid at the bottom
        /// and, only while the manager is active, the overview and chart above it.
        /// </summary>
        public void Print(System.Drawing.Graphics printGfx, System.Drawing.Rectangle printRect)
        {
            manager.UsePrintResources = true;

            printGfx.FillRectangle(manager.Res.backBrush, printRect);
            ProportionalPrintLayout printLayout = new ProportionalPrintLayout(this.ClientRectangle, printRect);

            int sigHeight = printLayout.GetHeight(signalGrid.Control.Height, false);
            // Placed 2 px above the bottom: for printRect from Y 0 to 1000 and a scaled height of
            // 200 the grid spans Y 798 to 998.
            Rectangle sigRect = new Rectangle(printRect.X + 2, printRect.Bottom - sigHeight - 2, printRect.Width - 2, sigHeight);
            signalGrid.Print(printGfx, sigRect);

            if (manager.Active)
            {
                Rectangle overRect = printRect;
                overRect.Height = printLayout.GetHeight(overview.Height, false);
                overview.Print(printGfx, overRect);

                // The chart fills the gap with 2 px margins: overview bottom 50 and grid top 798
                // give Y 52 and height 744.
                Rectangle manRect = new Rectangle(printRect.X + 2, overRect.Bottom + 2,
                    printRect.Width - 4, sigRect.Y - overRect.Bottom - 4);
                manager.Print(printGfx, manRect);
            }

            manager.UsePrintResources = false;
        }

        #endregion

        #region Properties

        public IViewHost Host
		{
			get { return host; }
		}

        public IChannelIdParser ChannelParser
        {
            get { return (IChannelIdParser)(host as IViewHost3).GetService(typeof(IChannelIdParser)); }
        }
        public ToolStrip ToolBar
		{
			get { return toolBar; }
		}

		public ScopeManager Manager
		{
			get { return manager; }
		}

		public ScopeSignalGrid SignalGrid
		{
			get { return signalGrid; }
		}

		public ScopeOverview Overview
		{
			get { return overview; }
		}

		public bool SplitterAutoSizes
		{
			get { return splitterAutoSizes; }
		}

		#endregion

		#region Helper functions
		/// <summary>
		/// Positions the child controls within the main control.
		/// </summary>
		public void DoLayout()
		{
			SuspendLayout();

			statePicBox.Location = new Point(ClientSize.Width - 2 - statePicBox.Width, 2);

			if (toolBar.Visible)
			{
				// The overview shares the toolbar's row when more than 100 px remain: at width
				// 600, toolbar 300 and picture 20 it gets 278 px at x 300; otherwise it drops
				// below the toolbar, full width and 19 px high.
				if (ClientSize.Width - toolBar.Width - statePicBox.Width - 2 > 100)
				{
					overview.Width = ClientSize.Width - toolBar.Width - statePicBox.Width - 2;
					overview.Location = new Point(toolBar.Width, 0);
					overview.Height = toolBar.Height;
				}
				else
				{
					overview.Location = new Point(0, toolBar.Height);
					overview.Height = 19;
					overview.Width = ClientSize.Width;
				}
				// Shown only when the manager is active and the picture lies right of the toolbar,
				// so a narrow view hides it instead of overlapping the toolbar.
				statePicBox.Visible = manager.Active && this.statePicBox.Left > toolBar.Width;
			}
			else
			{
				overview.Width = ClientSize.Width - statePicBox.Width - 4;
				overview.Location = new Point(2, 2);
				overview.Height = statePicBox.Height;
			}

			// The splitter starts below the lower visible one of toolbar and overview and fills
			// the rest.
			int upperHeight = Math.Max(toolBar.Visible ? toolBar.Bottom : 0,
				overview.Visible ? overview.Bottom : 0);
			splitter.Location = new Point(0, upperHeight);
			splitter.Size = new Size(ClientSize.Width, ClientSize.Height - upperHeight);
			if (splitterAutoSizes)
			{
				// The chart gets what remains after the grid's desired height, clamped at 0 when
				// the grid wants more.
				splitter.SplitterDistance = Math.Max(0, this.Height - upperHeight - signalGrid.CalcDesiredHeight());
			}
			ResumeLayout();
		}

		int stateCounter = 0;
		/// <summary>
		/// Every state but Disabled advances the shared frame through 0 to 9, wrapping from 9 to 0,
		/// and shows that frame; Disabled changes nothing, nor does any state while the picture is
		/// hidden.
		/// </summary>
		public TriggerState StatePic
		{
			set
			{
				if (!statePicBox.Visible)
					return;
				if (value != TriggerState.Disabled)
					stateCounter = ++stateCounter % 10;

				if (value == TriggerState.Scanning)
					statePicBox.Image = Resources.StateScanImages.Images[stateCounter];
				else if (value == TriggerState.Triggered)
					statePicBox.Image = Resources.StateTrigImages.Images[stateCounter];
				else if (value == TriggerState.AutoTriggered)
					statePicBox.Image = Resources.StateAutoImages.Images[stateCounter];
			}
		}

		public void UpdateActiveState()
		{
			// One chained assignment makes the status picture, base axis and chart visible exactly
			// when the manager is active.
			statePicBox.Visible = manager.BaseAxis.Control.Visible = manager.Chart.Visible = manager.Active;

			overview.Visible = manager.Active && manager.GeneralSettings.showOverview;

			UpdateToolbar();
		}
		#endregion

		#region OnXXX
		//Overrides for Control base class:
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Taking focus on click lets wheel events reach OnMouseWheel and the manager.
			if (!Focused)
				Focus();
			base.OnMouseDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			this.manager.ProcessMouseWheel(e.Delta);
			base.OnMouseWheel(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (manager != null)
				e.Graphics.FillRectangle(manager.Res.backBrush, e.ClipRectangle);
			else base.OnPaintBackground(e);
		}

		protected override void Dispose(bool disposing)
		{
            resizeTimer.Dispose();
            signalGrid.Dispose();
			if (menu != null)
			{
				menu.Dispose();
				menu = null;
			}
			if (toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}
            base.Dispose(disposing);
		}

		protected override void OnResize(EventArgs e)
		{
			if (!resizeTimer.Enabled)
				resizeTimer.Start();
		}

		/// <summary>
		/// Stopping first makes each burst of resizes produce one layout and repaint.
		/// </summary>
		private void resizeTimer_Tick(object sender, EventArgs e)
		{
			resizeTimer.Stop();
			DoLayout();
			Invalidate();
		}
		#endregion
	}
}
