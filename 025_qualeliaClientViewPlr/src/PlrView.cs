/*
 * PlrView is a container view that hosts child views on a PlrSurface, edited through a
 * PlrDesigner. It keeps one PlrViewInstance per child, holding its Guid, dynamic region, move
 * channels and visibility/enable conditions, and forwards host calls to every child. These include
 * lock, hide, realtime, licensing, commands, time advance and drag notifications. A DynamicManager
 * and the per-instance Move/UpdateVisibility/UpdateEnabled calls drive runtime behaviour on each
 * AdvanceTime tick. Nested containers are linked through a '+'-separated ParentGUIDPrefix path of
 * Guids, which is used to route commands back to a referenced layout. XML load/save is handed to
 * PlrViewLoader and PlrViewSaver; after loading, observers are reconnected and settings
 * re-applied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Client.View.Plr.Designer;
using qualelia.Client.View.Plr.Dynamics;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.QPanelSettings;
using qualelia.Client.View.Plr.Utilities;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    public class PlrView : IMultiSourceView, IView, IDisposable, ILicensedView, ILicensedOptionsView, IViewContainer, IInteractiveView, ICommandableView, IInspectraView, IPrintable, ICommandingView, IViewWithEnable, IMoveableView
    {
        #region Fields
        private readonly PlrSurface surface;
        private readonly PlrDesigner designer;

        private readonly IViewHost3 viewHost3;
        private readonly IUserInfoProvider userInfoProvider;
        private readonly IViewCommander commander;
        private readonly DynamicManager dynamicManager;

        private bool hideScrollbars;

        private bool bLocked;
        private bool bHidden;
        private bool bLicensed;
        private string viewName = "Untitled";
        private bool bEnabled = true;
        private bool bRealtime = true;
        #endregion

        #region Public Members
        internal static string PluginViewType = "PLR view";

        /// <summary>
        /// The order matters: the host wrapper, manager, designer, surface and DynamicManager must
        /// all exist before ApplySettings runs at the end. At that point ViewInstances is still
        /// empty, so ApplySettings only updates dynamic regions and starts the DynamicManager. If
        /// the host is not an IViewHost3, host3 is null and the PlrViewHost3 constructor throws.
        /// </summary>
        public PlrView(IViewHost host)
        {
            IViewHost3 host3 = host as IViewHost3;
            // Children receive this wrapper rather than the raw host, so their GetService lookups
            // for IViewContainer or PlrView resolve to this view.
            viewHost3 = new PlrViewHost3(host3, this);
            // The manager is looked up with the raw host, not the wrapper, so it is keyed by the
            // outer host that PlrViewPlugin.SetHost registered.
            plrManager = PlrManager.GetInstance(host3);
            designer = new PlrDesigner(this);
            surface = new PlrSurface(this);
            hideScrollbars = false;
            Moveable = false;

            userInfoProvider = viewHost3.GetService<IUserInfoProvider>();
            if (userInfoProvider != null)
                userInfoProvider.OnUserChanged += UpdateUserConditions;
            
            commander = viewHost3.GetService<IViewCommander>();
            dynamicManager = new DynamicManager(this);

            bAllowInteraction = true;
            // The manager's startup hook runs before ApplySettings, so the dynamic machinery is
            // started only after the manager has been notified.
            this.plrManager.OnStartup();
            this.ApplySettings();
        }
        /// <summary>
        /// Re-applies every child's dynamic settings with a full refresh (first argument true),
        /// using the current design mode and the surface's AllowVisible flag. It then recomputes
        /// the designer's dynamic regions and (re)starts the DynamicManager. SetDynamicSettings and
        /// LoadFromXml call it after changing settings.
        /// </summary>
        public void ApplySettings()
        {
            // The designer is null only while the constructor is still running, so this guard
            // keeps an early call from failing.
            if (Designer == null) return;
            var bDesignMode = Designer.IsInDesignMode;
            foreach (var viewInstance in this.ViewInstances)
            {
                viewInstance.ApplyDynamicSettings(true, bDesignMode, surface.AllowVisible);
            }
            Designer.UpdateDynamicRegions();
            this.dynamicManager.Start();
        }

        /// <summary>
        /// Runs when the user info provider reports a user change. Unlike ApplySettings it passes
        /// false as the first argument and does not restart the DynamicManager or update regions.
        /// </summary>
        public void UpdateUserConditions(object sender, EventArgs e)
        {
            foreach (var viewInstance in this.ViewInstances)
            {
                viewInstance.ApplyDynamicSettings(false, Designer.IsInDesignMode, surface.AllowVisible);
            }
        }

        public qualelia.Client.View.Plr.Designer.PlrDesigner Designer => this.designer;
        public PlrSurface Surface => this.surface;
        public IViewHost3 ViewHost3 => this.viewHost3;
        
        public bool AutoResizePanel => this.surface.AutoResizePanel;
        public bool Moveable { get; set; }

        /// <summary>
        /// Setting true turns AutoScroll off on the surface's scroll panel, and false turns it back
        /// on; the property itself only stores the flag.
        /// </summary>
        public bool HideScrollbars
        {
            get
            {
                return this.hideScrollbars;
            }
            set
            {
                this.hideScrollbars = value;
                if (this.hideScrollbars)
                    this.surface.ScrollPanel.AutoScroll = false;
                else
                    this.surface.ScrollPanel.AutoScroll = true;
            }
        }
        #endregion
        #region Dynamic Settings
        //for the properties dialog in the designer
        public List<ContainedView> GetContainedViews(string viewType)
        {
            // A null or empty viewType returns every direct child; otherwise only children whose
            // ViewType matches exactly. The result is a new list, so callers can change it without
            // touching ViewInstances.
            List<PlrViewInstance> subinstances;
            var viewInstances = new List<ContainedView>();

            if (String.IsNullOrEmpty(viewType))
            {
                subinstances = ViewInstances;
            }
            else
            {
                subinstances = ViewInstances.FindAll(v => v.View.ViewType == viewType);
            }

            foreach (var v in subinstances)
            {
                viewInstances.Add(v);
            }
            return viewInstances;
        }
        //for the properties dialog in the designer - the selector part
        public Image GetContainedImage(string viewType)
        {
            // Returns null when ViewObjectManager has no info registered for the type.
            var info = ViewObjectManager.GetViewObjectInfo(viewType);
            return info?.Image;
        }
        //for the properties dialog in the designer - the part that shows the properties of the selected view
        public ContainedView GetContainedView(Guid guid)
        {
            // Searches direct children only; a Guid that belongs to a nested container's child
            // returns null here.
            return ViewInstances.Find(vi => vi.Guid.Equals(guid));
        }

        public ContainedView GetContainedView(Control control)
        {
            // Maps a control back to the view that owns it, then finds that view's instance; null
            // if the control belongs to no direct child.
            var view = PlrSurface.GetViewFromControl(control);
            return ViewInstances.Find(x => x.View == view);
        }

        /// <summary>
        /// Always reports no active child; SetActiveView below is a no-op to match.
        /// </summary>
        public ContainedView GetActiveView()
        {
            return null;
        }
        public void SetActiveView(ContainedView view)
        {
            //not needed for us
        }
        /// <summary>
        /// The region is stored only on an instance found by GetViewInstance, which also searches
        /// nested containers. An unknown view is ignored.
        /// </summary>
        public void SetDynamicRegion(IView view, Rectangle region)
        {
            var viewInstance = GetViewInstance(view);
            if (viewInstance == null)
                return;

            viewInstance.DynamicRegion = region;
        }

        /// <summary>
        /// Builds the region from the control's current location and the size of the designer's
        /// movable glyph set. For example, a control at (10,20) with a MovableRegion of 200x50
        /// gives (10,20,200,50). Nothing changes when the designer has no glyph set for the
        /// control.
        /// </summary>
        public void SetDynamicRegion(IView view)
        {
            var gs = this.Designer.GetMovableGlyphSet(view.MainControl);
            if (gs != null)
            {
                SetDynamicRegion(view, new Rectangle(view.MainControl.Location, gs.MovableRegion));
            }
        }
        /// <summary>
        /// Rectangle.Empty signals a view with no instance here or in any nested container.
        /// </summary>
        public Rectangle GetDynamicRegion(IView view)
        {
            var viewInstance = GetViewInstance(view);
            if (viewInstance == null)
                return Rectangle.Empty;
            else
                return viewInstance.DynamicRegion;
        }

        //this method isn't in the IViewContainer but the main form can call it with a Reflection-trick. 
        public string GetDynamicSettings(IView view)
        {
            // An empty string is returned when the view has no instance, so the caller gets no
            // settings rather than null.
            PlrViewInstance viewInstance = GetViewInstance(view);
            if (viewInstance == null)
                return string.Empty;
            else
                return viewInstance.GetDynamicSettings();
        }

        //this method isn't in the IViewContainer but the main form can call it through a reflection-trick
        public void SetDynamicSettings(IView view, string xmlSettings)
        {
            // The movable region and ApplySettings are still run when the view has no instance, so
            // the rest of the layout is refreshed either way.
            PlrViewInstance viewInstance = GetViewInstance(view);
            viewInstance?.SetDynamicSettings(xmlSettings);
            Designer.UpdateMovableRegion(view);
            ApplySettings();
        }

        #endregion
        #region Manage views
        /// <summary>
        /// One entry per child, in insertion order; this order decides the order of forwarding,
        /// option licenses and command dispatch.
        /// </summary>
        readonly List<PlrViewInstance> viewInstances = new List<PlrViewInstance>();
        internal List<PlrViewInstance> ViewInstances
        {
            get { return this.viewInstances; }
        }
        /// <summary>
        /// Observers resolve their observed views only after every instance exists, which is why
        /// LoadFromXml calls this after the loader finishes.
        /// </summary>
        private void InitObservers()
        {
            foreach (var info in ViewInstances)
            {
                if (info.View is IViewObserver observer)
                    observer.UpdateObservedViews();
            }
        }

        /// <summary>
        /// Detaches the instance from every observer before it leaves the list, so no observer
        /// keeps a reference to a removed view.
        /// </summary>
        private void StopObserving(PlrViewInstance stopInstance)
        {
            foreach (var info in ViewInstances)
            {
                if (info.View is IViewObserver observer && observer.ObservedViews.Contains(stopInstance))
                    observer.RemoveObservedView((ContainedView)stopInstance);
            }
        }

        /// <summary>
        /// Wires property, drag and option-license events, creates the instance and places the view
        /// on the surface only outside design mode. It then copies the licence flag and the command
        /// path prefix, and gives the instance its default region, move channels and conditions.
        /// The returned instance is the one also stored in ViewInstances.
        /// </summary>
        public PlrViewInstance AddView(IView view, Guid guid)
        {
            if (view is IViewWithProperties2 viewWithProp)
            {
                viewWithProp.PropertiesShown += OnViewPropertiesShown;
                viewWithProp.PropertiesApplied += OnViewPropertiesApplied;
            }
            // The instance gets the wrapped host, the same one this view hands to its children.
            var info = new PlrViewInstance(this.viewHost3, view, guid);
            viewInstances.Add(info);
            //listen for drag events for all views
            view.BeginDrag += OnViewBeginDrag;
            view.EndDrag += OnViewEndDrag;

            // In design mode the surface is not given the view here.
            if (!designer.IsInDesignMode)
            {
                surface.AddView(view);
            }

            //set the license
            if (view is ILicensedView licensedView && licensedView.RequiredLicense == RequiredLicense)
                licensedView.Licensed = this.Licensed;
            
            // Same prefix rule as the ParentGUIDPrefix setter, applied to one new child. A
            // container child appends its own Guid and '+'; other children get the parent path
            // with its last segment removed. No prefix is assigned while this view's own prefix is
            // empty.
            if (view is ICommandingView commandingView && !string.IsNullOrEmpty(ParentGUIDPrefix))
            {
                //if the view is a viewContainer, the view is appended with the guid of the view
                if (view is IViewContainer)
                    commandingView.ParentGUIDPrefix = ParentGUIDPrefix + guid + "+";
                else
                {
                    //is it already assigned the same prefix? (happens when switching between tabs in the main form)
                    var plusIndex = ParentGUIDPrefix.IndexOf('+');
                    // A single segment such as "G1+" has its only '+' at the end, so the child
                    // gets an empty prefix. For "G1+G2+" the first '+' is at 36, before the end,
                    // and the last 37 characters (a Guid plus '+') are cut to leave "G1+".
                    if (plusIndex == -1 || plusIndex == ParentGUIDPrefix.Length - 1)
                        commandingView.ParentGUIDPrefix = string.Empty;
                    else
                        commandingView.ParentGUIDPrefix = ParentGUIDPrefix.Substring(0, ParentGUIDPrefix.Length - GuidLength - 1);
                }
            }
            
            // The default dynamic region is the control's current bounds; the movable region from
            // the designer can replace it later.
            var dynamicRegion = new Rectangle(view.MainControl.Location, view.MainControl.Size);
            info.DynamicRegion = dynamicRegion;
            info.ChannelX = new MoveChannel();
            info.ChannelY = new MoveChannel();
            info.VisibleCondition = new SignalOrUserCondition();
            info.EnableCondition = new SignalOrUserCondition();
            // A view that supplies PLR defaults replaces the blank conditions created just above.
            if (view is IHasPlrDefaults hasDefaults)
            {
                info.VisibleCondition = hasDefaults.GetDefaultVisibility();
                info.EnableCondition = hasDefaults.GetDefaultEnabled();
            }
            
            // Attaching before triggering means the host hears about this view's option licences
            // now and on every later change.
            AttachLicenseEvents(view);
            TriggerLicenseChanged(view);

            return info;
        }


        private void AttachLicenseEvents(IView view)
        {
            if (view is ILicensedOptionsView optionsLicView)
            {
                optionsLicView.OptionLicensesChanged += OnOptionLicensesChanged;
            }
        }

        private void DetachLicenseEvents(IView view)
        {
            if (view is ILicensedOptionsView optionsLicView)
            {
                optionsLicView.OptionLicensesChanged -= OnOptionLicensesChanged;
            }
        }

        /// <summary>
        /// Raises this view's OptionLicensesChanged with the child as sender, so the host re-reads
        /// option licences after a child is added. Nothing happens for views without option
        /// licences.
        /// </summary>
        private void TriggerLicenseChanged(IView view)
        {
            if (view is ILicensedOptionsView optionsLicView)
            {
                OptionLicensesChanged?.Invoke(view, EventArgs.Empty);
            }
        }

        private void OnOptionLicensesChanged(object sender, EventArgs e)
        {
            OptionLicensesChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// A new random Guid is used when the caller supplies none, as when a view is added at
        /// runtime rather than loaded.
        /// </summary>
        public PlrViewInstance AddView(IView view)
        {
            return AddView(view, Guid.NewGuid());
        }

        /// <summary>
        /// Undoes AddView in reverse: events first, then observers, instance references, the list
        /// entry, the surface control and licence events.
        /// </summary>
        public void RemoveView(IView view)
        {
            view.BeginDrag -= OnViewBeginDrag;
            view.EndDrag -= OnViewEndDrag;
            if (view is IViewWithProperties2 viewWithProp)
            {
                viewWithProp.PropertiesShown -= OnViewPropertiesShown;
                viewWithProp.PropertiesApplied -= OnViewPropertiesApplied;
            }

            // The view must be a direct child; its index is used for both the observer cleanup and
            // the removal.
            int index = viewInstances.FindIndex(v => v.View == view);
            StopObserving(viewInstances[index]);
            viewInstances.TryGetValue(index, out var viewInstance);
            viewInstance?.RemoveReferences();
            viewInstances.RemoveAt(index);

            // The surface is only changed outside design mode, matching AddView.
            if (!designer.IsInDesignMode)
            {
                surface.RemoveView(view);
            }

            DetachLicenseEvents(view);
        }

        /// <summary>
        /// Tells every other child that a drag started, skipping the source so it does not handle
        /// its own drag twice. It then re-raises the event with this view as sender so the host
        /// sees the drag.
        /// </summary>
        private void OnViewBeginDrag(object sender, EventArgs e)
        {
            var source = sender as IView;
            foreach (var info in this.ViewInstances)
            {
                if (info.View != source)
                    info.View.HandleBeginDrag();
            }
            BeginDrag?.Invoke(this, e);
        }

        private void OnViewEndDrag(object sender, EventArgs e)
        {
            var source = sender as IView;
            foreach (var info in this.ViewInstances)
            {
                if (info.View != source)
                    info.View.HandleEndDrag();
            }
            EndDrag?.Invoke(this, e);
        }

        /// <summary>
        /// Design start is routed through the manager, which is handed this view.
        /// </summary>
        public void OnStartDesign()
        {
            this.plrManager.OnStartDesign(this);
        }

        /// <summary>
        /// The DynamicManager is restarted before the surface leaves design mode.
        /// </summary>
        public void OnStopDesign()
        {
            //smart mix of two features...
            dynamicManager.Start();
            surface.OnStopDesign();
        }

        /// <summary>
        /// Asks the parent container, identified by the prefix path, to switch back to its original
        /// layout. With prefix "G1+G2+", fullPath is "G1+G2", the command carries "G2" and is sent
        /// to target "G1". A single-segment prefix has no '+' left after trimming, so nothing is
        /// sent and false is returned. The prefix is assumed to end in '+'.
        /// </summary>
        public bool SwitchToReferencedLayout(bool bDesignMode)
        {
            var fullPath = ParentGUIDPrefix.Substring(0, ParentGUIDPrefix.Length - 1);
            var lastRef = fullPath.LastIndexOf('+');
            if (lastRef <= -1)
                return false;
            var command = new OriginalLayoutCommand(fullPath.Substring(lastRef + 1), bDesignMode);
            commander.SendCommand(command, new List<string> { fullPath.Substring(0, lastRef) }, null);
            return true;
        }
        #endregion

        #region IView Members

        public DynamicManager DynamicManager => this.dynamicManager;

        public Control MainControl => this.surface;

        public string ViewType => PluginViewType;
        /// <summary>
        /// The manager is told only when the name really changes, but the tab title is updated on
        /// every set.
        /// </summary>
        public string ViewName
        {
            get
            {
                return viewName;
            }
            set
            {
                // notify manager if name change
                var bChanged = ViewName != value;
                viewName = value;
                // propagate to tab page
                var tabControl = this.surface.Parent as Crownwood.DotNetMagic.Controls.TabControl;
                // The title is only pushed when the surface sits directly in a DotNetMagic
                // TabControl page.
                if (tabControl != null)
                {
                    var page = tabControl.TabPageFromControl(this.MainControl);
                    if (page != null)
                        page.Title = viewName;
                }

                if (bChanged)
                    this.plrManager.OnPlrViewNameChanged(this);
            }
        }

        /// <summary>
        /// The surface is locked when the view is either locked or disabled, and any running design
        /// session is stopped then. Children receive only the lock flag, not the enabled state.
        /// </summary>
        public bool Locked
        {
            get
            {
                return this.bLocked;
            }
            set
            {
                this.bLocked = value;
                if (this.bLocked || !this.bEnabled)
                    this.designer.StopDesign();
                this.surface.Locked = this.bLocked || !this.bEnabled;
                foreach (var info in this.ViewInstances)
                {
                    info.View.Locked = this.bLocked;
                }
            }
        }

        /// <summary>
        /// Same surface rule as Locked. Children get the enabled state through their instance
        /// rather than through their Locked flag.
        /// </summary>
        public bool IsViewEnabled
        {
            get
            {
                return this.bEnabled;
            }
            set
            {
                this.bEnabled = value;
                if (this.bLocked || !this.bEnabled)
                    this.designer.StopDesign();
                this.surface.Locked = this.bLocked || !this.bEnabled;
                foreach (var info in this.ViewInstances)
                {
                    info.SetViewEnabled(this.bEnabled);
                }
            }
        }

        /// <summary>
        /// Hidden is pushed to every child. It also makes AdvanceTime skip all runtime updates.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return this.bHidden;
            }
            set
            {
                this.bHidden = value;
                foreach (var info in this.ViewInstances)
                {
                    info.View.Hidden = this.bHidden;
                }
            }
        }

        public bool Realtime
        {
            get
            {
                return this.bRealtime;
            }
            set
            {
                this.bRealtime = value;
                foreach (var info in this.ViewInstances)
                {
                    info.View.Realtime = this.bRealtime;
                }
            }
        }
        
        /// <summary>
        /// Fixed 50 ms step passed to each instance on every AdvanceTime call.
        /// </summary>
        public TimeSpan UpdateTime { get; } = TimeSpan.FromMilliseconds(50);

        /// <summary>
        /// Runtime tick: nothing happens while unlicensed, in design mode or hidden. The
        /// DynamicManager advances first; then, per child, movement runs only if the surface allows
        /// moving, and visibility/enable only if it allows visibility. The child's own time advance
        /// always runs last.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            if (!bLicensed || Designer.IsInDesignMode)
                return;
            if (Hidden) return;
            this.dynamicManager.AdvanceTime(advanceInfos);
            foreach (var info in ViewInstances)
            {
                if (this.Surface.AllowMovable)
                {
                    info.Move(advanceInfos);
                }

                if (this.Surface.AllowVisible)
                {
                    info.UpdateVisibility(advanceInfos);
                    info.UpdateEnabled(advanceInfos);
                }
                info.AdvanceTime(advanceInfos, UpdateTime);
            }
        }

        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
        }

        /// <summary>
        /// Forwarded only to children that implement IInspectraView, under the same licence and
        /// design-mode guard as AdvanceTime but without the Hidden check.
        /// </summary>
        public void AdvanceInspectraTime(long inspectraRefTime)
        {
            if (!bLicensed || Designer.IsInDesignMode)
                return;

            foreach (var info in ViewInstances)
            {
                if (info.View is IInspectraView view)
                    view.AdvanceInspectraTime(inspectraRefTime);
            }
        }

        /// <summary>
        /// Called from outside (for example by an enclosing container); unlike OnViewBeginDrag it
        /// reaches every child, with no source to skip.
        /// </summary>
        public void HandleBeginDrag()
        {
            foreach (var info in ViewInstances)
            {
                info.View.HandleBeginDrag();
            }
        }

        public void HandleEndDrag()
        {
            foreach (var info in ViewInstances)
            {
                info.View.HandleEndDrag();
            }
        }

        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

        public void OnChannelsUpdated()
        {
            foreach (var info in ViewInstances)
            {
                info.View.OnChannelsUpdated();
            }
        }

        #endregion

        #region Load/Save Members
        /// <summary>
        /// A fresh saver and loader are created per call; neither is kept by the view.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            var saver = new PlrViewSaver(this);
            saver.SaveToXml(xmlOut);
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            var loader = new PlrViewLoader(this);
            loader.LoadFromXml(xmlIn);
            // Observers and settings can only be resolved once the loader has added every child,
            // so these calls must come after LoadFromXml.
            this.InitObservers();
            this.ApplySettings();
            //fix some bugs in the containers/tabbedlayouts/scrollpanels
            UpdateTransparentControls(GetContainedViews(null));
        }

        /// <summary>
        /// Walks the tree depth first: a container's children are refreshed before the container's
        /// own transparent background.
        /// </summary>
        private void UpdateTransparentControls(List<ContainedView> views)
        {
            foreach (var info in views)
            {
                if (info.View is IViewContainer viewContainer)
                    this.UpdateTransparentControls(viewContainer.GetContainedViews(null));
                if (info.View is ITransparencyView tView)
                    tView.UpdateTransparentBackground();
            }
        }

        #endregion
        #region IPlrSettableView Members
        /// <summary>
        /// Full refresh of one child's dynamic settings, used after its properties dialog is
        /// applied.
        /// </summary>
        public void ApplyDynamicProperties(PlrViewInstance viewInstance)
        {
            viewInstance.ApplyDynamicSettings(true, Designer.IsInDesignMode, surface.AllowVisible);
        }
        #endregion
        #region Helpers
        #region search and dynamic properties
        /// This method must be the same as the extension to the ViewPreferencesForm. So it's
        /// in a seperate class, to maintain symmetry.
        private void OnViewPropertiesShown(IViewPreferencesNode preferencesNode, IView view)
        {
            ViewPreferenceNodeExtender ext = new ViewPreferenceNodeExtender(this);
            ext.ExtendPreferenceNode(preferencesNode, view);
        }

        /// <summary>
        /// The instance may come from a nested container, because GetViewInstance searches
        /// recursively.
        /// </summary>
        private void OnViewPropertiesApplied(IViewPreferencesNode prefNode, IView view)
        {
            if (view == null)
                return;
            PlrViewInstance viewInstance = GetViewInstance(view);
            ApplyDynamicProperties(viewInstance);
        }

        /// <summary>
        /// Looks in direct children first, then searches nested containers. The result is null when
        /// the view is found nowhere or the match is not a PlrViewInstance.
        /// </summary>
        public PlrViewInstance GetViewInstance(IView view)
        {
            var instance = ViewInstances.Find(viewInstance => viewInstance.View == view);
            if (instance != null)
                return instance;
            return ContainedView.SearchContainedView(view, true, this) as PlrViewInstance;
        }

        /// <summary>
        /// The string is compared with Guid.ToString(), so it must use the default 36-character
        /// hyphenated form to match a direct child before the nested search runs.
        /// </summary>
        public PlrViewInstance GetViewInstance(string viewGuid)
        {
            var instance = ViewInstances.Find(viewInstance => viewInstance.Guid.ToString() == viewGuid);
            if (instance != null)
                return instance;
            return ContainedView.SearchAllSubViews(viewGuid, true, this) as PlrViewInstance;
        }
        #endregion
        #region HandleDragDrop
        /// <summary>
        /// The channel goes to the child that owns the surface's active control. The call is
        /// ignored in design mode or when no control is active.
        /// </summary>
        public void AddChannel(string id)
        {
            if (Designer.IsInDesignMode) return;
            var control = this.surface.ActiveControl;
            if (control == null) return;
            var view = PlrSurface.GetViewFromControl(control);
            view?.AddChannel(id);
        }

        /// <summary>
        /// Each instance appends its channels to the caller's list, so the list accumulates across
        /// all children.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            foreach (var vi in ViewInstances)
            {
                vi.GetChannels(channels);
            }
        }

        #endregion
        /// <summary>
        /// <see cref="IDisposable.Dispose"/>
        /// </summary>
        public void Dispose()
        {
            // The surface is disposed before the children, and only once even if Dispose is called
            // again.
            if (!surface.IsDisposed)
                this.surface.Dispose();
            foreach (var viewInstance in viewInstances)
            {
                if (viewInstance.View is IViewWithProperties2 viewWithProp)
                {
                    viewWithProp.PropertiesShown -= OnViewPropertiesShown;
                    viewWithProp.PropertiesApplied -= OnViewPropertiesApplied;
                }

                DetachLicenseEvents(viewInstance.View);
                viewInstance.View.Dispose();
            }

            // The list is emptied, so the property forwarders have nothing to touch after
            // disposal.
            viewInstances.Clear();
            dynamicManager.Dispose();
            if (userInfoProvider != null)
                userInfoProvider.OnUserChanged -= UpdateUserConditions;
        }

        #endregion

        #region ILicensedView Members

        /// <summary>
        /// Children with the same RequiredLicense value inherit this view's licence state in
        /// AddView and the Licensed setter.
        /// </summary>
        public int RequiredLicense => 148;

        /// <summary>
        /// Only children whose RequiredLicense equals this view's are updated; other licensed
        /// children keep their own state.
        /// </summary>
        public bool Licensed
        {
            get
            {
                return this.bLicensed;
            }
            set
            {
                this.bLicensed = value;
                foreach (var info in this.ViewInstances)
                {
                    if (info.View is ILicensedView licensedView && licensedView.RequiredLicense == RequiredLicense)
                        licensedView.Licensed = this.bLicensed;
                }
            }
        }

        #endregion

        #region ILicensedOptionsView Members

        /// <summary>
        /// Concatenates every child's option licences in ViewInstances order; a child with no
        /// options adds nothing.
        /// </summary>
        public int[] GetOptionLicenses()
        {
            return ViewInstances
                .Select(x => x.View as ILicensedOptionsView)
                .Where(x => x != null)
                .SelectMany(x => x.GetOptionLicenses())
                .ToList()
                .ToArray();
        }

        /// <summary>
        /// The licences and the views are both taken from ViewInstances in the same order, so the
        /// helper gets a licence list and a view list that line up.
        /// </summary>
        public void SetOptionLicenseValues(byte[] values)
        {
            var optionLicenses = GetOptionLicenses();
            var optionsViews = ViewInstances
                .Select(x => x.View as ILicensedOptionsView)
                .Where(x => x != null)
                .ToList();

            LicensedOptionsHelper.SetOptionLicenseValues(optionLicenses, values, optionsViews);
        }

        public event EventHandler OptionLicensesChanged;

        #endregion

        #region IInteractiveView Members
        // last requested value by app.
        private bool bAllowInteraction;
        /// <summary>
        /// The value is stored even when there are no children, but only children that implement
        /// IInteractiveView receive it.
        /// </summary>
        public bool AllowInteraction
        {
            get
            {
                return this.bAllowInteraction;
            }
            set
            {
                this.bAllowInteraction = value;
                foreach (var info in this.ViewInstances)
                {
                    if (info.View is IInteractiveView interactiveView)
                        interactiveView.AllowInteraction = bAllowInteraction;
                }
            }
        }

        #endregion

        #region ICommandableView Members

        /// <summary>
        /// Bitwise OR of every child's supported command types, always including StartEdit, which
        /// this view handles itself.
        /// </summary>
        public ViewCommandType SupportedCommandTypes
        {
            get
            {
                ViewCommandType result = 0;
                foreach (var info in this.ViewInstances)
                {
                    if (info.View is ICommandableView commandableView)
                        result |= commandableView.SupportedCommandTypes;
                }
                return result | ViewCommandType.StartEdit;
            }
        }

        public void ExecuteCommand(IViewCommand command)
        {
            // StartEdit is consumed here to open the surface designer and is never passed on to
            // children.
            if (command.Type == ViewCommandType.StartEdit)
            {
                this.surface.StartDesign();
                return;
            }
            // Every child whose supported flags overlap the command type executes it, so one
            // command can reach several children.
            foreach (var info in this.ViewInstances)
            {
                if (info.View is ICommandableView commandableView &&
                    (commandableView.SupportedCommandTypes & command.Type) != 0)
                {
                    commandableView.ExecuteCommand(command);
                }
            }
        }
        #endregion

        #region Communication View receiving
        private string parentPath = string.Empty;

        /// <summary>
        /// Setting the prefix re-derives each commanding child's prefix with the same rule as
        /// AddView. Container children get value + own Guid + '+', and others get the parent path
        /// with its last segment cut. An empty value also gives non-container children an empty
        /// prefix.
        /// </summary>
        public string ParentGUIDPrefix
        {
            get => parentPath;
            set
            {
                parentPath = value;
                foreach (var info in this.ViewInstances)
                {
                    if (info.View is ICommandingView commandingView)
                    {
                        //if the view is a viewContainer, the view is appended with the guid of the view
                        if (info.View is IViewContainer)
                            commandingView.ParentGUIDPrefix = value + info.Guid + "+";
                        else
                        {
                            //is it already assigned the same prefix? (happens when switching between tabs in the main form)
                            var plusIndex = value.IndexOf('+');
                            if (plusIndex == -1 || plusIndex == value.Length - 1)
                                commandingView.ParentGUIDPrefix = string.Empty;
                            else
                                commandingView.ParentGUIDPrefix = value.Substring(0, value.Length - GuidLength - 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Guid.ToString() uses the default hyphenated form, which is 36 characters, so a prefix
        /// segment is this length plus one '+'.
        /// </summary>
        private static readonly int GuidLength = Guid.Empty.ToString().Length;
        #endregion

        #region IPrintableView
        public Size PixelSize => this.surface.PixelSize;

        public void Print(Graphics printGfx, Rectangle printRect)
        {
            this.surface.Print(printGfx, printRect);
        }
        #endregion

        #region Scrolling
        /// <summary>
        /// Sets the flag when the mouse is inside the on-screen display rectangle of any child, so
        /// the wheel goes to that child instead of scrolling the panel. The flag is never cleared
        /// here, and nothing is set in design mode.
        /// </summary>
        public void scrollPanel_PreventScrollingByMouseWheelEvent(PreventScrollingByMouseWheelEventArgs preventScrollingMouseWheelEventArgs)
        {
            if (ViewInstances == null || Designer.IsInDesignMode)
                return;
            // Look for active plr instance and if the mouse lies inside we prevent the scrolling by mouse wheel.
            foreach (var viewInstance in this.ViewInstances)
            {
                if (viewInstance.View.MainControl.RectangleToScreen(viewInstance.View.MainControl.DisplayRectangle).Contains(preventScrollingMouseWheelEventArgs.MouseLocation))
                {
                    preventScrollingMouseWheelEventArgs.PreventScrollingByMouseWheel = true;
                }
            }
        }
        #endregion

        #region Placeholders

        /// <summary>
        /// The list is returned directly, so callers share and can modify the view's own
        /// placeholder list.
        /// </summary>
        public List<PlaceholderInstance> PlaceholderInstances => placeholderInstances;

        /// <summary>
        /// Matches by property name only, so two placeholders with the same property name count as
        /// one here.
        /// </summary>
        public bool HasPlaceholder(string propertyName) => PlaceholderInstances.Any(x => x.PropertyName == propertyName);
        /// <summary>
        /// Each call adds a new placeholder named "Variable" even if one for the same property
        /// already exists.
        /// </summary>
        public PlaceholderInstance CreatePlaceholder(string propertyName)
        {
            PlaceholderInstance placeholderInstance = new PlaceholderInstance();
            placeholderInstance.Name = "Variable";
            placeholderInstance.PropertyName = propertyName;
            placeholderInstances.Add(placeholderInstance);
            return placeholderInstance;
        }

        public PlaceholderInstance GetPlaceholderInstance(Guid id)
        {
            return placeholderInstances.Find(x => x.Id == id);
        }

        private readonly List<PlaceholderInstance> placeholderInstances = new List<PlaceholderInstance>();
        public event EventHandler PlaceholdersUpdated1;
        public event EventHandler PlaceholdersUpdated2;

        /// <summary>
        /// Both events are raised with a null EventArgs, in that fixed order.
        /// </summary>
        public void InformAllOnPlaceholdersUpdated()
        {
            PlaceholdersUpdated1?.Invoke(this, null);
            PlaceholdersUpdated2?.Invoke(this, null);
        }

        #endregion

        #region PLR Manager
        internal PlrManager PlrManager => this.plrManager;

        // set from within
        private PlrManager plrManager;
        #endregion

        /// <summary>
        /// Reads the back colour straight from the surface's current settings.
        /// </summary>
        public Color GetSurfaceBackColor() => surface.Settings.BackColor;
    }
}
