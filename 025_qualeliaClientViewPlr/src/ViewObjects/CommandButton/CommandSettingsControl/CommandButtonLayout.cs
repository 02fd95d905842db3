/*
 * Lets a command button either return to the previous layout or open a specific one picked from a
 * layout tree. At construction the designer's combo box is swapped for a LayoutTreeCombobox that
 * takes its place. The settings then hold either the previous-layout marker string or the chosen
 * guid path.
 */
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    internal partial class CommandButtonLayout : UserControl, ICommandButtonSettingsControl
    {
        private IViewHost host;
        private LayoutTreeCombobox layoutBox;

        public CommandButtonLayout(IViewHost host)
        {
            this.host = host;
            // The swap uses the designer's cbLayout, so it must follow InitializeComponent.
            InitializeComponent();

            layoutBox = ReplaceWithChannelTreeCombobox(cbLayout, host);
        }

        private LayoutTreeCombobox ReplaceWithChannelTreeCombobox(Control ctrl, IViewHost host)
        {
            LayoutTreeCombobox tree = new LayoutTreeCombobox((host as IViewHost3));
            tree.Location = ctrl.Location;
            tree.Size = ctrl.Size;
            tree.Anchor = ctrl.Anchor;
            tree.Dock = ctrl.Dock;
            tree.TabIndex = ctrl.TabIndex;

            // The old control is removed from its parent and the tree is added in its place before
            // the old one is disposed; cbLayout must not be used afterwards.
            Control parent = ctrl.Parent;
            parent.Controls.Remove(ctrl);
            parent.Controls.Add(tree);
            ctrl.Dispose();
            return tree;
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            // The marker string selects the previous-layout option and leaves the tree untouched.
            // Any other value, including empty, is treated as a guid path.
            if (settings.Layout == CommandButtonSettings.PreviousLayoutString)
            {
                rbPrevious.Checked = true;
                return;
            }
            rbSpecific.Checked = true;
            layoutBox.SelectedGuidPath = settings.Layout;
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            if (rbPrevious.Checked)
            {
                settings.Layout = CommandButtonSettings.PreviousLayoutString;
                return;
            }
            // No selection is saved as an empty string rather than null.
            settings.Layout = layoutBox.SelectedGuidPath ?? string.Empty;
        }

        public Control SettingsControl { get { return this; } }

        private void OnRadioChanged(object sender, EventArgs e)
        {
            // Wired only to rbPrevious, but both buttons share one container, so switching either
            // one changes rbPrevious and this runs. The tree is enabled only for a specific
            // layout.
            layoutBox.Enabled = rbSpecific.Checked;
        }
    }
}
