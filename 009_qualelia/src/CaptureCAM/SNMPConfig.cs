/*
 * Stores SNMP agent settings (enable flag, port, community string, code page and one SNMPv3 user)
 * and serializes them through static SaveToXml and LoadFromXml methods. The password and
 * encryption key pass through Crypt on the way out and back in. LoadFromXml starts from the
 * constructor defaults, so absent elements keep them, and marks the result read-only when asked to
 * or when the Version differs; SaveToXml then writes back the stored raw XML. IsSame reports
 * whether two configs differ in any setting that matters while SNMP is enabled.
 */
using System.ComponentModel;
using System.Xml;
using System.Text;
using qualelia.CaptureCAM.Utility;
using System;
using QualeliaSnmpLib;


namespace qualelia.CaptureCAM
{
    public class SNMPConfig
    {
        /// <summary>
        /// A differing Version element makes LoadFromXml keep the raw XML and mark the result
        /// read-only; because the loader uses this value as the default, a missing element counts
        /// as matching.
        /// </summary>
        const int Version = 1;
        private string savedConfig;
        public QualeliaSnmpUserAccount V3_User;
        public bool Enabled;
        public int PortNr;
        public string CommunityString;
        public int CodePage;

        public bool ReadOnly { get; private set; }


        public SNMPConfig()
        {
            ReadOnly = false;
            savedConfig = string.Empty;
            Enabled = false;
            // These values are the defaults that LoadFromXml keeps for absent elements, except the
            // user, which loading always replaces.
            PortNr = 1616;
            CommunityString = "public";
            V3_User = new QualeliaSnmpUserAccount("public", "12345678", default(QualeliaSnmpAuthenticationAlgorithm), "12345678", default(QualeliaSnmpEncryptionAlgorithm));
            // Defaults to the code page of Encoding.Default on the running platform.
            CodePage = System.Text.Encoding.Default.CodePage;
        }

        /// <summary>
        /// Sets the edit flag.
        /// If the config was never saved to disk, editing is always possible, so call this function to be able to edit the config.
        /// </summary>
        public void EnableEditing()
        {
            this.ReadOnly = false;
        }

        /// <summary>
        /// A read-only config writes back its raw XML, and its current field values are not
        /// written.
        /// </summary>
        public static void SaveToXml(XmlWriter writer, SNMPConfig config)
        {
            if (config.ReadOnly)
            {
                writer.WriteRaw(config.savedConfig);
                return;
            }

            writer.WriteStartElement("SNMPConfig");
            {
                XmlHelper.AddElement(writer, "Version", Version);
                XmlHelper.AddElement(writer, "Enabled", config.Enabled);
                XmlHelper.AddElement(writer, "PortNr", config.PortNr);
                XmlHelper.AddElement(writer, "CodePage", config.CodePage);
                XmlHelper.AddElement(writer, "CommunityString", config.CommunityString);
                writer.WriteStartElement("User");
                {
                    XmlHelper.AddElement(writer, "Username", config.V3_User.Username);
                    // The password and encryption key go through Crypt.Encrypt here, and
                    // LoadFromXml reverses this with Crypt.Decrypt; the two algorithms are stored
                    // as integer enum values.
                    XmlHelper.AddElement(writer, "Password", Crypt.Encrypt(config.V3_User.Password));
                    XmlHelper.AddElement(writer, "EncryptionKey", Crypt.Encrypt(config.V3_User.EncryptionKey));
                    XmlHelper.AddElement(writer, "AuthAlgorithm", (int)config.V3_User.AuthAlgorithm);
                    XmlHelper.AddElement(writer, "EncrAlgorithm", (int)config.V3_User.EncrAlgorithm);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public static SNMPConfig LoadFromXml(XmlNode root, bool bIsReadOnly)
        {
            var config = new SNMPConfig();

            if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", Version) != Version)
            {
                config.ReadOnly = true;
                config.savedConfig = XmlHelper.Serialize(root);
            }

            config.Enabled = XmlHelper.LoadElementBool(root, "Enabled", config.Enabled);
            config.PortNr = XmlHelper.LoadElementInt(root, "PortNr", config.PortNr);
            config.CodePage = XmlHelper.LoadElementInt(root, "CodePage", config.CodePage);
            config.CommunityString = XmlHelper.LoadElementString(root, "CommunityString", config.CommunityString);
            XmlNode user = root["User"];
            // When the User element is absent, the loaded config gets this empty account, not the
            // constructor's default user.
            QualeliaSnmpUserAccount cUser = new QualeliaSnmpUserAccount();
            if (user != null)
            {
                cUser.Username = XmlHelper.LoadElementString(user, "Username");
                cUser.Password = Crypt.Decrypt(XmlHelper.LoadElementString(user, "Password"));
                cUser.EncryptionKey = Crypt.Decrypt(XmlHelper.LoadElementString(user, "EncryptionKey"));
                cUser.AuthAlgorithm = (QualeliaSnmpAuthenticationAlgorithm)XmlHelper.LoadElementInt(user, "AuthAlgorithm");
                cUser.EncrAlgorithm = (QualeliaSnmpEncryptionAlgorithm)XmlHelper.LoadElementInt(user, "EncrAlgorithm");
            }
            config.V3_User = cUser;

            return config;
        }

        public bool IsSame(SNMPConfig config)
        {
            if (config == null)
                return false;

            if (this.Enabled != config.Enabled)
                return false;

            // When both configs are disabled, the other settings are not compared, so two disabled
            // configs with different ports count as the same.
            if (this.Enabled == false)
                return true; //this section is not active...no need for further comparison

            if (this.PortNr != config.PortNr)
                return false;
            if (!this.CommunityString.Equals(config.CommunityString))
                return false;
            if (this.CodePage != config.CodePage)
                return false;

            // These comparisons call Equals on this config's strings, so Username, Password and
            // EncryptionKey must be non-null here.
            if (!this.V3_User.Username.Equals(config.V3_User.Username))
                return false;
            if (!this.V3_User.Password.Equals(config.V3_User.Password))
                return false;
            if (!this.V3_User.EncryptionKey.Equals(config.V3_User.EncryptionKey))
                return false;
            if (this.V3_User.EncrAlgorithm != config.V3_User.EncrAlgorithm)
                return false;
            if (this.V3_User.AuthAlgorithm != config.V3_User.AuthAlgorithm)
                return false;

            return true;
        }
    }
}
