using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Xml;

namespace cytaRio.Shared
{
    /// <summary>
    /// profile manager base
    /// </summary>
    public class ProfileManagerBase : IProfileManager, IProtectableElementsManager, IProfileGetter
    {
        #region private members

        /// <summary>
        /// list of profiles
        /// </summary>
        protected List<ProfileBase> profiles;
        
        /// <summary>
        /// protection scheme retriever
        /// </summary>
        protected IProtectionScheme protectionSchemeRetriever;

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public ProfileManagerBase(IProtectionScheme protectionSchemeRetriever)
        { 
            profiles = new List<ProfileBase>();
            this.protectionSchemeRetriever = protectionSchemeRetriever;
        }

        #region IProtectableElementsManager
        /// <summary>
        /// used for add any protectable element
        /// </summary>
        /// <param name="protectableElement"></param>
        public virtual void AddProtectableElement(IProtectableElement protectableElement)
        {
            // Elements that are not profiles are ignored without an error.
            ProfileBase profile = protectableElement as ProfileBase;
            if (profile != null)
                profiles.Add(profile);
        }
        #endregion // IProtectableElementsManager

        #region IProfileGetter methods


        /// <summary>
        /// Get the profile for the specified index or null if unsuccessfull. 
        /// The actual index depends on the saving order, which is undefined
        /// </summary>
        public virtual ProfileBase GetProfile(int index)
        {
            // An index out of range throws rather than returning null.
            return profiles[index];
        }

        /// <summary>
        /// Get the profile for the specified identifier or null if unsuccessfull. 
        /// </summary>
        public ProfileBase GetProfile(Guid id)
        {
            foreach (ProfileBase profile in profiles)
            {
                if (profile.InternalId == id)
                {
                    return profile;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the first profile with specified name and type.
        /// </summary>
        /// <param name="profileName">The name of the requested profile</param>
        /// <param name="profileType">The type of the requested profile</param>
        /// <returns>The profile or null if unsuccessfull. Loop while successful for finding all profiles with similar properties.</returns>
        public virtual ProfileBase GetProfile(string profileName, ProfileBaseType profileType)
        {
            foreach (ProfileBase profile in profiles)
            {
                // Exact, case-sensitive name match; a profile with a null name throws here.
                if (profile.ProfileType == profileType && profile.ProfileName.Equals(profileName))
                {
                    return profile;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the first profile with specified name and type.
        /// </summary>
        /// <param name="profileName">The name of the requested profile</param>
        /// <param name="profileType">The type of the requested profile</param>
        /// <param name="profileIndex"></param>
        /// <returns>The profile or null if unsuccessful. Loop while successful for finding all profiles with similar properties.</returns>
        public virtual ProfileBase GetProfile(string profileName, ProfileBaseType profileType, ref int profileIndex)
        {
            for (int i = 0; i < profiles.Count; i++)
            {
                ProfileBase profile = profiles[i];
                if (profile.ProfileType == profileType && profile.ProfileName.Equals(profileName))
                {
                    profileIndex = i;
                    return profile;
                }
            }
            return null;
        }
        /// <summary>
        /// Get all profiles with a certain name.
        /// </summary>
        /// <param name="profileName">The requested name</param>
        /// <returns></returns>
        public virtual List<ProfileBase> GetAllProfiles(string profileName)
        {
            List<ProfileBase> profileList = new List<ProfileBase>();

            foreach (ProfileBase profile in profiles)
            {
                if (profile.ProfileName.Equals(profileName))
                {
                    profileList.Add(profile);
                }
            }
            return profileList;
        }

        /// <summary>
        /// returns protection scheme given profile
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public virtual CProtectionScheme GetProtectionScheme(ProfileBase profile)
        {
            return protectionSchemeRetriever.GetProtectionScheme(profile);
        }

        /// <summary>
        /// returns protection scheme given protectable element
        /// </summary>
        /// <param name="protectableElement"></param>
        /// <returns></returns>
        public virtual CProtectionScheme GetProtectionScheme(IProtectableElement protectableElement)
        {
            return GetProtectionScheme(protectableElement as ProfileBase);
        }

        /// <summary>
        /// returns true if profile is protected
        /// </summary>
        /// <param name="protectableElement"></param>
        /// <returns></returns>
        public bool IsProtected(IProtectableElement protectableElement)
        {
            // Any element that is not a ProfileBase is passed on as null to the scheme retriever.
            return GetProtectionScheme(protectableElement as ProfileBase) != null;
        }

        /// <summary>
        /// Get all profiles. 
        /// </summary>
        /// <returns>All profiles</returns>
        public virtual IReadOnlyList<ProfileBase> Profiles
        {
            get
            {
                // The live internal list is returned, so it reflects later adds and removes.
                return profiles;
            }
        }

        /// <summary>
        /// AddProfile; will add a profile to the list
        /// </summary>
        /// <param name="p"></param>
        public virtual void AddProfile(ProfileBase p)
        {
            profiles.Add(p);
        }

        /// <summary>
        /// Returns true if the profile exists in the manager
        /// </summary>
        /// <param name="p"></param>
        public virtual bool ContainsProfile(ProfileBase p)
        {
            return profiles.Contains(p);
        }

        /// <summary>
        /// Removes profile from the manager
        /// </summary>
        /// <param name="p"></param>
        public virtual void RemoveProfile(ProfileBase p)
        {
            profiles.Remove(p);
        }

        /// <summary>
        /// returns public profiles
        /// </summary>
        public List<ProfileBase> PublicProfiles
        {
            get
            {
                List<ProfileBase> publicProfiles = new List<ProfileBase>();
                foreach (ProfileBase profile in profiles)
                {
                    if (profile.IsPublic)
                        publicProfiles.Add(profile);
                }
                return publicProfiles;
            }
        }

        /// <summary>
        /// Gets the next profile name by loop up existing profiles
        /// based based on profile type and default name prefix.
        /// </summary>
        /// <param name="defaultProfileNamePrefix">Prefix as a post fix</param>
        /// <param name="profileType">Profile type - used to distinguish from other types of profiles</param>
        /// <returns>New name</returns>
        public string GetNextProfileName(string defaultProfileNamePrefix, ProfileBaseType profileType)
        {
            // prepared some number of variables
            int i = 1;
            // Numbering starts at 1 and takes the first free number, so a gap left by a removed
            // profile is reused. Example: "Set 1" and "Set 3" exist, so the result is "Set 2".
            string profileName = defaultProfileNamePrefix + " " + i.ToString();
            
            // Loop checking existance of profile
            while (GetProfile(profileName, profileType) != null)
            {
                i++;
                profileName = defaultProfileNamePrefix + " " + i.ToString();
            }

            // Return new name
            return profileName;
        }

        /// <summary>
        /// Retrieves all profiles of a specific (Inspectra) type
        /// </summary>
        /// <param name="profileType"></param>
        /// <param name="bPublicProfilesOnly">True removes all internal profiles</param>
        public List<ProfileBase> GetInspectraProfiles(ProfileBaseType profileType, bool bPublicProfilesOnly)
        {
            List<ProfileBase> list = new List<ProfileBase>();

            foreach (ProfileBase p in profiles)
            {
                if (p.ProfileType == profileType)
                {
                    if (!bPublicProfilesOnly || p.IsPublic)
                    {
                        list.Add(p);
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// returns name of the first profile
        /// </summary>
        public String GetNameOfFirstProfile()
        {
            if (profiles.Count > 0)
                return profiles[0].ProfileName;
            else
                return "no first profile so no name";
        }


        /// <summary>
        /// Return index of the profile that is held by the manager
        /// </summary>
        public virtual int GetProfileIndex(ProfileBase profile)
        {
            for (int i = 0; i < profiles.Count; i++)
            {
                if (object.ReferenceEquals(profiles[i], profile))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Return index of the profile that is held publicly by the manager. 
        /// This function is inefficient because it requires that PublicProfiles is constructed, 
        /// as a result of which the order cannot be maintained.
        /// </summary>
        public int GetPublicProfileIndex(ProfileBase profile)
        {
            // PublicProfiles builds a new list on every access, so this loop rebuilds it twice per
            // iteration.
            for (int i = 0; i < PublicProfiles.Count; i++)
            {
                if (object.ReferenceEquals(PublicProfiles[i], profile))
                    return i;
            }
            return -1;
        }

        

        /// <summary>
        /// This function is created for backwards compatability. 
        /// It loops over all profiles, getting the identifier, taking the first part, treating it as an integer,
        /// checking the remainder of the guid, checking the remainder of the identifier. 
        /// If so, it will return the profile where xmlProfileIndex and the first part of the identifiers is equal.
        /// </summary>
        public ProfileBase GetInspectraProfileDeprecated(int xmlProfileIndex)
        {
            int i;

            for (i = 0; i < profiles.Count; i++)
            {
                // Get Id and make array of it
                Guid id = profiles[i].InternalId;
                // Matches ids produced by AssignInternalIdDeprecated: the first four bytes hold
                // the old index and the next two 16-bit fields are zero.
                Byte[] id_parts = id.ToByteArray();

                // Convert xmlProfileIndex to profileIndex and check
                int profileIndex = (int)xmlProfileIndex;
                if (BitConverter.ToInt32(id_parts, 0) == profileIndex)
                {
                    // Check local part of id
                    // we don't need to create any numbers since
                    // we are converting a number to an array, then to another number, 
                    // then to an array again, and then compare these results
                    int profile1 = 0;
                    int profile2 = 0;
                    short profile1_1 = BitConverter.ToInt16(id_parts, 4);
                    short profile2_1 = BitConverter.ToInt16(id_parts, 6);


                    if ((profile1_1 == profile1)
                        && (profile2_1 == profile2))
                        return profiles[i];
                }
            }

            return null;
        }




        #endregion IProfileGetter

        #region XML
        /// <summary>
        /// Save xml profiles
        /// </summary>
        /// <param name="doc"></param>
        public System.Xml.XmlElement SaveToXml(XmlDocument doc)
        {
            // create a root for the profiles
            XmlElement root = doc.CreateElement("InspectraProfiles");

            for (int i = 0; i < profiles.Count; i++)
            {
                XmlElement profile = profiles[i].SaveToXml(doc);
                if ( profile != null )
                    root.AppendChild(profile);
            }

            return root;
        }

        /// <summary>
        /// Save profiles that can be restored programmatically. 
        /// </summary>
        public XmlElement SaveForRestore(XmlDocument doc, ProfileBaseType profileType, bool bPublicOnly)
        {
            XmlElement root = doc.CreateElement("Profiles");

            for (int i = 0; i < profiles.Count; i++)
            {
                ProfileBase p = profiles[i];
                if (p.ProfileType == profileType && (!bPublicOnly || p.IsPublic))
                {
                    XmlElement profile = p.SaveToXml(doc);

                    // The profile element is used before the null check further down; SaveToXml as
                    // written here never returns null.
                    if (protectionSchemeRetriever.GetProtectionScheme(p) != null)
                        XmlHelper.AddElement(profile, "ProtectionSchemeIdentifier", protectionSchemeRetriever.GetProtectionScheme(p).Identifier.FullId.ToString());

                    if (profile != null)
                        root.AppendChild(profile);
                }
            }

            return root;
        }

        /// <summary>
        /// On the basis of saved profiles, last modification loaded
        /// </summary>
        public void RestoreFromSave(XmlElement root, ProfileBaseType type, bool bPublicOnly)
        {
            // A snapshot is kept so that reloaded profiles with a known id reuse their existing
            // instances, which keeps outside references valid.
            List<ProfileBase> oldProfiles = new List<ProfileBase>(profiles);
            // Only the profiles the saved data stands for are removed; profiles of other types,
            // and internal ones when bPublicOnly is set, stay.
            profiles.RemoveAll((x) => x.ProfileType == type && (x.IsPublic || !bPublicOnly));

            foreach (XmlNode node in root.ChildNodes)
            {
                ProfileBase p = ProfileBase.LoadFromXmlStatic(node);
                if (p != null)
                {
                    // A matching instance is refilled from the same node, so it takes the saved
                    // state while keeping its identity.
                    ProfileBase existing = oldProfiles.Find((x) => x.Identifier == p.Identifier);
                    if(existing != null)
                    {
                        p = existing;
                        p.LoadFromXml(node);
                    }

                    // Private profiles in the data are dropped when bPublicOnly is set, because
                    // their old copies were not removed.
                    if (!bPublicOnly || p.IsPublic)
                    {
                        Guid protectionSchemeIdentifier;
                        if (Guid.TryParse(XmlHelper.LoadElementString(node, "ProtectionSchemeIdentifier", ""), out protectionSchemeIdentifier ))
                        {
                            protectionSchemeRetriever.ReplaceProtectableElement(p, protectionSchemeIdentifier);
                        }
                        profiles.Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// Load xml profiles
        /// </summary>
        /// <param name="node"></param>
        public void LoadFromXml(XmlNode node)
        {
            // The manager is emptied first, so whatever is loaded replaces all current profiles.
            profiles.Clear();

            // Legacy parameter tables are loaded before the profile list, so they come first in
            // index order.
            LoadOldParameterTables(node);

            System.Xml.XmlNode profilesNode = node["InspectraProfiles"];
            if (profilesNode == null)
                return;

            foreach (System.Xml.XmlNode profileNode in profilesNode)
            {
                // Any unexpected child element aborts the load part way through, leaving only the
                // profiles read so far.
                if (!profileNode.Name.Equals("Profile2") && !profileNode.Name.Equals("Profile"))
                    throw new AlviTroException("InvalidIoConfigFile");

                // Create new ip object and read params
                ProfileBase p = ProfileBase.LoadFromXmlStatic(profileNode);
                if (p != null)
                {
                    // compatability with 'older' (not released) profiles 
                    if (profileNode["InternalId"] == null)
                        this.AssignInternalIdDeprecated(profileNode, p);

                    profiles.Add(p);
                }
            }
        }

        private void LoadOldParameterTables(XmlNode parent)
        {
            XmlNode tables = parent["ParameterTables"];
            if (tables == null)
                return;

            foreach (System.Xml.XmlNode tableNode in tables.ChildNodes)
            {
                // Reading stops at the first child that is not a "Table" element.
                if (tableNode.Name != "Table")
                    break;

                // Create new parameter table and read params
                ProfileBase table = new ParameterSetProfile();
                // Legacy tables have no stored id, so each gets a new one.
                table.LoadFromXml(tableNode, true);

                profiles.Add(table);
            }
        }
        #endregion XML

        #region Compile
        /// <summary>
        /// compile expressions in profiles
        /// </summary>
        /// <param name="config"></param>
        public void Compile(IConfig config)
        {
            if (config == null)
                return;

            CExpressionCompilerBase compiler = config.CreateCompiler(true);
            for (int i = 0; i < profiles.Count; i++)
            {
                // Only spectrum profiles contain expressions to compile; the other types are
                // skipped.
                Inspectra.InspectraSpectrumProfile profile = profiles[i] as Inspectra.InspectraSpectrumProfile;
                if (profile != null)
                    profile.Compile(compiler);
            }
        }
        #endregion // Compile

        #region private functions

        /// <summary>
        /// For backwards compatability with earlier (not released) profiles
        /// </summary>
        /// <param name="profileNode"></param>
        /// <param name="profile"></param>
        private void AssignInternalIdDeprecated(XmlNode profileNode, ProfileBase profile)
        {
            // First get the data as from earlier, unreleased systems. 
            int xmlProfileIndex = XmlHelper.LoadElementInt(profileNode, "ProfileIndex", -1);

            // Create data so that it is from the now released systems
            Byte[] newIDData = Guid.NewGuid().ToByteArray();
            Byte[] newIDData8 = new Byte[8];
            Array.Copy(newIDData, newIDData8, 8);
            // The old index goes into the first four bytes and the next two fields stay zero; the
            // last eight bytes are random, which keeps ids unique. A missing ProfileIndex gives
            // -1.
            profile.InternalId = new Guid(xmlProfileIndex, 0, 0, newIDData8);
        }

        #endregion private functions
    }
}
