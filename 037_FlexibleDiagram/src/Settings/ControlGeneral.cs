/*
 * Settings page that copies general and layout settings from a ManagerSettings object into radio
 * buttons, a channel selector and numeric spinners, and writes them back. The constructor swaps
 * the designer's placeholder combo box for a channel tree combo box at the same spot.
 * LoadProperties fills the controls and SaveProperties reads them back, writing to the registry
 * only when editing preferences. A loading flag keeps the two change handlers from altering other
 * controls while values are set in code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace FlexibleDiagram.Settings
{
    internal partial class ControlGeneral : UserControl, IViewPropertyControl
    {
        ManagerSettings settings;
        bool configurePreferences;
        IViewHost host;
        private ChannelTreeCombobox cbSignal;
        bool plrHost;
        /// <summary>
        /// True while the constructor or LoadProperties sets controls; both handlers act only when
        /// it is false, so only user edits trigger their side effects.
        /// </summary>
        private bool bLoadingOrConstructing;

        public ControlGeneral(ManagerSettings settings, bool configurePreferences, IViewHost host, bool plrHost)
        {
            bLoadingOrConstructing = true;

            InitializeComponent();

            this.settings = settings;
            this.configurePreferences = configurePreferences;
            this.host = host;
            this.plrHost = plrHost;

            cbSignal = new ChannelTreeCombobox(host as IViewHost2);
            cbSignal.Tree.Filter = ChannelTreeFilter.RecentForRect;
            cbSignal.MultiSource = true;
            // The real selector takes the placeholder's position, size and anchor and joins the
            // same parent. The placeholder is then detached and disposed, so the layout stays as
            // designed.
            cbSignal.Location = cbSignalDummy.Location;
            cbSignal.Size = cbSignalDummy.Size;
            cbSignal.Anchor = cbSignalDummy.Anchor;
            cbSignalDummy.Parent.Controls.Add(cbSignal);
            cbSignalDummy.Parent = null;
            cbSignalDummy.Dispose();
            // Subscribed while the flag is still true, so no handler side effect runs during
            // construction.
            cbSignal.ValueChanged += new CustomCombo.ValueChangedHandler(cbSignal_ValueChanged);
            
            bLoadingOrConstructing = false;
        }

		public void LoadProperties()
		{
            bLoadingOrConstructing = true;
            if (settings.generalSettings.AdvanceWithTimer)
            {
                rbAdvanceTimer.Checked = true;
            } 
            else
            {
                rbAdvanceTrigger.Checked = true;
            }
            if (settings.layoutSettings.showPlanes)
            {
                radio3D.Checked = true;
            } 
            else
            {
                radio2D.Checked = true;
            }
            cbSignal.ChannelId = settings.generalSettings.ChannelID;
            // Clamped because a NumericUpDown throws on out-of-range values: 20 ms becomes 50, and
            // 2000 ms becomes 1000.
            spTimerInterval.Value = Math.Min(spTimerInterval.Maximum, Math.Max(spTimerInterval.Minimum, (decimal)settings.generalSettings.UpdateTime.TotalMilliseconds));
            // Same clamp for the plane count: 3 becomes 5, and 800 becomes 500.
            udPlaneCount.Value = Math.Min(udPlaneCount.Maximum, Math.Max(udPlaneCount.Minimum, settings.layoutSettings.planeCount));
            ckLocked.Checked = settings.layoutSettings.LockPerspective;
            // In preferences mode the signal selector and advance-mode panel are hidden, yet
            // SaveProperties still writes their values.
            cbSignal.Visible = !configurePreferences;
            panel1.Visible = !configurePreferences;
            bLoadingOrConstructing = false;
		}


		public void SaveProperties()
		{
            settings.layoutSettings.showPlanes = radio3D.Checked;
            settings.layoutSettings.planeCount = decimal.ToInt32(udPlaneCount.Value);
            int tmp = decimal.ToInt32(spTimerInterval.Value);
            // The spinner value is taken as milliseconds, for example 250 gives a 250 ms TimeSpan.
            settings.generalSettings.UpdateTime = new TimeSpan(0, 0, 0, 0, tmp);
            settings.generalSettings.ChannelID = cbSignal.ChannelId;
            settings.generalSettings.AdvanceWithTimer = rbAdvanceTimer.Checked;
            settings.layoutSettings.LockPerspective = ckLocked.Checked;

            // Only in preferences mode are the settings written to the registry; otherwise they
            // stay in the settings object.
            if (configurePreferences)
            {
                settings.layoutSettings.SaveToRegistry();
                settings.generalSettings.SaveToRegistry(true, false);
            }
		}


		public void CancelProperties()
		{
		}

		public void CloseProperties()
		{
		}

        /// <summary>
        /// Either checking or unchecking the lock box by the user switches the view to 3D.
        /// </summary>
        private void ckLocked_CheckedChanged(object sender, EventArgs e)
        {
            if (!bLoadingOrConstructing)
                radio3D.Checked = true;
        }

        /// <summary>
        /// Picking a signal by hand switches the advance mode to trigger.
        /// </summary>
        private void cbSignal_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
        {
            if (!bLoadingOrConstructing)
                rbAdvanceTrigger.Checked = true;
        }
	}
}
