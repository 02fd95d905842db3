using System;
using System.Text.RegularExpressions;
using System.Xml;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>Contains information about a configured signal to be logged via MindSphere connection.</summary>
    [Serializable]
    public class ArchiverMindSphereSignal : IComparable<ArchiverMindSphereSignal>, IComparable
    {                
        /// <summary>Filter mode</summary>
        public FilteringMode FilterMode => Profile?.FilterMode ?? FilteringMode.None;
    
        /// <summary>Unique Identifier</summary>
        public SignalId        SignalId; 

        /// <summary>User defined label used instead of real signal name.</summary>
        public string          Name;

        /// <summary>Data type of the MindSphere signal</summary>
        public string          MindSphereDataType;

        /// <summary>The unit of the Mindsphere signal</summary>
        public string          Unit;

        /// <summary>The data type of the signal</summary>
        public DataType        OriginalDataType;

        /// <summary>User defined meaningful signal description.</summary>
        public string Comment;

        /// <summary>
        /// The GUID for the mindsphere variable
        /// </summary>
        public string MindSphereId;
        
        /// <summary>Profile for this channel.</summary>
        [NonSerialized]
        public Profile Profile;

        
        /// <summary>Constructs the IoSignal.</summary>
        /// <param name="signalId"></param>
        /// <param name="profile"></param>
        /// <param name="name"></param>
        /// <param name="dataType"></param>
        /// <param name="unit"></param>
        public ArchiverMindSphereSignal(SignalId signalId, Profile profile, string name, DataType dataType, string unit, string comment)
        {
            SignalId = signalId;
            Name = name;
            SetDataType(dataType);
            Unit = unit;
            Comment = comment;
            Profile = profile;
        }
                
        /// <summary>
        /// Keeps only letters, digits, '.', whitespace, '-', '_', ':', '(' and ')'. For example
        /// "Temp °C [1]" becomes "Temp C 1". Regex.Replace throws on null input.
        /// </summary>
        string SanitizeString(string sourceId)
        {
            return Regex.Replace(sourceId, @"[^a-zA-Z0-9\.\s\-_\:\(\)]", "");
        }

        /// <summary>
        /// The signal name which will be sent to MindSphere
        /// </summary>
        public string CleanName
        {
            // If sanitizing leaves nothing, the signal's IdString is used. For example, a name of
            // "°°" falls back to the id.
            get
            {
                var cleanName = SanitizeString(Name);
                if (!string.IsNullOrEmpty(cleanName))
                    return cleanName;
                return SignalId.IdString;
            }
        }

        /// <summary>
        /// The unit which will be sent to MindSphere
        /// </summary>
        public string CleanUnit => SanitizeString(Unit);

        /// <summary>
        /// The comment which will be sent to MindSphere
        /// </summary>
        public string CleanComment => SanitizeString(Comment);

        /// <summary>
        /// Sets the DataType for this channel. Implies setting of a correct MindSphereDataType
        /// </summary>
        /// <param name="dataType">The new datatype for this channel.</param>
        public bool SetDataType(DataType dataType)    
        {
            // OriginalDataType is always stored as given, and MindSphereDataType is derived from
            // it on every call.
            OriginalDataType = dataType;
            //update just if we can always derive the visualdatatype
            if (DataTypeExt.IsText(dataType))
                MindSphereDataType = "STRING"; //text
            else
            {
                switch (dataType)
                {
                    case DataType.dtBool:
                        MindSphereDataType = "BOOLEAN";
                        break;
                    case DataType.dtFloat:
                    case DataType.dtDouble:
                    case DataType.dtS5Real:
                    case DataType.dtFpReal:
                        MindSphereDataType = "DOUBLE";
                        break;
                    // These signed and unsigned types of up to 32 bits map to INT.
                    case DataType.dtInt16:
                    case DataType.dtByte:
                    case DataType.dtUInt16:
                    case DataType.dtInt32:
                    case DataType.dtSInt8:
                        MindSphereDataType = "INT";
                        break;
                    // Unsigned 32-bit, big-endian 32-bit and 64-bit types map to LONG.
                    case DataType.dtUInt32:
                    case DataType.dtInt32Big:
                    case DataType.dtUInt32Big:
                    case DataType.dtInt64:
                        MindSphereDataType = "LONG";
                        break;
                    // Any type not listed falls back to DOUBLE.
                    default:
                        MindSphereDataType = "DOUBLE";
                        break;
                }
            }
            
            return true;
        }

        /// <summary>Compares two <see cref="ArchiverMindSphereSignal"/> objects.</summary>
        /// <param name="obj">Signal to be compared.</param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            ArchiverMindSphereSignal itemToCompare = obj as ArchiverMindSphereSignal;
            if (itemToCompare != null)
                return CompareTo(itemToCompare);
            throw new InvalidOperationException("Can only compare to ArchiverMindSphereSignal");
        }

        /// <summary>Compares two <see cref="ArchiverMindSphereSignal"/> objects.</summary>
        /// <param name="signal">Signal to be compared.</param>
        /// <returns>-1, 0, 1 depending on configurations of pair.</returns>
        public int CompareTo(ArchiverMindSphereSignal signal)
        {
            // Ordering is by signal id, then MindSphereId, then MindSphere type, then unit.
            // Profiles are considered only when all of these are equal.
            int i = SignalId.CompareTo(signal.SignalId);
            if (i == 0)
                i = MindSphereId.CompareTo(signal.MindSphereId); 
            if (i == 0)
                i = MindSphereDataType.CompareTo(signal.MindSphereDataType);
            if (i == 0)
                i = Unit.CompareTo(signal.Unit);
            if (i == 0 && Profile == null)
                return signal.Profile == null ? 0 : -1;
            if (i == 0 && signal.Profile == null)
                i = 1;
            if (i == 0 && !Profile.IsSame(signal.Profile))
                i = 1;
            return i;
        }

        /// <summary>Serializes the signal to the given XmlWriter.</summary>
        /// <param name="xmlOut">Writer used for serialization.</param>
        public void Save(XmlWriter xmlOut)
        {
            xmlOut.WriteStartElement("MindSphereSignal");
            xmlOut.WriteElementString("Id", SignalId.ToString());
            xmlOut.WriteElementString("Name", Name);
            xmlOut.WriteElementString("MindSphereId", MindSphereId);
            xmlOut.WriteElementString("MindSphereDataType", MindSphereDataType);
            xmlOut.WriteElementString("OriginalDataType", ((int)OriginalDataType).ToString());
            xmlOut.WriteElementString("Unit", Unit);
            // An empty comment is not written. On load, a missing Comment becomes string.Empty.
            if (!string.IsNullOrEmpty(Comment))
            {
                xmlOut.WriteElementString("Comment", Comment);
            }
            // The profile is nested inside the signal element, and Load reads it from the Profile
            // child.
            if (Profile != null)
                Profile.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        /// <summary>Initializes a new IoSignal from the given XmlNode.</summary>
        /// <param name="rootNode">Node used for serialization.</param>
        /// <param name="version"></param>
        public static ArchiverMindSphereSignal Load(XmlNode rootNode, int version)
        {
            SignalId id = SignalId.Parse(XmlHelper.LoadElementString(rootNode, "Id"));
            string name = XmlHelper.LoadElementString(rootNode, "Name");
            //If the id is not found, this will provide a backwards compatibility
            string mindSphereId = XmlHelper.LoadElementString(rootNode, "MindSphereId", Guid.NewGuid().ToString());
            string mindSphereDatatype = XmlHelper.LoadElementString(rootNode, "MindSphereDataType", "DOUBLE");
            DataType dataType = (DataType)XmlHelper.LoadElementInt(rootNode, "OriginalDataType", 0);
            // A missing unit defaults to "raw".
            string unit = XmlHelper.LoadElementString(rootNode, "Unit", "raw");
            string comment = XmlHelper.LoadElementString(rootNode, "Comment", string.Empty);
            
            var profileNode = rootNode["Profile"];
            Profile prof = null;
            if (profileNode != null)
                prof = Profile.LoadFromXml(profileNode);

            // The constructor runs SetDataType, so MindSphereDataType is derived again from the
            // loaded OriginalDataType.
            return new ArchiverMindSphereSignal(id, prof, name, dataType, unit, comment)
            {
                MindSphereId = mindSphereId
            };
        }
    }
}
