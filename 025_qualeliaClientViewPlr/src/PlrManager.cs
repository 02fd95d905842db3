/*
 * Keeps one manager per view host in a static map. The manager owns the five docked designer
 * windows (toolbox, properties, control library, dynamics editor and dynamics simulator) and
 * tracks which PLR views are in design mode. OnStartDesign and OnStopDesign update the designing
 * list and the main design view. They then pass the change to the windows, to the designing views
 * and to every view that implements IDesigningChanged. Visibility changes the user makes are
 * forwarded to each designing view and saved in GlobalPlrSettings, while changes the manager makes
 * itself are muted through bBlockWindowVisibleChanged. Disposing the first registered window
 * control removes the host's entry from the map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Designer;
using qualelia.Client.View.Plr.Designer.Toolbox;
using qualelia.Client.View.Plr.PropertyModel.UI;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.QPanelSettings;

namespace qualelia.Client.View.Plr
{
    internal class PlrManager
    {
        /// <summary>
        /// GetInstance unwraps PlrViewHost3 wrappers before it looks a host up here, so every
        /// lookup ends on the base host's entry.
        /// </summary>
        private static Dictionary<IViewHost3, PlrManager> instances = new Dictionary<IViewHost3, PlrManager>();

        /// <summary>
        /// The view whose model the design windows show. It is null when nothing is being designed,
        /// and otherwise it is normally the first view that started design.
        /// </summary>
        private PlrView mainDesignPlrView;
        /// <summary>
        /// Backing field for DynamicEditMode. It is reset to false when the main view stops design
        /// or the dynamics window is hidden.
        /// </summary>
        private bool bDynamicEditMode;
        public event BoolChangedHandler DynamicEditModeChanged;

        /// <summary>
        /// Docking windows in registration order, filled once by RegisterWindows. GetWindow
        /// searches them by id.
        /// </summary>
        private readonly List<IDockingWindow> windows = new List<IDockingWindow>();
        /// <summary>
        /// Views in design mode, in the order they started. Its count decides IsDesigning, and its
        /// first remaining entry becomes the main view when the main view stops.
        /// </summary>
        private readonly List<PlrView> designingPlrViews = new List<PlrView>();

        private PlrManager()
        {
        }

        /// <summary>
        /// A second call with the same host returns the existing manager and does not register the
        /// windows again. The instance enters the map before RegisterWindows runs, so a
        /// GetInstance(host) call made while the windows are being created already returns it.
        /// </summary>
        public static PlrManager RegisterInstance(IViewHost3 host)
        {
            PlrManager manager;
            if (instances.TryGetValue(host, out manager))
            {
                return manager;
            }

            manager = new PlrManager();
            instances.Add(host, manager);

            manager.RegisterWindows(host);

            return manager;
        }

        /// <summary>
        /// Follows BaseHost through the PlrViewHost3 wrappers until it reaches a host of another
        /// type, then looks that host up. For example, wrapper A with base B, where B is a wrapper
        /// with base C, resolves to C's manager. The result is null if C was never registered or
        /// its entry was removed on disposal.
        /// </summary>
        public static PlrManager GetInstance(IViewHost3 host)
        {
            while (true)
            {
                var plrViewHost3 = host as PlrViewHost3;
                if (plrViewHost3 == null)
                {
                    break;
                }

                host = plrViewHost3.BaseHost;
            }

            PlrManager manager;
            instances.TryGetValue(host, out manager);
            return manager;
        }

        /// <summary>
        /// Called only from the disposal handler attached in RegisterWindows.
        /// </summary>
        private static void UnregisterInstance(IViewHost3 host)
        {
            instances.Remove(host);
        }

        /// <summary>
        /// Returns an empty list, rather than failing, when the host offers no IViewRetriever
        /// service.
        /// </summary>
        public List<ContainedView> GetAllPlrViews(IViewHost3 host)
        {
            var viewRetriever = host.GetService(typeof(IViewRetriever)) as IViewRetriever;
            if (viewRetriever == null)
            {
                return new List<ContainedView>();
            }
            return viewRetriever.GetAllViews("PLR view");
        }

        public PlrView GetMainDesignPlrView()
        {
            return mainDesignPlrView;
        }

        /// <summary>
        /// A repeated assignment is ignored. The broadcast, which stops simulation on the other
        /// views and refreshes every design window, therefore runs only on a real change.
        /// </summary>
        public void SetMainDesignPlrView(PlrView mainDesignPlrView)
        {
            if (this.mainDesignPlrView == mainDesignPlrView)
            {
                return;
            }

            this.mainDesignPlrView = mainDesignPlrView;
            FireDesigningPlrViewsUpdated();
        }

        /// <summary>
        /// For each description, builds the control from its factory, registers it with the host's
        /// docking service, subscribes to its visibility and stores it in windows. Only the
        /// toolbox, which is created first, gets the disposal handler, so disposing its control
        /// unregisters the manager for this host. State and Size keep their defaults unless a
        /// description sets them; for example, the toolbox sets Size 200 by 0 and the simulator
        /// docks at the bottom.
        /// </summary>
        private void RegisterWindows(IViewHost3 host)
        {
            var dockingService = host.GetService(typeof(IDockingService)) as IDockingService;

            var descriptions = new List<DesignerWindowDescription>
            {
                new DesignerWindowDescription
                {
                    Id = DesignerWindows.GetId(DesignerWindowType.Toolbox),
                    Factory = () => new DockableToolbox(host),
                    Title = Resources.DesignerWindowManager_StartDesign_Toolbox,
                    Image = Resources.Toolbox,
                    Size = new Size(200, 0)
                },
                new DesignerWindowDescription
                {
                    Id = DesignerWindows.GetId(DesignerWindowType.Properties),
                    Factory = () => new DockablePropertyWindow(host, this),
                    Title = Resources.DesignerWindowManager_StartDesign_Properties,
                    Image = Resources.ShowProperties
                },
                new DesignerWindowDescription
                {
                    Id = DesignerWindows.GetId(DesignerWindowType.ControlLibrary),
                    Factory = () => new DockableLibrary(host),
                    Title = Resources.DesignerWindowManager_StartDesign_Control_library,
                    Image = Resources.library
                },
                new DesignerWindowDescription
                {
                    Id = DesignerWindows.GetId(DesignerWindowType.Dynamics),
                    Factory = () => new Dynamics.UI.Editor.DockableDynamics(host, this),
                    Title = Resources.DesignerWindowManager_StartDesign_Edit_dynamics,
                    Image = Resources.dynamics
                },
                new DesignerWindowDescription
                {
                    Id = DesignerWindows.GetId(DesignerWindowType.Simulator),
                    Factory = () => new Dynamics.UI.Simulator.DockableSimulator(host, this),
                    Title = Resources.DesignerWindowManager_StartDesign_Dynamics_value_line,
                    Image = Resources.dynamicsValueLine,
                    State = Crownwood.DotNetMagic.Docking.State.DockBottom
                }
            };

            // Stays true until the first control has received the Disposed handler, so each
            // manager attaches exactly one such handler.
            bool bFirstDispose = true;
            foreach (var description in descriptions)
            {
                Control control = description.Factory();

                var dockingWindow = dockingService.RegisterControl(description.Id, control, description.Title, description.Image, description.State, description.Size);
                dockingWindow.VisibleChanged += Window_VisibleChanged;
                windows.Add(dockingWindow);

                if (bFirstDispose)
                {
                    control.Disposed += delegate
                    {
                        UnregisterInstance(host);
                    };
                    bFirstDispose = false;
                }
            }
        }

        /// <summary>
        /// These accessors rely on GetWindow finding a registered window, and GetWindow returns
        /// null for an id that was never registered.
        /// </summary>
        public void ShowWindow(DesignerWindowType designerWindowType)
        {
            GetWindow(designerWindowType).Show();
        }

        public void HideWindow(DesignerWindowType designerWindowType)
        {
            GetWindow(designerWindowType).Hide();
        }

        public bool IsWindowVisible(DesignerWindowType type)
        {
            return GetWindow(type).IsVisible();
        }

        public Control GetWindowControl(DesignerWindowType type)
        {
            return GetWindow(type).Control;
        }

        public bool IsDesigning()
        {
            return designingPlrViews.Count > 0;
        }

        /// <summary>
        /// Hides every designer window at startup unless some view is already designing.
        /// </summary>
        public void OnStartup()
        {
            if (IsDesigning())
            {
                return;
            }

            GetWindow(DesignerWindowType.Toolbox).Hide();
            GetWindow(DesignerWindowType.Simulator).Hide();
            GetWindow(DesignerWindowType.Properties).Hide();
            GetWindow(DesignerWindowType.Dynamics).Hide();
            GetWindow(DesignerWindowType.ControlLibrary).Hide();
        }

        /// <summary>
        /// Adds the view to the designing list and makes it main if no main view is set. It then
        /// broadcasts the change and lets the windows show in full screen. When this is the first
        /// designing view and auto-hide is on, it also shows the windows whose visibility was saved
        /// in GlobalPlrSettings.
        /// </summary>
        public void OnStartDesign(PlrView plrView)
        {
            // Read before the add, so the saved layout is restored only on the change from zero
            // designing views to one.
            bool bWasDesigning = IsDesigning();
            designingPlrViews.Add(plrView);
            if (mainDesignPlrView == null)
            {
                mainDesignPlrView = plrView;
            }
            FireDesigningPlrViewsUpdated();
            UpdateShowInFullScreen(IsDesigning());

            if (!bWasDesigning && GlobalPlrSettings.AutoHideDesignWindows)
            {
                // Mutes Window_VisibleChanged while the saved layout is reapplied. These Show
                // calls are therefore neither written back to the settings nor forwarded to the
                // designers.
                bBlockWindowVisibleChanged = true;
                if (GlobalPlrSettings.ShowControlLibrary)
                {
                    GetWindow(DesignerWindowType.ControlLibrary).Show();
                }
                if (GlobalPlrSettings.ShowDynamics)
                {
                    GetWindow(DesignerWindowType.Dynamics).Show();
                }
                if (GlobalPlrSettings.ShowProperties)
                {
                    GetWindow(DesignerWindowType.Properties).Show();
                }
                if (GlobalPlrSettings.ShowSimulator)
                {
                    GetWindow(DesignerWindowType.Simulator).Show();
                }
                if (GlobalPlrSettings.ShowToolbox)
                {
                    GetWindow(DesignerWindowType.Toolbox).Show();
                }
                bBlockWindowVisibleChanged = false;
            }

            OnStartStopDesign(plrView);
        }

        /// <summary>
        /// Removes the view, picks a new main view if it was the main one, and broadcasts the
        /// change. With auto-hide on, it hides every designer window once no view is designing.
        /// Stopping a view that is not in the list still broadcasts and still notifies the other
        /// views.
        /// </summary>
        public void OnStopDesign(PlrView plrView)
        {
            designingPlrViews.Remove(plrView);
            if (mainDesignPlrView == plrView)
            {
                // The oldest remaining designing view takes over, or the main view becomes null if
                // none is left. Dynamic edit mode is switched off, which raises
                // DynamicEditModeChanged if it was on.
                mainDesignPlrView = designingPlrViews.Count == 0 ? null : designingPlrViews[0];
                DynamicEditMode = false;
            }
            FireDesigningPlrViewsUpdated();
            UpdateShowInFullScreen(IsDesigning());

            if (!IsDesigning() && GlobalPlrSettings.AutoHideDesignWindows)
            {
                // Muted as in OnStartDesign, so this hidden state does not overwrite the saved
                // layout that the next OnStartDesign restores.
                bBlockWindowVisibleChanged = true;
                GetWindow(DesignerWindowType.Toolbox).Hide();
                GetWindow(DesignerWindowType.Simulator).Hide();
                GetWindow(DesignerWindowType.Properties).Hide();
                GetWindow(DesignerWindowType.Dynamics).Hide();
                GetWindow(DesignerWindowType.ControlLibrary).Hide();
                bBlockWindowVisibleChanged = false;
            }

            OnStartStopDesign(plrView);
        }

        /// <summary>
        /// Tells each view that the retriever returns and that implements IDesigningChanged which
        /// PLR view started or stopped designing. Nothing happens when the view's host has no
        /// IViewRetriever.
        /// </summary>
        private void OnStartStopDesign(PlrView plrView)
        {
            var viewRetriever = plrView.ViewHost3.GetService(typeof(IViewRetriever)) as IViewRetriever;
            if (viewRetriever == null)
            {
                return;
            }

            var views = viewRetriever.GetAllViews(null).Select(x => x.View);
            var designingChangedViews = views.OfType<IDesigningChanged>();
            var designingChangedCastViews = designingChangedViews.Cast<IDesigningChanged>();
            var designViews = designingChangedCastViews;

            foreach (var designingChangedView in designViews)
            {
                designingChangedView.OnDesigningChanged(plrView);
            }
        }

        /// <summary>
        /// Works in three steps. Non-main designing views leave simulation mode. Each window whose
        /// control is an IDesignControl receives the new main view, which may be null. Last, the
        /// main view pushes its model into the design windows, so the windows already know the main
        /// view when its model arrives.
        /// </summary>
        private void FireDesigningPlrViewsUpdated()
        {
            foreach (var plrView in designingPlrViews)
            {
                if (plrView != mainDesignPlrView)
                {
                    plrView.Designer.StopSimulationMode();
                }
            }

            foreach (var window in windows)
            {
                var designControl = window.Control as IDesignControl;
                if (designControl != null)
                {
                    designControl.OnDesigningPlrViewsUpdated(mainDesignPlrView);
                }
            }

            foreach (var plrView in designingPlrViews)
            {
                if (plrView == mainDesignPlrView)
                {
                    plrView.Designer.UpdateModelInDesignWindows();
                }
            }
        }

        /// <summary>
        /// Designer windows stay available in full screen only while some view is designing.
        /// </summary>
        private void UpdateShowInFullScreen(bool bShowInFullScreen)
        {
            foreach (var window in windows)
            {
                window.ShowInFullScreen = bShowInFullScreen;
            }
        }

        /// <summary>
        /// Matches on the id from DesignerWindows.GetId and returns null if no registered window
        /// has it.
        /// </summary>
        private IDockingWindow GetWindow(DesignerWindowType type)
        {
            var id = DesignerWindows.GetId(type);
            return windows.Find(x => x.Id == id);
        }

        /// <summary>
        /// Set around the manager's own Show and Hide calls. While it is true,
        /// Window_VisibleChanged returns at once.
        /// </summary>
        private bool bBlockWindowVisibleChanged;

        /// <summary>
        /// Handles a visibility change the user made. Every designing view's window manager is
        /// told, hiding the dynamics window ends dynamic edit mode, and the new layout is saved.
        /// </summary>
        private void Window_VisibleChanged(object sender, EventArgs e)
        {
            if (bBlockWindowVisibleChanged)
            {
                return;
            }

            var dockingWindow = sender as IDockingWindow;
            if (dockingWindow == null)
            {
                return;
            }

            foreach (var plrView in designingPlrViews)
            {
                plrView.Designer.DesignerWindowManager.OnDockingWindowVisibilityChanged(dockingWindow);
            }

            if (dockingWindow == GetWindow(DesignerWindowType.Dynamics) &&
                !dockingWindow.IsVisible())
            {
                DynamicEditMode = false;
            }

            UpdateGlobalPlrSettings();
        }

        /// <summary>
        /// Skipped when nothing is designing and auto-hide is on, because the manager has hidden
        /// the windows and the saved flags must keep the layout for the next OnStartDesign.
        /// Otherwise all five flags are read from the windows and written to the registry.
        /// </summary>
        private void UpdateGlobalPlrSettings()
        {
            if (!IsDesigning() &&
                GlobalPlrSettings.AutoHideDesignWindows)
            {
                return;
            }

            GlobalPlrSettings.ShowControlLibrary = GetWindow(DesignerWindowType.ControlLibrary).IsVisible();
            GlobalPlrSettings.ShowDynamics = GetWindow(DesignerWindowType.Dynamics).IsVisible();
            GlobalPlrSettings.ShowProperties = GetWindow(DesignerWindowType.Properties).IsVisible();
            GlobalPlrSettings.ShowSimulator = GetWindow(DesignerWindowType.Simulator).IsVisible();
            GlobalPlrSettings.ShowToolbox = GetWindow(DesignerWindowType.Toolbox).IsVisible();
            GlobalPlrSettings.SaveToRegistry();
        }

        public void OnPlrViewNameChanged(PlrView plrView)
        {
            if (designingPlrViews.Contains(plrView))
            {
                FireDesigningPlrViewsUpdated();
            }
        }

        /// <summary>
        /// Setting the same value again does nothing; only a change raises DynamicEditModeChanged
        /// with the new value.
        /// </summary>
        public bool DynamicEditMode
        {
            get { return bDynamicEditMode; }
            set
            {
                if (bDynamicEditMode == value)
                {
                    return;
                }
                bDynamicEditMode = value;
                OnDynamicEditModeChanged();
            }
        }

        private void OnDynamicEditModeChanged()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            var handler = DynamicEditModeChanged;
            if (handler != null)
            {
                handler(bDynamicEditMode);
            }
        }
    }
}
