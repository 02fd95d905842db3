using qualelia.IoConfiguration;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Xml;

namespace qualelia.Server.Archiver
{
    [Serializable()]
    public class HDTimeArchiverLevelConfiguration : HDArchiverLevelConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HDTimeArchiverLevelConfiguration()
        {
            Signals = new List<ArchiverSignal>();
            textChannels = null;
            DefaultProfile = null;
            WriteDig512SignalsAsBitDecodedValues = true;
        }

        /// <summary>
        /// The used data store type
        /// </summary>
        public override DataStoreType StoreType { get { return DataStoreType.HdTime; } }

        /// <summary>
        /// A list with all signals to record on this level.
        /// </summary>
        public List<ArchiverSignal> Signals;
        /// <summary>
        /// Technostring channels of dig512 signals, used during loading only.
        /// </summary>
        protected List<ArchiverTextChannel> textChannels;
        /// <summary>
        /// A profile which signals are saved with if no profile is defined for the signal.
        /// If it is null the default profile will be saved.
        /// </summary>
        public Profile DefaultProfile;
        /// <summary>
        /// If the Dig512 signals of this level should be written as bit-decoded values.
        /// </summary>
        public bool WriteDig512SignalsAsBitDecodedValues;

        /// <summary>
        /// Saves this configuration to the xmlfile (into the levels node)
        /// </summary>
        public override void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            base.SaveToXml(xmlOut, bFull);
            ArchiverLevelConfiguration.SaveSignalsToXml(xmlOut, Signals);
            // No default profile is saved as an empty name, and loading maps an empty name back to
            // null.
            XmlHelper.AddElement(xmlOut, "DefaultProfile", (DefaultProfile != null ? DefaultProfile.Name : ""));
            XmlHelper.AddElement(xmlOut, "WriteDig512SignalsAsBitDecodedValues", WriteDig512SignalsAsBitDecodedValues);
        }

        /// <summary>
        /// loads this config from the given xml node
        /// </summary>
        public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            base.LoadFromXml(archConfig, levelNode, version);
            ArchiverLevelConfiguration.LoadSignalsFromXml(levelNode, Signals, archConfig);
            ArchiverLevelConfiguration.LoadTextSignalsFromXml(levelNode, ref textChannels, archConfig);
            string defProfile = XmlHelper.LoadElementString(levelNode, "DefaultProfile", "");
            // The profile is resolved by name against the profiles of the archiver configuration.
            if (!string.IsNullOrEmpty(defProfile))
                DefaultProfile = archConfig.GetProfile(defProfile);
            else
                DefaultProfile = null;
            // Files without the flag keep the previous behaviour: any sub-signal in the list turns
            // bit-decoded writing off.
            if (levelNode["WriteDig512SignalsAsBitDecodedValues"] == null)
            {
                // for backward compatibility
                WriteDig512SignalsAsBitDecodedValues = true;
                foreach (ArchiverSignal sig in Signals)
                {
                    if (sig.SignalId.IsSubSignal)
                        WriteDig512SignalsAsBitDecodedValues = false;
                }
            }
            else
            {
                WriteDig512SignalsAsBitDecodedValues =
                    XmlHelper.LoadElementBool(levelNode, "WriteDig512SignalsAsBitDecodedValues", WriteDig512SignalsAsBitDecodedValues);
            }
        }

        public override void ConvertTechnostrings(IoConfiguration.ConvertTechnostringFunc convert)
        {
            if (textChannels != null)
            {
                ArchiverLevelConfiguration.ConvertTextChannels(convert, textChannels, Signals);
                // Cleared so a second call does not convert the channels again.
                textChannels = null; //to not convert twice
            }
        }

        public override bool IsSame(HDArchiverLevelConfiguration level)
        {
            if (!base.IsSame(level))
                return false;

            if (!(level is HDTimeArchiverLevelConfiguration time))
                return false;

            if (Signals.Count != time.Signals.Count)
                return false;
            for (int i = 0; i < Signals.Count; i++)
            {
                ArchiverSignal s1 = Signals[i];
                ArchiverSignal s2 = time.Signals[i];
                if (s1.SignalId != s2.SignalId)
                    return false;
                if (s1.Profile.Name != s2.Profile.Name)
                    return false;
                if (s1.Profile.UseAbsoluteTimebase != s2.Profile.UseAbsoluteTimebase)
                    return false;
                // Timebase only counts when absolute timebase is on, and the relative factor only
                // when relative timebase is on.
                if (s1.Profile.UseAbsoluteTimebase && s1.Profile.Timebase != s2.Profile.Timebase)
                    return false;
                if (s1.Profile.UseRelativeTimebase != s2.Profile.UseRelativeTimebase)
                    return false;
                if (s1.Profile.UseRelativeTimebase && s1.Profile.RelativeTimeFactor != s2.Profile.RelativeTimeFactor)
                    return false;
            }
            // Comparing names with null propagation treats two missing default profiles as equal.
            if (DefaultProfile?.Name != time.DefaultProfile?.Name)
                return false;

            if (WriteDig512SignalsAsBitDecodedValues != time.WriteDig512SignalsAsBitDecodedValues)
                return false;

            return true;
        }

        public override void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            if (!Active)
                return;

            stats.UpdateProcessingStats(ioconfig, Signals);
        }
    }
}
