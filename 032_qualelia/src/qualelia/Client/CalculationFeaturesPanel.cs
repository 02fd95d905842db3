namespace qualelia.Client
{
    using System.Drawing;

    using RalsaVik;

    using cytaRio.Shared;
    using cytaRio.Shared.Gui.UCO;
    using cytaRio.Shared.Inspectra;

    using Crownwood.DotNetMagic.Controls;

	/// <summary>
	/// Features panel for Inspectra data whose computation profile is edited via a link.
	/// </summary>
    internal class CalculationFeaturesPanel : InspectraFeaturesPanel
	{
		private NestedGradientPanel m_configureCalculationsPanel;

		protected System.Windows.Forms.LinkLabel m_linkLabel;

		#region ctor

        /// <summary>
        /// default constructor for the Forms' designer.
        /// </summary>
		public CalculationFeaturesPanel()
		{
			InitializeComponent();
			m_configureButton.Visible = false;
		}

		#endregion

		/// <summary>
		/// Creates the controls of the panel.
		/// </summary>
		private void InitializeComponent()
		{
			m_configureCalculationsPanel = new NestedGradientPanel();
			m_linkLabel = new System.Windows.Forms.LinkLabel();
			m_tabControl.SuspendLayout();
			m_configureCalculationsPanel.SuspendLayout();
			this.SuspendLayout();

			//m_tabControl
			m_tabControl.TabPages.AddRange(new TabPage[0]);

			//configureCalculationsPanel
			m_configureCalculationsPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			m_configureCalculationsPanel.BackColor = System.Drawing.SystemColors.Control;
			m_configureCalculationsPanel.InnerGradientColor = System.Drawing.SystemColors.ControlDark;
			m_configureCalculationsPanel.Controls.Add(m_linkLabel);
			m_configureCalculationsPanel.Location = new System.Drawing.Point(16, 474);
			m_configureCalculationsPanel.Name = "configureCalculationsPanel";
			m_configureCalculationsPanel.Size = new System.Drawing.Size(338, 32);
			m_configureCalculationsPanel.TabIndex = 0;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.SystemColors.Control;

			m_tabControl.ResumeLayout(false);
			m_configureCalculationsPanel.ResumeLayout(false);
			m_configureCalculationsPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Notifies a configuration change after the base handling.
		/// </summary>
		protected override void OnDataChanged()
		{
			base.OnDataChanged();
			OnConfigurationChanged();
		}

		/// <summary>
		/// Updates the generated names before the filled profile change is handled.
		/// </summary>
		protected override void OnFilledProfileChanged(object sender, InspectraProfileBase oldProfile, InspectraProfileBase newProfile, int index)
		{
			((InspectraData)m_infoSource).GeneratedNamesToFilledNames();
			// Generated names are converted before the base handler runs, so it works with filled
			// names.
			base.OnFilledProfileChanged(sender, oldProfile, newProfile, index);
		}

		#region Button clicks and LinkLabel click

		/// <summary>
		/// Calculation form with options and data to show and change.
		/// Profile is changed or created on click.
		/// If profile is changed, the updating processes of available features and formulas are started.
		/// </summary>
		protected override void OnCalculationLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			base.OnCalculationLinkClicked(sender, e);
			InspectraComputationProfile prevProf = (m_infoSource as IInspectraData).FilledProfile.ComputationProfile;
			// A clone is kept so that changes to the same profile object made inside the dialog
			// can be detected afterwards.
			ProfileBase copy = prevProf?.Clone();

			var form = new InspectraComputationProfilesForm(this, m_infoSource.Configuration.Server, m_infoSource as IInspectraData, false, prevProf);
			form.ShowDialog(this);
			form.Dispose();

			OnConfigurationChanged();
			InspectraComputationProfile curProf = (m_infoSource as IInspectraData).FilledProfile.ComputationProfile;
			// The features are refreshed when the dialog reports changes, when the profile was set
			// or cleared, or when its contents differ from the clone.
			if (form.profilesChanged ||
				(curProf == null && copy != null || copy == null && curProf != null || curProf != null && copy != null && !copy.EqualsNotOverride(curProf)))
				OnProfileUpdated();
		}

		/// <summary>
		/// Updates the generated names and the features and formulas, and refreshes the property grid.
		/// </summary>
		protected override void OnProfileUpdated()
		{
			((InspectraData)m_infoSource).GeneratedNamesToFilledNames();
			InitializeFeaturesAndFormulas();
			OnConfigurationChanged();
			SizeLinkLabel();
			m_grid.Refresh();
			m_grid.ExpandAllGridItems();
		}
		#endregion

		#region Diagnose provider events
		/// <summary>
		/// Updates the messages of the changed diagnose provider.
		/// </summary>
		public override void DiagnoseProvider_Changed(IDiagnoseProvider provider)
		{
			this.UpdateMessages(provider);
		}

		public override void DiagnoseProvider_Changing(string propertyName, int index, object[] propertyNames)
		{
			this.UpdateMessageColors(propertyName, index, propertyNames);
		}
		#endregion
	}
}
