/*
 * Hosts the time synchronisation page: a combo box of sync modes chooses which per-mode settings
 * control is shown in the slave tab, and the master tab holds a PTP master check box and an
 * options control. OnSetObject loads the configuration into every mode control and selects the
 * stored mode. Changing the selection swaps the control in pnlSettings, and for the clock mode it
 * enables or creates a clock module in the configuration. OnSaveObject writes every mode control
 * back, then stores the selected mode and the master flag. Diagnostic requests are gathered from
 * the shown slave and master controls, and replies are routed back to them by request id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia;
using qualelia.Remoting;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Gui;

namespace cytaRio
{
	/// <summary>
	/// Summary description for TimeSyncControl.
	/// </summary>
	internal partial class TimeSyncControl : System.Windows.Forms.UserControl, IIoConfigurationControl, IConfigCheck
    {
        #region timesync provider

        /// <summary>
        /// Pairs a sync mode with its combo label and settings control; ToString supplies the text
        /// the combo box shows. active decides whether the entry is listed in the combo box at all.
        /// </summary>
        private class timesync_provider
        {
            public TimeSyncMode ts_mode;
            public string       label;
            public ITimeSyncControl control;

            // whether it is active in this configuration panel
            public bool active;

            public timesync_provider(TimeSyncMode ts_mode, string label, ITimeSyncControl control, bool active)
            {
                this.ts_mode = ts_mode;
                this.label   = label;
                this.control = control;
                this.active  = active;
            }

            public override string ToString()
            {
                return label;
            }
        }

        /// <summary>
        /// Order matters: the combo box lists the active entries in this order, get_index_from_mode
        /// counts positions against it, and OnSetObject reaches the HPCi entry as providers[4].
        /// </summary>
        private timesync_provider[] providers;

        #endregion

        #region Designer stuff

        /// <summary>
        /// Id returned by the diagnose provider for the last request set; OnReceiveDiagnose drops
        /// replies that carry any other id.
        /// </summary>
        protected int m_diag_request = -1;

		/// <summary>
		/// Set while the combo items are rebuilt, so the selection handler ignores the selection
		/// changes this causes.
		/// </summary>
		private bool update_content;
        /// <summary>
        /// True once config has been built by onSetConfig; the selection handler rebuilds config
        /// only while this is false.
        /// </summary>
        private bool update_backup_config = false;
		private System.ComponentModel.IContainer components;

		protected qualelia.IoConfiguration.CIoConfig config;
        private iocagx m_config;

		private System.Windows.Forms.ComboBox cbTimeSyncMode;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel pnlSettings;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabSlave;
		private Crownwood.DotNetMagic.Controls.TabPage tabMaster;
		private System.Windows.Forms.Panel pnlMasterSettings;
		private System.Windows.Forms.CheckBox ckPTPMaster;

		#endregion

		public TimeSyncControl()
		{
			InitializeComponent();

            // The None entry has no control and stays first and active, so combo index 0 always
            // means no synchronisation. HPCi starts inactive until OnSetObject finds an HPCi
            // interface.
            providers = new timesync_provider[]
            {
                new timesync_provider(TimeSyncMode.None,   Res.TimeSyncNone,    null, true),
                new timesync_provider(TimeSyncMode.DCF77,  "DCF77",    new TimeSyncControlDcf77(), true),
                new timesync_provider(TimeSyncMode.IRIG,   "IEC 1131", new TimeSyncControlIrig77(), true),
                new timesync_provider(TimeSyncMode.PTPv2,  "PTPv2",    new TimeSyncControlPTPv2(), true),
                new timesync_provider(TimeSyncMode.HPCi,   Res.TimeSyncHPCi,    new TimeSyncControlHpci(), false),
                new timesync_provider(TimeSyncMode.qualelia,    Res.TimeSyncQualeliaClock,     new TimeSyncControlIbaclock(), true),
                new timesync_provider(TimeSyncMode.NTP_Windows, Res.TimeSyncNTPWindows, new TimeSyncControlWindowsNTP(), true),
                new timesync_provider(TimeSyncMode.CytaRioTimestamp, "cytaRio timestamp", new TimeSyncControlCytaRioTimestamp(), true),
            };

            update_view_from_config();

			ctrlTimeSyncOptions ts_options = new ctrlTimeSyncOptions();
			pnlMasterSettings.Controls.Add(ts_options);

			// The designer leaves the master tab selected, so the slave tab is chosen here.
			tabControl1.SelectedIndex = 0;
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
			    // Detaching the shown mode control first keeps the panel from disposing it, so the
			    // loop below disposes each provider control once, whether it was shown or not.
			    pnlSettings.Controls.Clear();

                foreach (var prov in providers)
                {
                    Control ctrl = prov.control as Control;
                    if (ctrl != null)
                    {
                        ctrl.Dispose();
                    }
                }

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        // returns active control
        private ITimeSyncControl slave_control()
        {
            // pnlSettings holds at most one control, the one for the selected mode; it is empty
            // when None is selected or before the first selection.
            if (0 == pnlSettings.Controls.Count)
                return null;
            return pnlSettings.Controls[0] as ITimeSyncControl;
        }

        private ITimeSyncControl master_control()
        {
            // The cast yields null when the first child does not implement ITimeSyncControl.
            if (0 == pnlMasterSettings.Controls.Count)
                return null;
            return pnlMasterSettings.Controls[0] as ITimeSyncControl;
        }

        // get index for selector combo box from timesync mode
	    private int get_index_from_mode(TimeSyncMode mode)
	    {
	        // index counts only active entries, because inactive ones are not in the combo box.
	        // Example: with HPCi inactive, NTP_Windows at providers[6] skips the HPCi slot and
	        // maps to 5. A mode that is missing or inactive falls back to 0, the None entry.
	        int index = 0;
	        for (int i = 0; i < providers.Length; i++)
	        {
	            if (mode == providers[i].ts_mode && providers[i].active)
                    return index;
                if (providers[i].active)
                    ++index;
	        }

	        return 0;
	    }

	    private timesync_provider provider(int index)
	    {
            // The result comes from the combo's selected item. With nothing selected it falls back
            // to providers[0], the None entry, so callers always get a provider.
            timesync_provider item = cbTimeSyncMode.SelectedItem as timesync_provider;
            if (null == item)
                item = providers[0];

            return item;
        }

		private void update_view_from_config()
		{
			update_content = true;

			cbTimeSyncMode.Items.Clear();
			foreach (var prov in providers)
			{
				if (prov.active)
				{
					cbTimeSyncMode.Items.Add(prov);
				}
			}

			update_content = false;
		}

		/// <summary>
		/// setup view from config
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnSetObject(object sender, object e)
		{
			iocagx cfgw = sender as iocagx;
			m_config = cfgw;

		    // The HPCi entry is listed only when the configuration has an HPCi interface with
		    // index 0. The combo items are rebuilt only when that presence changes.
		    bool has_card = null != m_config.FindPcInterface(PcInterfaceKey.Create(PcInterfaceType.HPCi, 0));
		    if (has_card != providers[4].active) // hpci
		    {
		        providers[4].active = has_card;
                update_view_from_config();
		    }

            // A fresh working configuration is built unless the mode is None and one already
            // exists. In that case the flag is cleared, so the next mode selection rebuilds it.
            if (m_config.TimeSyncMode != TimeSyncMode.None || config == null)
            {
                onSetConfig();
            }
            else
            {
                update_backup_config = false;
            }

            // Every mode control is loaded, not just the shown one, so switching modes later shows
            // values from this configuration.
            foreach (var prov in providers)
            {
                if (prov.control != null)
                {
                    prov.control.OnSetObject(m_config);
                }
            }

			ckPTPMaster.Checked =  m_config.PTPOptions.IsMaster;
            var active = master_control();
            if (active != null)
            {
                active.OnSetObject(m_config);
            }

			// Selecting the stored mode raises the selection handler, which swaps in the matching
			// settings control.
			int cbindex = get_index_from_mode(m_config.TimeSyncMode);
			cbTimeSyncMode.SelectedIndex = cbindex;

		}

		/// <summary>
		/// get settings and copy to config in memory
		/// </summary>
		public void OnSaveObject()
		{
            // Each mode control saves its own fields, so settings of unselected modes are written
            // back too.
            foreach (var prov in providers)
            {
                if (prov.control != null)
                {
                    prov.control.OnSaveObject(m_config);
                }
            }

			m_config.TimeSyncMode = provider(cbTimeSyncMode.SelectedIndex).ts_mode;
            m_config.PTPOptions.IsMaster = ckPTPMaster.Checked;
			var active = master_control();
			if (active != null)
			{
				active.OnSaveObject(m_config);
			}
		}

		private void cbTimeSyncMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (update_content)
				return;

			// The working configuration is rebuilt before a mode control uses it, unless
			// onSetConfig already ran since the last OnSetObject.
			if (!update_backup_config && m_config != null)
			{
				onSetConfig();
			}

            // Captured before any change, so a failed clock setup can restore the previous
            // selection and the panel swap below knows which control to remove.
            ITimeSyncControl old_slave = slave_control();

		    var active = provider(cbTimeSyncMode.SelectedIndex);

            // check the config if the qualelia clock was selected
		    if (active.ts_mode == TimeSyncMode.qualelia)
		    {
                ClockModule module = find_clock_module();

                if (module != null)
                {
                    module.Enabled = true;
                    MainForm.form.SelectIOModuleInTree(module.Links[0].Device, true);
                }
                else
                {
                    // not in config, search available io's
                    var fob = m_config.GetFob();
                    if (fob == null)
                    {
                        MessageBox.Show(MainForm.form, Res.qualeliaClockNoFobD, active.label, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Reverting the selection re-enters this handler. The previous control is
                        // still in the panel, so it is left in place.
                        cbTimeSyncMode.SelectedIndex = get_index_from_mode(old_slave != null ? old_slave.TimeSyncMode : TimeSyncMode.None);
                        return;  // abort
                    }

                    module = m_config.CreateModule(ModuleType.QualeliaClock) as ClockModule;

                    EthernetDevice dev = null;

                    foreach (var candidate in fob.Interfaces)
                    {
                        if (candidate.CanMapLink(module.Links[0]))
                        {
                            dev = candidate;
                            break;
                        }
                    }

                    if (dev == null)
                    {
                        MessageBox.Show(MainForm.form, String.Format(Res.qualeliaClockCannotMap, fob.Name), active.label, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        cbTimeSyncMode.SelectedIndex = get_index_from_mode(old_slave != null ? old_slave.TimeSyncMode : TimeSyncMode.None);
                        return;  // abort
                    }

                    // Only after a mapping interface is found is the module added and the clock
                    // control reloaded from the updated configuration.
                    m_config.AddModule(module);
                    active.control.OnSetObject(m_config);

                    // select this
                    MainForm.form.SelectIOModuleInTree(dev, true);
                    MainForm.form.ScrollTreeViewToGroup(dev as IoGroup);
                    MainForm.form.ResetConfigDataEvents();
                }
            }
            else if (old_slave != null && old_slave.TimeSyncMode == TimeSyncMode.qualelia)
            {
                ClockModule module = find_clock_module();
                if (null != module)
                {
                    module.Enabled = false;

                    // select this
                    MainForm.form.SelectIOModuleInTree(module.Links[0].Device, true);
                }
            }
            // Clock setting is enabled when any mode other than None (combo index 0) is selected
            // or the PTP master box is checked.
            MainForm.form.EnableSetClock(cbTimeSyncMode.SelectedIndex > 0 || ckPTPMaster.Checked);
            // setting the same control would destroy the current state
			if (active.control == old_slave)
				return;

            // The new control is added before the old one is removed. After the removal it is the
            // panel's only child, which slave_control relies on.
            ITimeSyncControl control = active.control;

			if (control != null)
                pnlSettings.Controls.Add(control as Control);
			if (old_slave != null)
                pnlSettings.Controls.Remove(old_slave as Control);
		}

        // update local copy of config from sub pages
		private void onSetConfig()
		{
			// Replaces config with a new configuration built from m_config and hands it to every
			// mode control. The flag then stops the selection handler from rebuilding it until
			// OnSetObject clears the flag.
			config = m_config.CreateConfiguration();
			update_backup_config = true;

			foreach (var prov in providers)
			{
			    if (prov.control != null)
			    {
			        prov.control.OnSetConfig(config);
			    }
			}
		}

        // returns the clock module of the configuration, if any
        private ClockModule find_clock_module()
        {
            foreach (IoModule module in m_config.Modules)
            {
                if (module.Type == ModuleType.QualeliaClock)
                    return module as ClockModule;
            }
            return null;
        }

	    public void DoDiagRequest(IDiagnoseProvider diagProv)
        {
            try
            {
                // Each control records the position of its own request in this list, so it can
                // index the reply array; the slave's requests come first.
                List<DiagnoseRequest> diagrequests = new List<DiagnoseRequest>();

                var control = slave_control();
                if (control != null)
                    control.AddDiagRequests(diagrequests);
                control = master_control();
                if (control != null)
                    control.AddDiagRequests(diagrequests);

                // The returned id is kept for matching replies. If anything throws, the previous
                // id stays in place.
                m_diag_request = diagProv.SetRequests(diagrequests.ToArray(), 500);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// clock reading is valid 
        /// </summary>
        /// <param name="module"></param>
        /// <param name="diag_request"></param>
        /// <param name="diagValues"></param>
        public void OnReceiveDiagnose(string module /*unused*/, int diag_request, object[] diagValues)
	    {
            // Replies for other request ids are ignored. Both controls receive the whole value
            // array and pick out their own entries.
            if (diag_request != m_diag_request)
                return;

	        var controlSlave  = slave_control();
	        var controlMaster = master_control();

	        if (controlSlave != null)
	            controlSlave.OnReceiveDiagnose(diagValues);
            if (controlMaster != null)
                controlMaster.OnReceiveDiagnose(diagValues);
	    }

        private void ckPTPMaster_CheckedChanged(object sender, System.EventArgs e)
        {
            // Same rule as in the mode selection handler.
            MainForm.form.EnableSetClock(cbTimeSyncMode.SelectedIndex > 0 || ckPTPMaster.Checked);
        }
        
        #region Designer

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSyncControl));
			this.cbTimeSyncMode = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlSettings = new System.Windows.Forms.Panel();
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tabSlave = new Crownwood.DotNetMagic.Controls.TabPage();
			this.tabMaster = new Crownwood.DotNetMagic.Controls.TabPage();
			this.pnlMasterSettings = new System.Windows.Forms.Panel();
			this.ckPTPMaster = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tabSlave.SuspendLayout();
			this.tabMaster.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbTimeSyncMode
			// 
			this.cbTimeSyncMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTimeSyncMode.FormattingEnabled = true;
			resources.ApplyResources(this.cbTimeSyncMode, "cbTimeSyncMode");
			this.cbTimeSyncMode.Name = "cbTimeSyncMode";
			this.cbTimeSyncMode.SelectedIndexChanged += new System.EventHandler(this.cbTimeSyncMode_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// pnlSettings
			// 
			resources.ApplyResources(this.pnlSettings, "pnlSettings");
			this.pnlSettings.Name = "pnlSettings";
			// 
			// tabControl1
			// 
			this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.IDEPixelBorder = true;
			this.tabControl1.MediaPlayerDockSides = false;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.OfficeDockSides = false;
			this.tabControl1.SelectedIndex = 1;
			this.tabControl1.ShowArrows = false;
			this.tabControl1.ShowClose = false;
			this.tabControl1.ShowDropSelect = false;
			this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
			this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabSlave,
            this.tabMaster});
			this.tabControl1.TextTips = true;
			this.tabControl1.ToolTips = true;
			// 
			// tabSlave
			// 
			this.tabSlave.Controls.Add(this.pnlSettings);
			this.tabSlave.Controls.Add(this.cbTimeSyncMode);
			this.tabSlave.Controls.Add(this.label1);
			this.tabSlave.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabSlave.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabSlave.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabSlave, "tabSlave");
			this.tabSlave.Name = "tabSlave";
			this.tabSlave.SelectBackColor = System.Drawing.Color.Empty;
			this.tabSlave.Selected = false;
			this.tabSlave.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabSlave.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// tabMaster
			// 
			this.tabMaster.Controls.Add(this.pnlMasterSettings);
			this.tabMaster.Controls.Add(this.ckPTPMaster);
			this.tabMaster.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabMaster.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabMaster.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabMaster, "tabMaster");
			this.tabMaster.Name = "tabMaster";
			this.tabMaster.SelectBackColor = System.Drawing.Color.Empty;
			this.tabMaster.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabMaster.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// pnlMasterSettings
			// 
			resources.ApplyResources(this.pnlMasterSettings, "pnlMasterSettings");
			this.pnlMasterSettings.Name = "pnlMasterSettings";
			// 
			// ckPTPMaster
			// 
			resources.ApplyResources(this.ckPTPMaster, "ckPTPMaster");
			this.ckPTPMaster.Name = "ckPTPMaster";
			this.ckPTPMaster.UseVisualStyleBackColor = true;
			this.ckPTPMaster.CheckedChanged += new System.EventHandler(this.ckPTPMaster_CheckedChanged);
			// 
			// TimeSyncControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "TimeSyncControl";
			this.tabControl1.ResumeLayout(false);
			this.tabSlave.ResumeLayout(false);
			this.tabSlave.PerformLayout();
			this.tabMaster.ResumeLayout(false);
			this.tabMaster.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
