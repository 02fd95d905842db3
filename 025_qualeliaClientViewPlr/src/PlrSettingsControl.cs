/*
 * An editor page for a PLR's surface settings and view name. LoadProperties copies the PlrSettings
 * values into the controls, and SaveProperties writes them back. When the control is built without
 * settings it edits a new PlrSettings as preferences and also stores it and the global settings in
 * the registry on save. Two handlers link the controls: a non-empty image path selects the image
 * option, and clicking the colour button selects the solid option.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.Client.View.Plr.QPanelSettings;

namespace qualelia.Client.View.Plr
{
    internal partial class PlrSettingsControl : UserControl, IViewPropertyControl
    {
        /// <summary>
        /// Set while LoadProperties fills the controls, so tbImage_TextChanged does not overwrite
        /// the radio choice just read from settings.
        /// </summary>
        private bool bIgnoreChanges = false;
        PlrSettings settings = null;
        IView plrView = null;
        /// <summary>
        /// True only when the constructor got null settings; it makes SaveProperties also write to
        /// the registry.
        /// </summary>
        bool bPreferences = false;

        public PlrSettingsControl()
            : this(null, null)
        {
        }

        public PlrSettingsControl(PlrSettings settings, IView plrView)
        {
            InitializeComponent();
            if (settings == null)
            {
                settings = new PlrSettings();
                bPreferences = true;
            }
            else
            {
                // With real settings the design auto-hide box is hidden, yet its value is still
                // loaded and saved.
                ckAutoHideDesign.Visible = false;
            }
            
            this.settings = settings;
            this.plrView = plrView;
        }

        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            this.bIgnoreChanges = true;

            tbName.Text = plrView == null ? String.Empty : plrView.ViewName;
            // Clamped into the spinner range 1..65535, because NumericUpDown.Value rejects values
            // outside Minimum and Maximum; a stored width of 0 shows as 1 and 70000 as 65535.
            spWidth.Value = Math.Max(spWidth.Minimum, Math.Min(spWidth.Maximum, settings.Size.Width));
            spHeight.Value = Math.Max(spHeight.Minimum, Math.Min(spHeight.Maximum, settings.Size.Height));
            this.btBackground.SelectedColor = settings.BackColor;
            this.rbImage.Checked = settings.UseBackgroundImage;
            cbSavePictureInLayout.Checked = settings.SaveBackgroundImageInLayout;
            this.rbSolid.Checked = !settings.UseBackgroundImage;
            this.tbImage.Text = settings.BackgroundImageFile;
            ckAutoHide.Checked = settings.AutoHide;
            ckAutoResize.Checked = settings.AutoResize;
            ckAutoHideDesign.Checked = GlobalPlrSettings.AutoHideDesignWindows;
            this.bIgnoreChanges = false;
        }

        public void SaveProperties()
        {
            if (plrView != null)
            {
                plrView.ViewName = tbName.Text;
            }

            settings.Size = new Size(Convert.ToInt32(spWidth.Value), Convert.ToInt32(spHeight.Value));
            settings.BackColor = this.btBackground.SelectedColor;
            settings.UseBackgroundImage = this.rbImage.Checked;
            settings.SaveBackgroundImageInLayout = cbSavePictureInLayout.Checked;
            settings.BackgroundImageFile = this.tbImage.Text;
            settings.AutoHide = ckAutoHide.Checked;
            settings.AutoResize = ckAutoResize.Checked;
            // The global flag is written on every save, not only in preferences mode.
            GlobalPlrSettings.AutoHideDesignWindows = ckAutoHideDesign.Checked;

            if (bPreferences)
            {
                settings.SaveToRegistry();
                GlobalPlrSettings.SaveToRegistry();
            }
        }

        public void CancelProperties()
        {
        } 
        
        public void CloseProperties()
        {
        }   
        #endregion
        

        private void btImageBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            ofd.FileName = this.tbImage.Text;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                this.tbImage.Text = ofd.FileName;
            }
            ofd.Dispose();
        }

        private void tbImage_TextChanged(object sender, EventArgs e)
        {
            if (bIgnoreChanges)
                return;
            // Typing or browsing to a path selects the image option, and an empty path unchecks
            // it.
            rbImage.Checked = tbImage.Text.Length > 0;
        }

        private void btBackground_Click(object sender, EventArgs e)
        {
            // Picking a colour switches the background mode to solid.
            rbSolid.Checked = true;
        }
    }
}
