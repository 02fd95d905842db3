/*
 * Keeps how the browser view chooses what to show: a monitoring type, a base address that may
 * contain braces, its list of placeholders, a directory with a subdirectory flag, and login
 * credentials. Clone copies the values, EqualsNotOverride compares them, and the XML pair writes
 * or reads them as a MonitorSettings element whose Password child passes through CryptHelper. The
 * monitoring type is also kept in the registry through the shared BrowserPlugin.Profiler under
 * BrowserSettings.Section. Every other field is stored only in the XML.
 */
using qualelia.Logging;
using qualelia.View.Utility;
using qualelia.View.Utility.ExtensionMethods;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Xml;

namespace qualelia.Views.WebBrowser
{
    public class BrowserMonitorSettings
    {
        /// <summary>
        /// This is the base address that the constructor uses, and the one LoadFromXml falls back
        /// to when AddressBase is absent.
        /// </summary>
        public const string AddressDefault = "https://www.vendor.example";
        public const string MonitoredDirectoryDefault = "";
        private MonitoringType monitoringType;
        private string addressBase;
        private List<AddressPlaceholder> placeholders;
        private string monitoredDirectory;
        private bool bMonitorSubDirectories = false;
        private string userName;
        private string password;

        /// <summary>
        /// LoadFromRegistry runs after the DynamicAddress assignment, so the stored monitoring type
        /// replaces it, or the enum value 0 does when nothing is stored. The remaining fields start
        /// from fixed defaults.
        /// </summary>
        public BrowserMonitorSettings()
        {
            this.monitoringType = MonitoringType.DynamicAddress;
            LoadFromRegistry();
            this.monitoredDirectory = "";
            this.bMonitorSubDirectories = false;
            AddressBase = AddressDefault;
            placeholders = new List<AddressPlaceholder>();
            userName = String.Empty;
            password = String.Empty;
        }

        public MonitoringType MonitoringType
        {
            get { return monitoringType; }
            set { monitoringType = value; }
        }

        public String AddressBase
        {
            get { return addressBase; }
            set { addressBase = value; }
        }

        public List<AddressPlaceholder> Placeholders
        {
            get { return placeholders; }
            set { placeholders = value; }
        }

        /// <summary>
        /// Returns true as soon as the base address contains any '{'. For example, a base ending in
        /// "?id={0}" gives true and the default address gives false.
        /// </summary>
        public bool DependsOnPlaceholders
        {
            get { return addressBase.Contains("{"); }
        }

        public String MonitoredDirectory
        {
            get { return monitoredDirectory; }
            set { monitoredDirectory = value; }
        }

        public bool MonitoredSubDirectories
        {
            get { return bMonitorSubDirectories; }
            set { bMonitorSubDirectories = value; }
        }

        public String UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public String Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// The constructor of the new instance reads the registry, but every field is then
        /// overwritten from this one. The placeholders are cloned one by one, so the copy's list
        /// shares no AddressPlaceholder objects with this instance.
        /// </summary>
        public BrowserMonitorSettings Clone()
        {
            BrowserMonitorSettings settings = new BrowserMonitorSettings();

            settings.monitoringType = this.MonitoringType;
            settings.MonitoredDirectory = this.MonitoredDirectory;
            settings.MonitoredSubDirectories = this.MonitoredSubDirectories;
            settings.AddressBase = this.AddressBase;
            settings.Placeholders.Clear();
            foreach (var p in placeholders)
                settings.placeholders.Add(p.Clone());
            settings.UserName = this.UserName;
            settings.Password = this.Password;

            return settings;
        }

        /// <summary>
        /// Compares every field, including the plain password. The placeholder list is compared by
        /// position. otherSettings must not be null.
        /// </summary>
        public bool EqualsNotOverride(BrowserMonitorSettings otherSettings)
        {
            if (this.MonitoringType != otherSettings.MonitoringType)
                return false;
            if (this.MonitoredDirectory != otherSettings.MonitoredDirectory)
                return false;
            if (this.MonitoredSubDirectories != otherSettings.MonitoredSubDirectories)
                return false;
            if (this.AddressBase != otherSettings.AddressBase)
                return false;
            if (!EqualAddressPlaceholders(this, otherSettings))
                return false;
            if (this.UserName != otherSettings.UserName)
                return false;
            if (this.Password != otherSettings.Password)
                return false;

            return true;
        }

        /// <summary>
        /// Both lists must have the same length and match index by index, so the same placeholders
        /// in a different order count as different.
        /// </summary>
        public static bool EqualAddressPlaceholders(BrowserMonitorSettings settings, BrowserMonitorSettings otherSettings)
        {
            if (otherSettings.Placeholders.Count != settings.Placeholders.Count)
                return false;

            for (int i = 0; i < settings.Placeholders.Count; i++)
            {
                if (!settings.Placeholders[i].EqualsNotOverride(otherSettings.Placeholders[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Writes MonitoringType as its integer value. The placeholders are nested in a
        /// Placeholders wrapper, which is the layout LoadFromXml looks for.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("MonitorSettings");
            {
                XmlHelper.AddElement(xmlOut, "MonitoringType", (int)this.MonitoringType);
                XmlHelper.AddElement(xmlOut, "MonitoredDirectory", this.MonitoredDirectory);
                XmlHelper.AddElement(xmlOut, "MonitorSubDirectories", this.MonitoredSubDirectories);
                XmlHelper.AddElement(xmlOut, "AddressBase", this.AddressBase);

                xmlOut.WriteStartElement("Placeholders");
                {
                    foreach (var placeholder in placeholders)
                        placeholder.SaveToXml(xmlOut);
                }
                xmlOut.WriteEndElement();

                XmlHelper.AddElement(xmlOut, "UserName", UserName);
                // The password is written only in the form returned by CryptHelper.Encrypt.
                // LoadFromXml passes it back through CryptHelper.Decrypt.
                XmlHelper.AddElement(xmlOut, "Password", CryptHelper.Encrypt(Password));
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// xmlIn is the parent of MonitorSettings. When that child is missing, nothing changes.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlNode node = xmlIn["MonitorSettings"];
            if (node != null)
            {
                monitoringType = (MonitoringType)XmlHelper.LoadElementInt(node, "MonitoringType", 0);
                monitoredDirectory = XmlHelper.LoadElementString(node, "MonitoredDirectory", MonitoredDirectoryDefault);
                bMonitorSubDirectories = XmlHelper.LoadElementBool(node, "MonitorSubDirectories", false);
                // Missing elements fall back to the class constants rather than the current
                // values. UserName and Password are the exceptions and keep their current values.
                addressBase = XmlHelper.LoadElementString(node, "AddressBase", AddressDefault);

                // The list is emptied before reading, so loading replaces the placeholders instead
                // of appending to them. Only direct Placeholder children of Placeholders are read.
                placeholders.Clear();
                XmlNode placeholdersNode = node["Placeholders"];
                if (placeholdersNode != null)
                {
                    var nodes = placeholdersNode.SelectNodes("child::Placeholder");
                    foreach (XmlNode n in nodes)
                        placeholders.Add(AddressPlaceholder.LoadFromXml(n));
                }

                UserName = XmlHelper.LoadElementString(node, "UserName", UserName);
                // When Password is absent, the fallback is the encrypted current password, so the
                // value handed to Decrypt is encrypted either way.
                Password = CryptHelper.Decrypt(XmlHelper.LoadElementString(node, "Password", CryptHelper.Encrypt(Password)));
            }
        }

        /// <summary>
        /// Writes the monitoring type as an integer under the same key that LoadFromRegistry reads,
        /// with 0 as its fallback.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler profiler = BrowserPlugin.Profiler;

            profiler.WriteProfileInt(BrowserSettings.Section, "MonitoringType", (int)monitoringType);
        }

        public void LoadFromRegistry()
        {
            Profiler profiler = BrowserPlugin.Profiler;

            this.MonitoringType = (MonitoringType)profiler.ReadProfileInt(BrowserSettings.Section, "MonitoringType", 0);
        }
    }
}
