/*
 * Describes how an archiver level reduces source signal data, either by time (original, absolute
 * or relative timebase, optionally with min/max filtering) or by document length, and how that
 * choice is stored and compared. CreateProfile is the single factory that maps a profile type to a
 * concrete class. LoadFromXml reads the type first, builds the object through CreateProfile and
 * then lets the virtual LoadPropertiesFromXml read the type-specific fields, mirroring SaveToXml
 * and SavePropertiesToXml. GetProcessingTimebase and GetResultingTimebase turn a source timebase
 * into the one used during processing and the one stored. NEProfile replaces the stored properties
 * with trigger and dead-time settings.
 */
using qualelia.IoConfiguration;
using qualelia.Utility;
using System;
using System.Xml;

namespace qualelia.Server.Archiver
{
    // ------------------------------------------------------------------------

    public class Profile
    {
        /// <summary>
        /// Written as the Version attribute of every saved profile. LoadPropertiesFromXml branches
        /// on the stored value to read older layouts: below 7 only an AbsoluteTimebase flag, below
        /// 4 the filter mode as a name, up to 2 Precision as a plain string, up to 1 no length
        /// settings.
        /// </summary>
        private static readonly int Version = 7;

        /// ------------------------------------------------------------------------
        /// <summary>
        /// name of profile
        /// </summary>
        /// ------------------------------------------------------------------------
        public string Name; // represents the profile

        /// ------------------------------------------------------------------------
        /// <summary>
        /// if true, then sample time is determined to be determined in seconds
        /// </summary>
        /// ------------------------------------------------------------------------
        public bool TimeBased;

        /// ------------------------------------------------------------------------
        /// <summary>
        /// timing mode (original, absolute or relative timebase)
        /// </summary>
        /// ------------------------------------------------------------------------
        public TimingMode TimeMode;
        public bool UseOriginalTimebase => TimeMode == TimingMode.Original;
        public bool UseAbsoluteTimebase => TimeMode == TimingMode.Absolute;
        public bool UseRelativeTimebase => TimeMode == TimingMode.Relative;

        /// ------------------------------------------------------------------------
        /// <summary>
        /// mode of computing maximum or minimum
        /// </summary>
        /// ------------------------------------------------------------------------
        public FilteringMode FilterMode;

        /// ------------------------------------------------------------------------
        /// <summary>
        /// the minimum (absolute) time base (in ticks) in case !UseOriginalTimebase && FilterMin || FilterMax
        /// </summary>
        /// ------------------------------------------------------------------------
        public int Timebase;

        /// <summary>
        /// Multiplier applied to the source timebase in relative mode; LoadPropertiesFromXml clamps
        /// a loaded value to at least 2, so a stored 0 or 1 becomes 2.
        /// </summary>
        public int RelativeTimeFactor;

        /// ------------------------------------------------------------------------
        /// <summary>
        /// if true, then deepness is determined in document lengths
        /// </summary>
        /// ------------------------------------------------------------------------
        public bool LengthBased;

        /// ------------------------------------------------------------------------
        /// <summary>
        /// the length base (number of document per measurement) in case LengthBased!
        /// </summary>
        /// ------------------------------------------------------------------------
        public int Lengthbase;
        /// <summary>
        /// Older files had only a LengthAverageFilter flag, which maps to value 1 when set and 0
        /// otherwise if this element is missing.
        /// </summary>
        public FilteringMode LengthFilterMode;

        /// ------------------------------------------------------------------------
        /// <summary>
        /// if true, then the source data must be compressed before sending it over the network
        /// </summary>
        /// ------------------------------------------------------------------------
        public bool Compression;

        /// <summary>
        /// Saved with the NI format provider and compared by exact equality in
        /// ArePropertiesTheSame.
        /// </summary>
        public double Precision;

        /// ------------------------------------------------------------------------
        /// <summary>
        /// profile type
        /// </summary>
        /// ------------------------------------------------------------------------
        public ProfileType ProfileType;

        /// <summary>
        /// Set only through the constructor; ReadOnly exposes it with no setter.
        /// </summary>
        private bool bReadOnly;

        public bool ReadOnly => bReadOnly;

        /// <summary>
        /// True only for the read-only Normal profile named exactly "As is"; a writable profile
        /// with that name does not match.
        /// </summary>
        public bool IsAsIs => bReadOnly && ProfileType == ProfileType.Normal && Name == "As is";
        
        // ------------------------------------------------------------------------

        protected Profile(string name, ProfileType type, bool bReadOnly = false)
        {
            Name = name;
            ProfileType = type;
            this.bReadOnly = bReadOnly;

            // Defaults: original timebase, an absolute Timebase of 100000 ticks (10 ms, at 100 ns
            // per TimeSpan tick), relative factor 10, no filtering, precision 0.1.
            TimeMode = TimingMode.Original;
            Timebase = 100000;
            RelativeTimeFactor = 10;
            FilterMode = FilteringMode.None;
            Compression = false;
            Precision = 0.1;

            // Qdr and Length profiles start length-based and every other type time-based;
            // LoadPropertiesFromXml may overwrite both flags.
            if (type == ProfileType.Qdr || type == ProfileType.Length)
            {
                TimeBased = false;
                LengthBased = true;
            }
            else
            {
                TimeBased = true;
                LengthBased = false;
            }
            Lengthbase = 1000;
            LengthFilterMode = FilteringMode.None;
        }

        // ------------------------------------------------------------------------

        /// ------------------------------------------------------------------------
        /// <summary>
        /// returns a string representation of this object
        /// </summary>
        /// <returns>string representation of this object</returns>
        /// ------------------------------------------------------------------------
        public override string ToString()
        {
            // the name of the profile is all we need
            return Name;
        }

        // ------------------------------------------------------------------------

        public static Profile CreateProfile(string name, ProfileType type, bool bReadOnly = false)
        {
            // Nc is created as a plain profile of type Normal, so it reports ProfileType.Normal
            // afterwards. NEProfile and DBTimeProfile are created without the read-only flag. Any
            // type not listed yields null.
            switch(type)
            {
                case ProfileType.Normal:
                case ProfileType.Qdr:
                case ProfileType.Length:
                case ProfileType.HDLengthArchiver:
                    return new Profile(name, type, bReadOnly);
                case ProfileType.Nc:
                    return new Profile(name, ProfileType.Normal, bReadOnly);
                case ProfileType.Ne:
                    return new NEProfile(name);
                case ProfileType.DBTime:
                    return new DBTimeProfile(name);
            }
            return null;
        }
        // ------------------------------------------------------------------------
        public void SaveToXml(XmlWriter xmlOut)
        {
            // Name, ReadOnly and Version go into attributes that LoadFromXml reads first;
            // ProfileType is written as an integer so the loader can pick the class before the
            // rest is read.
            xmlOut.WriteStartElement("Profile");
            xmlOut.WriteAttributeString("Name", Name);
            xmlOut.WriteAttributeString("ReadOnly", ReadOnly ? "1" : "0");
            xmlOut.WriteAttributeString("Version", Version.ToString());
            XmlHelper.AddElement(xmlOut, "ProfileType", (int)ProfileType);
            SavePropertiesToXml(xmlOut);
            xmlOut.WriteEndElement();
        }
        // ------------------------------------------------------------------------
        protected virtual void SavePropertiesToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElementEnum(xmlOut, "TimeMode", TimeMode);
            // The AbsoluteTimebase flag is still written next to TimeMode because loads with a
            // version below 7 read only this flag; a Relative TimeMode is written here as "0".
            xmlOut.WriteElementString("AbsoluteTimebase", UseAbsoluteTimebase ? "1" : "0");
            xmlOut.WriteElementString("Timebase", Timebase.ToString());
            XmlHelper.AddElement(xmlOut, "RelativeTimeFactor", RelativeTimeFactor);
            // Enums are written as integers, the layout used from version 4 on.
            xmlOut.WriteElementString("FilteringMode", ((int)FilterMode).ToString());
            xmlOut.WriteElementString("Compression", Compression ? "1" : "0");
            xmlOut.WriteElementString("Precision", Precision.ToString(ArchiverConfiguration.NI));
            xmlOut.WriteElementString("TimeBased", TimeBased ? "1" : "0");
            xmlOut.WriteElementString("LengthBased", LengthBased ? "1" : "0");
            xmlOut.WriteElementString("Lengthbase", Lengthbase.ToString());
            xmlOut.WriteElementString("LengthFilterMode", ((int)LengthFilterMode).ToString());
        }
        // ------------------------------------------------------------------------
        public static Profile LoadFromXml(XmlNode profileNode)
        {
            // The Name and ReadOnly attributes are required: if either is missing, the indexer
            // returns null and the Value access throws. A missing Version reads as 0, which
            // selects every legacy branch in LoadPropertiesFromXml.
            string name = profileNode.Attributes["Name"].Value;
            bool bReadOnly = profileNode.Attributes["ReadOnly"].Value == "1";
            int version = XmlHelper.LoadAttributeInt(profileNode, "Version", 0);
            bool bLengthBased = XmlHelper.LoadElementBool(profileNode, "LengthBased", false);
            // Files without a ProfileType element derive it from LengthBased: Qdr when
            // length-based, otherwise Normal.
            ProfileType type = (ProfileType)XmlHelper.LoadElementInt(profileNode, "ProfileType", bLengthBased ? (int)ProfileType.Qdr : (int)ProfileType.Normal);
            Profile profile = CreateProfile(name, type, bReadOnly);

            // Types that CreateProfile does not handle give null rather than an exception, so
            // callers must check the result.
            if (profile == null)
                return null;

            profile.LoadPropertiesFromXml(profileNode, version);

            return profile;
        }

        /// <summary>
        /// Overwrites fields in place; each element missing from the file keeps the constructor
        /// default.
        /// </summary>
        protected virtual void LoadPropertiesFromXml(XmlNode profileNode, int version)
        {
            // Files from version 7 on store TimeMode directly; older files distinguish only
            // absolute from original, so they never load as Relative.
            if (version >= 7)
                TimeMode = XmlHelper.LoadElementEnum<TimingMode>(profileNode, "TimeMode", TimeMode);
            else
                TimeMode = XmlHelper.LoadElementBool(profileNode, "AbsoluteTimebase", UseAbsoluteTimebase) ? TimingMode.Absolute : TimingMode.Original;
            Timebase = XmlHelper.LoadElementInt(profileNode, "Timebase", Timebase);
            RelativeTimeFactor = Math.Max(2, XmlHelper.LoadElementInt(profileNode, "RelativeTimeFactor", RelativeTimeFactor));
            
            // In this old layout, a filter name that is not a FilteringMode member makes
            // Enum.Parse throw.
            if (version < 4) //enums were serialized as their string representation prior to version 4
                FilterMode = (FilteringMode)Enum.Parse(
                    typeof(FilteringMode),
                    XmlHelper.LoadElementString(profileNode, "FilteringMode", FilterMode.ToString()));
            else
                FilterMode = (FilteringMode)XmlHelper.LoadElementInt(profileNode, "FilteringMode", (int)FilterMode);
            Compression = XmlHelper.LoadElementBool(profileNode, "Compression", Compression);

            // Up to version 2, Precision was a plain string parsed with the current culture; a
            // value that does not parse falls back to 0.1.
            if (version > 2)
                Precision = XmlHelper.LoadElementDouble(profileNode, "Precision", Precision);
            else if (!double.TryParse(XmlHelper.LoadElementString(profileNode, "Precision"), out Precision))
                Precision = 0.1;
            
            // Version 1 files carry none of these elements, so TimeBased, Lengthbase and
            // LengthFilterMode keep their defaults.
            if (version > 1)
            {
                TimeBased = XmlHelper.LoadElementBool(profileNode, "TimeBased", TimeBased);
                Lengthbase = XmlHelper.LoadElementInt(profileNode, "Lengthbase", Lengthbase);

                // The old LengthAverageFilter flag only sets the default; an existing
                // LengthFilterMode element wins.
                bool isLengthAverage = XmlHelper.LoadElementBool(profileNode, "LengthAverageFilter", false);
                LengthFilterMode = (FilteringMode)XmlHelper.LoadElementInt(profileNode, "LengthFilterMode", isLengthAverage ? 1 : 0);
            }

            // Read after TimeBased so that, when the element is absent, LengthBased becomes the
            // opposite of the loaded TimeBased value.
            LengthBased = XmlHelper.LoadElementBool(profileNode, "LengthBased", !TimeBased);
        }


        // ------------------------------------------------------------------------

        public virtual void ConvertTechnostrings(qualelia.IoConfiguration.ConvertTechnostringFunc convert)
        {
        }

        // ------------------------------------------------------------------------

        public bool IsSame(Profile prof)
        {
            // Type and name are checked before the virtual comparison, so overrides of
            // ArePropertiesTheSame may assume prof has the same ProfileType. A null prof throws.
            if (ProfileType != prof.ProfileType)
                return false;

            if (Name != prof.Name)
                return false;

            return ArePropertiesTheSame(prof);
        }

        /// <summary>
        /// The fields compared depend on the type. Normal and Qdr compare the time settings, while
        /// Qdr and Length compare the length settings, so Qdr compares both. Nc compares only its
        /// four timing fields. Other types, such as HDLengthArchiver, compare nothing here and are
        /// equal once type and name match.
        /// </summary>
        protected virtual bool ArePropertiesTheSame(Profile prof)
        {
            if (ProfileType ==  ProfileType.Normal || ProfileType == ProfileType.Qdr)
            {
                if (TimeMode != prof.TimeMode)
                    return false;

                if (Timebase != prof.Timebase)
                    return false;

                if (RelativeTimeFactor != prof.RelativeTimeFactor)
                    return false;

                if (FilterMode != prof.FilterMode)
                    return false;
            
                if (Compression != prof.Compression)
                    return false;
            
                if (Precision != prof.Precision)
                    return false;

                if (TimeBased != prof.TimeBased)
                    return false;
            }

            if (ProfileType == ProfileType.Qdr || ProfileType == ProfileType.Length)
            {
                if (LengthBased != prof.LengthBased)
                    return false;

                if (Lengthbase != prof.Lengthbase)
                    return false;

                if (LengthFilterMode != prof.LengthFilterMode)
                    return false;
            }

            if (ProfileType == ProfileType.Nc)
            {
                if (TimeMode != prof.TimeMode)
                    return false;

                if (Timebase != prof.Timebase)
                    return false;

                if (RelativeTimeFactor != prof.RelativeTimeFactor)
                    return false;

                if (FilterMode != prof.FilterMode)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// For Normal, Nc and DBTime, absolute mode takes Timebase ticks and relative mode
        /// multiplies the source ticks by RelativeTimeFactor. A larger result is used only when no
        /// filter is set; a smaller one is always used. Example: a 10 ms source with factor 10
        /// gives 100 ms, which is returned with FilterMode None, while any filter keeps 10 ms. An
        /// absolute 5 ms on a 10 ms source returns 5 ms even with a filter. Every other type
        /// returns the source timebase.
        /// </summary>
        public virtual TimeSpan GetProcessingTimebase(TimeSpan srcTimebase)
        {
            switch (ProfileType)
            {
                case ProfileType.Normal:
                case ProfileType.Nc:
                case ProfileType.DBTime:
                    {
                        TimeSpan resTB = srcTimebase;
                        if (UseAbsoluteTimebase)
                            resTB = TimeSpan.FromTicks(Timebase);
                        else if (UseRelativeTimebase)
                            resTB = TimeSpan.FromTicks(srcTimebase.Ticks * RelativeTimeFactor);

                        if (resTB !=  srcTimebase)
                        {
                            if (resTB > srcTimebase)
                            {
                                if (FilterMode != FilteringMode.None)
                                    //filtered timebase is dynamic in time so keep source timebase in order to prevent dynamic changes while processing
                                    return srcTimebase;
                                return resTB;
                            }
                            else
                            {
                                return resTB;
                            }
                        }
                        else
                            return srcTimebase;
                    }
                case ProfileType.Qdr:
                case ProfileType.Length:
                    //never enlarge timebase since signal trees assume a timebase which is an integer multiple of source timebase
                    return srcTimebase;
                case ProfileType.Ne: // dead-time recording
                    //never enlarge timebase since signal trees assume a timebase which is an integer multiple of source timebase
                    return srcTimebase;
            }
            return srcTimebase;
        }

        /// <summary>
        /// Returns the timebase of the stored data, capped at maxTimebase when that is positive;
        /// bOverflow tells whether the cap was applied. Only Normal and time-based Qdr profiles
        /// apply TimeMode, and the others start from the source timebase.
        /// </summary>
        public virtual TimeSpan GetResultingTimebase(TimeSpan srcTimebase, TimeSpan maxTimebase, out bool bOverflow)
        {
            TimeSpan tb = srcTimebase;
            if (ProfileType == ProfileType.Normal || (ProfileType == ProfileType.Qdr && TimeBased))//we can check 'Qdr' here because Length andvanced events must be inserted in each timebase directly
            {
                switch(TimeMode)
                {
                    case TimingMode.Absolute:
                        tb = TimeSpan.FromTicks(Timebase);
                        break;
                    case TimingMode.Relative:
                        tb = TimeSpan.FromTicks(srcTimebase.Ticks * RelativeTimeFactor);
                        //we might exceed app/prof cycletime when relative with highspeed app (@1000Hz) and multilevel multiplication
                        if (maxTimebase.Ticks > 0 && tb > maxTimebase && maxTimebase > srcTimebase)
                        {   //change to a multiple of srcTimebase to keep the 'timing containment' for signal tree
                            // Rounds the cap down to a whole multiple of the source. Example: a 1
                            // ms source (10000 ticks) with factor 10 gives 10 ms, and a 2.5 ms cap
                            // (25000 ticks) becomes 25000 / 10000 * 10000 = 20000 ticks, so the
                            // check below returns 2 ms with bOverflow true. Absolute mode gets no
                            // such rounding.
                            maxTimebase = TimeSpan.FromTicks((maxTimebase.Ticks / srcTimebase.Ticks) * srcTimebase.Ticks);
                        }
                        break;
                }
            }
            if (maxTimebase.Ticks > 0 && tb > maxTimebase)
            {
                bOverflow = true;
                return maxTimebase;
            }
            bOverflow = false;
            return tb;
        }

        /// <summary>
        /// Starts at 7.0.1. Normal and Qdr profiles in relative mode combine it through
        /// UpdateNumber with 7.1.0; all others report 7.0.1.
        /// </summary>
        public virtual int GetVersionCompatibilityNumberForSave()
        {
            int number = VersionCompatibility.CreateNumber(7, 0, 1);

            if (ProfileType == ProfileType.Normal || ProfileType == ProfileType.Qdr)
            {
                if (TimeMode == TimingMode.Relative)
                    number = VersionCompatibility.UpdateNumber(number, 7, 1, 0);
            }

            return number;
        }
    }

    //------------------------------------------------------

    #region NE Profile

    public class NEProfile : Profile
    {
        //Config Settings
        public SignalId NETriggerSignalId;
        public long NEDeadTime; //in ticks
        public bool NEUseTriggerTimestamps;
        
        #region Constructor
        /// <summary>
        /// Internal, so NE profiles come from CreateProfile; the Ne type makes the base constructor
        /// choose time-based defaults.
        /// </summary>
        internal NEProfile(string name) : base(name, ProfileType.Ne)
        {
            TimeBased = true;
            NETriggerSignalId = SignalId.Unassigned;
            NEDeadTime = 10000; //1ms
            NEUseTriggerTimestamps = false;
        }
        #endregion

        #region Serialize/Deserialize

        /// <summary>
        /// Replaces the base properties entirely: an NE profile stores only trigger, dead time,
        /// timestamp choice and Precision, with no timing or length fields. The dead time is
        /// written as a double.
        /// </summary>
        protected override void SavePropertiesToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "NETriggerSignal", NETriggerSignalId.ToString());
            XmlHelper.AddElement(xmlOut, "NEDeadTime", (double)NEDeadTime);
            XmlHelper.AddElement(xmlOut, "NEUseTriggerTimestamps", NEUseTriggerTimestamps);
            XmlHelper.AddElement(xmlOut, "Precision", Precision);
        }

        /// <summary>
        /// Reads only the NE fields; all base timing and length fields keep their constructor
        /// defaults.
        /// </summary>
        protected override void LoadPropertiesFromXml(XmlNode profileNode, int version)
        {
            NETriggerSignalId = SignalId.Parse(XmlHelper.LoadElementString(profileNode, "NETriggerSignal", NETriggerSignalId.ToString()));
            NEDeadTime = XmlHelper.LoadElementInt64(profileNode, "NEDeadTime", NEDeadTime);
            NEUseTriggerTimestamps = XmlHelper.LoadElementBool(profileNode, "NEUseTriggerTimestamps", NEUseTriggerTimestamps);
        }

        /// <summary>
        /// Compares only the three NE fields. It relies on IsSame having matched the ProfileType
        /// first, because the as-cast yields null for any other class.
        /// </summary>
        protected override bool ArePropertiesTheSame(Profile prof)
        {
            NEProfile neprof = prof as NEProfile;
            if (NETriggerSignalId != neprof.NETriggerSignalId)
                return false;

            if (NEDeadTime != neprof.NEDeadTime)
                return false;

            if (NEUseTriggerTimestamps != neprof.NEUseTriggerTimestamps)
                return false;

            return true;
        }

        #endregion
    }
    #endregion
}
