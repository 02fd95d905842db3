/*
 * Connection settings for one server: address, port, credentials and a secure flag. They are
 * persisted as XML elements, with the password stored DPAPI-encrypted under the local-machine key.
 * EncryptedPassword converts between the plain Password and its encrypted form, and SaveToXml and
 * LoadFromXml both go through it. Loading passes each current value as the fallback, so elements
 * missing from the XML leave the fields unchanged. ToString builds a lower-cased key from the
 * address, port, user and a password hash.
 */
using System;
using System.Xml;
using qualelia.Utility;

namespace qualelia.Client
{
    [Serializable]
    public class ServerInfo
    {
        public String Address;//server ip
        public int PortNr;//serverport
        public bool UseCurrentWindowsUser;//"use current windows user" checkbox checked
        public String UserName;//user name, "admin" when not specified in project
        public String Password;
        public bool Secure;

        /// <summary>
        /// By default this points at the local machine name on the default server port.
        /// </summary>
        public ServerInfo()
            : this(System.Environment.MachineName, PdaCommDefaultSettings.ServerPort)
        {
        }

        public ServerInfo(String address, int portNr)
        {
            Address = address;
            PortNr = portNr;
            UseCurrentWindowsUser = false;
            UserName = cytaRioUser.Admin.UserName;
            Password = "";
            Secure = true;
        }

        /// <summary>
        /// A server counts as configured only when an address is set; null or empty disables it.
        /// </summary>
        public bool Enabled
        {
            get { return !String.IsNullOrEmpty(Address); }
        }

        public string EncryptedPassword
        {
            // The value is encrypted afresh on each read. Because the key is LocalMachine, it can
            // normally only be decrypted on the same machine.
            get { return DPAPI.Encrypt(DPAPI.KeyType.LocalMachine, Password); }
            set
            {
                try
                {
                    // If decryption fails, for example when settings are moved to another machine,
                    // the password is reset to empty rather than throwing.
                    Password = DPAPI.Decrypt(value);
                }
                catch (Exception)
                {
                    //system has changed, so decrypt won't work. set password to empty
                    Password = "";
                }
            }
        }

		public override string ToString()
		{
            // Example: address "Srv1", port 8080, user "Bob" and no password produce
            // "srv1;8080;bob".
            string result = Address.ToLower() + ";" + PortNr.ToString();
            if (UseCurrentWindowsUser)
                result += ";currentwindowsuser";
            else
            {
                if (!string.IsNullOrEmpty(UserName))
                    result += ";" + UserName.ToLower();
                else
                    result += ";admin";
                if (!string.IsNullOrEmpty(Password))
                    result += ";" + Password.GetHashCode().ToString();
            }
            return result;
		}

        internal void SaveToXml(XmlWriter writer)
        {
            XmlHelper.AddElement(writer, "Address", Address);
            XmlHelper.AddElement(writer, "PortNr", PortNr);
            XmlHelper.AddElement(writer, "Secure", Secure);
            XmlHelper.AddElement(writer, "UseCurrentWindowsUser", UseCurrentWindowsUser);
            XmlHelper.AddElement(writer, "UserName", UserName);
            XmlHelper.AddElement(writer, "Password", EncryptedPassword);
        }

        internal void LoadFromXml(XmlNode rootNode)
        {
            Address = XmlHelper.LoadElementString(rootNode, "Address", Address);
            PortNr = XmlHelper.LoadElementInt(rootNode, "PortNr", PortNr);
            Secure = XmlHelper.LoadElementBool(rootNode, "Secure", Secure);
            UseCurrentWindowsUser = XmlHelper.LoadElementBool(rootNode, "UseCurrentWindowsUser", UseCurrentWindowsUser);
            UserName = XmlHelper.LoadElementString(rootNode, "UserName", UserName);
            // The fallback is the current password encrypted, which then decrypts back to the
            // current value when the element is absent.
            EncryptedPassword = XmlHelper.LoadElementString(rootNode, "Password", EncryptedPassword);
        }
    }
}
