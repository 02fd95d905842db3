using System;

namespace qualelia.Client.View.Plr.ViewObjects.TabbedLayout
{
    internal partial class TabbedLayoutsSettingsControl
    {
        /// <summary>
        /// A layout chosen in the grid's combo box is posted to its row at once, so the lock
        /// option is checked against the new choice.
        /// </summary>
        private void OnLayoutValueChanged(object sender, EventArgs e)
        {
            gridView.PostEditor();
            SetLockedCheckbox(false);
        }
    }
}
