/*
 * Forwards designer window requests for a PlrView to the shared PlrManager, which owns the docking
 * windows, and exposes each window's control cast to its concrete dockable type. ToggleWindow asks
 * the manager whether a window is visible and then hides or shows it. Visibility changes reported
 * through OnDockingWindowVisibilityChanged are republished as the DesignerWindowShownOrHidden
 * event.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Designer.Toolbox;
using qualelia.Client.View.Plr.Dynamics.UI.Editor;
using qualelia.Client.View.Plr.Dynamics.UI.Simulator;
using qualelia.Client.View.Plr.PropertyModel.UI;

namespace qualelia.Client.View.Plr.Designer
{
    internal class DesignerWindowManager
    {
        private PlrManager plrManager;

        public DesignerWindowManager(PlrManager plrManager)
        {
            this.plrManager = plrManager;
        }

        public void StartDesign(PlrView plrView)
        {
            plrManager.OnStartDesign(plrView);
        }

        public void StopDesign(PlrView plrView)
        {
            plrManager.OnStopDesign(plrView);
        }

        public void ShowWindow(PlrView plrView, DesignerWindowType type)
        {
            // Records the view as the main design view before the window is shown, so showing a
            // window from another view switches the main design view.
            plrManager.SetMainDesignPlrView(plrView);
            plrManager.ShowWindow(type);
        }

        public void HideWindow(PlrView plrView, DesignerWindowType type)
        {
            // The plrView argument plays no part in hiding.
            plrManager.HideWindow(type);
        }

        private Control GetWindowControl(DesignerWindowType type)
        {
            return plrManager.GetWindowControl(type);
        }

        public event EventHandler DesignerWindowShownOrHidden;

        /// <summary>
        /// Each property casts the control the manager returns; a control of another type throws
        /// InvalidCastException, and a null control yields null.
        /// </summary>
        public DockableDynamics DynamicsWindow => (DockableDynamics)GetWindowControl(DesignerWindowType.Dynamics);
        public DockableSimulator SimulatorWindow => (DockableSimulator) GetWindowControl(DesignerWindowType.Simulator);
        public DockablePropertyWindow PropertyWindow => (DockablePropertyWindow)GetWindowControl(DesignerWindowType.Properties);
        public DockableToolbox ToolBoxWindow => (DockableToolbox)GetWindowControl(DesignerWindowType.Toolbox);
        public DockableLibrary LibraryWindow => (DockableLibrary)GetWindowControl(DesignerWindowType.ControlLibrary);



        public void ToggleWindow(PlrView plrView, DesignerWindowType type)
        {
            if (plrManager.IsWindowVisible(type))
            {
                HideWindow(plrView, type);
            }
            else
            {
                ShowWindow(plrView, type);
            }
        }

        public void OnDockingWindowVisibilityChanged(IDockingWindow window)
        {
            // Raised for any docking window's change, with this manager as sender and empty
            // arguments.
            DesignerWindowShownOrHidden?.Invoke(this, new EventArgs());
        }
    }
}
