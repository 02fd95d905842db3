/*
 * Edits the source, signal-type and display-mode parts of a SignalTreeSettings object through
 * check boxes and a three-entry combo box. Given a settings object, it writes straight into it; in
 * the view's dialog that object is the working clone. Given none, it loads its own settings from
 * the profile and writes them back to the profile on save. LoadProperties fills the controls from
 * the settings and SaveProperties copies them back, while display mode is also written as soon as
 * the combo selection changes.
 */
namespace qualelia.Client.View.Plr.ViewObjects.SignalTreeControl
{
    using qualelia.Client.View.Plr.Properties;
    using qualelia.View.Utility;
    using System.Windows.Forms;

    internal partial class SignalTreeSettingsControl : UserControl, IViewPropertyControl
    {
        private readonly IViewHost3 viewHost;
        private SignalTreeSettings settings;
        /// <summary>
        /// True only when no settings object was passed, which is the case that saves to the
        /// profile.
        /// </summary>
        private readonly bool preferences;

        public SignalTreeSettingsControl(IViewHost3 viewHost)
            : this(null, viewHost)
        {
        }

        public SignalTreeSettingsControl(SignalTreeSettings settings, IViewHost3 viewHost)
        {
            this.InitializeComponent();
            this.viewHost = viewHost;

            if(settings == null)
            {
                settings = new SignalTreeSettings();
                this.preferences = true;
            }

            this.settings = settings;
            this.cbDisplayMode.SelectedIndexChanged += this.CbDisplayMode_OnSelectedIndexChanged;
        }

        /// <summary>
        /// Writes at once, so the mode in settings follows the combo even before SaveProperties
        /// runs; setting SelectedIndex in LoadProperties also fires this handler.
        /// </summary>
        private void CbDisplayMode_OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.settings.SignalTreeDisplayMode = this.GetSignalTreeDisplayMode(this.cbDisplayMode.SelectedIndex);
        }

        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            this.ckPda.Checked = this.settings.UseSourcePda;
            this.ckHd.Checked = this.settings.UseSourceHd;
            this.ckAnalog.Checked = this.settings.UseSignalAnalog;
            this.ckDigital.Checked = this.settings.UseSignalDigital;
            this.ckTechnostring.Checked = this.settings.UseSignalTechnostring;
            this.ckVector.Checked = this.settings.UseSignalVector;
            this.ckCamera.Checked = this.settings.UseSignalCamera;
            this.ckEvent.Checked = this.settings.UseSignalEvent;
            this.cbDisplayMode.SelectedIndex = this.GetIndex(this.settings.SignalTreeDisplayMode);
        }

        /// <summary>
        /// Copies every control back into settings; only in preferences mode is the result also
        /// written to the profile.
        /// </summary>
        public void SaveProperties()
        {
            this.settings.UseSourcePda = this.ckPda.Checked;
            this.settings.UseSourceHd = this.ckHd.Checked;
            this.settings.UseSignalAnalog = this.ckAnalog.Checked;
            this.settings.UseSignalDigital = this.ckDigital.Checked;
            this.settings.UseSignalTechnostring = this.ckTechnostring.Checked;
            this.settings.UseSignalVector = this.ckVector.Checked;
            this.settings.UseSignalCamera = this.ckCamera.Checked;
            this.settings.UseSignalEvent = this.ckEvent.Checked;
            this.settings.SignalTreeDisplayMode = this.GetSignalTreeDisplayMode(this.cbDisplayMode.SelectedIndex);

            if(this.preferences)
            {
                this.settings.SaveToRegistry();
            }
        }

        public void CancelProperties()
        {
            // ignored
        }

        public void CloseProperties()
        {
            // ignored
        }

        #endregion

        /// <summary>
        /// Combo order is Toplevel 0, Hierarchical 1, HierarchicalWithModuleName 2; any other mode
        /// selects index 0.
        /// </summary>
        private int GetIndex(SignalTreeDisplayMode signalTreeDisplayMode)
        {
            switch(signalTreeDisplayMode)
            {
                case SignalTreeDisplayMode.Toplevel:
                    return 0;
                case SignalTreeDisplayMode.Hierarchical:
                    return 1;
                case SignalTreeDisplayMode.HierarchicalWithModuleName:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Inverse of GetIndex: -1, meaning no selection, or any other unknown index gives
        /// Toplevel.
        /// </summary>
        private SignalTreeDisplayMode GetSignalTreeDisplayMode(int selectedIndex)
        {
            switch(selectedIndex)
            {
                case 0:
                    return SignalTreeDisplayMode.Toplevel;
                case 1:
                    return SignalTreeDisplayMode.Hierarchical;
                case 2:
                    return SignalTreeDisplayMode.HierarchicalWithModuleName;
                default:
                    return SignalTreeDisplayMode.Toplevel;
            }
        }
    }
}
