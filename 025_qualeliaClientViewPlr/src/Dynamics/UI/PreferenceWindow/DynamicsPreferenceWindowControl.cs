/*
 * Preference page for one dynamic, as seen from one view. The constructor swaps the channel text
 * box for a channel tree combo box and builds a model limited to placeholders linked to this view.
 * LoadProperties fills the fields and the grid. SaveProperties writes the grid edits back and,
 * outside design mode, restarts the dynamic manager.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Dynamics.UI.PreferenceWindow
{
    public partial class DynamicsPreferenceWindowControl : UserControl, IViewPropertyControl
    {
        private readonly PlrView plrView;
        private readonly Data.Dynamic dynamic;
        private readonly IView view;

        private readonly ChannelTreeCombobox channelTreeCombobox;
        private readonly DynamicProperties.Model model;

        public DynamicsPreferenceWindowControl(PlrView plrView, Data.Dynamic dynamic, IView view)
        {
            this.plrView = plrView;
            this.dynamic = dynamic;
            this.view = view;
            InitializeComponent();

            grid.Enabled = true;

            channelTreeCombobox = new ChannelTreeCombobox(plrView.ViewHost3);
            channelTreeCombobox.Tree.Filter = ChannelTreeFilter.Analogsignals;
            channelTreeCombobox.MultiSource = true;

            channelTreeCombobox.AddSpecialNode(
                "unassigned",
                Plr.Properties.Resources.Unassigned,
                Plr.Properties.Resources.Delete);

            ReplaceUtil.ReplaceControl(tbChannel, channelTreeCombobox);

            ModelManager modelManager = new ModelManager(plrView);
            ViewGuidReference viewGuidReference = new ViewGuidReference(plrView.GetViewInstance(view).Guid.ToString());
            PlrViewInstance viewInstance = plrView.GetViewInstance(view);
            // A view with no instance yields an empty id. That matches only placeholders linked
            // under an empty view id.
            model = modelManager.CreateModelForView(dynamic, viewInstance?.Guid.ToString() ?? string.Empty);

            int numberOfLinkedViews = dynamic.GetViews().Count;
            // The count passed to the message excludes this view, so three linked views report 2.
            dynamicUsedWarning.Visible = numberOfLinkedViews > 1;
            dynamicUsedWarning.Text = string.Format(Plr.Properties.Resources.DynamicsPreferenceWindowControl_DynamicsPreferenceWindowControl_DynamicUsed, numberOfLinkedViews-1);

            // The name, enabled, channel and ease fields are display-only here.
            groupBox1.Enabled = false;
        }

        public void LoadProperties()
        {
            tbName.Text = dynamic.Name;
            ckEnabled.Checked = dynamic.Enabled;
            channelTreeCombobox.ChannelId = dynamic.ChannelId.Value;
            // The ease enum value is used directly as the combo index, so enum order must match
            // the order of the five resource items.
            cmbEase.SelectedIndex = (int)dynamic.Ease;

            grid.SetModel(model);
        }

        public void SaveProperties()
        {
            // Only grid values are written back. Name, enabled state, channel and ease are not
            // read from the controls.
            model.Save(dynamic);
            if (!plrView.Designer.IsInDesignMode) {
                plrView.DynamicManager.Start();
            }
        }

        /// <summary>
        /// Model.Save in SaveProperties is the only step in this class that writes into the
        /// dynamic.
        /// </summary>
        public void CancelProperties()
        {
            //NOP
        }

        public void CloseProperties()
        {
            //NOP
        }
    }
}
