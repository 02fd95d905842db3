/*
 * A tabbed editor for one module link, built on ModuleControlBase, which adds a "read
 * configuration from device" link, a live diagnostics tab and a DPMS mode. The constructor passes
 * the DPMS flag to both grids, creates the live-diagnostics communicator through CreateM and
 * watches tab changes, so live diagnostics run only while the diagnostics tab is selected. SetLink
 * stores the owning FlexUnitLink in m_linkCurrent1. The read-config handler, the live diagnostics
 * and the DPMS value copy all use that field, so SetLink must run before any of them. KillFocus,
 * and leaving the diagnostics tab, both stop live diagnostics.
 */
namespace qualelia.Controls
{
    using qualelia;
    using qualelia.IoConfiguration;
    using qualelia.Logging;
    using System;
    using System.Windows.Forms;
    using Crownwood.DotNetMagic.Controls;
    using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
    using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

    /// <summary>
    /// User control for the configuration of compact modules.
    /// </summary>
    class CompactModuleControl : ModuleControlBase
    {
        private System.ComponentModel.IContainer components;
        protected FlexUnitLink m_linkCurrent1;
        protected CustomAddPanel m_addPanel;
        protected System.Windows.Forms.LinkLabel m_linkReadConfig;
        /// <summary>
        /// indicates whether this control is used for the DPMS configuration.
        /// </summary>
        protected bool m_bDpmsConfig;

        /// <summary>
        /// Null when CreateM is overridden to create nothing; every use below checks for null
        /// first.
        /// </summary>
        protected LiveDiagnosticsProvider m_Communicator;
        /// <summary>
        /// Created at most once, by AddDiagnosticsPane; stays null until then.
        /// </summary>
        protected TabPage m_diagnosticTab;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CompactModuleControl()
            : this( false )
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bDpmsConfig">indicates whether this control is used for the DPMS configuration.</param>
        public CompactModuleControl(bool bDpmsConfig)
        {
            // dieser Call ist für den Windows-Formular-Designer erforderlich.
            InitializeComponent();

            m_bDpmsConfig = bDpmsConfig;
            // The grids are created by the base control's InitializeComponent, so they already
            // exist at this point.
            m_analogGrid.DpmsMode = bDpmsConfig;
            m_digitalGrid.DpmsMode = bDpmsConfig;

            m_linkReadConfig.Text = StringResources.GetString("DPMSReadConfig");
            // The designer sets a fixed link area of 30 characters; resetting it to the localized
            // text's length makes the whole text clickable, whatever its length.
            m_linkReadConfig.LinkArea = new LinkArea(0, m_linkReadConfig.Text.Length);
            // Virtual, so a subclass can supply a different communicator or none; all later uses
            // check m_Communicator for null.
            CreateM();

            this.m_tabFrame.SelectionChanged += new SelectTabHandler( this.m_tabFrame_SelectionChanged );

            SplitterAdvPosition(190);
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Vom Komponenten-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_addPanel = new CustomAddPanel();
            this.m_linkReadConfig = new System.Windows.Forms.LinkLabel();
            this.m_tabFrame.SuspendLayout();
            this.m_tabInputs.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.m_channelGrid ) ).BeginInit();
            this.m_tabOutputs.SuspendLayout();
            this.m_tabAnalogIn.SuspendLayout();
            this.m_addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabFrame
            // 
            this.m_tabFrame.Controls.SetChildIndex( this.m_tabInputs, 0 );
            // 
            // m_tabInputs
            // 
            this.m_tabInputs.Controls.Add( this.m_addPanel );
            this.m_tabInputs.Title = "Allgemein";
            this.m_tabInputs.Controls.SetChildIndex( this.m_addPanel, 0 );
            this.m_tabInputs.Controls.SetChildIndex( this.m_PropertyGrid, 0 );
            this.m_tabInputs.Controls.SetChildIndex( this.m_channelGrid, 0 );
            // 
            // m_PropertyGrid
            // 
            this.m_PropertyGrid.Size = new System.Drawing.Size( 338, 471 );
            // 
            // m_tabOutputs
            // 
            this.m_tabOutputs.Title = "Analogique";
            // 
            // m_tabAnalogIn
            // 
            this.m_tabAnalogIn.Title = "Binaire";
            // 
            // m_addPanel
            // 
            this.m_addPanel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.m_addPanel.Colors = System.Drawing.SystemColors.ControlDark;
            this.m_addPanel.Controls.Add( this.m_linkReadConfig );
            this.m_addPanel.Location = new System.Drawing.Point( 16, 484 );
            this.m_addPanel.Name = "addPanel";
            this.m_addPanel.Size = new System.Drawing.Size( 338, 29 );
            this.m_addPanel.TabIndex = 8;
            // 
            // m_linkReadConfig
            // 
            this.m_linkReadConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_linkReadConfig.LinkArea = new System.Windows.Forms.LinkArea( 0, 30 );
            this.m_linkReadConfig.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.m_linkReadConfig.Location = new System.Drawing.Point( 3, 8 );
            this.m_linkReadConfig.Name = "linkReadConfig";
            this.m_linkReadConfig.Size = new System.Drawing.Size( 325, 17 );
            this.m_linkReadConfig.TabIndex = 1;
            this.m_linkReadConfig.TabStop = true;
            this.m_linkReadConfig.Text = "Read configuration from device";
            this.m_linkReadConfig.Click += new System.EventHandler( this.OnReadConfigEvent );
            // 
            // CompactModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.Name = "CompactModuleControl";
            this.m_tabFrame.ResumeLayout( false );
            this.m_tabInputs.ResumeLayout( false );
            this.m_tabInputs.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.m_channelGrid ) ).EndInit();
            this.m_tabOutputs.ResumeLayout( false );
            this.m_tabAnalogIn.ResumeLayout( false );
            this.m_addPanel.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        #endregion

        /// <summary>
        /// Sets the given link.
        /// </summary>
        /// <param name="sender">Links.</param>
        /// <param name="e">Not used.</param>
        public override void SetLink( object sender, object e )
        {
            // The sender must be a Link whose Owner is a FlexUnitLink; if the sender is not a
            // Link, the as-cast yields null and reading Owner throws.
            var link = sender as Link;
            m_linkCurrent1 = link.Owner as FlexUnitLink;

            if (m_bDpmsConfig)
            {
                // In DPMS mode the base control edits the Link on the same device taken from the
                // first module link, and that module link is passed as the second argument.
                var dpmsLinks = m_linkCurrent1.ModuleLinks[0];
                Link dpmsLink = null;
                foreach (Link l in dpmsLinks.Links)
                {
                    if (l.Device == link.Device)
                    {
                        dpmsLink = l;
                        break;
                    }
                }
                base.SetLink(dpmsLink, dpmsLinks);
            }
            else
            {
                base.SetLink( sender, e );
                // Outside DPMS mode the property grid shows the first module link, not the link
                // that was clicked.
                m_PropertyGrid.SelectedObject = m_linkCurrent1.ModuleLinks[0];
            }

            // Only links whose device is a ModuleDevice are also shown in the main form.
            var modDev = link.Device as ModuleDevice;
            if (modDev != null)
                MainForm.Instance.ShowModuleDevice(modDev);
        }

        public override void KillFocus()
        {
            base.KillFocus();
            // Leaving the control also stops any running live diagnostics.
            if (m_Communicator != null)
                m_Communicator.StopLiveDiag();
        }

        protected override void UpdateControls()
        {
            base.UpdateControls();
            // m_CurLink is expected to have been set by the base SetLink; read-only links cannot
            // be overwritten from the device.
            m_linkReadConfig.Enabled = !m_CurLink.IsReadOnly;
        }

        protected override void OnChangeType( ModuleLink link )
        {
            // The argument is ignored; the main form is always told about the whole FlexUnitLink.
            MainForm.Instance.OnModuleTypeChanged(m_linkCurrent1);
        }

        /// <summary>
        /// Event handler for the "read configuration" link.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        protected virtual void OnReadConfigEvent( object s, EventArgs e )
        {
            // Stops live diagnostics before the device is read, so the two do not run at the same
            // time.
            KillFocus();

            // Reading needs a flex link; otherwise an error box titled with the link's text is
            // shown and nothing is read.
            if (!m_linkCurrent1.IsLinkFlex)
            {
                MessageBox.Show(MainForm.Instance, StringResources.GetString("FlexIsRequiredForThisOperation"), m_linkReadConfig.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var reader = new ConfigurationReader(m_linkCurrent1);
            try
            {
                // Success is reported only when ReadConfiguration returns true; a false result
                // shows no message.
                if (reader.ReadConfiguration())
                {
                    MessageBox.Show(StringResources.GetString("DPMSReadOk"));
                }
            }
            catch (Exception ex)
            {
                // The full exception, with its stack trace, goes only to the debug log; the user
                // sees just the message.
                qualeliaLogger.DebugFormat("Error reading configuration from {0}: {1}", LinkConfigs.GetTypeName(m_linkCurrent1.TypeID), ex.ToString());
                MessageBox.Show( this, ex.Message, MainForm.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        protected virtual void CreateM()
        {
            m_Communicator = new IoManagerCommunicator(this);
        }

        protected virtual void m_tabFrame_SelectionChanged(TabControl source, TabPage oldPage, TabPage newPage)
        {
            // Tab changes in the designer must not start communication.
            if (DesignMode)
                return;
            if (m_Communicator != null)
            {
                // Selecting the diagnostics tab starts live diagnostics for the current link, and
                // selecting any other tab stops them.
                if (newPage == m_diagnosticTab)
                    m_Communicator.StartLiveDiag(m_linkCurrent1);
                else
                    m_Communicator.StopLiveDiag();
            }
        }

        protected override void AddDiagnosticsPane(bool vertical)
        {
            base.AddDiagnosticsPane( vertical );
            // The guard keeps the diagnostics tab from being added twice when the pane is rebuilt.
            if (m_diagnosticTab == null && m_Communicator != null)
            {
                m_diagnosticTab = new TabPage(StringResources.GetString("Diagnostics"), m_Communicator.TabContents, m_tabFrame.ImageList, 56);
                m_tabFrame.TabPages.Add(m_diagnosticTab);
            }
        }

        protected override void DiagnosticsPane_OnSomethingToRead(qualelia.IDiagnoseProvider sender, System.Collections.Generic.List<qualelia.DiagnoseRequest> requests, ref int idCounter)
        {
            // The signals of the current link and channel type are added to the requests; live
            // diagnostics restart only if the diagnostics tab is already in front.
            m_diagnosticsPane.CollectSignals(this.m_linkCurrent1, this.m_currentChannelType, requests, null);
            if (m_diagnosticTab != null && m_diagnosticTab.Selected)
                m_Communicator.StartLiveDiag(m_linkCurrent1);
        }

        /// <summary>
        /// Called when diagnostic data are ready.
        /// </summary>
        /// <param name="command">The original command string.</param>
        /// <param name="ID">The ID assigned to the read command.</param>
        /// <param name="data">The diagnostic data. <code>null</code> if an error occured.</param>
        public override void OnDiagnoseReceived( string command, int ID, object[] data )
        {
            // Only DPMS mode uses the handling below; other modes defer fully to the base.
            if (!m_bDpmsConfig)
            {
                base.OnDiagnoseReceived( command, ID, data );
                return;
            }

            // Replies for other read IDs, and null or empty data (errors), are dropped without
            // touching the view.
            if (ID != m_diagnosticsReadID) return;
            if (data == null || data.Length == 0) return;

            m_diagnosticsPane.ProcessDiagnosticValues(data);
            UpdateDiagnosticValues();
            // The view is not refreshed while the control is being disposed.
            if (!Disposing)
                UpdateDiagnosticsView();
        }

        protected virtual void UpdateDiagnosticValues()
        {
            // Binary channels use sub-link index 1 and all other channel types index 0; if either
            // link has no entry at that index, nothing is copied.
            int srcArrayIndex = (m_currentChannelType == ChannelType.Binary) ? 1 : 0;
            if (srcArrayIndex >= m_CurLink.Links.Length || srcArrayIndex >= m_linkCurrent1.Links.Length)
                return;
            // First pass copies analog signals, second pass digital ones.
            for (int i = 0; i < 2; i++)
            {
                DeviceSignal[] array, array2, array3;
                if (i == 0)
                {
                    array = m_CurLink.Links[srcArrayIndex].AnalogSignals;
                    array3 = array;
                }
                else
                {
                    array = m_CurLink.Links[srcArrayIndex].DigitalSignals;
                    array3 = array;
                }


                if (i == 0)
                {
                    array2 = m_linkCurrent1.Links[srcArrayIndex].AnalogSignals;
                }
                else
                {
                    array2 = m_linkCurrent1.Links[srcArrayIndex].DigitalSignals;
                }

                // Each displayed signal takes the CurrentValue of the source signal whose SignalId
                // equals its Id, e.g. Id 12 matching SignalId 12 copies that value, while a signal
                // with no match gets NaN so it does not keep a stale value.
                foreach (var diagSignal in array3)
                {
                    bool found = false;
                    var diagId = diagSignal.Id;
                    foreach (var dstSignal in array2)
                    {
                        if (dstSignal.SignalId == diagId)
                        {
                            diagSignal.CurrentValue = dstSignal.CurrentValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        diagSignal.CurrentValue = double.NaN;
                    }
                }
            }
        }
    }

}
