namespace qualelia.Client
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Xml;

	using qualelia.Data;
	using qualelia.Exceptions;
	using qualelia.Processing;
	using qualelia.Utility;
	using qualelia.Controls;
	using qualelia.IoConfiguration;
	using qualelia.SystemMonitor;

	using cytaRio.Shared;
	using cytaRio.Shared.Inspectra;
	using cytaRio.Shared.Gui;

	using Crownwood.DotNetMagic.Collections;

	/// <summary>
	/// Base class for Inspectra storage and processing of profiles, shown in the IO Manager.
	/// </summary>
	public class InspectraProfilesFormBase : IOManagerFormProfiles
	{
		#region Private members

		private XmlElement m_beforeActivationDump;

		#endregion

		#region Construction

		/// <summary>
		/// Create an unitialized instance of the <see cref="InspectraProfilesFormBase"/>.
		/// </summary>
		public InspectraProfilesFormBase()
			: base() //required by WinForms Designer
		{
		}

		/// <summary>
		/// CTor InspectraProfiles_Form
		/// </summary>
		/// <param name="type">The type of the profiles edited in this form</param>
		/// <param name="main">The parent Window. Must be an IOManager</param>
		/// <param name="server">The corresponding Pda server</param>
		/// <param name="acquisition">
		///	The corresponding acquisition. Should be the acquisition of the server and Main, but isn't necessarily.
		/// </param>
		/// <param name="allowprotectedsave">do we allow protection on save</param>
		internal InspectraProfilesFormBase(
			ProfileBaseType type,
			IIOManagerMain main,
			SystemMonitorServer server,
			Acquisition acquisition,
			bool allowprotectedsave, ProfileBase selectProfile = null)
			: base(type, main, server, acquisition, allowprotectedsave, selectProfile)
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// fills a profile list
		/// this function is most likely overriden by inherited forms
		/// </summary>
		protected override void FillDataSources()
		{
			m_configProtection = m_acquisition.Configuration;
		}

		/// <summary>Stores initial values of (protected) profiles.</summary>
		protected override void Dump()
		{
			// The snapshot is taken after the base dump and only when a configuration exists;
			// UpdateManifest relies on it being set whenever restore is false.
			base.Dump();
			if (m_configuration != null)
			{
				XmlDocument doc = new XmlDocument();
				m_beforeActivationDump = m_configuration.SaveForRestore(doc, m_type, true);
			}
		}

		/// <summary>Link profiles to external ressources</summary>
		protected override void LinkProfiles()
		{
		}

        /// <summary>
        /// Add given profile to IO-Management and the internal list
        /// </summary>
        /// <param name="newProfile"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        protected override ProfileBase AddToDataSource(ProfileBase newProfile, BindingList<ProfileBase> list) {
            list.Add(newProfile);          
            return newProfile;
        }

        protected override ProfileBase NewItemCopyProfile()
        {
            ProfileBase newProfile = base.NewItemCopyProfile();
            // A null result means no copy was made, so nothing is registered with IO-Management.
            if (newProfile != null)
                AddProfileToManager(newProfile);
            return newProfile;
        }

		/// <summary>
		/// Checks if the profile can be renamed.
		/// Renaming in general is always possible.
		/// But if a profile is used in an acquisition an error message box is shown and the rename operation is stopped.
		/// If more than one profile is used an additional error message box is shown.
		/// </summary>
		/// <param name="profile">The profile to rename.</param>
		/// <param name="errString">Error string to be returned.</param>
		/// <returns>True if profile is allowed to rename.</returns>
		protected override bool OnBeforeRenameClick(ProfileBase profile, out string errString)
		{
			errString = null;
			// Any use by an acquisition blocks the rename; the message depends on whether the
			// current acquisition is the only user, one of several users, or not a user at all.
			List<Acquisition> allAqs = m_configuration.EnumerateAcquisitions(profile);
			// profile is used
			if (allAqs.Contains(m_acquisition) && allAqs.Count == 1)
				errString = IOManagerResources.OnProfileRenameCurrentAcq;
			else if (allAqs.Contains(m_acquisition) && allAqs.Count > 1)
				errString = IOManagerResources.OnProfileRenameAllAqs;
			else if (allAqs.Count > 0)
				errString = IOManagerResources.OnProfileRenameSomeAqs;

			// Renaming is allowed only when no acquisition uses the profile.
			return errString == null;
		}
        /// <summary>
        /// Deletes the selected profile and removes it from IO-Management.
        /// </summary>
        protected override ProfileBase RunDelete()
        {
            ProfileBase removedProfile = base.RunDelete();
            // Only a profile that was actually removed is taken out of IO-Management.
            if (removedProfile != null)
                RemoveProfileFromManager(removedProfile);

            return removedProfile;
        }

        /// <summary>
        /// Update the Main's List of available Profiles, in which changes are made, after test once clicked.
        /// Activate eventually changed profiles.
        /// </summary>
        /// <param name="test">True if Test wasn't 'clicked'.</param>
        protected override void UpdateProfiles(bool test, ProfileBase selected_profile, CancelMode cancel)
        {
			// The list box contents are copied before the base call, because the base update can
			// replace m_profiles; the copy is what the user last saw and is compared against
			// afterwards.
			var profilesBackup = new List<ProfileBase>(this.m_profileListBox.DataSource as IList<ProfileBase>);
			base.UpdateProfiles(test, selected_profile, cancel);
            if (test)
            {
                // Add new profiles that do not yet exist or update the changed profiles

                var allProfiles = this.m_profiles;
				// Profiles shown in the list but absent from m_profiles were created in this
				// dialog and are registered with IO-Management here.
				foreach (var preProfile in profilesBackup)
                {
                    if (!allProfiles.Contains(preProfile))
                        AddProfileToManager(preProfile);
                }
                // Remove the profiles that seem to be deleted
                foreach (var profile in allProfiles)
                {
                    // Profiles in m_profiles but no longer in the list were deleted by the user
                    // and are removed from IO-Management and from the protected list.
                    if (!profilesBackup.Contains(profile))
                        RemoveProfileFromManager(profile);
                }
            }
            // References are fixed on every call, including when test is false, so links stay
            // consistent whether or not profiles were added or removed.
            FixReferences();
        }

		/// <summary>Does last changes and checks the new configuration.</summary>
		/// <param name="restore">
		/// True iff we are restore post event parameters to the xml configuration file.
		/// if this is false, we are restoring from a SOLID configuration,
		/// and thus we need to restore all AvailableProfiles from the m_beforeActivationDump,
		/// which is a fresh copy of the xml configuration
		/// </param>
		protected override bool UpdateManifest(ref bool restore)
		{
			RestoreToggles();
			if (!restore)
			{
				XmlDocument xmldoc = new XmlDocument();
				XmlElement node = m_configuration.SaveForRestore(xmldoc, m_type, true);
				// The current profiles are serialized the same way as in Dump, so comparing inner
				// XML detects any change made since the form was activated; an unchanged
				// configuration skips the enable check entirely.
				if (node.InnerXml != m_beforeActivationDump.InnerXml)
				{
					bool reset = false;
					// CheckProfilesBeforeEnable may set restore to true or request a reset; a
					// reset returns true at once so the caller leaves the configuration as it is.
					CheckProfilesBeforeEnable(ref restore, ref reset);
					if(reset)
						return true;
				}

				if (!restore)
				{
					// Restore was not requested, so the profiles are put back to the state saved
					// in Dump, undoing every edit of this type.
					m_configuration.RestoreFromSave(m_beforeActivationDump, m_type, true);
				}
			}
			if (restore)
			{
				// After restoring, an acquisition that still points at a profile of this type that
				// the server no longer lists has its profile cleared; profiles of other types are
				// left untouched.
				var restoreProfiles = m_acquisition.Configuration.Server.GetInspectraProfiles(m_type, true);
				foreach (var acqseq in m_acquisition.Configuration.Acquisitions.OfType<MeasurementList>())
				{
					if (!restoreProfiles.Contains(acqseq.FilledProfile.Profile))
					{
						if (acqseq.FilledProfile.Profile?.ProfileType == m_type)
							acqseq.FilledProfile.Profile = null;
					}
				}
			}
			return false;
		}

		/// <summary>Adds a profile to IO-Management</summary>
		/// <param name="p"></param>
		private void AddProfileToManager(ProfileBase p)
		{
			m_configuration.AddProfile(p);
		}

		/// <summary>Removes a profile from IO-Management and from acquisitions.</summary>
		/// <param name="p"></param>
		private void RemoveProfileFromManager(ProfileBase p)
		{
			m_configuration.RemoveProfile(p);

			// remove the removed profile from the protected list
			m_configProtection.RemoveProtectedElement(p);
		}
		#endregion

	}
}
