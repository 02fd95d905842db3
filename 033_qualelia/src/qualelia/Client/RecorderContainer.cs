/*
 * Hosts a set of views in docked tab groups: views are created from a type string, wrapped in
 * LicensedContainedView, kept in containedViews (external ones also in externalViews), and each
 * tab page's Tag points back to its wrapper so tab events can find the view. Layouts are saved and
 * loaded through tabbedGroups1's XML methods, whose global and per-page events write and read a
 * version number, tab flags and each view's type, Guid and own XML; pasting a copied view reuses
 * the same LoadView path. A refresh timer polls the driver's sources and advances each actively
 * updating view, with UpdatesPendulum spacing out refreshes when no source succeeds. License
 * results are cached per id and decide whether each tab shows its view directly or wrapped in
 * another control, so RebuildLicenses runs after views are added, removed or loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.Data;
using qualelia.Client.Properties;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Utility;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using Timer = System.Windows.Forms.Timer;

namespace qualelia.Client
{
	public partial class RecorderContainer : UserControl, IExternalViewManager, IPrintable, IViewContainer, IViewRetriever
	{
		/// <summary>
		/// Default view type: used by AddDefaultView, for plain channels, and by LoadView when the
		/// saved layout carries no Type attribute.
		/// </summary>
		private const string trendView = "TrendGraph";

		private const string camView = "CamView";

		private const string hdTrendView = "HdTrendGraph";

		private const string hdEventView = "EventTable";

		/// <summary>
		/// Chosen for PQ phasor and PQ scope HD channels and for PQU and PQU_PHASORS channels.
		/// </summary>
		private const string PqPhasorView = "PQU phasor diagram";

		/// <summary>
		/// View type that may keep updating, shown with an overlay, without its own license when
		/// canUsePlrView is true.
		/// </summary>
		internal const string plrView = "PLR view";

		/// <summary>
		/// License id that UpdateCanUsePlrView looks up in the cache; when it is cached as granted,
		/// PLR views are allowed without further checks.
		/// </summary>
		internal const int tvRequiredLicense = 148;

		/// <summary>
		/// Saved layouts write ShowTabs as "0" only when the tab mode equals this value, and
		/// loading maps "0" back to it.
		/// </summary>
		private const DisplayTabModes hiddenTabMode = (DisplayTabModes)5;

		/// <summary>
		/// Interval in milliseconds set by SetTimer(true); it is also the divisor for
		/// UpdatesPendulum, e.g. a view with an UpdateTime of 3000 ms gets 3000 / 1000 = 3.
		/// </summary>
		private static int updateTimerIntervalPlay = 1000;

		/// <summary>
		/// Interval used at construction and by SetTimer(false).
		/// </summary>
		private static int updateTimerIntervalStop = 50;

		/// <summary>
		/// Written into every saved layout; loading branches on it: above 0 reads ShowTabs, above 1
		/// reads the View element's Type, above 2 reads ShowTabBorder, above 3 reads the Guid.
		/// </summary>
		private static readonly int xmlViewContainerVersion = 4;

		/// <summary>
		/// Clipboard format name under which copied view XML is stored; Paste is enabled only when
		/// this format is present.
		/// </summary>
		private static readonly string LastViewCopyKey = "ViewCopy";

		public TabbedGroups tabbedGroups1;

		private Timer refreshTimer;

		private IContainer components = null;

		private ClientInstanceControl clientInstanceControl;

		/// <summary>
		/// Every view, tabbed or external, in insertion order; AddChannelAndCreateViewIfNeeded
		/// picks the first suitable one in this order.
		/// </summary>
		private List<LicensedContainedView> containedViews;

		/// <summary>
		/// Subset of containedViews created by AddExternalView; these have no tab page here and are
		/// skipped when choosing a view for a new channel.
		/// </summary>
		private List<LicensedContainedView> externalViews;

		/// <summary>
		/// Set by tabbedGroups1_GlobalLoading and read by LoadView for each page; paste overwrites
		/// it with the current version before calling LoadView.
		/// </summary>
		private int xmlViewContainerVersionLoading;

		/// <summary>
		/// Desired timer state; the tick handler and AdvancePdaBar switch the timer off while
		/// working and restore it from this flag, so a Stop during that time stays in effect.
		/// </summary>
		private bool refreshTimerIsEnabled;

		/// <summary>
		/// Largest player TimeCounter already passed to Inspectra views; only a strictly larger
		/// positive value triggers another AdvanceInspectraTime round.
		/// </summary>
		private long tryMarkersAt;

		/// <summary>
		/// Supplies the call time passed to each source in refreshTimer_Tick.
		/// </summary>
		private ibabs plrInspectraMarkers;

		private bool locked;

		private bool allowInteraction;

		private bool showTabBorder;

		/// <summary>
		/// License id to granted flag, filled lazily by HasLicense; denials are cached too and are
		/// cleared only by RebuildLicenses(true).
		/// </summary>
		private Dictionary<int, bool> licenses;

		/// <summary>
		/// Option license id to value byte, filled by GetOptionLicenseValues and cleared together
		/// with licenses.
		/// </summary>
		private Dictionary<int, byte> optLicenses;

		/// <summary>
		/// Result of UpdateCanUsePlrView, read by UpdateViewLicense for PLR views that lack their
		/// own license.
		/// </summary>
		private bool canUsePlrView;

		/// <summary>
		/// One-shot timer started by ConfirmOptionsChange; its tick disables it before rebuilding,
		/// so several requests within 500 ms lead to a single rebuild.
		/// </summary>
		private Timer rebuildLicenseTimer;

		public System.Drawing.Size PixelSize
		{
			get
			{
				return ClientSize;
			}
		}

		/// <summary>
		/// Setting a new value pushes the lock into the layout, the resize bars and every contained
		/// view, external ones included; LoadView and AddExternalView copy the current value into
		/// views they create.
		/// </summary>
		public bool Locked
		{
			get
			{
				return locked;
			}
			set
			{
				// Only a real change touches the tab groups and the views.
				if (locked != value)
				{
					locked = value;
					tabbedGroups1.LayoutLock = locked;
					tabbedGroups1.ResizeBarLock = locked;
					foreach (LicensedContainedView containedView in containedViews)
					{
						containedView.View.Locked = locked;
					}
				}
			}
		}

		/// <summary>
		/// Applied only to views that implement IInteractiveView; AddView, AddExternalView and
		/// LoadView copy the current value into new views.
		/// </summary>
		public bool AllowInteraction
		{
			get
			{
				return allowInteraction;
			}
			set
			{
				if (allowInteraction != value)
				{
					allowInteraction = value;
					foreach (LicensedContainedView containedView in containedViews)
					{
						IInteractiveView interactiveView = containedView.View as IInteractiveView;
						if (interactiveView != null)
						{
							interactiveView.AllowInteraction = allowInteraction;
						}
					}
				}
			}
		}

		public DisplayTabModes DisplayTabMode
		{
			get
			{
				return tabbedGroups1.DisplayTabMode;
			}
			set
			{
				tabbedGroups1.DisplayTabMode = value;
			}
		}

		/// <summary>
		/// A change walks every leaf from FirstLeaf through NextLeaf and reapplies the setting to
		/// each tab control; tab controls created later receive it in
		/// tabbedGroups1_TabControlCreated.
		/// </summary>
		public bool ShowTabBorder
		{
			get
			{
				return showTabBorder;
			}
			set
			{
				if (showTabBorder != value)
				{
					showTabBorder = value;
					TabGroupLeaf tabGroupLeaf = tabbedGroups1.FirstLeaf();
					while (tabGroupLeaf != null)
					{
						ibaly.ibaa(tabGroupLeaf.TabControl, showTabBorder, showTabBorder);
						tabGroupLeaf = tabbedGroups1.NextLeaf(tabGroupLeaf);
					}
				}
			}
		}

		/// <summary>
		/// The timer starts off at the stop interval and runs only after Start; rebuildLicenseTimer
		/// is created outside components, which is why Dispose frees it on its own.
		/// </summary>
		public RecorderContainer(ClientInstanceControl ci)
		{
			containedViews = new List<LicensedContainedView>();
			externalViews = new List<LicensedContainedView>();
			plrInspectraMarkers = new ibabs();
			allowInteraction = true;
			showTabBorder = true;
			licenses = new Dictionary<int, bool>();
			optLicenses = new Dictionary<int, byte>();
			clientInstanceControl = ci;
			InitializeComponent();
			ibaly.ibaa(tabbedGroups1);
			Dock = DockStyle.Fill;
			AllowDrop = true;
			// Replaces the value set in InitializeComponent with the static stop interval.
			refreshTimer.Interval = updateTimerIntervalStop;
			refreshTimer.Enabled = false;
			refreshTimerIsEnabled = refreshTimer.Enabled;
			rebuildLicenseTimer = new Timer();
			rebuildLicenseTimer.Interval = 500;
			rebuildLicenseTimer.Tick += TryRebuildLicense;
			rebuildLicenseTimer.Enabled = false;
		}

		/// <summary>
		/// rebuildLicenseTimer is not part of components, so it is disposed here separately; any
		/// exception from that is ignored.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
				try
				{
					rebuildLicenseTimer.Dispose();
				}
				catch (Exception)
				{
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			this.tabbedGroups1 = new global::Crownwood.DotNetMagic.Controls.TabbedGroups();
			this.refreshTimer = new global::System.Windows.Forms.Timer(this.components);
			((global::System.ComponentModel.ISupportInitialize)this.tabbedGroups1).BeginInit();
			base.SuspendLayout();
			this.tabbedGroups1.AllowDrop = true;
			this.tabbedGroups1.AtLeastOneLeaf = false;
			this.tabbedGroups1.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.tabbedGroups1.Location = new global::System.Drawing.Point(0, 0);
			this.tabbedGroups1.Name = "tabbedGroups1";
			this.tabbedGroups1.ProminentLeaf = null;
			this.tabbedGroups1.ResizeBarColor = global::System.Drawing.SystemColors.Control;
			this.tabbedGroups1.SaveControls = false;
			this.tabbedGroups1.Size = new global::System.Drawing.Size(475, 462);
			this.tabbedGroups1.TabIndex = 0;
			this.tabbedGroups1.TabControlCreated += new global::Crownwood.DotNetMagic.Controls.TabbedGroups.TabControlCreatedHandler(this.tabbedGroups1_TabControlCreated);
			this.tabbedGroups1.TabControlRemoved += new global::Crownwood.DotNetMagic.Controls.TabbedGroups.TabControlRemovedHandler(this.tabbedGroups1_TabControlRemoved);
			this.tabbedGroups1.PageCloseRequest += new global::Crownwood.DotNetMagic.Controls.TabbedGroups.PageCloseRequestHandler(this.tabbedGroups1_PageCloseRequest);
			this.tabbedGroups1.PageContextMenu += new global::Crownwood.DotNetMagic.Controls.TabbedGroups.PageContextMenuHandler(this.tabbedGroups1_PageContextMenu);
			this.tabbedGroups1.GlobalSaving += new global::Crownwood.DotNetMagic.Controls.TabbedGroups.GlobalSavingHandler(this.tabbedGroups1_GlobalSaving);
			this.tabbedGroups1.GlobalLoading += new global::Crownwood.DotNetMagic.Controls.TabbedGroups.GlobalLoadingHandler(this.tabbedGroups1_GlobalLoading);
			this.tabbedGroups1.PageSaving += new global::Crownwood.DotNetMagic.Controls.TabbedGroups.PageSavingHandler(this.tabbedGroups1_PageSaving);
			this.tabbedGroups1.PageLoading += new global::Crownwood.DotNetMagic.Controls.TabbedGroups.PageLoadingHandler(this.tabbedGroups1_PageLoading);
			this.tabbedGroups1.ControlAdded += new global::System.Windows.Forms.ControlEventHandler(this.tabbedGroups1_ControlAdded);
			this.tabbedGroups1.DragDrop += new global::System.Windows.Forms.DragEventHandler(this.tabbedGroups1_DragDrop);
			this.tabbedGroups1.DragOver += new global::System.Windows.Forms.DragEventHandler(this.tabbedGroups1_DragOver);
			this.tabbedGroups1.MouseUp += new global::System.Windows.Forms.MouseEventHandler(this.tabbedGroups1_MouseUp);
			this.refreshTimer.Interval = 50;
			this.refreshTimer.Tick += new EventHandler(this.refreshTimer_Tick);
			this.AccessibleDescription = "";
			this.AccessibleName = "";
			this.AllowDrop = true;
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.tabbedGroups1);
			this.Name = "RecorderContainer";
			base.Size = new global::System.Drawing.Size(475, 462);
			((global::System.ComponentModel.ISupportInitialize)this.tabbedGroups1).EndInit();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// When no layout has supplied views before the control first loads, a trend view is added
		/// so the container does not start empty.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (this.containedViews.Count == 0)
			{
				this.AddDefaultView();
			}
		}

		/// <summary>
		/// A null or empty type returns every direct view, external ones included; otherwise only
		/// views whose ViewType matches exactly. The result is a new list, so callers may change
		/// it.
		/// </summary>
		public List<ContainedView> GetContainedViews(String viewtype)
		{
			List<ContainedView> ret = new List<ContainedView>();

			List<LicensedContainedView> toConvert;
			if (String.IsNullOrEmpty(viewtype))
			{
				toConvert = containedViews;
			}
			else
			{
				toConvert = containedViews.FindAll(delegate(LicensedContainedView cv) { return cv.View.ViewType == viewtype; });
			}
			foreach (LicensedContainedView cv in toConvert)
			{
				ret.Add(cv);
			}

			return ret;
		}

		/// <summary>
		/// Direct matches come first, followed by matches nested inside any contained view that is
		/// itself a view container.
		/// </summary>
		public List<ContainedView> GetAllViews(string viewtype)
		{
			List<ContainedView> ret = GetContainedViews(viewtype);
			foreach (LicensedContainedView cv in containedViews)
			{
				IViewContainer vc = cv.View as IViewContainer;

				if (vc != null)
				{
					ret.AddRange(ContainedView.GetAllSubViews(viewtype, true, vc));
				}
			}
			return ret;
		}

		/// <summary>
		/// Searches all contained views, external ones included, and returns null when no Guid
		/// matches.
		/// </summary>
		public ContainedView GetContainedView(Guid guid)
		{
			return containedViews.Find(delegate(LicensedContainedView cv) { return cv.Guid.Equals(guid); });
		}

		/// <summary>
		/// Looks up the registered view info by exact type and returns its small image, or null
		/// when no entry has that type.
		/// </summary>
		public Image GetContainedImage(String viewtype)
		{
			ViewInfo i = Array.Find<ViewInfo>(ibada.ibaa.bcu(), delegate(ViewInfo vi) { return vi.Type == viewtype; });
			if (i != null)
				return i.SmallImage;
			return null;
		}

		/// <summary>
		/// Returns null when there is no active leaf, its group control is not a TabControl,
		/// nothing is selected, or the selected page's Tag is not a wrapper.
		/// </summary>
		public ContainedView GetActiveView()
		{
			ContainedView ret = null;
			if (this.tabbedGroups1.ActiveLeaf != null)
			{
				TabControl tc = this.tabbedGroups1.ActiveLeaf.GroupControl as TabControl;
				if (tc != null && tc.SelectedTab != null)
				{
					ret = tc.SelectedTab.Tag as LicensedContainedView;
				}
			}
			return ret;
		}

		/// <summary>
		/// Depth-first search; at each level only children whose ViewType equals the expected
		/// view's type are compared and descended into.
		/// </summary>
		private static bool ContainsView(ContainedView expected, IViewContainer viewInGui)
		{
			if (viewInGui == null) return false;
			List<ContainedView> cv = viewInGui.GetContainedViews(expected.View.ViewType);
			if (cv.Exists(delegate(ContainedView e) { return e.Equals(expected); })) return true;
			return cv.Exists(delegate(ContainedView t) { return ContainsView(expected, t.View as IViewContainer); });
		}

		/// <summary>
		/// Selects the first tab page, across all leaves, whose view equals the target or contains
		/// it, and makes its leaf active; when nothing matches, nothing changes.
		/// </summary>
		public void SetActiveView(ContainedView view)
		{
			TabGroupLeaf tgl = tabbedGroups1.FirstLeaf();
			while (tgl != null)
			{
				foreach (TabPage tp in tgl.TabPages)
				{
					ContainedView cv = tp.Tag as ContainedView;
					if (cv != null)
					{
						if (cv.Equals(view) || ContainsView(view, cv.View as IViewContainer))
						{
							tgl.TabControl.SelectedTab = tp;
							tabbedGroups1.ActiveLeaf = tgl;
							return;
						}
					}
				}

				tgl = tabbedGroups1.NextLeaf(tgl);
			}
		}

		/// <summary>
		/// Asks each observer view to refresh its observed views; LoadFromXml calls this after all
		/// views of a layout exist.
		/// </summary>
		private void StartSyncronize()
		{
			foreach (LicensedContainedView cv in containedViews)
			{
				IViewObserver obs = cv.View as IViewObserver;
				if (obs != null)
				{
					obs.UpdateObservedViews();
				}
			}
		}

		/// <summary>
		/// Drops a view that is being removed from every observer that still lists it, before the
		/// view is disposed.
		/// </summary>
		private void RemoveFromObservers(LicensedContainedView changed)
		{
			foreach (LicensedContainedView cv in containedViews)
			{
				IViewObserver node = cv.View as IViewObserver;
				if (node != null)
				{
					if (node.ObservedViews.Contains(changed))
						node.RemoveObservedView(changed);
				}
			}
		}

		/// <summary>
		/// Returns null when AddView failed.
		/// </summary>
		public IView AddDefaultView()
		{
			return AddView(trendView);
		}

		/// <summary>
		/// Creates the view, gives it a unique numbered name, wraps and registers it, opens it in a
		/// new leaf, makes that leaf active, then rebuilds licenses; any exception is logged, shown
		/// in a message box, and null is returned.
		/// </summary>
		public IView AddView(String viewtype)
		{
			try
			{
				IView view = ibada.ibaa.ibaa(viewtype, clientInstanceControl.ServiceHost);
				if (view is IInteractiveView)
					((IInteractiveView)view).AllowInteraction = allowInteraction;
				view.BeginDrag += new EventHandler(this.ChildBeginDrag);
				view.EndDrag += new EventHandler(this.ChildEndDrag);

				// determine new view name
				int count = 0;
				// Numbering starts after the count of views of this type: with two existing views
				// the first try is "Name 3"; if a view already has that name, for example after a
				// rename, the loop moves on to "Name 4", and so on.
				foreach (LicensedContainedView cv in containedViews)
					if (cv.View.ViewType == viewtype)
						count++;
				string newViewName = String.Format("{0} {1}", view.ViewName, ++count);
				while (containedViews.Any(viewToCheck => viewToCheck.View.ViewName == newViewName))
				{
					//The newviewname already exists. Increment the count
					newViewName = String.Format("{0} {1}", view.ViewName, ++count);
				}

				view.ViewName = newViewName;
				// create containedview object

				LicensedContainedView cv2 = new LicensedContainedView(view);

				// register view in list
				containedViews.Add(cv2);

				// Sets the command prefix once the wrapper exists, since the prefix is built from
				// the wrapper's Guid.
				cv2.UpdateCommandPrefix();

				// create tabpage
				view.MainControl.Dock = DockStyle.Fill;
				// The tab title matches the new view name; the Tag links the page back to the
				// wrapper for later tab events.
				TabPage page = new TabPage(view.ViewName, view.MainControl);

				// set control as tag (to get access to control when client has added it)
				page.Tag = cv2;

				// add to taborleaf
				TabGroupLeaf tgl = tabbedGroups1.RootSequence.AddNewLeaf();
				tgl.TabPages.Add(page);
				tabbedGroups1.ActiveLeaf = tgl;

				// Licenses are evaluated after the page exists, because UpdateViewLicense finds
				// the page through GetTab to swap its control.
				RebuildLicenses(false);
				RegisterOptionLicenseHandler(view);

				return view;
			}
			catch (Exception exc)
			{
				qualeliaLogger.DebugFormat("Error when adding instance of view type {0}: {1}", viewtype, exc);
				MessageBox.Show(this, exc.Message);
			}
			return null;
		}

		/// <summary>
		/// Detaches the page's control and removes the view from observers first, then disposes it,
		/// and only afterwards drops the wrapper from the list and rebuilds licenses.
		/// </summary>
		private void RemoveView(TabPage page)
		{
			LicensedContainedView cv = page.Tag as LicensedContainedView;
			page.Control = null;
			RemoveFromObservers(cv);
			// The finally block pairs DisplayEndThread with DisplayStartThread even when
			// unregistering or Dispose throws.
			clientInstanceControl.DriverInterface.DisplayStartThread();
			try
			{
				IView v = cv.View;
				UnregisterOptionLicenseHandler(v);
				v.BeginDrag -= new EventHandler(this.ChildBeginDrag);
				v.EndDrag -= new EventHandler(this.ChildEndDrag);
				((IDisposable)v).Dispose();
			}
			finally
			{
				clientInstanceControl.DriverInterface.DisplayEndThread();
			}
			containedViews.Remove(cv);
			RebuildLicenses(false);
		}

		/// <summary>
		/// When any control is added to the tab groups, every IBrowserView nested inside a
		/// container view is told that its ancestors changed.
		/// </summary>
		private void tabbedGroups1_ControlAdded(object sender, ControlEventArgs e)
		{
			foreach (LicensedContainedView cv in containedViews)
			{
				IViewContainer viewContainer = cv.View as IViewContainer;
				if (viewContainer != null)
				{
					foreach (IBrowserView child in (from v in ContainedView.GetAllSubViews(null, true, false, viewContainer)
						select v.View).OfType<IBrowserView>())
					{
						child.OnAncestorsChanged();
					}
				}
			}
		}

		/// <summary>
		/// Only the view on the selected page has Hidden set to false; the page that lost selection
		/// hides its view.
		/// </summary>
		private void tabControl1_SelectionChanged(TabControl tc, TabPage oldPage, TabPage newPage)
		{
			if (oldPage != null)
			{
				LicensedContainedView oldView = oldPage.Tag as LicensedContainedView;
				if (oldView != null)
					oldView.View.Hidden = true;
			}
			if (newPage != null)
			{
				LicensedContainedView newView = newPage.Tag as LicensedContainedView;
				if (newView != null)
					newView.View.Hidden = false;
			}
		}

		/// <summary>
		/// Double-clicking a tab makes the active leaf prominent, or clears prominence when the
		/// active leaf already is prominent.
		/// </summary>
		private void tabControl1_DoubleClickTab(TabControl tc, TabPage page)
		{
			if (tabbedGroups1.ProminentLeaf == tabbedGroups1.ActiveLeaf)
			{
				tabbedGroups1.ProminentLeaf = null;
				return;
			}
			tabbedGroups1.ProminentLeaf = tabbedGroups1.ActiveLeaf;
		}

		/// <summary>
		/// First accepts the type NewViewToCreate would choose, then a fallback per channel kind;
		/// e.g. a PQU channel with no HD type accepts both the phasor view and a plain trend view.
		/// </summary>
		private bool IsViewTypeForChannel(string expectedViewType, ChannelType type, HdChannelType hdType)
		{
			if (expectedViewType == NewViewToCreate(type, hdType))
				return true;

			if (type == ChannelType.CAMERA)
				return (expectedViewType == camView);

			if (hdType != HdChannelType.Unknown)
			{
				if (hdType == HdChannelType.Event)
					return (expectedViewType == hdEventView);
				else
					return (expectedViewType == hdTrendView);
			}
			else
				return (expectedViewType == trendView);
		}

		/// <summary>
		/// The HD type is checked before the channel type: event goes to the event table, PQ phasor
		/// or scope to the phasor view, any other known HD type to the HD trend view; after that
		/// camera, PQU and the trend view.
		/// </summary>
		private string NewViewToCreate(ChannelType type, HdChannelType hdType)
		{
			if (hdType == HdChannelType.Event)
			{
				return hdEventView;
			}
			else if (hdType == HdChannelType.PqPhasor || hdType == HdChannelType.PqScope)
			{
				return PqPhasorView;
			}
			else if (hdType != HdChannelType.Unknown)
			{
				return hdTrendView;
			}

			if (type == ChannelType.CAMERA)
				return camView;
			else if (type == ChannelType.PQU || type == ChannelType.PQU_PHASORS)
				return PqPhasorView;
			else
				return trendView;
		}

		/// <summary>
		/// a channel should be added, create a new view if needed
		/// </summary>
		/// <param name="st"></param>
		public void AddChannelAndCreateViewIfNeeded(string st)
		{
			// The HD type is derived only for strings that are HD ids; for all others it stays
			// Unknown.
			ChannelType type = ibafg.bde(st);
			HdChannelType hdType = qualelia.HD.Client.HdId.IsHdId(st) ? qualelia.HD.Client.HdId.GetType(st) : HdChannelType.Unknown;
			IView view = null;

			// Tries the active view first; with no active view a new view of the preferred type is
			// created, and the method stops when that fails.
			ContainedView activeView = GetActiveView();
			if (activeView != null) view = activeView.View;

			if (view == null)
			{
				view = AddView(NewViewToCreate(type, hdType));
				if (view == null) return;
			}

			// When the active view does not fit the channel, the first suitable tabbed view in
			// list order is focused and used; otherwise a new view is created.
			if (!IsViewTypeForChannel(view.ViewType, type, hdType))
			{
				view = null;
				foreach (LicensedContainedView c in containedViews)
				{
					// External views are skipped because they have no tab in this container.
					if (!externalViews.Contains(c) && IsViewTypeForChannel(c.View.ViewType, type, hdType))
					{
						view = c.View;
						break;
					}
				}
				if (view == null)
				{
					view = AddView(NewViewToCreate(type, hdType));
				}
				else
				{
					view.MainControl.Focus();
				}
			}

			if (view != null)
				view.AddChannel(st);
		}

		/// <summary>
		/// Views are not removed here directly; tabbedGroups1_TabControlRemoved calls RemoveView
		/// for the pages of each removed tab control.
		/// </summary>
		public void DeleteAllViews()
		{
			this.tabbedGroups1.RootSequence.Clear();
		}

		/// <summary>
		/// IExternalViewManager.
		/// </summary>
		/// <param name="viewType">Type of the newly created view.</param>
		/// <returns>The view which was added.</returns>
		public IView AddExternalView(String viewType)
		{
			try
			{
				IView view = ibada.ibaa.ibaa(viewType, clientInstanceControl.ServiceHost);
				// Unlike AddView, no tab page and no numbered name are created; the view copies
				// the current lock and interaction settings.
				view.Locked = locked;
				if (view is IInteractiveView)
					((IInteractiveView)view).AllowInteraction = allowInteraction;
				view.BeginDrag += new EventHandler(this.ChildBeginDrag);
				view.EndDrag += new EventHandler(this.ChildEndDrag);

				LicensedContainedView containedView = new LicensedContainedView(view);

				this.containedViews.Add(containedView);
				this.externalViews.Add(containedView);

				containedView.UpdateCommandPrefix();
				// GetTab finds no page for an external view, so only its license flags and option
				// values are updated.
				UpdateViewLicense(containedView);
				RegisterOptionLicenseHandler(view);

				return view;
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, exc.Message);
			}
			return null;
		}

		/// <summary>
		/// IExternalViewManager.
		/// </summary>
		/// <param name="views">Views to remove.</param>
		public void RemoveExternalViews(IView[] views)
		{
			// Views not created through AddExternalView are ignored; errors while unregistering or
			// disposing are swallowed, and the finally block still removes the wrapper from both
			// lists.
			clientInstanceControl.DriverInterface.DisplayStartThread();
			foreach (IView v in views)
			{
				LicensedContainedView cv = this.externalViews.Find(delegate(LicensedContainedView c) { return c.View == v; });
				if (cv != null)
				{
					try
					{
						UnregisterOptionLicenseHandler(v);
						v.BeginDrag -= new EventHandler(this.ChildBeginDrag);
						v.EndDrag -= new EventHandler(this.ChildEndDrag);
						((IDisposable)v).Dispose();
					}
					catch
					{
					}
					finally
					{
						this.containedViews.Remove(cv);
						this.externalViews.Remove(cv);
					}
				}
			}
			clientInstanceControl.DriverInterface.DisplayEndThread();
		}

		/// <summary>
		/// Every new tab control gets the current border setting and the handlers that
		/// tabbedGroups1_TabControlRemoved later removes.
		/// </summary>
		private void tabbedGroups1_TabControlCreated(TabbedGroups c, TabControl tc)
		{
			ibaly.ibaa(tc, showTabBorder, showTabBorder);
			tc.SelectionChanged += new SelectTabHandler(this.tabControl1_SelectionChanged);
			tc.PageDragStart += new PageDragStartHandler(this.tabControl1_PageDragStart);
			tc.DoubleClickTab += new DoubleClickTabHandler(this.tabControl1_DoubleClickTab);
		}

		/// <summary>
		/// Besides unhooking the handlers, each page on the removed control has its view
		/// unregistered and disposed.
		/// </summary>
		private void tabbedGroups1_TabControlRemoved(TabbedGroups c, TabControl tc)
		{
			tc.SelectionChanged -= new SelectTabHandler(this.tabControl1_SelectionChanged);
			tc.PageDragStart -= new PageDragStartHandler(this.tabControl1_PageDragStart);
			tc.DoubleClickTab -= new DoubleClickTabHandler(this.tabControl1_DoubleClickTab);

			foreach (TabPage page in tc.TabPages)
			{
				RemoveView(page);
			}
		}

		/// <summary>
		/// Closing is cancelled while locked; roles other than DriverControl always ask for
		/// confirmation, while DriverControl goes through iomh.ioma with a registry path and a
		/// do-not-ask text, and closes only when the answer is Yes.
		/// </summary>
		private void tabbedGroups1_PageCloseRequest(TabbedGroups c, TGCloseRequestEventArgs e)
		{
			// when locked -> do not allow to close
			if (locked)
			{
				e.Cancel = true;
				return;
			}

			if (clientInstanceControl.Role != ClientRole.DriverControl)
			{
				if (MessageBox.Show(this, ibalm.ibaa("WarningCloseView", e.TabPage.Title), ibalm.ibaa("WarningCloseViewCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					e.Cancel = true;
					return;
				}
			}
			else if (iomh.ioma("Software\\qualelia\\cytaRio\\Client\\MessageBoxes", "DoNotShowViewDeleteConfirmation",
				   DialogResult.Yes, ibalm.ibaa("DoNotAskMeAgain"), this,
				   ibalm.ibaa("WarningCloseView", e.TabPage.Title), ibalm.ibaa("WarningCloseViewCaption"),
				   MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, false) != DialogResult.Yes)
			{
				e.Cancel = true;
				return;
			}

			RemoveView(e.TabPage);

			// The layout manager is optional; the refresh is skipped when the service host does
			// not provide one.
			IViewLayoutManager layouter = clientInstanceControl.ServiceHost.GetService(typeof(IViewLayoutManager)) as IViewLayoutManager;
			if (layouter != null) layouter.RefreshLayout();
		}

		/// <summary>
		/// Accepts drags that carry a ChannelDragObject or a PQUChannelDragObject, with whatever
		/// effect the source allows.
		/// </summary>
		private void tabbedGroups1_DragOver(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(ChannelDragObject)) || e.Data.GetDataPresent(typeof(PQUChannelDragObject)))
			{
				e.Effect = e.AllowedEffect;
			}
		}

		private void tabbedGroups1_DragDrop(object sender, DragEventArgs e)
		{
			// Handled only when no leaf exists at all; each dropped id is then routed as if it had
			// been added one by one.
			if (this.tabbedGroups1.FirstLeaf() != null) return;

			string[] channels = null;
			ChannelDragObject cdrc = e.Data.GetData(typeof(ChannelDragObject)) as ChannelDragObject;
			if (!ReferenceEquals(cdrc, null))
			{
				channels = cdrc.Ids;
			}
			else
			{
				// A PQUChannelDragObject is read through its ChannelDragObject base to reach its
				// Ids.
				ChannelDragObject pqub = e.Data.GetData(typeof(PQUChannelDragObject)) as PQUChannelDragObject;
				if (!ReferenceEquals(pqub, null))
				{
					channels = pqub.Ids;
				}
			}
			if (channels == null) return;
			for (int i = 0; i < channels.Length; i++)
			{
				AddChannelAndCreateViewIfNeeded(channels[i]);
			}
		}

		/// <summary>
		/// Hooks a one-shot MouseUp on the tab control so the end of a page drag is reported, then
		/// tells every view that a drag began.
		/// </summary>
		private void tabControl1_PageDragStart(TabControl tc, TabPage page, MouseEventArgs e)
		{
			tc.MouseUp += new MouseEventHandler(tabControl1_MouseUp);

			foreach (LicensedContainedView cv in containedViews)
				cv.View.HandleBeginDrag();
		}

		private void tabControl1_MouseUp(object sender, MouseEventArgs e)
		{
			((Control)sender).MouseUp -= new MouseEventHandler(tabControl1_MouseUp);

			foreach (LicensedContainedView cv in containedViews)
				cv.View.HandleEndDrag();
		}

		/// <summary>
		/// Lets outside code bracket a drag with BeginDragOperation and EndDragOperation for all
		/// views.
		/// </summary>
		public void BeginDragOperation()
		{
			foreach (LicensedContainedView cv in containedViews)
				cv.View.HandleBeginDrag();
		}

		public void EndDragOperation()
		{
			foreach (LicensedContainedView cv in containedViews)
				cv.View.HandleEndDrag();
		}

		/// <summary>
		/// Relays a drag begun in one view to every other view; the sender is skipped because it
		/// already knows.
		/// </summary>
		private void ChildBeginDrag(object sender, EventArgs e)
		{
			foreach (LicensedContainedView cv in containedViews)
			{
				if (cv.View != sender)
					cv.View.HandleBeginDrag();
			}
		}

		private void ChildEndDrag(object sender, EventArgs e)
		{
			foreach (LicensedContainedView cv in containedViews)
			{
				if (cv.View != sender)
					cv.View.HandleEndDrag();
			}
		}

		/// <summary>
		/// Views are notified first, then the driver refreshes channel info with false.
		/// </summary>
		public void OnChannelsUpdated()
		{
			foreach (LicensedContainedView cv in containedViews)
			{
				cv.View.OnChannelsUpdated();
			}
			clientInstanceControl.DriverInterface.UpdateChannelInfo(false);
		}

		/// <summary>
		/// Linear reference search over every page of every leaf; null for external views or a
		/// wrapper that is not on a page.
		/// </summary>
		private TabPage GetTab(LicensedContainedView cv)
		{
			TabGroupLeaf tgl = tabbedGroups1.FirstLeaf();
			while (tgl != null)
			{
				foreach (TabPage tp in tgl.TabPages)
				{
					if (tp.Tag == cv)
					{
						return tp;
					}
				}

				tgl = tabbedGroups1.NextLeaf(tgl);
			}

			return null;
		}

		public void SaveToXml(XmlTextWriter writer)
		{
			// The content this container adds comes from tabbedGroups1_GlobalSaving and
			// tabbedGroups1_PageSaving.
			tabbedGroups1.SaveConfigToXml(writer);
		}

		public void LoadFromXml(XmlTextReader reader)
		{
			Focus();

			// LoadView depends on the version stored by tabbedGroups1_GlobalLoading during this
			// call. Afterwards licenses are rebuilt, once the pages exist, and observers are
			// resynchronized once all views are present.
			tabbedGroups1.LoadConfigFromXml(reader);

			IViewLayoutManager layouter = clientInstanceControl.ServiceHost.GetService(typeof(IViewLayoutManager)) as IViewLayoutManager;
			if (layouter != null) layouter.RefreshLayout();

			clientInstanceControl.DriverInterface.UpdateChannelInfo(false);
			RebuildLicenses(false);
			StartSyncronize();
		}

		private void tabbedGroups1_GlobalSaving(TabbedGroups c, XmlTextWriter x)
		{
			// The order Version, ShowTabs, ShowTabBorder matters because
			// tabbedGroups1_GlobalLoading reads the elements in that sequence.
			x.WriteElementString("Version", xmlViewContainerVersion.ToString());
			x.WriteElementString("ShowTabs", (tabbedGroups1.DisplayTabMode == hiddenTabMode) ? "0" : "1");
			x.WriteElementString("ShowTabBorder", showTabBorder ? "1" : "0");
		}

		private void tabbedGroups1_GlobalLoading(TabbedGroups c, XmlReader x)
		{
			// A layout without a Version element counts as version 0: tabs are shown and the
			// border is on. A version 2 layout reads ShowTabs but keeps the border on.
			xmlViewContainerVersionLoading = 0;

			// Steps into the wrapper element unless it is empty.
			if (!x.IsEmptyElement)
				x.Read();

			if (x.IsStartElement("Version"))
				xmlViewContainerVersionLoading = int.Parse(x.ReadElementString("Version"));

			if (xmlViewContainerVersionLoading > 0)
			{
				bool show = x.ReadElementString("ShowTabs") != "0";
				c.DisplayTabMode = show ? DisplayTabModes.ShowAll : hiddenTabMode;
			}
			else
			{
				c.DisplayTabMode = DisplayTabModes.ShowAll;
			}

			if (xmlViewContainerVersionLoading > 2)
			{
				showTabBorder = x.ReadElementString("ShowTabBorder") != "0";
			}
			else
			{
				showTabBorder = true;
			}
		}

		private void tabbedGroups1_PageSaving(TabbedGroups c, TGPageSavingEventArgs x)
		{
			// Writes a View element whose Type and Guid attributes LoadView reads back, around the
			// view's own XML.
			LicensedContainedView cv = x.TabPage.Tag as LicensedContainedView;

			x.XmlOut.WriteStartElement("View");
			x.XmlOut.WriteAttributeString("Type", cv.View.ViewType);
			x.XmlOut.WriteAttributeString("Guid", cv.Guid.ToString());
			cv.View.SaveToXml(x.XmlOut);
			x.XmlOut.WriteEndElement();
		}

		private void tabbedGroups1_PageLoading(TabbedGroups c, TGPageLoadingEventArgs x)
		{
			LoadView(x.XmlIn, x.TabPage, false);
		}

		/// <summary>
		/// Fills a tab page from a View element; createAllNewGuids is true for paste. Any failure
		/// while reading or building the view replaces it with an ErrorView that keeps the message,
		/// the type and the raw XML, so the page is still created.
		/// </summary>
		private LicensedContainedView LoadView(XmlReader reader, TabPage tp, bool createAllNewGuids)
		{
			string viewtype = trendView;
			string guid = "";
			string viewXml = "";

			IView view;
			try
			{
				if (xmlViewContainerVersionLoading > 1)
				{
					reader.Read();
					viewtype = reader.GetAttribute("Type");

					if (this.xmlViewContainerVersionLoading > 3)
					{
						guid = reader.GetAttribute("Guid");
					}
				}

				// For version 1 and older the inner XML is read directly and the default trend
				// type is used.
				viewXml = reader.ReadInnerXml();

				// create view
				view = ibada.ibaa.ibaa(viewtype, clientInstanceControl.ServiceHost);

				// With no inner XML the view keeps its defaults.
				if (!String.IsNullOrEmpty(viewXml))
				{
					// create xmldoc containing only view-Xml
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(viewXml);

					// load data into view
					view.LoadFromXml(doc);
				}
			}
			catch (Exception ex)
			{
				view = new qualelia.View.Utility.ErrorView(ex.Message, ex.ToString(), viewtype, viewXml);
				qualeliaLogger.DebugFormat("Error loading view: {0}", ex.ToString());
			}

			// Every view, including an ErrorView, gets the lock, interaction and drag wiring.
			view.Locked = locked;
			if (view is IInteractiveView)
				((IInteractiveView)view).AllowInteraction = allowInteraction;
			view.BeginDrag += new EventHandler(this.ChildBeginDrag);
			view.EndDrag += new EventHandler(this.ChildEndDrag);

			RegisterOptionLicenseHandler(view);

			LicensedContainedView cv;
			// When parsing the saved Guid text throws, the wrapper gets a fresh Guid instead.
			try
			{
				cv = new LicensedContainedView(view, createAllNewGuids ? Guid.NewGuid() : new Guid(guid));
			}
			catch
			{
				cv = new LicensedContainedView(view);
			}

			containedViews.Add(cv);

			cv.UpdateCommandPrefix();

			// create tabpage
			view.MainControl.Dock = DockStyle.Fill;
			tp.Control = view.MainControl;
			// For a paste or a version 1 layout the tab takes the view's name; otherwise the saved
			// tab title renames the view, keeping the two equal.
			if (createAllNewGuids || xmlViewContainerVersionLoading <= 1)
				tp.Title = view.ViewName;
			else
				view.ViewName = tp.Title;

			tp.Tag = cv;
			// Only the selected page's view starts visible.
			cv.View.Hidden = !tp.Selected;
			return cv;
		}

		private void tabbedGroups1_PageContextMenu(TabbedGroups c, TGContextMenuEventArgs e)
		{
			// when locked -> do not allow to change the context menu (no rename, no new tab, no close)
			if (locked)
			{
				e.Cancel = true;
				return;
			}

			// Remove Shortcut Keys
			if (e.ContextMenuStrip.Items.Count > 0)
				((ToolStripMenuItem)e.ContextMenuStrip.Items[0]).ShortcutKeys = Keys.None;
			if (e.ContextMenuStrip.Items.Count > 2)
				((ToolStripMenuItem)e.ContextMenuStrip.Items[2]).ShortcutKeys = Keys.None;

			e.ContextMenuStrip.Items.Add("-");
			ToolStripMenuItem itemRename = new ToolStripMenuItem(ibalm.ibaa("Rename"), null, new EventHandler(Rename_Click));
			e.ContextMenuStrip.Items.Add(itemRename);
			ToolStripMenuItem itemPrint = new ToolStripMenuItem(ibalm.ibaa("Menu.Print"), null, new EventHandler(this.PrintViewToolStripMenuItem_Click));
			e.ContextMenuStrip.Items.Add(itemPrint);
			e.ContextMenuStrip.Items.Add("-");
			ToolStripMenuItem itemCopy = new ToolStripMenuItem(ibalm.ibaa("Copy"), Resources.ibam, new EventHandler(this.ContextCopyItem_Click));
			e.ContextMenuStrip.Items.Add(itemCopy);
			ToolStripMenuItem itemPaste = new ToolStripMenuItem(ibalm.ibaa("Paste"), Resources.ibabk, new EventHandler(this.ContextPasteItem_Click));
			// Paste is enabled only when the clipboard holds the ViewCopy format.
			itemPaste.Enabled = Clipboard.ContainsData(LastViewCopyKey);
			e.ContextMenuStrip.Items.Add(itemPaste);
		}

		private void tabbedGroups1_MouseUp(object sender, MouseEventArgs e)
		{
			// A right-click on tabbedGroups1 itself shows a menu with only Paste.
			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			ToolStripMenuItem itemPaste = new ToolStripMenuItem(ibalm.ibaa("Paste"), Resources.ibabk, new EventHandler(this.ContextPasteItem_Click));
			itemPaste.Enabled = Clipboard.ContainsData(LastViewCopyKey);
			ContextMenuStrip strip = new ContextMenuStrip();
			strip.Items.Add(itemPaste);
			strip.Show(tabbedGroups1, e.X, e.Y);
		}

		private void Rename_Click(object sender, EventArgs e)
		{
			// Acts on the selected page of the active leaf and does nothing when there is none.
			if (this.tabbedGroups1.ActiveLeaf == null) return;

			TabControl tc = this.tabbedGroups1.ActiveLeaf.GroupControl as TabControl;
			if (tc == null) return;

			TabPage page = tc.SelectedTab;

			RecorderRenameForm renameForm = new RecorderRenameForm();
			renameForm.ViewName = page.Title;
			renameForm.StartPosition = FormStartPosition.CenterParent;
			if (renameForm.ShowDialog(this) == DialogResult.OK)
			{
				// Title and view name are set together so they stay equal, which LoadView relies
				// on when it restores view names from tab titles.
				page.Title = renameForm.ViewName;
				LicensedContainedView cv = page.Tag as LicensedContainedView;
				cv.View.ViewName = renameForm.ViewName;
			}
			renameForm.Dispose();
		}

		private void PrintViewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.tabbedGroups1.ActiveLeaf == null) return;

			TabControl tc = this.tabbedGroups1.ActiveLeaf.GroupControl as TabControl;
			if (tc == null) return;

			// Prints only when the selected page has a control.
			TabPage page = tc.SelectedTab;
			if (page != null && page.Control != null)
			{
				PrintHelper.Print(this, page.Control, page.Title, true);
			}
		}

		private void ContextCopyItem_Click(object sender, EventArgs e)
		{
			if (this.tabbedGroups1.ActiveLeaf == null) return;

			TabControl tc = this.tabbedGroups1.ActiveLeaf.GroupControl as TabControl;
			if (tc == null) return;

			TabPage page = tc.SelectedTab;
			if (page == null || page.Control == null) return;

			LicensedContainedView cv = page.Tag as LicensedContainedView;
			if (cv == null) return;

			// Uses the same View element format as tabbedGroups1_PageSaving, but with a fresh
			// Guid, and stores it both as plain text and under the ViewCopy key.
			StringWriter sw = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(sw);
			writer.Formatting = Formatting.Indented;
			writer.WriteStartElement("View");
			writer.WriteAttributeString("Type", cv.View.ViewType);
			writer.WriteAttributeString("Guid", Guid.NewGuid().ToString());
			cv.View.SaveToXml(writer);
			writer.WriteEndElement();
			writer.Close();
			string tmp = sw.ToString();

			DataObject obj = new DataObject();
			obj.SetText(tmp);
			obj.SetData(LastViewCopyKey, tmp);

			Clipboard.SetDataObject(obj);
		}

		private void ContextPasteItem_Click(object sender, EventArgs e)
		{
			try
			{
				// The ViewCopy format only gates the paste; the XML itself is read from the
				// clipboard's Unicode text.
				if (!Clipboard.ContainsData(LastViewCopyKey))
					return;

				string value = Clipboard.GetText(TextDataFormat.UnicodeText);

				if (!String.IsNullOrEmpty(value))
				{
					// create tab page
					TabPage tp = new TabPage();
					// The new page goes into a fresh leaf before loading, because LoadView fills
					// an existing page.
					TabGroupLeaf tgl = this.tabbedGroups1.RootSequence.AddNewLeaf();
					tgl.TabPages.Add(tp);

					// load from copied XML
					XmlTextReader reader = new XmlTextReader(new StringReader(value));
					// A null resolver stops the reader from fetching external resources while
					// parsing pasted text.
					reader.XmlResolver = null;

					// Forces the current version so LoadView reads the Type and Guid attributes;
					// this overwrites the value left by the last layout load.
					xmlViewContainerVersionLoading = xmlViewContainerVersion;
					LicensedContainedView cv = LoadView(reader, tp, true);

					// make the viewname unique
					bool found = true;
					string viewname = cv.View.ViewName;
					string newViewname = ibalm.ibaa("CopyOf", viewname);
					int counter = 1;
					while (found)
					{
						found = false;
						foreach (LicensedContainedView cv2 in containedViews)
						{
							if (cv2 != cv && cv2.View.ViewName == newViewname)
							{
								found = true;
								break;
							}
						}
						if (found)
						{
							counter++;
							newViewname = ibalm.ibaa("CopyOfWithNumber", viewname, counter);
						}
					}

					cv.View.ViewName = tp.Title = newViewname;

					// show new view
					this.tabbedGroups1.ActiveLeaf = tgl;
				}
			}
			catch (Exception exc)
			{
				qualeliaLogger.DebugFormat("Failed to paste view: {0}", exc.ToString());
				MessageBox.Show(this, exc.Message);
			}
		}

		public string[] GetAllRequiredChannels()
		{
			// Each view appends its channels to the shared list.
			List<string> list = new List<string>();

			foreach (LicensedContainedView cv in containedViews)
			{
				cv.View.GetChannels(list);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Called by container to start the timer.
		/// </summary>
		public void Start()
		{
			// Both the timer and the flag are set, so the tick handler turns the timer back on
			// after each tick.
			refreshTimerIsEnabled = true;
			refreshTimer.Enabled = true;
		}

		/// <summary>
		/// Called by container to stop the timer.
		/// </summary>
		public void Stop()
		{
			refreshTimerIsEnabled = false;
			refreshTimer.Enabled = false;
		}

		/// <summary>
		/// Called by container to notify that recording begins.
		/// </summary>
		public void Rewind()
		{
			foreach (LicensedContainedView cv in containedViews)
			{
				// Reaches every contained view, external ones included.
				cv.View.Realtime = true;
			}
		}

		/// <summary>
		/// Called by container to notify that reading from file begins.
		/// </summary>
		public void Playback()
		{
			foreach (LicensedContainedView cv in containedViews)
			{
				cv.View.Realtime = false;
			}
		}

		/// <summary>
		/// Sets recorder's timer to the correct interval.
		/// </summary>
		/// <param name="play">Playback (true) or recording (false).</param>
		public void SetTimer(bool play)
		{
			// The interval also feeds the UpdatesPendulum arithmetic and is passed to each source
			// in the tick.
			if (play)
				refreshTimer.Interval = updateTimerIntervalPlay;
			else
				refreshTimer.Interval = updateTimerIntervalStop;

			clientInstanceControl.DriverInterface.UpdateDataWidget();
			clientInstanceControl.DriverInterface.UpdateChannelInfo(true);
		}

		/// <summary>
		/// Reset time info for all views.
		/// </summary>
		public void ClearTimeInfo()
		{
			// Time info is cleared by advancing the driver to 0.
			clientInstanceControl.DriverInterface.AdvanceTime(0);
		}

		private void refreshTimer_Tick(object sender, EventArgs e)
		{
			// The timer stays off while the tick runs, so a slow tick cannot re-enter; the end of
			// the method re-enables it from refreshTimerIsEnabled.
			this.refreshTimer.Enabled = false;

			PlayerServer player = clientInstanceControl.DriverInterface.Player;

			if (player != null && player.IsConnected())
			{
				long tc = player.TimeCounter;
				// Inspectra views that are actively updating advance only when the player time
				// counter is positive and larger than the last value sent.
				if (tc > 0 && tc > tryMarkersAt)
				{
					tryMarkersAt = tc;
					foreach (LicensedContainedView cv in containedViews)
					{
						if (cv.IsActivelyUpdating)
						{
							IInspectraView iv = cv.View as IInspectraView;
							if (iv != null)
							{
								iv.AdvanceInspectraTime(tryMarkersAt);
							}
						}
					}
				}
			}

			// Sources 0 and 1 are always queried; source 0's result becomes the single time for
			// views that are not multi-source, and ok is true when any source succeeded.
			AdvanceInfo[] info = new AdvanceInfo[2]; // default to 2 sources
			long time = 0;
			DateTime call = plrInspectraMarkers.GetTimeMilliseconds();
			bool ok = false;
			for (int src = 0; src < info.Length; src++)
			{
				IMultiSource ips = clientInstanceControl.DriverInterface.Sources[src];
				bool success;
				bool unusedFlag;
				long tmp = ips.ibaa(call, refreshTimer.Interval, out success, out unusedFlag);
				if (success)
					ok = true;
				if (src == 0)
					time = tmp;
				info[src] = new AdvanceInfo(tmp, false);
			}

			// call the container and check for permission to continue
			if (this.clientInstanceControl.OnAdvance(info))
			{
				// keep timer stopped
				return;
			}

			// After a successful poll every actively updating view advances, and every view's
			// counter is reset to its UpdateTime divided by the interval.
			if (ok)
			{
				foreach (LicensedContainedView cv in containedViews)
				{
					if (cv.IsActivelyUpdating)
					{
						IMultiSourceView mdv = cv.View as IMultiSourceView;
						if (mdv != null)
						{
							mdv.AdvanceTime(info);
						}
						else
						{
							cv.View.AdvanceTime(time, false);
						}
					}
					cv.UpdatesPendulum = (int)cv.View.UpdateTime.TotalMilliseconds / refreshTimer.Interval;
				}
			}
			else
			{
				// call only if time is elapsed
				foreach (LicensedContainedView cv in containedViews)
				{
					// Without fresh data a view refreshes once its counter drops to 0: UpdateTime
					// 200 ms at a 50 ms interval gives 4, which counts down 3, 2, 1, 0 so the view
					// refreshes on the fourth such tick; an UpdateTime below the interval gives 0
					// and a refresh on every tick.
					cv.UpdatesPendulum--;
					if (cv.UpdatesPendulum <= 0)
					{
						if (cv.IsActivelyUpdating)
						{
							IMultiSourceView mdv = cv.View as IMultiSourceView;
							if (mdv != null)
							{
								mdv.AdvanceTime(info);
							}
							else
							{
								cv.View.AdvanceTime(time, false);
							}
						}
						cv.UpdatesPendulum = (int)cv.View.UpdateTime.TotalMilliseconds / refreshTimer.Interval;
					}
				}
			}

			this.refreshTimer.Enabled = refreshTimerIsEnabled;
		}

		private void AdvancePdaBar(int value)
		{
			// The timer is paused while the driver is advanced twice, once without and once with
			// the true flag.
			refreshTimer.Enabled = false;
			clientInstanceControl.DriverInterface.AdvanceTime(value);
			clientInstanceControl.DriverInterface.AdvanceTime(value, true);
			refreshTimer.Enabled = refreshTimerIsEnabled;
		}

		internal void AdvancePdaBarThreadSafe(int value)
		{
			// From another thread the call is queued asynchronously onto the UI thread.
			if (InvokeRequired)
			{
				BeginInvoke(new Action<int>(AdvancePdaBar), value);
			}
			else
			{
				AdvancePdaBar(value);
			}
		}

		internal void RebuildLicenses(bool clearCache)
		{
			// Clearing the caches forces every license to be acquired again; UpdateCanUsePlrView
			// runs first because UpdateViewLicense reads its result.
			if (clearCache)
			{
				licenses.Clear();
				optLicenses.Clear();
			}
			UpdateCanUsePlrView();
			foreach (LicensedContainedView containedView in containedViews)
			{
				UpdateViewLicense(containedView);
			}
		}

		internal void ConfirmOptionsChange()
		{
			try
			{
				// Enabling an already running timer leaves its pending tick in place, so repeated
				// calls within 500 ms lead to one rebuild.
				this.rebuildLicenseTimer.Enabled = true;
			}
			catch (Exception)
			{
			}
		}

		internal void ReleaseLicenses(LicenseRequest request, LicenseRequest request2)
		{
			try
			{
				// Only ids cached as granted are released, through the driver license manager or
				// the HD reader depending on the request; errors are ignored and the caches are
				// then cleared and rebuilt.
				foreach (KeyValuePair<int, bool> pair in this.licenses)
				{
					if (!pair.Value)
					{
						continue;
					}
					if (request == LicenseRequest.Driver)
					{
						IPdaLicenseManager licenseManager = this.clientInstanceControl.ibaa;
						if (licenseManager != null)
						{
							licenseManager.ReleaseLicense(pair.Key);
						}
					}
					else if (request == LicenseRequest.HdAccess)
					{
						IHdReader hdReader = this.clientInstanceControl.HdControl;
						if (hdReader != null)
						{
							hdReader.ReleaseLicense(pair.Key);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			this.RebuildLicenses(true);
		}

		private void TryRebuildLicense(object sender, EventArgs e)
		{
			try
			{
				this.rebuildLicenseTimer.Enabled = false;
				this.RebuildLicenses(false);
			}
			catch (Exception)
			{
			}
		}

		private void UpdateViewLicense(LicensedContainedView cv)
		{
			// Views with RequiredLicense below 0 skip this part but still receive option license
			// values.
			if (cv.RequiredLicense >= 0)
			{
				bool licensed = HasLicense(cv.RequiredLicense);
				// Licensed views show directly; an unlicensed PLR view keeps updating inside an
				// ibabj when canUsePlrView holds; any other unlicensed view stops updating and is
				// wrapped in an ibabg.
				if (licensed)
				{
					cv.IsOverlayed = false;
					cv.IsActivelyUpdating = true;
				}
				else if (cv.View.ViewType == plrView && canUsePlrView)
				{
					cv.IsOverlayed = true;
					cv.IsActivelyUpdating = true;
				}
				else
				{
					cv.IsOverlayed = false;
					cv.IsActivelyUpdating = false;
				}
				TabPage tabPage = GetTab(cv);
				if (tabPage != null)
				{
					if (cv.IsOverlayed)
					{
						// Wrappers are created only when the page does not already show one, so
						// repeated rebuilds do not stack them.
						if (!(tabPage.Control is ibabj))
						{
							ibabj overlay = new ibabj();
							tabPage.Control = overlay;
							overlay.ibaa(cv.View.MainControl);
						}
					}
					else if (cv.IsActivelyUpdating)
					{
						if (tabPage.Control != cv.View.MainControl)
						{
							tabPage.Control = cv.View.MainControl;
						}
					}
					else if (!(tabPage.Control is ibabg))
					{
						ibabg unlicensed = new ibabg();
						tabPage.Control = unlicensed;
						unlicensed.ibaa(cv.View.MainControl);
					}
				}
			}
			int[] ids = cv.GetOptionLicenses();
			// Views that list no option licenses are skipped.
			if (ids.Length != 0)
			{
				byte[] values = GetOptionLicenseValues(ids);
				cv.SetOptionLicenseValues(values);
			}
		}

		private bool HasLicense(int id)
		{
			bool obj = false;
			// The first lookup decides by request type: Default gives false, a disconnected
			// license manager gives true, Driver and HdAccess ask their source; exceptions give
			// false, and the result, even false, is cached.
			if (!this.licenses.TryGetValue(id, out obj))
			{
				try
				{
					if (TransferController.Default.CurrentLicenseReqType == LicenseRequest.Default)
					{
						obj = false;
					}
					else if (!this.clientInstanceControl.ibaa.Connected && !this.clientInstanceControl.ibaa.IsConnected())
					{
						obj = true;
					}
					else if (TransferController.Default.CurrentLicenseReqType == LicenseRequest.Driver)
					{
						IPdaLicenseManager licenseManager = this.clientInstanceControl.ibaa;
						if (licenseManager != null)
						{
							obj = licenseManager.AcquireLicense(id);
						}
					}
					else if (TransferController.Default.CurrentLicenseReqType == LicenseRequest.HdAccess)
					{
						IHdReader hdReader = this.clientInstanceControl.HdControl;
						if (hdReader != null)
						{
							obj = hdReader.AcquireLicense(id);
						}
					}
				}
				catch (Exception)
				{
					obj = false;
				}
				this.licenses.Add(id, obj);
			}
			return obj;
		}

		private byte[] GetOptionLicenseValues(int[] ids)
		{
			// In Default mode every option value is 0.
			if (TransferController.Default.CurrentLicenseReqType == LicenseRequest.Default)
			{
				return new byte[ids.Length];
			}
			bool flag = true;
			byte[] array = new byte[ids.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				byte b;
				// When every id is cached the cached values are returned; one missing id causes
				// all ids to be queried again.
				if (this.optLicenses.TryGetValue(ids[i], out b))
				{
					array[i] = b;
				}
				else
				{
					flag = false;
					break;
				}
			}
			if (flag)
			{
				return array;
			}
			// Clears values already copied from the cache before the full query.
			for (int j = 0; j < array.Length; j++)
			{
				array[j] = 0;
			}
			LicenseInfo licenseInfo = null;
			if (TransferController.Default.CurrentLicenseReqType == LicenseRequest.Driver)
			{
				licenseInfo = this.clientInstanceControl.ibaa.GetLicenseInfo();
				if (licenseInfo == null)
				{
					// With Driver mode and no license info, zeros are returned and nothing is
					// cached.
					return array;
				}
			}
			// Disconnected gives 255 for each id; HdAccess reads each value or 0; Driver takes
			// Options[id] when the id is in range, e.g. ids {3, 7} with 5 options give
			// {Options[3], 0}.
			for (int k = 0; k < ids.Length; k++)
			{
				int num = ids[k];
				byte b2 = 0;
				try
				{
					if (!this.clientInstanceControl.ibaa.Connected && !this.clientInstanceControl.ibaa.IsConnected())
					{
						b2 = byte.MaxValue;
					}
					else if (TransferController.Default.CurrentLicenseReqType == LicenseRequest.HdAccess)
					{
						IHdReader hdReader = this.clientInstanceControl.HdControl;
						if (hdReader != null)
						{
							if (!hdReader.TryReadLicense(num, ref b2))
							{
								b2 = 0;
							}
						}
					}
					else if (TransferController.Default.CurrentLicenseReqType == LicenseRequest.Driver && num >= 0 && num < licenseInfo.Options.Length)
					{
						b2 = licenseInfo.Options[num];
					}
				}
				catch (Exception)
				{
					b2 = 0;
				}
				array[k] = b2;
			}
			// Every queried result is cached, zeros included.
			for (int l = 0; l < ids.Length; l++)
			{
				this.optLicenses[ids[l]] = array[l];
			}
			return array;
		}

		private void RegisterOptionLicenseHandler(IView v)
		{
			ILicensedOptionsView licensedOptionsView = v as ILicensedOptionsView;
			if (licensedOptionsView != null)
			{
				// Paired with UnregisterOptionLicenseHandler in RemoveView and
				// RemoveExternalViews.
				licensedOptionsView.OptionLicensesChanged += this.ILicensedOptions_OptionLicenseChanged;
			}
		}

		private void UnregisterOptionLicenseHandler(IView v)
		{
			ILicensedOptionsView licensedOptionsView = v as ILicensedOptionsView;
			if (licensedOptionsView != null)
			{
				licensedOptionsView.OptionLicensesChanged -= this.ILicensedOptions_OptionLicenseChanged;
			}
		}

		private void ILicensedOptions_OptionLicenseChanged(object sender, EventArgs e)
		{
			// Any view's option change rebuilds licenses for all views using the existing caches.
			this.RebuildLicenses(false);
		}

		private void UpdateCanUsePlrView()
		{
			bool obj = false;
			// Allowed at once when that license is cached as granted; otherwise PLR views are
			// counted and checked.
			if (this.licenses.TryGetValue(tvRequiredLicense, out obj) && obj)
			{
				this.canUsePlrView = true;
				return;
			}
			int num = 0;
			foreach (LicensedContainedView current in this.containedViews)
			{
				if (current.View.ViewType == plrView)
				{
					num++;
					// A second PLR view, or one with more than two non-empty channels, disallows
					// PLR use.
					if (num > 1)
					{
						this.canUsePlrView = false;
						return;
					}
					List<string> list = new List<string>();
					current.View.GetChannels(list);
					for (int i = list.Count - 1; i >= 0; i--)
					{
						if (string.IsNullOrEmpty(list[i]))
						{
							list.RemoveAt(i);
						}
					}
					if (list.Count > 2)
					{
						this.canUsePlrView = false;
						return;
					}
				}
			}
			// The PLR view count plus the driver's multisource count must stay below 2: one PLR
			// view and no multisource gives 1 and allows it, while one of each gives 2 and does
			// not.
			num += this.clientInstanceControl.DriverInterface.GetMultisourceCount();
			this.canUsePlrView = (num < 2);
		}

		public void Print(Graphics g, Rectangle bounds)
		{
			// determine layouter
			ProportionalPrintLayout layout = new ProportionalPrintLayout(ClientRectangle, bounds);

			// create pen
			Pen borderpen = Pens.DarkGray;

			// create fonts
			System.Drawing.Font tabfont = new System.Drawing.Font("Arial", 8.0f);
			// Both fonts are created here and disposed at the end; the pen comes from the shared
			// Pens set.
			System.Drawing.Font boldfont = new System.Drawing.Font(tabfont, FontStyle.Bold);

			// define some colors
			Color tabBackground = Color.White;
			Color tabHeaderBackground = Color.FromArgb(230, 230, 230);

			TabGroupLeaf tgl = tabbedGroups1.FirstLeaf();

			while (tgl != null)
			{
				TabControl tc = tgl.TabControl;
				if (tc != null && tc.TabPages != null && tc.TabPages.Count > 0)
				{
					// determine bounds of tabcontrol
					Rectangle r = layout.GetRectangle(tabbedGroups1.RectangleToClient(tc.RectangleToScreen(tc.ClientRectangle)));
					g.SetClip(r);

					// draw border
					if (ShowTabBorder)
					{
						g.DrawRectangle(borderpen, r.X + 0.5f, r.Y + 0.5f, r.Width - 1, r.Height - 1);
						r.Inflate(-1, -1);
						g.SetClip(r);
					}

					// draw tab header
					if (DisplayTabMode == DisplayTabModes.ShowAll || tgl.TabControl.TabPages.Count > 1)
					{
						r = TabControlPrinter.PrintHeader(g, tgl.TabControl, tabfont, boldfont, tabBackground, tabHeaderBackground, borderpen, r);
						g.SetClip(r);
					}

					// print body
					IPrintable p = null;

					LicensedContainedView cv = tgl.TabControl.SelectedTab.Tag as LicensedContainedView;
					if (cv != null) p = cv.View as IPrintable;

					// Falls back from the view to its control when either implements IPrintable,
					// else to an image of the control.
					if (p == null)
					{
						Control c = tgl.TabControl.SelectedTab.Control;
						p = c as IPrintable;
						if (p == null)
						{
							p = new PrintableControlImage(c);
						}
					}
					p.Print(g, r);
				}
				tgl = tabbedGroups1.NextLeaf(tgl);
			}
			tabfont.Dispose();
			boldfont.Dispose();
		}

		/// <summary>
		/// Adds license state to a contained view; a view that is not an ILicensedView gets
		/// RequiredLicense -1 and is actively updating from the start.
		/// </summary>
		private class LicensedContainedView : ContainedView
		{
			public int RequiredLicense;

			private bool isActivelyUpdating;

			/// <summary>
			/// Counts polls without fresh data left before refreshTimer_Tick forces the next
			/// refresh.
			/// </summary>
			public int UpdatesPendulum;

			public bool IsOverlayed;

			public LicensedContainedView(IView view)
				: this(view, Guid.NewGuid())
			{
			}

			public LicensedContainedView(IView view, Guid guid)
				: base(view, guid)
			{
				UpdatesPendulum = 0;
				ILicensedView licensedView = view as ILicensedView;
				RequiredLicense = licensedView == null ? -1 : licensedView.RequiredLicense;
				isActivelyUpdating = RequiredLicense < 0;
				IsOverlayed = false;
			}

			/// <summary>
			/// Commanding views that are also view containers get their wrapper's Guid followed by
			/// "+" as prefix; other commanding views get an empty prefix.
			/// </summary>
			public void UpdateCommandPrefix()
			{
				ICommandingView commandingView = view as ICommandingView;
				if (commandingView != null)
				{
					if (view is IViewContainer)
					{
						commandingView.ParentGUIDPrefix = Guid.ToString() + "+";
						return;
					}
					commandingView.ParentGUIDPrefix = "";
				}
			}

			public bool IsActivelyUpdating
			{
				get
				{
					return isActivelyUpdating;
				}
				set
				{
					// Mirrors the flag into ILicensedView.Licensed, so the view itself knows
					// whether it may update.
					isActivelyUpdating = value;
					ILicensedView licensedView = View as ILicensedView;
					if (licensedView != null)
					{
						licensedView.Licensed = isActivelyUpdating;
					}
				}
			}

			public int[] GetOptionLicenses()
			{
				ILicensedOptionsView licensedOptionsView = View as ILicensedOptionsView;
				if (licensedOptionsView != null)
				{
					return licensedOptionsView.GetOptionLicenses();
				}
				// An empty array makes UpdateViewLicense skip option licenses for this view.
				return new int[0];
			}

			public void SetOptionLicenseValues(byte[] values)
			{
				ILicensedOptionsView licensedOptionsView = View as ILicensedOptionsView;
				if (licensedOptionsView != null)
				{
					licensedOptionsView.SetOptionLicenseValues(values);
				}
			}
		}
	}
}
