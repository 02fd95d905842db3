using System;
using System.Xml;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>A signal recorded by an archiver level or store, with the profile it is recorded with.</summary>
    [Serializable]
    public class ArchiverSignal : IComparable<ArchiverSignal>
    {
        public SignalId SignalId;
        public Profile Profile;

        public ArchiverSignal(SignalId signalId, Profile profile)
        {
            SignalId = signalId;
            Profile = profile;
        }

        /// <summary>By signal id, then by profile name.</summary>
        public int CompareTo(ArchiverSignal other)
        {
            int i = SignalId.CompareTo(other.SignalId);
            if (i == 0)
                i = string.Compare(Profile?.Name, other.Profile?.Name, StringComparison.Ordinal);
            return i;
        }

        /// <summary>The profile is written by name; the archiver configuration holds the profiles.</summary>
        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.WriteStartElement("Signal");
            xmlOut.WriteAttributeString("Id", SignalId.ToString());
            xmlOut.WriteAttributeString("Profile", Profile != null ? Profile.Name : "");
            xmlOut.WriteEndElement();
        }

        /// <summary>An unknown profile name falls back to the "As is" profile.</summary>
        public static ArchiverSignal LoadFromXml(XmlNode node, ArchiverConfiguration archConfig)
        {
            SignalId id = SignalId.Parse(XmlHelper.LoadAttributeString(node, "Id", ""));
            Profile profile = archConfig.GetProfile(XmlHelper.LoadAttributeString(node, "Profile", "")) ?? archConfig.GetProfile("As is");
            return new ArchiverSignal(id, profile);
        }

        public override string ToString()
        {
            return SignalId + " (" + Profile?.Name + ")";
        }
    }

    /// <summary>
    /// A text channel of an older configuration, named by its technostring. After loading, the
    /// names are converted to signal ids (ConvertTextChannels) and the channels added as signals.
    /// </summary>
    [Serializable]
    public class ArchiverTextChannel
    {
        public string Technostring;
        public Profile Profile;

        public ArchiverTextChannel(string technostring, Profile profile)
        {
            Technostring = technostring;
            Profile = profile;
        }
    }
}
