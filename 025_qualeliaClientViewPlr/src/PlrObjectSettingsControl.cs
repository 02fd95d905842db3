/*
 * Edits three dynamic-object flags of a PlrSettings.DynamicSettings through check boxes: movable,
 * visible, and only selected adorners. LoadProperties copies the flags into the boxes, and
 * SaveProperties copies them back. When built without settings, it works on a fresh instance and
 * also persists that instance with SaveToRegistry.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.QPanelSettings;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    // dynamic settings pageview
    internal partial class PlrObjectSettingsControl : UserControl, IViewPropertyControl
    {
        private PlrSettings.DynamicSettings settings;
        /// <summary>
        /// Set only when the constructor had to create its own settings object; this makes
        /// SaveProperties also write to the registry.
        /// </summary>
        private bool bPreferences;

        public PlrObjectSettingsControl() : this(null) { }
        public PlrObjectSettingsControl(PlrSettings.DynamicSettings settings)
        {
            InitializeComponent();
            if (settings == null)
            {
                settings = new PlrSettings.DynamicSettings();
                bPreferences = true;
            }
            this.settings = settings;
        }

        public void LoadProperties()
        {
            ckMovables.Checked = settings.AllowMovable;
            ckVisibles.Checked = settings.AllowVisible;
            ckOnlyDisplaySelectedAdorner.Checked = settings.OnlyDisplaySelectedAdorners;
        }

        public void SaveProperties()
        {
            settings.AllowMovable = ckMovables.Checked;
            settings.AllowVisible = ckVisibles.Checked;
            settings.OnlyDisplaySelectedAdorners = ckOnlyDisplaySelectedAdorner.Checked;

            if (bPreferences)  
                settings.SaveToRegistry();
        }

        public void CancelProperties()
        {
            //NOP
        }

        public void CloseProperties()
        {
            //NOP
        }

        /// <summary>
        /// The adorner option can be edited only while movables is checked.
        /// </summary>
        private void ckMovables_CheckedChanged(object sender, EventArgs e)
        {
            ckOnlyDisplaySelectedAdorner.Enabled = ckMovables.Checked;
        }
    }
}
