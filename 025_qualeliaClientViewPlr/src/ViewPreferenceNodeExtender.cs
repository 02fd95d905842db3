/*
 * Adds panel-specific pages to a view's preference tree: a Common node with general, optional
 * position, visibility and enabled-state pages at index 0, then a Dynamics node at index 1 listing
 * each dynamic bound to the view. Works only when the view resolves to a PlrViewInstance inside
 * the owning PlrView; otherwise the tree is left unchanged. Each page control is built by a
 * factory delegate that captures the instance, host or dynamic it edits.
 */
using qualelia.Client.View.Plr.Dynamics;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.UI.PreferenceWindow;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr
{
	internal class ViewPreferenceNodeExtender
    {
        private readonly PlrView plrView;

        public ViewPreferenceNodeExtender(PlrView plrView)
        {
            this.plrView = plrView;
        }

		public void ExtendPreferenceNode(IViewPreferencesNode preferencesNode, IView view)
        {
            // A null node or view adds nothing.
            if(preferencesNode == null || view == null)
                return;

            var viewHost = plrView.ViewHost3;
            var dynManager = plrView.DynamicManager;

            var containedView = ContainedView.SearchContainedView(view, true, plrView);
            if (!(containedView is PlrViewInstance viewInstance))
                return;

            var node = new DynamicViewPropertiesNode(Resources.Common, Resources.plr_small, () => new PlrCommonSettingsGeneralControl(viewInstance), false);
            // The position page appears only for instances that use dynamic movement.
            if (viewInstance.UseDynamicMove)
                node.Nodes.Add(new DynamicViewPropertiesNode(Resources.Position, Resources.DynamicPositions_img, () => new PlrCommonSettingsPositionControl(viewInstance, viewHost), false));
            node.Nodes.Add(new DynamicViewPropertiesNode(Resources.Visibility, Resources.DynamicVisibility_img, () => new PlrCommonSettingsVisibilityControl(
                viewInstance.VisibleCondition, viewHost), false));
            node.Nodes.Add(new DynamicViewPropertiesNode(Resources.Enabled_state, Resources.DynamicEnabledState_img, () => new PlrCommonSettingsEnabledControl(
                viewInstance.EnableCondition, viewHost), false));
			// Inserting at index 0 puts the Common pages ahead of the view's own nodes.
			preferencesNode.Nodes.Insert(0, node);

            // The parent node shows only an empty UserControl; it serves as a container for one
            // child per dynamic.
            var dynamicsNode = new DynamicViewPropertiesNode(Resources.ViewPreferenceNodeExtender_ExtendPreferenceNode_Dynamics, Resources.dynamics, () => new System.Windows.Forms.UserControl(), false);
            var dynamics = dynManager.GetDynamcisByViewGuid(new ViewGuidReference(viewInstance.Guid.ToString()));
            // With no dynamics the Dynamics node is dropped, while the Common node added above
            // stays.
            if (dynamics.Count <= 0)
                return;
            
            foreach (var dynamic in dynamics)
            {
                // Each lambda captures its own dynamic, because C# 5 and later give every foreach
                // iteration a fresh variable.
                dynamicsNode.Nodes.Add(new DynamicViewPropertiesNode(dynamic.Name, Resources.dynamics, () => new DynamicsPreferenceWindowControl(plrView, dynamic, view), false));
            }

            // Index 1 places Dynamics directly after the Common node inserted above.
            preferencesNode.Nodes.Insert(1, dynamicsNode);
        }
    }
}
