/*
 * Hosts a set of child views inside a tabbed, splittable group control; each tab page carries a
 * ViewEntry in its Tag that pairs the child view with a Guid. LoadLayout feeds XML to the group
 * control, whose loading events come back here: OnGlobalLoading reads the format version and tab
 * settings, and LoadPage creates, configures and registers one child view per page. OnPageSaving
 * writes that per-page format back. Most settings, such as enable, lock, realtime, licensing,
 * interaction, commands, channels and time, are pushed to every entry in the views list.
 * Visibility follows tab selection, so only selected pages are unhidden.
 */
namespace qualelia.Client.View.Layout
{
  using Crownwood.DotNetMagic.Controls;
  using qualelia.Client;
  using qualelia.Client.View;
  using qualelia.View.Utility;
  using qualelia.Logging;
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using System.Xml;
  using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
  using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

  internal partial class LayoutView : IMultiSourceView, IView, IDisposable, IViewContainer, ILicensedView, ILicensedOptionsView, IInteractiveView,
    ICommandableView, IInspectraView, IPrintable, ICommandingView, ITabbedView, IViewWithEnable
  {
    /// <summary>
    /// Child view entry. UpdateCountdown counts AdvanceTime calls left before this child is
    /// advanced again.
    /// </summary>
    internal class ViewEntry : ContainedView
    {
      public int UpdateCountdown;
      /// <summary>
      /// Gives the entry a fresh random Guid. LoadPage uses this when the page XML has no Guid
      /// attribute.
      /// </summary>
      public ViewEntry(IView view)
          : this(view, Guid.NewGuid())
      {
      }

      public ViewEntry(IView view, Guid guid)
          : base(view, guid)
      {
        // Starting at zero means the first AdvanceTime call decrements the countdown to -1 and
        // advances the child at once.
        this.UpdateCountdown = 0;
      }
    }


    private ClientInstanceControl clientInstance;

    private TabbedGroups tabbedGroups;
    /// <summary>
    /// Entries for every loaded page, in load order. Their child views are owned here and disposed
    /// in Dispose.
    /// </summary>
    private List<ViewEntry> views;
    private Guid guid;
    private IViewHost viewHost;
    public const string ViewTypeName = "LayoutView";
    private string viewName;
    private bool locked;
    private bool viewEnabled;
    private bool hidden;
    private bool realtime;
    private bool licensed;
    private bool allowInteraction;
    private string parentGuidPrefix;
    private bool showTabs;
    /// <summary>
    /// Format version of the layout being loaded. OnGlobalLoading sets it, and LoadPage reads it to
    /// decide which attributes to expect and which way the tab title flows.
    /// </summary>
    private int layoutVersion;
    public ibaay LayoutData;
    private bool showTabBorder;

    [DllImport("User32")]
    public static extern int GetGuiResources(IntPtr processHandle, int flags);

    /// <summary>
    /// The event handlers are attached here, before any LoadLayout call, so the first load already
    /// reaches OnGlobalLoading and OnPageLoading.
    /// </summary>
    public LayoutView(ClientInstanceControl clientInstance, IViewHost3 viewHost, Guid guid, bool locked)
    {
      this.viewName = "layoutview";
      this.viewEnabled = true;
      this.allowInteraction = true;
      this.parentGuidPrefix = "";
      this.showTabBorder = true;
      this.clientInstance = clientInstance;
      this.viewHost = viewHost;
      this.guid = guid;
      this.locked = locked;
      this.tabbedGroups = new TabbedGroups();
      this.views = new List<ViewEntry>();
      ibaly.ibaa(this.tabbedGroups);
      this.InitializeTabbedGroups();
    }

    public void ClearLayout()
    {
      this.tabbedGroups.RootSequence.Clear();
    }

    /// <summary>
    /// The handlers attached in InitializeTabbedGroups receive the loading events, so each page's
    /// view gets built during this call.
    /// </summary>
    public void LoadLayout(XmlTextReader reader)
    {
      this.tabbedGroups.Focus();
      this.tabbedGroups.LoadConfigFromXml(reader);
    }

    private void InitializeTabbedGroups()
    {
      this.tabbedGroups.AllowDrop = true;
      // Setting this false lets the group control hold no leaf at all, for example after
      // ClearLayout.
      this.tabbedGroups.AtLeastOneLeaf = false;
      this.tabbedGroups.Dock = DockStyle.Fill;
      this.tabbedGroups.Location = new Point(0, 0);
      this.tabbedGroups.Name = "layoutview";
      this.tabbedGroups.ProminentLeaf = null;
      this.tabbedGroups.ResizeBarColor = SystemColors.Control;
      this.tabbedGroups.SaveControls = false;
      this.tabbedGroups.Size = new Size(0x1db, 0x1ce);
      this.tabbedGroups.TabIndex = 0;
      // Each tab control created later gets the current border setting and a SelectionChanged
      // handler, which keeps hiding in step with tab selection.
      this.tabbedGroups.TabControlCreated += OnTabControlCreated;
      this.tabbedGroups.PageCloseRequest += OnPageCloseRequest;
      this.tabbedGroups.PageContextMenu += OnPageContextMenu;
      this.tabbedGroups.GlobalLoading += OnGlobalLoading;
      this.tabbedGroups.PageLoading += OnPageLoading;
      this.tabbedGroups.PageSaving += OnPageSaving;
    }

    public Guid LayoutGuid
    {
      get
      {
        return this.guid;
      }
    }

    public Control MainControl
    {
      get
      {
        return this.tabbedGroups;
      }
    }

    public string ViewType
    {
      get
      {
        return ViewTypeName;
      }
    }

    public string ViewName
    {
      get
      {
        return this.viewName;
      }
      set
      {
        this.viewName = value;
      }
    }

    public bool Locked
    {
      get
      {
        return true;
      }
      set
      {
        this.locked = value;
        this.UpdateLocked();
      }
    }

    public bool IsViewEnabled
    {
      get
      {
        return this.viewEnabled;
      }
      // The group control and each child view get the same flag, so disabling the layout also
      // disables every child view.
      set
      {
        this.viewEnabled = value;
        this.tabbedGroups.Enabled = this.viewEnabled;

        foreach (ViewEntry entry in this.views)
        {
          entry.SetViewEnabled(this.viewEnabled);
        }
      }
    }

    /// <summary>
    /// Children are forced locked when this layout is locked, or when another view with the same
    /// layout Guid appears anywhere under the client's view container.
    /// </summary>
    internal void UpdateLocked()
    {
      bool val = this.locked || this.ContainsLayout(this.clientInstance.ViewContainer);

      foreach (ViewEntry entry in this.views)
      {
        entry.View.Locked = val;
      }
    }

    /// <summary>
    /// Depth-first search through nested containers, skipping this instance itself. It returns true
    /// on the first other LayoutView whose LayoutGuid equals this one.
    /// </summary>
    private bool ContainsLayout(IViewContainer container)
    {
      foreach (ContainedView contained in container.GetContainedViews(null))
      {
        if (contained.View != this)
        {
          LayoutView layoutView = contained.View as LayoutView;

          if (layoutView != null && layoutView.LayoutGuid == this.guid)
          {
            return true;
          }

          IViewContainer childContainer = contained.View as IViewContainer;

          if (childContainer != null && this.ContainsLayout(childContainer))
          {
            return true;
          }
        }
      }

      return false;
    }

    public bool Hidden
    {
      get
      {
        return this.hidden;
      }

      // Hiding hides every child. Unhiding only shows the selected page of each leaf, because the
      // other pages stay hidden until OnSelectionChanged selects them.
      set
      {
        this.hidden = value;

        if (this.hidden)
        {
          foreach (ViewEntry entry in this.views)
          {
            entry.View.Hidden = this.hidden;
          }
        }
        else
        {
          TabGroupLeaf leaf = this.tabbedGroups.FirstLeaf();
          while (leaf != null)
          {
            ViewEntry val = leaf.TabControl.SelectedTab.Tag as ViewEntry;
            // The loop moves to the next leaf before using the current entry, so a page without a
            // ViewEntry tag is skipped without breaking the walk.
            leaf = this.tabbedGroups.NextLeaf(leaf);

            if (val != null)
            {
              val.View.Hidden = this.hidden;
            }
          }
        }
      }
    }

    public bool Realtime
    {
      get
      {
        return this.realtime;
      }
      set
      {
        this.realtime = value;

        foreach (ViewEntry entry in this.views)
        {
          entry.View.Realtime = this.realtime;
        }
      }
    }

    /// <summary>
    /// Base tick for AdvanceTime. Each child's own UpdateTime is divided by this value to get how
    /// many ticks it waits between advances.
    /// </summary>
    public TimeSpan UpdateTime
    {
      get
      {
        return TimeSpan.FromMilliseconds(50.0);
      }
    }

    /// <summary>
    /// A child is advanced only when its countdown reaches zero; the countdown is then reset to the
    /// ratio of the child's UpdateTime to 50 ms. Example: a child with 200 ms gets 200/50 = 4 and
    /// is advanced on every fourth call. A child faster than 50 ms gets 0 and is advanced on every
    /// call. Multi-source children get the whole array; other children get only the first entry.
    /// </summary>
    public void AdvanceTime(AdvanceInfo[] infos)
    {
      AdvanceInfo aia = infos[0];
      foreach (ViewEntry entry in this.views)
      {
        entry.UpdateCountdown--;
        if (entry.UpdateCountdown <= 0)
        {
          IMultiSourceView multiSourceView = entry.View as IMultiSourceView;
          if (multiSourceView != null)
          {
            multiSourceView.AdvanceTime(infos);
          }
          else if (aia != null)
          {
            entry.View.AdvanceTime(aia.AdvanceTime, aia.Resynchronize);
          }
          entry.UpdateCountdown = (int)(entry.View.UpdateTime.Ticks / this.UpdateTime.Ticks);
        }
      }
    }

    public void AdvanceTime(long time, bool resynchronize)
    {
    }

    public void HandleBeginDrag()
    {
    }

    public void HandleEndDrag()
    {
    }

    public event EventHandler BeginDrag;

    public event EventHandler EndDrag;

    protected void OnBeginDrag(EventArgs e)
    {
      if (this.BeginDrag != null)
      {
        this.BeginDrag(this, e);
      }
    }

    protected void OnEndDrag(EventArgs e)
    {
      if (this.EndDrag != null)
      {
        this.EndDrag(this, e);
      }
    }

    public void OnChannelsUpdated()
    {
      foreach (ViewEntry entry in this.views)
      {
        entry.View.OnChannelsUpdated();
      }
    }

    /// <summary>
    /// A locked layout is not saved. Otherwise the group configuration is written into a separate
    /// indented string, not into writerOut, and stored on the layout object whose Guid matches. If
    /// no layout matches, the string is dropped.
    /// </summary>
    public void SaveToXml(XmlTextWriter writerOut)
    {
      if (this.locked)
      {
        return;
      }

      System.Text.StringBuilder builder = new System.Text.StringBuilder(8192);
      System.IO.StringWriter writer = new System.IO.StringWriter(builder);
      XmlTextWriter xmlTextWriter = new XmlTextWriter(writer);
      xmlTextWriter.Formatting = Formatting.Indented;
      this.tabbedGroups.SaveConfigToXml(xmlTextWriter);
      xmlTextWriter.Close();
      foreach (ibaay layout in this.clientInstance.LayoutController.Layouts)
      {
        if (layout.Guid == this.guid)
        {
          layout.ibaa(builder.ToString());
          return;
        }
      }
    }

    public void LoadFromXml(XmlNode node)
    {
    }

    public void AddChannel(string channel)
    {
    }

    public void GetChannels(List<string> channels)
    {
      foreach (ViewEntry entry in this.views)
      {
        entry.View.GetChannels(channels);
      }
    }

    /// <summary>
    /// A null or empty viewType returns every entry. Results always go into a new list, so callers
    /// can change it without touching the views list.
    /// </summary>
    public List<ContainedView> GetContainedViews(string viewType)
    {
      List<ViewEntry> list;
      List<ContainedView> list2 = new List<ContainedView>();
      if (string.IsNullOrEmpty(viewType))
      {
        list = this.views;
      }
      else
      {
        list = this.views.FindAll(entry => entry.View.ViewType == viewType);
      }

      foreach (ViewEntry entry in list)
      {
        list2.Add(entry);
      }

      return list2;
    }

    /// <summary>
    /// Returns null when no entry has that Guid.
    /// </summary>
    public ContainedView GetContainedView(Guid viewGuid)
    {
      return this.views.Find(entry => entry.Guid.Equals(viewGuid));
    }

    public Image GetContainedImage(string viewType)
    {
      ViewInfo viewInfo = Array.Find<ViewInfo>(ibada.ibaa.bcu(), info => info.Type == viewType);
      if (viewInfo != null)
      {
        return viewInfo.SmallImage;
      }

      return null;
    }

    /// <summary>
    /// Returns null when there is no active leaf, the leaf's control is not a TabControl, no tab is
    /// selected, or the tab's Tag is not a ViewEntry.
    /// </summary>
    public ContainedView GetActiveView()
    {
      ContainedView activeView = null;
      if (this.tabbedGroups.ActiveLeaf != null)
      {
        TabControl tabControl = this.tabbedGroups.ActiveLeaf.GroupControl as TabControl;
        if (tabControl != null && tabControl.SelectedTab != null)
        {
          activeView = (tabControl.SelectedTab.Tag as ViewEntry);
        }
      }
      return activeView;
    }

    /// <summary>
    /// Leaves are searched in order and pages in tab order. The first page whose entry is the
    /// target, or whose container holds the target at any depth, becomes selected and its leaf
    /// becomes active. Nothing changes if no page matches.
    /// </summary>
    public void SetActiveView(ContainedView target)
    {
      TabGroupLeaf leaf = this.tabbedGroups.FirstLeaf();
      while (leaf != null)
      {
        foreach (TabPage tabPage in leaf.TabPages)
        {
          ContainedView view = tabPage.Tag as ContainedView;
          if (view != null)
          {
            if (view.Equals(target) || ContainsView(target, view.View as IViewContainer))
            {
              leaf.TabControl.SelectedTab = tabPage;
              this.tabbedGroups.ActiveLeaf = leaf;
              return;
            }
          }
        }
        leaf = this.tabbedGroups.NextLeaf(leaf);
      }
    }

    /// <summary>
    /// Recursive search used by SetActiveView. A null container, meaning a view that is not a
    /// container, ends that branch with false.
    /// </summary>
    private static bool ContainsView(ContainedView target, IViewContainer container)
    {
      if (container == null)
      {
        return false;
      }

      List<ContainedView> list = container.GetContainedViews(target.View.ViewType);

      if (list.Exists(view => view.Equals(target)))
      {
        return true;
      }

      return list.Exists(view => ContainsView(target, view.View as IViewContainer));
    }

    public void Dispose()
    {
      // The result records whether this call opened a sync point, so the final SyncIsPointEnd runs
      // only in that case.
      bool flag = this.clientInstance.DriverInterface.SyncIsPointBegin();

      if (this.LayoutData != null && this.LayoutData.OnlyAddSigRefWhenVisible)
      {
        List<string> list = new List<string>();
        this.LayoutData.GetReferences(list, true);
        // Removing references is wrapped in SyncIsPointEnd and SyncIsPointBegin, so
        // RemoveReferences runs outside the sync point and the point is reopened afterwards.
        if (list.Count > 0)
        {
          this.clientInstance.DriverInterface.SyncIsPointEnd();
          this.clientInstance.DriverInterface.RemoveReferences(list.ToArray());
          this.clientInstance.DriverInterface.SyncIsPointBegin();
        }

        this.LayoutData = null;
      }

      if (!this.tabbedGroups.IsDisposed)
      {
        this.tabbedGroups.Dispose();
      }

      // Each child is unsubscribed from option-license events before it is disposed, so a disposed
      // child leaves no handler pointing back at this layout.
      foreach (ViewEntry entry in this.views)
      {
        this.UnsubscribeOptionLicenses(entry.View);
        entry.View.Dispose();
      }

      this.views.Clear();

      if (flag)
      {
        this.clientInstance.DriverInterface.SyncIsPointEnd();
      }
    }

    public int RequiredLicense
    {
      get
      {
        return 0x94;
      }
    }

    public bool Licensed
    {
      get
      {
        return this.licensed;
      }

      // Only children that require the same license number as this layout receive the flag.
      // Children with other license numbers keep their own state.
      set
      {
        this.licensed = value;
        foreach (ViewEntry entry in this.views)
        {
          ILicensedView licensedView = entry.View as ILicensedView;
          if (licensedView != null && licensedView.RequiredLicense == this.RequiredLicense)
          {
            licensedView.Licensed = this.licensed;
          }
        }
      }
    }

    public event EventHandler OptionLicensesChanged;

    /// <summary>
    /// Flattens the option licenses of all option-licensed children, in views-list order.
    /// </summary>
    public int[] GetOptionLicenses()
    {
      var collection = this.views
          .Select(a => a.View as ILicensedOptionsView)
          .Where(a => a != null)
          .SelectMany(a => a.GetOptionLicenses());

      return collection.ToList().ToArray();
    }

    /// <summary>
    /// The license array and the view list are both built from the views list in the same order, so
    /// the values given to the helper line up with the views that asked for them.
    /// </summary>
    public void SetOptionLicenseValues(byte[] values)
    {
      int[] optionLicenses = this.GetOptionLicenses();

      var licenseOptionViews = this.views
          .Select(entry => entry.View as ILicensedOptionsView)
          .Where(view => view != null)
          .ToList();

      LicensedOptionsHelper.SetOptionLicenseValues(optionLicenses, values, licenseOptionViews);
    }

    public bool AllowInteraction
    {
      get
      {
        return this.allowInteraction;
      }
      set
      {
        if (this.allowInteraction == value)
        {
          return;
        }
        this.allowInteraction = value;
        foreach (ViewEntry entry in this.views)
        {
          IInteractiveView interactiveView = entry.View as IInteractiveView;
          if (interactiveView != null)
          {
            interactiveView.AllowInteraction = this.allowInteraction;
          }
        }
      }
    }

    /// <summary>
    /// Bitwise OR of every child's command types, plus OriginalLayout, which this layout handles
    /// itself in ExecuteCommand.
    /// </summary>
    public ViewCommandType SupportedCommandTypes
    {
      get
      {
        ViewCommandType viewCommandType = 0;
        foreach (ViewEntry entry in this.views)
        {
          ICommandableView commandableView = entry.View as ICommandableView;
          if (commandableView != null)
          {
            viewCommandType |= commandableView.SupportedCommandTypes;
          }
        }
        return viewCommandType | ViewCommandType.OriginalLayout;
      }
    }

    public void ExecuteCommand(IViewCommand command)
    {
      // OriginalLayout is handled only when the host is an IViewHost3 offering IHostCommand. The
      // panel id is wrapped in braces before parsing, and the layout editor opens only if the
      // parse succeeds. The command is never passed on to children.
      if (command.Type == ViewCommandType.OriginalLayout)
      {
        IHostCommand hostCommand = this.viewHost is IViewHost3 ? ((IViewHost3)this.viewHost).GetService(typeof(IHostCommand)) as IHostCommand : null;
        if (hostCommand != null)
        {
          OriginalLayoutCommand layoutCommand = (OriginalLayoutCommand)command;
          hostCommand.DoCommand(HostCommand.ShowOriginalLayout, this.guid.ToString());
          if (layoutCommand.EnterDesignMode)
          {
            Guid panelGuid;
            if (Guid.TryParse("{" + layoutCommand.QPanelGUID + "}", out panelGuid))
            {
              hostCommand.DoCommand(HostCommand.ShowLayoutEditor, panelGuid);
            }
          }
        }
        return;
      }
      // Any other command goes to every child whose supported types share at least one bit with
      // the command type, so several children may run the same command.
      foreach (ViewEntry entry in this.views)
      {
        ICommandableView commandableView = entry.View as ICommandableView;
        if (commandableView != null && (commandableView.SupportedCommandTypes & command.Type) != 0)
        {
          commandableView.ExecuteCommand(command);
        }
      }
    }

    public string ParentGUIDPrefix
    {
      get
      {
        return this.parentGuidPrefix;
      }
      // Container children get this prefix extended by their own Guid and a "+", giving a path.
      // Example: with prefix "A+" and child Guid G, the child receives "A+G+". Plain commanding
      // views get the prefix unchanged.
      set
      {
        this.parentGuidPrefix = value;
        foreach (ViewEntry entry in this.views)
        {
          ICommandingView view = entry.View as ICommandingView;
          if (view != null)
          {
            if (entry.View is IViewContainer)
            {
              view.ParentGUIDPrefix = value + entry.Guid.ToString() + "+";
            }
            else
            {
              view.ParentGUIDPrefix = value;
            }
          }
        }
      }
    }

    public void AdvanceInspectraTime(long time)
    {
      foreach (ViewEntry entry in this.views)
      {
        IInspectraView inspectraView = entry.View as IInspectraView;
        if (inspectraView != null)
        {
          inspectraView.AdvanceInspectraTime(time);
        }
      }
    }

    public Size PixelSize
    {
      get
      {
        return this.tabbedGroups.ClientSize;
      }
    }

    /// <summary>
    /// Outline of one tab: vertical sides with 4×4 arcs (a 2-pixel corner radius) joined by a top
    /// line. An open figure leaves out the bottom edge, so a selected tab appears joined to the
    /// area below it.
    /// </summary>
    private GraphicsPath CreateTabPath(float left, float right, float top, float bottom, bool open)
    {
      GraphicsPath graphicsPath = new GraphicsPath();
      graphicsPath.StartFigure();
      graphicsPath.AddLine(left, bottom, left, top + 2f);
      graphicsPath.AddArc(left, top, 4f, 4f, 180f, 90f);
      graphicsPath.AddLine(left + 2f, top, right - 2f, top);
      graphicsPath.AddArc(right - 4f, top, 4f, 4f, 270f, 90f);
      graphicsPath.AddLine(right, top + 2f, right, bottom);
      if (!open)
      {
        graphicsPath.CloseFigure();
      }
      return graphicsPath;
    }

    /// <summary>
    /// Draws a strip of tab headers from left to right and returns the area left below it. The
    /// baseline sits at bounds.Y plus font height plus 8. Example: Y = 100 and a 13-pixel font give
    /// a baseline at 121, with tab tops at 103. Each tab is as wide as its measured title plus 4.
    /// </summary>
    private Rectangle DrawTabHeaders(Graphics g, TabControl tabControl, Font font, Font selectedFont, Color lightColor, Color darkColor, Pen pen, Rectangle bounds)
    {
      int num = bounds.Y + font.Height + 8;
      int num2 = bounds.Left + 4;
      int num3 = bounds.Y + 3;
      int num4 = num2;
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(new Point(num2, num3), new Point(num2, num), lightColor, darkColor);
      LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(new Point(num2, num3), new Point(num2, num), darkColor, lightColor);
      // With factors 0,1,1 at positions 0, 0.6 and 1, the gradient finishes at 60% of the height
      // and stays flat below that. Selected tabs use the reversed brush.
      linearGradientBrush.Blend.Factors = (linearGradientBrush2.Blend.Factors = new float[] { 0f, 1f, 1f });
      linearGradientBrush.Blend.Positions = (linearGradientBrush2.Blend.Positions = new float[] { 0f, 0.6f, 1f });
      // The baseline is drawn only before the first tab and after the last one. Unselected tabs
      // close their own bottom edge, and the selected tab stays open there.
      g.DrawLine(pen, (float)bounds.Left, (float)num - 0.5f, (float)num2, (float)num - 0.5f);
      foreach (TabPage tabPage in tabControl.TabPages)
      {
        Font tabFont = tabPage.Selected ? selectedFont : font;
        Brush brush = tabPage.Selected ? linearGradientBrush2 : linearGradientBrush;
        num4 = num2 + (int)Math.Ceiling(g.MeasureString(tabPage.Title, tabFont).Width) + 4;
        GraphicsPath graphicsPath = this.CreateTabPath(num2, num4, (float)num3 - 0.5f, (float)num - 0.5f, tabPage.Selected);
        g.FillPath(brush, graphicsPath);
        g.DrawPath(pen, graphicsPath);
        g.DrawString(tabPage.Title, tabFont, Brushes.Black, (float)(num2 + 2), (float)(num3 + 2));
        num2 = num4;
      }
      g.DrawLine(pen, (float)num4, (float)num - 0.5f, (float)bounds.Right, (float)num - 0.5f);
      linearGradientBrush2.Dispose();
      linearGradientBrush.Dispose();
      return new Rectangle(bounds.X, num, bounds.Width, bounds.Bottom - num);
    }

    /// <summary>
    /// Prints each leaf with pages, placed by mapping its on-screen rectangle into the group's
    /// client area and scaling that into bounds. The clip is narrowed step by step, first to the
    /// border, then inside it, then below the headers, so the page content cannot draw over them.
    /// </summary>
    public void Print(Graphics g, Rectangle bounds)
    {
      TabGroupLeaf tabGroupLeaf = this.tabbedGroups.FirstLeaf();
      ProportionalPrintLayout proportionalPrintLayout = new ProportionalPrintLayout(this.tabbedGroups.ClientRectangle, bounds);
      Pen darkGray = Pens.DarkGray;
      Font font = new Font("Arial", 8f);
      Font font2 = new Font(font, FontStyle.Bold);
      Color white = Color.White;
      Color color = Color.FromArgb(0xe6, 0xe6, 0xe6);
      while (tabGroupLeaf != null)
      {
        TabControl tabControl = tabGroupLeaf.TabControl;
        if (tabControl != null && tabControl.TabPages != null && tabControl.TabPages.Count > 0)
        {
          Rectangle rectangle = proportionalPrintLayout.GetRectangle(this.tabbedGroups.RectangleToClient(tabControl.RectangleToScreen(tabControl.ClientRectangle)));
          g.SetClip(rectangle);
          if (this.ShowTabBorder)
          {
            g.DrawRectangle(darkGray, (float)rectangle.X + 0.5f, (float)rectangle.Y + 0.5f, (float)(rectangle.Width - 1), (float)(rectangle.Height - 1));
            rectangle.Inflate(-1, -1);
            g.SetClip(rectangle);
          }
          // Headers are printed when tabs are set to ShowAll, or when the leaf has more than one
          // page even with tabs hidden.
          if (this.tabbedGroups.DisplayTabMode == DisplayTabModes.ShowAll || tabGroupLeaf.TabControl.TabPages.Count > 1)
          {
            rectangle = this.DrawTabHeaders(g, tabGroupLeaf.TabControl, font, font2, white, color, darkGray, rectangle);
            g.SetClip(rectangle);
          }
          // The printer is chosen in order: the entry's view if it is printable, then the page
          // control if it is printable, otherwise a PrintableControlImage of the control.
          IPrintable printable = null;
          ViewEntry entry = tabGroupLeaf.TabControl.SelectedTab.Tag as ViewEntry;
          if (entry != null)
          {
            printable = (entry.View as IPrintable);
          }
          if (printable == null)
          {
            Control control = tabGroupLeaf.TabControl.SelectedTab.Control;
            printable = (control as IPrintable);
            if (printable == null)
            {
              printable = new PrintableControlImage(control);
            }
          }
          printable.Print(g, rectangle);
        }
        tabGroupLeaf = this.tabbedGroups.NextLeaf(tabGroupLeaf);
      }
      // Only the two fonts created here are disposed. The pen is the shared Pens.DarkGray, and the
      // brush is the shared Brushes.Black.
      font.Dispose();
      font2.Dispose();
    }

    /// <summary>
    /// Default returns to the ShowTabs value read from the layout. Hide and any other value force
    /// HideAll or ShowAll.
    /// </summary>
    public void SetTabVisibility(TabVisibility visibility)
    {
      if (visibility == TabVisibility.Default)
      {
        this.tabbedGroups.DisplayTabMode = this.showTabs ? DisplayTabModes.ShowAll : DisplayTabModes.HideAll;
      }
      else if (visibility == TabVisibility.Hide)
      {
        this.tabbedGroups.DisplayTabMode = DisplayTabModes.HideAll;
      }
      else
      {
        this.tabbedGroups.DisplayTabMode = DisplayTabModes.ShowAll;
      }
    }

    public bool ShowTabBorder
    {
      get
      {
        return this.showTabBorder;
      }

      // Reapplies the setting to every existing leaf's tab control. Tab controls created later get
      // it in OnTabControlCreated.
      set
      {
        if (this.showTabBorder == value)
        {
          return;
        }
        this.showTabBorder = value;
        TabGroupLeaf tabGroupLeaf = this.tabbedGroups.FirstLeaf();
        while (tabGroupLeaf != null)
        {
          ibaly.ibaa(tabGroupLeaf.TabControl, this.showTabBorder, this.showTabBorder);
          tabGroupLeaf = this.tabbedGroups.NextLeaf(tabGroupLeaf);
        }
      }
    }

    private void OnTabControlCreated(TabbedGroups groups, TabControl tabControl)
    {
      ibaly.ibaa(tabControl, this.showTabBorder, this.showTabBorder);
      tabControl.SelectionChanged += new SelectTabHandler(this.OnSelectionChanged);
    }

    /// <summary>
    /// Cancelling here means the user cannot close pages, so the views list and the tab pages stay
    /// matched.
    /// </summary>
    private void OnPageCloseRequest(TabbedGroups groups, TGCloseRequestEventArgs e)
    {
      e.Cancel = true;
    }

    /// <summary>
    /// Elements are read in the order Version, ShowTabs, ShowTabBorder. A missing Version gives
    /// version 0: tabs shown and border on. Version 1 or 2 reads ShowTabs, where any text other
    /// than "0" means true, and leaves the border on. From version 3 ShowTabBorder is read as well.
    /// </summary>
    private void OnGlobalLoading(TabbedGroups groups, XmlReader reader)
    {
      this.layoutVersion = 0;
      if (!reader.IsEmptyElement)
      {
        reader.Read();
      }
      if (reader.IsStartElement("Version"))
      {
        this.layoutVersion = int.Parse(reader.ReadElementString("Version"));
      }
      if (this.layoutVersion > 0)
      {
        this.showTabs = (reader.ReadElementString("ShowTabs") != "0");
        groups.DisplayTabMode = (this.showTabs ? DisplayTabModes.ShowAll : DisplayTabModes.InLineExternalButtons);
      }
      else
      {
        groups.DisplayTabMode = DisplayTabModes.ShowAll;
      }
      if (this.layoutVersion > 2)
      {
        this.showTabBorder = (reader.ReadElementString("ShowTabBorder") != "0");
        return;
      }
      this.showTabBorder = true;
    }

    private void OnPageLoading(TabbedGroups groups, TGPageLoadingEventArgs e)
    {
      this.LoadPage(e.XmlIn, e.TabPage);
    }

    /// <summary>
    /// Writes a View element with Type and Guid attributes around the child's own XML. This is the
    /// layout that LoadPage expects for versions above 3.
    /// </summary>
    private void OnPageSaving(TabbedGroups groups, TGPageSavingEventArgs e)
    {
      ViewEntry entry = e.TabPage.Tag as ViewEntry;
      e.XmlOut.WriteStartElement("View");
      e.XmlOut.WriteAttributeString("Type", entry.View.ViewType);
      e.XmlOut.WriteAttributeString("Guid", entry.Guid.ToString());
      entry.View.SaveToXml(e.XmlOut);
      e.XmlOut.WriteEndElement();
    }
    /// <summary>
    /// Flag 1 asks GetGuiResources for the process's USER object count.
    /// </summary>
    public static int GetGuiResourceCount()
    {
      return LayoutView.GetGuiResources(System.Diagnostics.Process.GetCurrentProcess().Handle, 1);
    }
    /// <summary>
    /// Version 0 or 1 pages hold the child XML directly, and the type falls back to
    /// DefaultViewType. From version 2 a View element with a Type attribute wraps it, and from
    /// version 4 a Guid attribute is added.
    /// </summary>
    private ContainedView LoadPage(XmlReader reader, TabPage tabPage)
    {
      string type = DefaultViewType;
      IView view;
      string text = "";
      string value = "";
      try
      {
        if (this.layoutVersion > 1)
        {
          reader.Read();
          type = reader.GetAttribute("Type");
          if (this.layoutVersion > 3)
          {
            value = reader.GetAttribute("Guid");
          }
        }
        text = reader.ReadInnerXml();
        view = ibada.ibaa.ibaa(type, this.viewHost);
        if (!string.IsNullOrEmpty(text))
        {
          // Before loading non-empty XML, the USER object count must stay within 1700 of the
          // quota. Example: with the fallback quota of 10000, loading throws once the count passes
          // 8300.
          int num = 10000;
          Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Windows");
          if (registryKey != null)
          {
            num = Convert.ToInt32(registryKey.GetValue("USERProcessHandleQuota", 10000));
          }
          if (LayoutView.GetGuiResourceCount() > num - 1700)
          {
            throw new Exception(ibalm.ibaa("NotEnoughResources"));
          }
          XmlDocument xmlDocument = new XmlDocument();
          xmlDocument.LoadXml(text);
          view.LoadFromXml(xmlDocument);
        }
      }
      catch (Exception ex)
      {
        // Any failure inside the try, whether creating the view, the resource check, or XML
        // parsing, replaces the view with an ErrorView carrying the message, the details, the
        // requested type and the raw XML. The page is still registered below.
        view = new ErrorView(ex.Message, ex.ToString(), type, text);
        qualeliaLogger.DebugFormat("Error loading view: {0}", ex.ToString());
      }
      view.Locked = this.locked;
      if (view is IInteractiveView)
      {
        ((IInteractiveView)view).AllowInteraction = this.allowInteraction;
      }
      ViewEntry entry = string.IsNullOrEmpty(value) ? new ViewEntry(view) : new ViewEntry(view, new Guid(value));
      this.views.Add(entry);
      view.MainControl.Dock = DockStyle.Fill;
      tabPage.Control = view.MainControl;
      // Old layouts take the tab title from the view. Newer ones push the saved tab title into the
      // view.
      if (this.layoutVersion <= 1)
      {
        tabPage.Title = view.ViewName;
      }
      else
      {
        view.ViewName = tabPage.Title;
      }
      tabPage.Tag = entry;
      this.SubscribeOptionLicenses(view);
      this.RaiseOptionLicensesChanged(view);
      // Only a selected page in a layout with an active leaf starts visible, which matches the
      // rule kept by the Hidden setter and OnSelectionChanged.
      entry.View.Hidden = (!tabPage.Selected || this.tabbedGroups.ActiveLeaf == null);
      return entry;
    }

    /// <summary>
    /// Only children that are both option-licensed and containers are subscribed, so changes deep
    /// inside nested layouts are forwarded up. Dispose removes the subscription again.
    /// </summary>
    private void SubscribeOptionLicenses(IView view)
    {
      ILicensedOptionsView licensedlView = view as ILicensedOptionsView;
      IViewContainer viewContainer = view as IViewContainer;
      if (licensedlView != null && viewContainer != null)
      {
        licensedlView.OptionLicensesChanged += OnOptionLicensesChanged;
      }
    }

    private void UnsubscribeOptionLicenses(IView view)
    {
      ILicensedOptionsView licensedlView = view as ILicensedOptionsView;
      IViewContainer viewContainer = view as IViewContainer;
      if (licensedlView != null && viewContainer != null)
      {
        licensedlView.OptionLicensesChanged -= OnOptionLicensesChanged;
      }
    }

    /// <summary>
    /// Raised once per loaded option-licensed view, with that view as the sender.
    /// </summary>
    private void RaiseOptionLicensesChanged(IView view)
    {
      if (view is ILicensedOptionsView)
      {
        if (this.OptionLicensesChanged != null)
        {
          this.OptionLicensesChanged(view, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Forwards a child's event and keeps the child as the sender.
    /// </summary>
    private void OnOptionLicensesChanged(object sender, EventArgs e)
    {
      if (this.OptionLicensesChanged != null)
      {
        this.OptionLicensesChanged(sender, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Cancelling suppresses the group control's page context menu.
    /// </summary>
    private void OnPageContextMenu(TabbedGroups groups, TGContextMenuEventArgs e)
    {
      e.Cancel = true;
    }

    /// <summary>
    /// Hides the view of the page being left and shows the view of the page being selected. Pages
    /// without a ViewEntry tag are ignored.
    /// </summary>
    private void OnSelectionChanged(TabControl tabControl, TabPage oldPage, TabPage newPage)
    {
      if (oldPage != null)
      {
        ViewEntry entry = oldPage.Tag as ViewEntry;
        if (entry != null)
        {
          entry.View.Hidden = true;
        }
      }
      if (newPage != null)
      {
        ViewEntry entry2 = newPage.Tag as ViewEntry;
        if (entry2 != null)
        {
          entry2.View.Hidden = false;
        }
      }
    }
    private static string DefaultViewType = "TrendGraph";
  }
}
