/*
 * Hosts the phasor diagram as a view control. It gets the extended host interface, builds the
 * manager that owns the grids and layout, and adds a play/pause toolbar. The host drives it
 * through the view members (time advance, realtime switch, load and save, channel notices and
 * printing), and most of these pass straight through to the manager. Play, pause and drag handling
 * share the manager's paused state, and the properties dialog edits a temporary display-settings
 * object that is applied to the grid manager only when the dialog saves.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using System.Windows.Forms;
using System.Drawing;

using cytaRio = qualelia.Processing;
using cytaRioPQU = cytaRio.Shared.PQU;


using qualelia.View.Utility;

using qualelia.Client.Data;
using qualelia.Client.View;
using System.CodeDom;
using PhasorDiagram.Properties;


namespace PhasorDiagram
{
    class PhasorView : CustomPrintControl, IView, IViewWithProperties2, IPrintable
    {
        #region Fields

        /// <summary>
        /// Type string reported through ViewType; it is static, so every instance reports the same
        /// value.
        /// </summary>
        public static string PluginViewType = "PQU phasor diagram";
        protected IViewHost3 host3;
       
        protected PhasorDiagram.Manager manager;

        /// <summary>
        /// Host flag given to the constructor; PLRHost exposes it and it is passed on to the
        /// visual-properties control.
        /// </summary>
        protected bool bPlr;

        protected qualelia.View.Utility.DelayProvider delayProvider = null;

        #endregion
        private List<ToolStripItem> menuItemsBtnSlavesDynamic = new List<ToolStripItem>();
        #region Constructor

        private ToolStrip toolbar = null;
        private string name;
        /// <summary>
        /// Order matters: InitHost must run first because the delay provider needs host3.
        /// bConstrFinished is set only after the manager exists, because setting Size above already
        /// raises OnResize, which would otherwise call DoLayout with no manager.
        /// </summary>
        public PhasorView(bool plrHost, IViewHost pluginHost)
        {
            this.name = Resources.PhasorView;
            this.Size = new System.Drawing.Size(300, 300);
            this.InitHost(plrHost, pluginHost);

            this.delayProvider = new qualelia.View.Utility.DelayProvider(this.host3);

            this.manager = new Manager(this);

            this.AllowDrop = true;

            this.toolbar = new ToolStrip();
            this.InitToolbar();
            this.Controls.Add(this.toolbar);

            this.InitHandlers();

            // With these styles, painting is done in the paint handler through an off-screen
            // buffer.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);


            this.bConstrFinished = true;
            this.manager.LayoutManager.DoLayout();
        }
        #endregion
        #region Dispose

        /// <summary>
        /// The manager is released before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.CustomDispose();
            base.Dispose(disposing);
        }

        public void CustomDispose()
        {
            manager.Dispose();
        }
        #endregion
        #region Init

        /// <summary>
        /// Throws NotSupportedException unless the host implements IViewHost3, so later code can
        /// rely on host3 being set.
        /// </summary>
        private void InitHost(bool plrHost, IViewHost pluginHost)
        {
            if (!(pluginHost is IViewHost3))
            {
                throw new NotSupportedException("The view host does not implement the IViewHost3 interface");
            }
            this.host3 = (IViewHost3)pluginHost;

            this.bPlr = plrHost;
        }

        public qualelia.View.Utility.DelayProvider Provider
        {
            get { return this.delayProvider; }
        }

        private void InitToolbar()
        {
            // The toolbar starts disabled and Play starts disabled; UpdatePlayPauseButtons later
            // sets both buttons from the manager's paused state whenever the toolbar's enabled
            // state changes.
            this.toolbar.Enabled = false;

            this.toolbar.AutoSize = true;
            this.toolbar.Dock = DockStyle.None;
            this.toolbar.Location = new Point(0, 0);
            this.toolbar.GripStyle = ToolStripGripStyle.Hidden;
            this.toolbar.ImageScalingSize = ResourceSettings.ToolbarImages.ImageSize;

            ImageList.ImageCollection il = ResourceSettings.ToolbarImages.Images;

            this.btnPlay = new ToolStripButton(Resources.Play, il[5], new EventHandler(this.BtnPlayClick));
            this.btnPlay.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPlay.Enabled = false;
            this.btnPause = new ToolStripButton(Resources.Pause, il[6], new EventHandler(this.BtnPauseClick));
            this.btnPause.DisplayStyle = ToolStripItemDisplayStyle.Image;

            this.toolbar.Items.AddRange(new ToolStripItem[]
                                        {
                                            this.btnPlay,
                                            this.btnPause

                                        });



        }

        public void UpdateToolbar()
        {
            if (this.toolbar == null)
                return;
            // The toolbar is enabled only when interaction is allowed, the view is not locked and
            // the manager has a configured grid; any other combination disables it.
            if ((this.bAllowInteraction == false || this.bLocked == true) ||
                (this.manager.HasConfiguredGrid() == false))
            {
                this.toolbar.Enabled = false;
                return;
            }
            this.toolbar.Enabled = true;
        }

        public void InitHandlers()
        {
            // Each enable or disable of the toolbar resyncs the play and pause buttons with the
            // manager's paused state.
            this.toolbar.EnabledChanged += new EventHandler(this.toolbar_EnabledChanged);
        }
        #endregion



        #region Other functions

        #region Layouting

        #region OnResize

        private bool bConstrFinished = false;

        /// <summary>
        /// Layout is skipped during construction and when either dimension is zero or negative.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (this.bConstrFinished == false)
                return;
            if (this.Size.Height <= 0)
                return;
            if (this.Size.Width <= 0)
                return;

            this.manager.LayoutManager.DoLayout();
        }



        #endregion

        #region Toolbar methods

        public int ToolbarHeight
        {
            get
            {
                return this.toolbar.Height;
            }
        }

        #endregion

        #region PLRHost
        public bool PLRHost
        {
            get { return this.bPlr; }
        }

        #endregion

        #region Toolbar Handlers

        private void toolbar_EnabledChanged(object sender, EventArgs e)
        {
            UpdatePlayPauseButtons();
        }

        #endregion
        #endregion
        #region Play/Pause button
        private ToolStripButton btnPlay;
        private ToolStripButton btnPause;

        /// <summary>
        /// Acts only when paused, so a click or Realtime = true while already playing changes
        /// nothing.
        /// </summary>
        public void BtnPlayClick(object sender, EventArgs args)
        {
            if (manager.Paused)
            {
                manager.UnPause();
                UpdatePlayPauseButtons();
            }
        }

        public void BtnPauseClick(object sender, EventArgs args)
        {
            if (!manager.Paused)
            {
                manager.Pause();
                UpdatePlayPauseButtons();
            }
        }

        /// <summary>
        /// Exactly one of the two buttons is enabled: Play while paused, Pause while playing.
        /// </summary>
        public void UpdatePlayPauseButtons()
        {
            this.btnPlay.Enabled = manager.Paused;
            this.btnPause.Enabled = !manager.Paused;
        }
        #endregion
        #region Callback to manager

        public Manager Manager
        {
            get
            {
                return this.manager;
            }
        }

        public IChannelIdParser ChannelParser
        {
            get
            {
                return this.host3.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
            }
        }

        public IViewHost3 Host3
        {
            get
            {
                return this.host3;
            }
        }
        #endregion
        #endregion

        #region IView member variables

        private bool bAllowInteraction;
        private bool bLocked;
        private bool bHidden;

        #endregion
        #region IView property implementations

        public bool AllowInteraction
        {
            get
            {
                // A locked view reports no interaction even when the host has allowed it.
                return this.bAllowInteraction && !this.bLocked;
            }
            set
            {
                this.bAllowInteraction = value;
                this.UpdateToolbar();
            }
        }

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
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;

            }
        }

        public bool Locked
        {
            get
            {
                return this.bLocked;
            }
            set
            {
                this.bLocked = value;
            }
        }

        public bool Hidden
        {
            get
            {
                return this.bHidden;
            }
            set
            {
                if (this.bHidden != value)
                {
                    this.bHidden = value;
                    // Layout runs only when the view becomes visible again and is not disposed;
                    // hiding it does no layout work.
                    if (!this.bHidden && !this.IsDisposed)
                    {
                        this.manager.LayoutManager.DoLayout();
                    }
                }
            }
        }
        #endregion

        #region IView methods
        /// <summary>
        /// Maps the host's realtime switch onto the same handlers as the toolbar buttons, so the
        /// button state stays in step.
        /// </summary>
        public bool Realtime
        {
            get
            {
                return !manager.Paused;
            }
            set
            {
                if (value)
                    this.BtnPlayClick(this, EventArgs.Empty);
                else
                    this.BtnPauseClick(this, EventArgs.Empty);
            }
        }

        public TimeSpan UpdateTime
        {
            // Fixed 200 ms interval reported to the host.
            get { return TimeSpan.FromMilliseconds(200); }
        }

        /// <summary>
        /// Only the time reference is passed on to the manager.
        /// </summary>
        public void AdvanceTime(long timeRef, bool bResync)
        {
            this.manager.AdvanceTime(timeRef);
        }
        #endregion

        #region Mouse
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right)
                this.Manager.ShowContextMenu(this.PointToScreen(e.Location));
        }
        #endregion

        #region Drag&Drop
        public event EventHandler BeginDrag = null;
        public event EventHandler EndDrag = null;

        bool bDrag = false;
        bool bDragPlay;
        public bool Dragging
        {
            get { return this.bDrag; }
        }

        /// <summary>
        /// Remembers whether playback was running, then pauses for the drag. Example: a drag
        /// started while playing sets bDragPlay, so HandleEndDrag resumes play; a drag started
        /// while paused stays paused afterwards.
        /// </summary>
        public void HandleBeginDrag()
        {
            this.bDrag = true;

            this.bDragPlay = !manager.Paused;
            BtnPauseClick(this, EventArgs.Empty);
        }

        public void HandleBeginDrag(object sender, EventArgs e)
        {
            this.HandleBeginDrag();
        }

        /// <summary>
        /// Resumes play only if it was running when the drag began, then clears both drag flags.
        /// </summary>
        public void HandleEndDrag()
        {
            if (this.bDragPlay)
                BtnPlayClick(this, EventArgs.Empty);

            this.bDragPlay = false;

            this.bDrag = false;
        }

        public void HandleEndDrag(object sender, EventArgs e)
        {
            this.HandleEndDrag();
        }

        /// <summary>
        /// Lets other code signal the start or end of a drag to subscribers of BeginDrag and
        /// EndDrag.
        /// </summary>
        public void RaiseBeginDrag()
        {
            if (BeginDrag != null)
                BeginDrag(this, EventArgs.Empty);
        }

        public void RaiseEndDrag()
        {
            if (this.EndDrag != null)
                this.EndDrag(this, EventArgs.Empty);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            // Here base handling runs before the manager, whereas PhasorGraph passes the event to
            // the grid manager first.
            base.OnDragEnter(drgevent);
            this.manager.OnDragEnter(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            this.manager.OnDragDrop(drgevent);
        }

        #endregion
        #region Load/Save
        public void SaveToXml(System.Xml.XmlTextWriter xmlOut)
        {
            this.manager.SaveToXml(xmlOut);
        }

        public void LoadFromXml(System.Xml.XmlNode xmlIn)
        {
            this.manager.LoadFromXml(xmlIn);
        }

        public void OnChannelsUpdated()
        {
            this.manager.OnChannelsUpdated();
        }

        public void AddChannel(string id)
        {
            this.manager.AddChannel(id);
        }

        public void GetChannels(List<string> channels)
        {
            this.manager.GetChannels(channels);
        }


        #endregion
        #region Preferences
        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;


        /// <summary>
        /// The node's control factory returns an empty Control, so this node has no editable
        /// settings of its own.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode()
        {
            return new DynamicViewPropertiesNode(Resources.PhasorView, Resources.small,
                    delegate()
                    {
                        return new Control();
                    }, false);
        }

        /// <summary>
        /// Does nothing while locked. The dialog edits a fresh settings object from the grid
        /// manager, OnApplyProperties copies it back on each Save, and the field is cleared once
        /// the modal dialog closes.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (this.Locked)
                return;

            if (this.BeforePropertiesShown != null)
                this.BeforePropertiesShown(null, this);


            gridDisplaySettings = manager.GridManager.CreateDisplaySettings();

            GenericViewProperties vp = new GenericViewProperties();
            IViewPreferencesNode rootNode = vp.AddNode(Resources.PhasorView, Resources.small, null,
                () => { return new ControlVisualProperties(gridDisplaySettings,false,PLRHost); }, false);

            if (this.PropertiesShown != null)
                this.PropertiesShown(rootNode, this);

            // Subscribed only for the dialog's lifetime and removed right after, so handlers do
            // not pile up across calls.
            vp.Save += new EventHandler(this.OnApplyProperties);

            using (ViewPropertiesForm form = new ViewPropertiesForm(vp))
                form.ShowDialog(parent);

            vp.Save -= new EventHandler(this.OnApplyProperties);

            gridDisplaySettings = null;
        }



        private GridDisplaySettings gridDisplaySettings = null;



        private void OnApplyProperties(object sender, EventArgs e)
        {
            // A Save arriving when no dialog is open finds the field null and does nothing.
            if (gridDisplaySettings == null)
                return;

            manager.GridManager.ApplyDisplaySettings(gridDisplaySettings);
            if (this.PropertiesApplied != null)
                this.PropertiesApplied(null, this);
        }




        #region PropertiesApplied

        private void btShowProperties_Click(object sender, EventArgs e)
        {
            this.ShowProperties(this.FindForm());
        }

        private object propCaller = null;

        /// <summary>
        /// The sender must be a ToolStripMenuItem; its Tag is kept in propCaller only while the
        /// dialog is open.
        /// </summary>
        public void OnShowProperties(object sender, EventArgs e)
        {
            propCaller = (sender as ToolStripMenuItem).Tag;
            this.ShowProperties(this.FindForm());
            propCaller = null;
        }
        #endregion



        #endregion
        #region Printing
        /// <summary>
        /// Switches the manager to print resources and lays it out in a rectangle at the origin
        /// with the print size, fills the background with the print back colour, then prints;
        /// PostPrint undoes the switch.
        /// </summary>
        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);

            manager.UsePrintResources = true;
            manager.LayoutManager.Bounds = new Rectangle(Point.Empty, printRect.Size);

            Color backColor = manager.ResourceSettings.backColor;

            Brush brushBack = manager.ResourceManager.ManagedBrush(backColor, false);

            printGfx.FillRectangle(brushBack, printRect);

            manager.LayoutManager.Print(printGfx, printRect);
        }

        protected override void PostPrint()
        {
            base.PostPrint();

            // Returns to screen resources, then lays out again so the bounds match the control
            // instead of the print rectangle.
            manager.UsePrintResources = false;
            manager.LayoutManager.DoLayout();
        }

        void IPrintable.Print(Graphics printGfx, Rectangle printRect)
        {
            // The explicit interface member hands printing to the base Print.
            base.Print(printGfx, printRect);
        }
        #endregion
        #region IViewSizableProperties Members

        /// <summary>
        /// Reports the client area, which leaves out the borders.
        /// </summary>
        public Size PixelSize
        {
            get { return this.ClientSize; }
        }

        #endregion
    }
}
