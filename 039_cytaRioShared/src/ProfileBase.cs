using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Utility;

namespace cytaRio.Shared
{
    namespace Inspectra
    {
        //! Typedef for global function that handles descrpition changing
        public delegate void ProfileNameChangeHandler( ProfileBase sender, String oldProfileName );
    }

    /// <summary>
    /// Base profile class
    /// </summary>
    public abstract class ProfileBase : IProtectableElement
    {
        /// <summary>
        /// profle internal identifier
        /// </summary>
        protected Guid internalId;
        /// <summary>
        /// profile type
        /// </summary>
        protected ProfileBaseType profileType;
        /// <summary>
        /// is profile public (not internal profile)
        /// </summary>
        protected bool isPublic;
        /// <summary>
        /// profile is unlocked
        /// </summary>
        protected bool bUnlocked;
        /// <summary>
        /// profile name
        /// </summary>
        protected string profileName; // Description of profile. String length limited to 63 characters. 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="profileType">a type of profile</param>
        public ProfileBase(ProfileBaseType profileType)
        {
            this.profileType = profileType;
            // Placeholder name that a later load or an explicit assignment is expected to replace.
            profileName = "Profile name in constructor of profile";
            // Every new profile gets a fresh id; Clone and LoadFromXml decide whether that id is
            // kept or replaced.
            internalId = Guid.NewGuid();
            isPublic = true;
        }

        /// <summary>
        /// Called whenever the ProfileName of this profile changes
        /// </summary>
        public event Inspectra.ProfileNameChangeHandler NameChanged;

        #region public functions

        /// <summary>
        /// The profile base contains a set of comparable properties.
        /// This function checks if these are the same as in a different profile.
        /// </summary>
        /// <param name="profile">The profile to compare this one to</param>
        /// <returns>True if equal, false otherwise</returns>
        public bool EqualsNotOverride(ProfileBase profile)
        {
            // This function is necessary because the Equals function has
            // already been overridden in the original code, and there
            // is a lot to do just to replace it
            
            if (profile == null)
                return false;

            // Equality is decided by comparing the serialized XML, so it includes the name, the
            // public flag and the internal id, not only the content.
            XmlDocument doc = new XmlDocument();
            System.Xml.XmlElement thisProfileElement = this.SaveToXml(doc);
            System.Xml.XmlElement otherProfileElement = profile.SaveToXml(doc);

            return thisProfileElement.OuterXml == otherProfileElement.OuterXml;
        }

        

        /// <summary>
        /// Returns the file extention for a certain type of profile.
        /// </summary>
        /// <param name="profileType">The type of the profile.</param>
        public static string GetExtension(ProfileBaseType profileType)
        {
            // Types without a case, Maps among the protection types for example, fall through to
            // the defaults here: an empty string for the extension or _None_.
            switch(profileType)
            {
                case ProfileBaseType.Spectrum: return "inSpectraProfile";
                case ProfileBaseType.SpectrumTeach: return "inSpectraTeachProfile";
                case ProfileBaseType.Orbit: return "inSpectraOrbitProfile";
                case ProfileBaseType.Cycle: return "inCycleProfile";
                case ProfileBaseType.CycleTeach: return "inCycleTeachProfile";
                case ProfileBaseType.ProcessCondition: return "processCondProfile";
                case ProfileBaseType.ParameterSet: return "paramSetProfile";
                case ProfileBaseType.Maps: return "mapsProfile";
                case ProfileBaseType.LookupTable: return "lookupTableProfile";
                case ProfileBaseType.Computation: return "computationProfile";
                case ProfileBaseType.CycleAI: return "inCycleAIProfile";
                default: return string.Empty;
            }
        }
        #endregion //public functions

        /// <summary>
        /// A tag used to identify the use of the profile.
        /// Cloned together with the profile.
        /// </summary>
        public ProfileBaseTag Tag { get; set; }

        /// <summary>
        /// name of the profile
        /// </summary>
        public string ProfileName 
        {
            get{ return profileName; }
            set
            {
                // The event fires only on a real change; setting the same name again does nothing.
                if (profileName != value)
                {
                    string oldProfileName = profileName;
                    profileName = value;
                    if (NameChanged != null)
                        NameChanged(this, oldProfileName);
                }
            }
        }
        /// <summary>
        /// The profilename represents this class
        /// </summary>
        public override string ToString()
        {
            return profileName;
        }

        /// <summary>
        /// returns private or public
        /// </summary>
        public bool IsPublic
        {
            get{ return isPublic; }
            set { isPublic = value; }
        }

        /// <summary>
        /// kind of use of the profile (Normal unless set)
        /// </summary>
        public ProfileType Type { get; set; }

        /// <summary>
        /// type of the profile
        /// </summary>
        public ProfileBaseType ProfileType
        {
            get { return profileType; }
            set { profileType = value; }
        }

        /// <summary>
        /// returns the hash
        /// </summary>
        public string HashValue
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                XmlElement profileNode = SaveToXml(doc, true);
                // The hash comes from the XML written in hash mode, which leaves out the name, the
                // public flag and the id, so two profiles with the same content hash the same
                // regardless of identity. Changing what SaveToXml writes changes every stored
                // hash.
                return CSimpleStringHasher.Instance.HashToString(profileNode.InnerXml, 20).ToUpper();
            }
        }

        #region IProtectableElement

        /// <summary>
        /// is the element unlocked
        /// </summary>
        public bool Unlocked
        {
            get { return bUnlocked; }
            set { bUnlocked = value; }
        }

        /// <summary>
        /// port/profile name
        /// </summary>
        public string Name
        {
            get { return profileName; }
        }

        /// <summary>
        /// Returns the ProtectableElementType belonging to this profile type
        /// </summary>
        public ProtectionElementType ProtectionType
        {
            get { return GetProtectionType(profileType); }

        }

        /// <summary>
        /// Identifier of the element, combines IDs, port number, profile index
        /// </summary>
        public virtual Guid Identifier
        {
            get { return internalId; }
            // Identifier and InternalId share the same field and both raise OnInternalIdChanged.
            set { internalId = value; OnInternalIdChanged();   }
        }


        #endregion // IProtectableElement

        #region static
        /// <summary>
        /// Returns the ProtectableElementType that is related to a certain ProfileBaseType
        /// </summary>
        /// <param name="profileType"></param>
        /// <returns></returns>
        public static ProtectionElementType GetProtectionType(ProfileBaseType profileType)
        {
            switch (profileType)
            {
                case ProfileBaseType.Spectrum:
                    return ProtectionElementType._InspectraSpectrumProfile_;
                case ProfileBaseType.Orbit:
                    return ProtectionElementType._InspectraOrbitProfile_;
                case ProfileBaseType.SpectrumTeach:
                    return ProtectionElementType._InspectraTeachProfile_;
                case ProfileBaseType.ProcessCondition:
                    return ProtectionElementType._InspectraProcessCondProfile_;
                case ProfileBaseType.Cycle:
                    return ProtectionElementType._InspectraCycleProfile_;
                case ProfileBaseType.CycleTeach:
                    return ProtectionElementType._InspectraCycleTeachProfile_;
                case ProfileBaseType.ParameterSet :
                    return ProtectionElementType._ParameterSetProfile_;
                case ProfileBaseType.LookupTable :
                    return ProtectionElementType._LookupTableProfile_;
                case ProfileBaseType.Computation:
                    return ProtectionElementType._ComputationProfile;
                case ProfileBaseType.CycleAI:
                    return ProtectionElementType._InspectraCycleAIProfile_;
                default:
                    break;
            }
            return ProtectionElementType._None_;
        }
        #endregion //static

        #region IIdentifiable
        /// <summary>
        /// changes the internal id and calls OnInternalIdChanged
        /// </summary>
        public Guid InternalId
        {
            set
            {
                this.internalId = value;
                OnInternalIdChanged();
            }
            get
            {
                return this.internalId;
            }
        }

        /// <summary>
        /// called when the ID has changed
        /// </summary>
        protected virtual void OnInternalIdChanged()
        {
        }
        #endregion

        #region static profile operators
        /// <summary>
        /// create a profile from a XML element
        /// </summary>
        /// <param name="n">XML node</param>
        /// <returns>the profile (null if unsuccessful);</returns>
        public static ProfileBase LoadFromXmlStatic(System.Xml.XmlNode n)
        {
            ProfileBase p = null;

            // A node with no ProfileType element is treated as a Spectrum profile.
            ProfileBaseType profileType = (ProfileBaseType)XmlHelper.LoadElementInt(n, "ProfileType", 
                (int)ProfileBaseType.Spectrum);

            // Profiles created from XML always start as public; the IsPublic element read later by
            // LoadFromXml can change this.
            p = CreateProfile(true, profileType );

            // An unknown type gives null, and the node is then skipped by callers that check for
            // null.
            if ( p != null )
                p.LoadFromXml(n);

            return p;
        }

        /// <summary>
        /// Creates individual profiles. 
        /// </summary>
        /// <param name="bPublicProfile">private or public (not relevant for now)</param>
        /// <param name="profileType">profile type see 'InspectraProfileType' </param>
        /// <returns>return parameter is a new profile</returns>
        public static ProfileBase CreateProfile(bool bPublicProfile, ProfileBaseType profileType)
        {
            ProfileBase p = null;

            switch (profileType)
            {
                case ProfileBaseType.Spectrum:
                    p = new Shared.Inspectra.InspectraSpectrumProfile();
                    break;
                case ProfileBaseType.Orbit:
                    p = new Shared.Inspectra.InspectraOrbitProfile();
                    break;
                case ProfileBaseType.SpectrumTeach:
                    p = new Shared.Inspectra.InspectraSpectrumTeachProfile();
                    break;
                case ProfileBaseType.ProcessCondition:
                    p = new Shared.Inspectra.InspectraProcessConditionProfile();
                    break;
                case ProfileBaseType.Cycle:
                    p = new Shared.Inspectra.InspectraCycleProfile();
                    break;
                case ProfileBaseType.CycleTeach:
                    p = new Shared.Inspectra.InspectraCycleTeachProfile();
                    break;
                case ProfileBaseType.ParameterSet :
                    p = new ParameterSetProfile();
                    break;
                case ProfileBaseType.Maps :
                    p = new MapsProfile();
                    break;
                case ProfileBaseType.LookupTable :
                    p = new LookupTableProfile();
                    break;
                case ProfileBaseType.Computation :
                    p = new Shared.Inspectra.InspectraComputationProfile();
                    break;
                case ProfileBaseType.CycleAI:
                    p = new Shared.Inspectra.InspectraCycleAIProfile();
                    break;
                default:
                    break;
            }

            if (p != null)
                p.isPublic = bPublicProfile;

            return p;
        }
        #endregion //static profile operators

        #region Static new name operators

        /// <summary>
        /// Makes sure all the profiles of the same ProfileBaseType have unique ProfileNames
        /// Names that are different already will not change.
        /// Exact same names will become unique by adding a number at the end
        /// </summary>
        /// <param name="profiles">A profile set</param>
        public static void ApplyDifferentNamesPerProfileType(IReadOnlyList<ProfileBase> profiles)
        {
            // sort out per type
            Dictionary<ProfileBaseType, List<ProfileBase>> sortedOutProfiles = new Dictionary<ProfileBaseType, List<ProfileBase>>();
            foreach (ProfileBase profile in profiles)
            {
                List<ProfileBase> profileList;
                // Profiles are grouped per type, so the same name may still appear on profiles of
                // different types.
                if (!sortedOutProfiles.TryGetValue(profile.profileType, out profileList))
                {
                    profileList = new List<ProfileBase>();
                    sortedOutProfiles[profile.profileType] = profileList;
                }
                profileList.Add(profile);
            }

            foreach (KeyValuePair<ProfileBaseType, List<ProfileBase>>  profileKV in sortedOutProfiles)
            {
                ApplyDifferentNames(profileKV.Value);
            }
        }

        /// <summary>
        /// Makes sure all the profiles in a set have unique ProfileNames
        /// Names that are different already will not change.
        /// Exact same names will become unique by adding a number at the end
        /// </summary>
        /// <param name="profiles">A profile set</param>
        public static void ApplyDifferentNames(IReadOnlyList<ProfileBase> profiles)
        {
            ApplyDifferentNames(profiles, String.Empty);
        }

        /// <summary>
        /// Makes sure all the profiles in a set have unique ProfileNames
        /// Names that are different already will not change.
        /// Exact same names will become unique by adding a number at the end
        /// </summary>
        /// <param name="profiles">A profile set</param>
        /// <param name="affixIfExistsAlready">Affix added to the end of a copy that already exists.
        /// This effectively changes the number at the end</param>
        public static void ApplyDifferentNames(IReadOnlyList<ProfileBase> profiles, String affixIfExistsAlready)
        {
            List<string> names = new List<string>();
            foreach (ProfileBase profile in profiles)
            {
                String name = profile.ProfileName;
                String proposedName = name;
                int propositionIndex = 1;
                // The first profile with a given name keeps it; later duplicates get name + affix
                // + 1, 2, ... until free. Example: three profiles named "A" with affix "_" become
                // "A", "A_1", "A_2". Names already taken by earlier profiles count as used,
                // including generated ones.
                while (names.Contains(proposedName))
                {
                    proposedName = name + affixIfExistsAlready + propositionIndex;
                    ++propositionIndex;
                }

                names.Add(proposedName);
                if (proposedName != name)
                {
                    profile.ProfileName = proposedName;
                }
            }
        }

        /// <summary>
        /// Makes sure that the proposed name is not yet in use by any profile
        /// </summary>
        /// <param name="existingProfiles">Profiles to consider</param>
        /// <param name="profileType">Consider only profiles of a certain type</param>
        /// <param name="nameProposal">Proposed new name</param>
        /// <returns>The proposed name if it is available, or the name plus a number padded to the right</returns>
        public static String GetUniqueName(IReadOnlyList<ProfileBase> existingProfiles, ProfileBaseType profileType, String nameProposal)
        {
            return GetUniqueName(existingProfiles, profileType, nameProposal, String.Empty);
        }
        
        /// <summary>
        /// Makes sure that the proposed name is not yet in use by any profile
        /// </summary>
        /// <param name="existingProfiles">Profiles to consider</param>
        /// <param name="profileType">Consider only profiles of a certain type</param>
        /// <param name="nameProposal">Proposed new name</param>
        /// <param name="affixIfExistsAlready">Affix added to the end of a copy that already exists.
        /// This effectively changes the number at the end</param>
        /// <returns>The proposed name if it is available, or the name plus a number padded to the right</returns>
        public static String GetUniqueName(IReadOnlyList<ProfileBase> existingProfiles, ProfileBaseType profileType, String nameProposal, String affixIfExistsAlready)
        {
            // Despite its name, this flag is true while the name is free and false once a clash is
            // found.
            bool bNameExists = true;
            String nameWithoutAffix = nameProposal;
            // The profileType parameter is not applied in either loop; every profile in the list
            // counts as a clash.
            foreach (ProfileBase profile in existingProfiles)
            {
                if (profile.ProfileName == nameProposal)
                {
                    bNameExists = false;
                    break;
                }
            }

            // quick out: name is available already
            if (bNameExists)
                return nameProposal;

            // the proposed name already exists, go building a name that is free.
            int affix = 1;
            while (!bNameExists)
            {
                // Example: "P" taken, affix empty: tries "P1", then "P2", and so on; affix
                // restarts the search from scratch only by incrementing, never going back.
                nameProposal = nameWithoutAffix + affixIfExistsAlready + affix;

                // check if name exists for a pair of (type, name) combination
                bNameExists = true;
                foreach (ProfileBase profile in existingProfiles)
                {
                    // Name and ProfileName return the same field, so both loops compare against
                    // the same value.
                    if (profile.Name == nameProposal)
                    {
                        // name already exists in combination with this kind of profile
                        ++affix;
                        bNameExists = false;
                        break;
                    }
                }
            }

            return nameProposal;
        }
        #endregion // static new name operators


        //! The all important XML handler functions    
        /*!
            Normally we should make these functions protected, however because of C++ CLI specific compiler issues we need
            to make the functions public as an workaround.
        */
        #region XML -- public

        //! Write the profile into an XML header
        public System.Xml.XmlElement SaveToXml(System.Xml.XmlDocument doc)
        {
            return SaveToXml(doc, false);
        }

        /// <summary>
        /// Write the profile into an XML header
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="bHash"></param>
        public virtual System.Xml.XmlElement SaveToXml(System.Xml.XmlDocument doc, bool bHash)
        {
            // Derived classes call this first and append their own elements to the returned node.
            System.Xml.XmlElement profileNode = doc.CreateElement("Profile2");

            XmlHelper.AddElement(profileNode, "ProfileType", (int)profileType);
            // In hash mode identity data is left out, so the hash reflects content only.
            if (!bHash)
            {
                XmlHelper.AddElement(profileNode, "IsPublic", isPublic);
                XmlHelper.AddElement(profileNode, "Name", ProfileName);

                XmlHelper.AddElement(profileNode, "InternalId", internalId.ToString());
            }

            return profileNode;
        }

        
        /// <summary>
        /// load from XML
        /// </summary>
        /// <param name="profileNode"></param>
        public virtual void LoadFromXml(System.Xml.XmlNode profileNode)
        {
            LoadFromXml(profileNode, false);
        }

        /// <summary>
        /// load from XML
        /// </summary>
        /// <param name="profileNode"></param>
        /// <param name="bCreateNewInternalId"></param>
        public virtual void LoadFromXml(System.Xml.XmlNode profileNode, bool bCreateNewInternalId)
        {
            profileType = (ProfileBaseType)XmlHelper.LoadElementInt(profileNode, "ProfileType", (int)profileType);

            // A missing IsPublic element yields true; a missing Name element yields whatever
            // LoadElementString returns by default, set through the property so NameChanged fires.
            isPublic = XmlHelper.LoadElementBool(profileNode, "IsPublic", true);
            ProfileName = XmlHelper.LoadElementString(profileNode, "Name");

            string idStr = XmlHelper.LoadElementString(profileNode, "InternalId", string.Empty);
            // An id that is missing or does not parse is replaced by a fresh one, as is every id
            // when bCreateNewInternalId is set.
            if ( bCreateNewInternalId || !Guid.TryParse(idStr, out internalId))
                internalId = Guid.NewGuid();
        }

        /// <summary>
        /// Load from XML.
        /// It is assumed that this function is respected by all inheriting implementations.
        /// </summary>
        /// <param name="profileNode"></param>
        public virtual void LoadFromXmlWithReuse(System.Xml.XmlNode profileNode)
        {
           LoadFromXml(profileNode, false);
        }

        #endregion //XML


        #region Clone, equality


        /// <summary>
        /// Complete clone of the profile. 
        /// The profile base internal id will not change (which affects the return value of Identifier)
        /// </summary>
        public ProfileBase Clone()
        {
            return Clone(false /* bCreateNewId*/, false /*bCloneTag*/);
        }


        /// <summary>
        /// Perfect clone, including a clone of the Tag
        /// The profile base internal id will not change (which affects the return value of Identifier)
        /// </summary>
        /// <returns></returns>
        public ProfileBase CloneWithTag()
        {
            return Clone(false /* bCreateNewId*/, true /*bCloneTag*/);
        }

        /// <summary>
        /// Clone the profile. 
        /// </summary>
        /// <param name="bCreateNewId">true if the profile base internal id (which affects the return value of Identifier)
        /// should be different in the clone, false if the clone should have the same ID</param>
        /// <param name="bCloneTag">Use true to make sure any identification tag is cloned along as well. The tag
        /// is the tag of this instance, not the cloned instance, but is made sured it will persist</param>
        public ProfileBase Clone(bool bCreateNewId, bool bCloneTag)
        {
            // create a new, empty profile of the right type
            ProfileBase profile = CreateNewProfile();
            
            // take a roundtrip through xml
            XmlDocument doc = new XmlDocument();
            // Cloning is a full XML round trip, so only state that SaveToXml writes survives into
            // the clone.
            XmlNode n = SaveToXml(doc);
            // The non-hash save includes the id, so the clone keeps it unless bCreateNewId is set.
            profile.LoadFromXml(n, bCreateNewId);

            if (bCloneTag)
            {
                ICloneable clonableTag = this.Tag;
                if (clonableTag != null)
                {
                    // The tag is cloned after loading because it is not part of the XML; a clone
                    // that is not a ProfileBaseTag leaves Tag null.
                    profile.Tag = clonableTag.Clone() as ProfileBaseTag;
                }
            }

            return profile;
        }
        #endregion // Clone, equality

        
        /// <summary>
        /// Derived classes should return an empty instance of the type on this function
        /// </summary>       
        protected abstract ProfileBase CreateNewProfile();
    }

    /// <summary>
    /// A tag used to identify an instance or family of inspectra profiles / general profiles.
    /// It contains some data for a specific ID.
    ///
    /// The data needs to be clonable in order to make sure a profile can be cloned along with
    /// it's tag.
    /// </summary>
    public abstract class ProfileBaseTag : ICloneable
    {
        /// <summary>
        /// Classes in the set should implement constructors
        /// That permits cloning the tag
        /// </summary>
        protected ProfileBaseTag()
        {
        }

        /// <summary>
        /// Use this function to create a copy of the instance.
        /// </summary>
        public abstract object Clone();
    }
}
