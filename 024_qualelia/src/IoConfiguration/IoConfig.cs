/*
 * Models an I/O configuration and the settings around it: MQTT broker connection settings with XML
 * save and load and a change check, a tree of modules whose analog and digital CSignal arrays are
 * searched by id, by name or by section name, per-module metadata, and e-mail field definitions.
 * CIoConfig owns the module and group arrays. CStructuredModule builds its flat signal arrays from
 * its connectors, so the same CSignal instances are reachable both ways. The settings and e-mail
 * classes persist themselves through XmlHelper, and each load starts from an already initialised
 * object.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using qualelia.Utility;
using qualelia.Certificates;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Holds every option for one MQTT broker connection. The constructor must run first because it
    /// creates both CertificateInfo objects, and SaveToXml and IsSame read their Thumbprint without
    /// a null check.
    /// </summary>
    [Serializable]
    [System.Reflection.Obfuscation]
    public class CMqttConnectorSettings
    {
        /// <summary>
        /// The numeric values are written to XML as plain ints and cast back on load, so the value
        /// of each member must not change.
        /// </summary>
        public enum Qos
        {
            AtMostOnce0 = 0,
            AtLeastOnce1 = 1,
            ExactlyOnce2 = 2
        }

        /// <summary>
        /// The alias members share values with the first three, so they compare equal to them and
        /// convert to the same ints. For example, UsernamePassword == Password and Ssl ==
        /// Certificate both hold.
        /// </summary>
        public enum LoginMode
        {
            None = 0,
            Password = 1,
            Certificate = 2,
            // the names of the MQTT level page
            UsernamePassword = Password,
            ClientCertificate = Certificate,
            // the names of the MQTT link page
            Anonymous = None,
            Ssl = Certificate
        }

        /// <summary>
        /// Sets the defaults that LoadFromXml falls back on: localhost, port 1883, no SSL, a 60
        /// keep alive and a 3000 ms message timeout. Both certificates share the display node. Only
        /// the login certificate also requires a private key.
        /// </summary>
        public CMqttConnectorSettings(ICertificateInfoDisplayNode displayNode)
        {
            BrokerIpAddress = "localhost";
            BrokerPort = 1883;
            UseSSL = false;
            KeepAlive = 60; // default
            MsgTimeoutMs = 3000; // default
            SSLCert = new CertificateInfo(displayNode,
                CertificateRequirement.Valid | CertificateRequirement.Trusted);
            LoginCert = new CertificateInfo(displayNode,
                CertificateRequirement.Valid | CertificateRequirement.PrivateKey | CertificateRequirement.Trusted);
        }

        public string BrokerIpAddress { get; set; }
        public int BrokerPort { get; set; }

        /// <summary>
        /// Joins address and port with a colon. With the defaults this gives "localhost:1883".
        /// </summary>
        public string BrokerVerboseAddress
        {
            get { return BrokerIpAddress + ":" + BrokerPort.ToString(); }
        }

        public string ClientId { get; set; }
        public bool UseSSL { get; set; }
        public Qos QoS { get; set; }

        public bool UseAuthentication { get; set; }
        public bool AuthenticationByCertificate { get; set; }

        /// <summary>
        /// Folds the two flags into one mode and splits it back. Authentication off always reads as
        /// None, whatever AuthenticationByCertificate holds. Setting Password gives
        /// UseAuthentication true and AuthenticationByCertificate false. Setting Certificate sets
        /// both true. Setting None clears both.
        /// </summary>
        public LoginMode AuthenticationMode
        {
            get
            {
                if (!UseAuthentication)
                    return LoginMode.None;
                if (!AuthenticationByCertificate)
                    return LoginMode.Password;
                return LoginMode.Certificate;
            }
            set
            {
                UseAuthentication = value != LoginMode.None;
                AuthenticationByCertificate = value == LoginMode.Certificate;
            }
        }

        public bool PersistentSession { get; set; }

        public string UserName { get; set; }
        public string Password { get; set; }

        public bool LastWillEnable { get; set; }
        public bool LastWillRetain { get; set; }
        public Qos LastWillQoS { get; set; }
        public string LastWillTopic { get; set; }
        public string LastWillMessage { get; set; }

        public bool ConnectMessageEnable { get; set; }
        public bool ConnectMessageRetain { get; set; }
        public Qos ConnectMessageQoS { get; set; }
        public string ConnectMessageTopic { get; set; }
        public string ConnectMessageConnect { get; set; }
        public string ConnectMessageDisconnect { get; set; }

        public string BasicTopicPath { get; set; }

        public int KeepAlive { get; set; }

        public int MsgTimeoutMs { get; set; }

        /// <summary>
        /// SSLCert and LoginCert are non-null after construction. Assigning null here makes
        /// SaveToXml and IsSame throw.
        /// </summary>
        public CertificateInfo SSLCert { get; set; }        // if you want to validate the ssl cert from the broker
        public CertificateInfo LoginCert { get; set; }      // if you want to use certificate authenticating

        /// <summary>
        /// True only when an SSL certificate object exists and its thumbprint is non-empty. UseSSL
        /// alone does not make this true.
        /// </summary>
        public bool UseSSLCert
        {
            get { return (SSLCert != null) && !string.IsNullOrEmpty(SSLCert.Thumbprint); }
        }

        /// <summary>
        /// Yields zero, one or two certificates, the login certificate first. The SSL certificate
        /// is yielded whenever UseSSL is set, even if its thumbprint is empty, so callers may
        /// receive an unselected certificate.
        /// </summary>
        public IEnumerable<ICertificateInfo> GetCertificateInfo()
        {
            if (UseAuthentication && AuthenticationByCertificate)
                yield return LoginCert;
            if (UseSSL)
                yield return SSLCert;
        }

        /// <summary>
        /// Writes one child element per setting. Enum values go out as ints, and certificates go
        /// out as their thumbprints only. The password passes through Crypt.Encrypt before it is
        /// written.
        /// </summary>
        public void SaveToXml(XmlNode pNode, bool bFull)
        {
            XmlHelper.AddElement(pNode, "BrokerIpAddress", BrokerIpAddress);
            XmlHelper.AddElement(pNode, "BrokerPort", BrokerPort);
            XmlHelper.AddElement(pNode, "ClientId", ClientId);
            XmlHelper.AddElement(pNode, "UseSSL", UseSSL);
            XmlHelper.AddElement(pNode, "PersistentSession", PersistentSession);
            XmlHelper.AddElement(pNode, "QoS", (int)QoS);
            XmlHelper.AddElement(pNode, "UseAuthentification", UseAuthentication);
            XmlHelper.AddElement(pNode, "AuthentificationByCertificate", AuthenticationByCertificate);
            // Both certificate objects are dereferenced here, so neither may be null.
            XmlHelper.AddElement(pNode, "LoginCertificate", LoginCert.Thumbprint);
            XmlHelper.AddElement(pNode, "SSLCert", SSLCert.Thumbprint);
            XmlHelper.AddElement(pNode, "UserName", UserName);
            XmlHelper.AddElement(pNode, "Password", Crypt.Encrypt(Password));
            XmlHelper.AddElement(pNode, "LastWillEnable", LastWillEnable);
            XmlHelper.AddElement(pNode, "LastWillRetain", LastWillRetain);
            XmlHelper.AddElement(pNode, "LastWillQoS", (int)LastWillQoS);
            XmlHelper.AddElement(pNode, "LastWillTopic", LastWillTopic);
            XmlHelper.AddElement(pNode, "LastWillMessage", LastWillMessage);
            XmlHelper.AddElement(pNode, "ConnectMessageEnable", ConnectMessageEnable);
            XmlHelper.AddElement(pNode, "ConnectMessageRetain", ConnectMessageRetain);
            XmlHelper.AddElement(pNode, "ConnectMessageQoS", (int)ConnectMessageQoS);
            XmlHelper.AddElement(pNode, "ConnectMessageTopic", ConnectMessageTopic);
            XmlHelper.AddElement(pNode, "ConnectMessageConnect", ConnectMessageConnect);
            XmlHelper.AddElement(pNode, "ConnectMessageDisconnect", ConnectMessageDisconnect);
            XmlHelper.AddElement(pNode, "BasicTopicPath", BasicTopicPath);
            XmlHelper.AddElement(pNode, "KeepAlive", KeepAlive);
            XmlHelper.AddElement(pNode, "MsgTimeoutMs", MsgTimeoutMs);
        }

        /// <summary>
        /// Writes the same elements as the XmlNode overload, plus SSLCertName with the SSL
        /// certificate's display name, which LoadFromXml does not read back.
        /// </summary>
        public void SaveToXml(XmlWriter pNode, bool bFull)
        {
            XmlHelper.AddElement(pNode, "BrokerIpAddress", BrokerIpAddress);
            XmlHelper.AddElement(pNode, "BrokerPort", BrokerPort);
            XmlHelper.AddElement(pNode, "ClientId", ClientId);
            XmlHelper.AddElement(pNode, "UseSSL", UseSSL);
            XmlHelper.AddElement(pNode, "PersistentSession", PersistentSession);
            XmlHelper.AddElement(pNode, "QoS", (int)QoS);
            XmlHelper.AddElement(pNode, "UseAuthentification", UseAuthentication);
            XmlHelper.AddElement(pNode, "AuthentificationByCertificate", AuthenticationByCertificate);
            XmlHelper.AddElement(pNode, "LoginCertificate", LoginCert.Thumbprint);
            XmlHelper.AddElement(pNode, "SSLCert", SSLCert.Thumbprint);
            XmlHelper.AddElement(pNode, "SSLCertName", SSLCert.DisplayName);
            XmlHelper.AddElement(pNode, "UserName", UserName);
            XmlHelper.AddElement(pNode, "Password", Crypt.Encrypt(Password));
            XmlHelper.AddElement(pNode, "LastWillEnable", LastWillEnable);
            XmlHelper.AddElement(pNode, "LastWillRetain", LastWillRetain);
            XmlHelper.AddElement(pNode, "LastWillQoS", (int)LastWillQoS);
            XmlHelper.AddElement(pNode, "LastWillTopic", LastWillTopic);
            XmlHelper.AddElement(pNode, "LastWillMessage", LastWillMessage);
            XmlHelper.AddElement(pNode, "ConnectMessageEnable", ConnectMessageEnable);
            XmlHelper.AddElement(pNode, "ConnectMessageRetain", ConnectMessageRetain);
            XmlHelper.AddElement(pNode, "ConnectMessageQoS", (int)ConnectMessageQoS);
            XmlHelper.AddElement(pNode, "ConnectMessageTopic", ConnectMessageTopic);
            XmlHelper.AddElement(pNode, "ConnectMessageConnect", ConnectMessageConnect);
            XmlHelper.AddElement(pNode, "ConnectMessageDisconnect", ConnectMessageDisconnect);
            XmlHelper.AddElement(pNode, "BasicTopicPath", BasicTopicPath);
            XmlHelper.AddElement(pNode, "KeepAlive", KeepAlive);
            XmlHelper.AddElement(pNode, "MsgTimeoutMs", MsgTimeoutMs);
        }

        /// <summary>
        /// Reads each element, passing the current value as its default, so a fresh object supplies
        /// the constructor defaults. The order matters: BrokerIpAddress and ClientId must both be
        /// loaded before the duplicate check.
        /// </summary>
        public void LoadFromXml(XmlNode pNode, bool bFull, bool bIsArchiver)
        {
            BrokerIpAddress = XmlHelper.LoadElementString(pNode, "BrokerIpAddress", BrokerIpAddress);
            BrokerPort = XmlHelper.LoadElementInt(pNode, "BrokerPort", BrokerPort);
            ClientId = XmlHelper.LoadElementString(pNode, "ClientId", ClientId);
            // A client id the checker rejects for this broker is replaced with the checker's
            // default id, so the loaded ClientId can differ from the one stored in the file.
            if (!MqttIdDuplicatesChecker.Instance.IsValidId(BrokerIpAddress, ClientId, bIsArchiver))
                ClientId = MqttIdDuplicatesChecker.Instance.GetDefaultClientId(BrokerIpAddress, bIsArchiver);
            UseSSL = XmlHelper.LoadElementBool(pNode, "UseSSL", UseSSL);
            PersistentSession = XmlHelper.LoadElementBool(pNode, "PersistentSession", PersistentSession);
            // The int is cast straight to Qos, so a stored value outside 0 to 2 is kept as an
            // unnamed enum value.
            QoS = (Qos)XmlHelper.LoadElementInt(pNode, "QoS", (int)QoS);
            UseAuthentication = XmlHelper.LoadElementBool(pNode, "UseAuthentification", UseAuthentication);
            AuthenticationByCertificate = XmlHelper.LoadElementBool(pNode, "AuthentificationByCertificate",
                AuthenticationByCertificate);
            LoginCert.Thumbprint = XmlHelper.LoadElementString(pNode, "LoginCertificate", LoginCert.Thumbprint);
            SSLCert.Thumbprint = XmlHelper.LoadElementString(pNode, "SSLCert", SSLCert.Thumbprint);
            UserName = XmlHelper.LoadElementString(pNode, "UserName", UserName);
            // The stored text is passed to Crypt.Decrypt, the reverse of the Crypt.Encrypt step in
            // SaveToXml.
            Password = Crypt.Decrypt(XmlHelper.LoadElementString(pNode, "Password", Password));
            LastWillEnable = XmlHelper.LoadElementBool(pNode, "LastWillEnable", LastWillEnable);
            LastWillRetain = XmlHelper.LoadElementBool(pNode, "LastWillRetain", LastWillRetain);
            LastWillQoS = (Qos)XmlHelper.LoadElementInt(pNode, "LastWillQoS", (int)LastWillQoS);
            LastWillTopic = XmlHelper.LoadElementString(pNode, "LastWillTopic", LastWillTopic);
            LastWillMessage = XmlHelper.LoadElementString(pNode, "LastWillMessage", LastWillMessage);
            ConnectMessageEnable = XmlHelper.LoadElementBool(pNode, "ConnectMessageEnable", ConnectMessageEnable);
            ConnectMessageRetain = XmlHelper.LoadElementBool(pNode, "ConnectMessageRetain", ConnectMessageRetain);
            ConnectMessageQoS = (Qos)XmlHelper.LoadElementInt(pNode, "ConnectMessageQoS", (int)ConnectMessageQoS);
            ConnectMessageTopic = XmlHelper.LoadElementString(pNode, "ConnectMessageTopic", ConnectMessageTopic);
            ConnectMessageConnect = XmlHelper.LoadElementString(pNode, "ConnectMessageConnect", ConnectMessageConnect);
            ConnectMessageDisconnect = XmlHelper.LoadElementString(pNode, "ConnectMessageDisconnect",
                ConnectMessageDisconnect);
            BasicTopicPath = XmlHelper.LoadElementString(pNode, "BasicTopicPath", BasicTopicPath);
            KeepAlive = XmlHelper.LoadElementInt(pNode, "KeepAlive", KeepAlive);
            MsgTimeoutMs = XmlHelper.LoadElementInt(pNode, "MsgTimeoutMs", MsgTimeoutMs);
        }

        /// <summary>
        /// Keeps only ASCII letters and digits, then cuts the result to at most 23 characters. For
        /// example, "my-client_01.x" becomes "myclient01x", which is 11 characters and not cut. A
        /// null argument makes Regex.Replace throw ArgumentNullException.
        /// </summary>
        public static string SanitizeId(string sourceId)
        {
            string result = Regex.Replace(sourceId, "[^a-zA-Z0-9]", "");
            if (result.Length > 23)
                result = result.Substring(0, 23);
            return result;
        }

        /// <summary>
        /// Compares field by field and stops at the first difference, so other must not be null.
        /// Credentials count only for the active login mode: user name and password only under
        /// password login, the login thumbprint only under certificate login. The SSL thumbprint is
        /// compared only when this instance's UseSSLCert is true.
        /// </summary>
        public bool IsSame(CMqttConnectorSettings other)
        {
            if (BrokerIpAddress != other.BrokerIpAddress) return false;
            if (BrokerPort != other.BrokerPort) return false;
            if (ClientId != other.ClientId) return false;
            if (UseSSL != other.UseSSL) return false;
            if (PersistentSession != other.PersistentSession) return false;
            if (QoS != other.QoS) return false;
            if (UseAuthentication != other.UseAuthentication) return false;
            if (AuthenticationByCertificate != other.AuthenticationByCertificate) return false;
            if (UseAuthentication)
            {
                if (!AuthenticationByCertificate)
                {
                    if (UserName != other.UserName) return false;
                    if (Password != other.Password) return false;
                }
                else
                {
                    if (LoginCert.Thumbprint != other.LoginCert.Thumbprint) return false;
                }
            }

            if (UseSSLCert)
            {
                if (SSLCert.Thumbprint != other.SSLCert.Thumbprint) return false;
            }

            if (LastWillEnable != other.LastWillEnable) return false;
            if (LastWillRetain != other.LastWillRetain) return false;
            if (LastWillQoS != other.LastWillQoS) return false;
            if (LastWillTopic != other.LastWillTopic) return false;
            if (LastWillMessage != other.LastWillMessage) return false;

            if (ConnectMessageEnable != other.ConnectMessageEnable) return false;
            if (ConnectMessageRetain != other.ConnectMessageRetain) return false;
            if (ConnectMessageQoS != other.ConnectMessageQoS) return false;
            if (ConnectMessageTopic != other.ConnectMessageTopic) return false;
            if (ConnectMessageConnect != other.ConnectMessageConnect) return false;
            if (ConnectMessageDisconnect != other.ConnectMessageDisconnect) return false;

            if (BasicTopicPath != other.BasicTopicPath) return false;
            if (KeepAlive != other.KeepAlive) return false;
            if (MsgTimeoutMs != other.MsgTimeoutMs) return false;

            return true;
        }
    }

    /// <summary>
    /// Holds the module and group arrays of one configuration. It answers lookups and counts by
    /// scanning those arrays in order.
    /// </summary>
    [Serializable]
    public class CIoConfig
    {
        protected CModule[] modules;
        protected CGroup[] groups;
        /// <summary>
        /// A snapshot taken by the constructor. It is not recounted when module signal arrays are
        /// replaced later.
        /// </summary>
        int activeSignals;

        /// <summary>
        /// Empty arrays, not null, so every scanning method works on a default instance and returns
        /// null or zero.
        /// </summary>
        public CIoConfig()
        {
            modules = new CModule[0];
            groups = new CGroup[0];
            activeSignals = 0;
        }

        /// <summary>
        /// The arrays are stored as given, not copied. activeSignals counts only signals marked
        /// Valid.
        /// </summary>
        public CIoConfig(CModule[] modules, CGroup[] groups)
        {
            this.modules = modules;
            this.groups = groups;
            activeSignals = CountSignals(true);
        }

        public CModule[] Modules
        {
            get { return modules; }
        }

        public CGroup[] Groups
        {
            get { return groups; }
        }

        /// <summary>
        /// Null or empty returns null. A string that SignalId.Parse accepts is looked up only by id
        /// and never by name. Any other string is matched by name, ignoring case, across modules in
        /// array order, analog before digital within each module. The first match wins.
        /// </summary>
        public CSignal Search(string id)
        {
            if (id == null || id == string.Empty)
                return null;

            bool bParsed;
            var parsedId = SignalId.Parse(id, out bParsed);
            if (bParsed)
                return Search(parsedId);

            foreach (CModule mod in Modules)
            {
                foreach (CSignal sig in mod.Analog)
                {
                    if (string.Compare(sig.Name, id, true) == 0)
                        return sig;
                }

                foreach (CSignal sig in mod.Digital)
                {
                    if (string.Compare(sig.Name, id, true) == 0)
                        return sig;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the module by number, then scans only the array the id's Digital flag selects,
        /// comparing ids with ==. An unknown module or an id not present returns null.
        /// </summary>
        public CSignal Search(SignalId id)
        {
            CModule mod = GetModule((int)id.ModuleNr);
            if (mod == null)
                return null;
            if (id.Digital)
            {
                for (int i = 0; i < mod.Digital.Length; ++i)
                {
                    CSignal sig = mod.Digital[i];
                    if (sig.Id == id)
                        return sig;
                }
            }
            else
            {
                for (int i = 0; i < mod.Analog.Length; ++i)
                {
                    CSignal sig = mod.Analog[i];
                    if (sig.Id == id)
                        return sig;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first module with that number, or null if none matches.
        /// </summary>
        public CModule GetModule(int modNr)
        {
            return System.Linq.Enumerable.FirstOrDefault<CModule>(modules, m => m.ModuleNr == modNr);
        }

        /// <summary>
        /// Takes only the first signal of each module, preferring analog over digital, and skips
        /// modules with no signals. For example, one module whose first analog timebase is 100 and
        /// another with only digital signals whose first timebase is 50 give 50. With no signals
        /// anywhere the result is 10000.
        /// </summary>
        public int GetMinimumTimebase()
        {
            int minTimebase = int.MaxValue;
            foreach (var m in modules)
            {
                if (m.Analog.Length > 0)
                    minTimebase = Math.Min(minTimebase, m.Analog[0].Timebase);
                else if (m.Digital.Length > 0)
                    minTimebase = Math.Min(minTimebase, m.Digital[0].Timebase);
            }

            if (minTimebase == int.MaxValue)
                minTimebase = 10000;

            return minTimebase;
        }

        /// <summary>
        /// With bOnlyValid false this adds up the array lengths. With it true it counts only
        /// signals whose Valid is set. For example, 3 analog signals with 2 valid and 2 digital
        /// signals with 1 valid give 5 and 3.
        /// </summary>
        public int CountSignals(bool bOnlyValid)
        {
            int num = 0;
            for (int i = 0; i < modules.Length; i++)
            {
                if (!bOnlyValid)
                    num += (modules[i].Analog.Length + modules[i].Digital.Length);
                else
                {
                    for (int j = 0; j < modules[i].Analog.Length; j++)
                        if (modules[i].Analog[j].Valid)
                            num++;
                    for (int j = 0; j < modules[i].Digital.Length; j++)
                        if (modules[i].Digital[j].Valid)
                            num++;
                }
            }

            return num;
        }

        public int ActiveSignals
        {
            get
            {
                return activeSignals;
            }
        }

        /// <summary>
        /// Maps each section name to a SignalId, searching analog signals only. With bRemoveMissing
        /// false, every input gives exactly one output, and unresolved names become
        /// SignalId.Unassigned, so indexes stay aligned. For example, three names where the middle
        /// one fails give [id1, Unassigned, id3], or [id1, id3] when removal is on.
        /// </summary>
        public List<SignalId> ConvertTechnostringSectionNamesToIds(IEnumerable<string> names, bool bRemoveMissing)
        {
            // Pre-sizes the list when the count is known. Any other enumerable is read only once,
            // by the loop.
            List<SignalId> result = (names is ICollection) ?
                new List<SignalId>(((ICollection)names).Count) : new List<SignalId>();

            // Caches the last module found, so consecutive sections with the same module name skip
            // the linear search. A failed lookup leaves it null, so the next section searches
            // again.
            CModule prevMod = null;
            foreach (string section in names)
            {
                bool bWasAdded = false;
                if (!string.IsNullOrEmpty(section))
                {
                    string technoName, signalName;
                    CTechnostringConfig.SplitSectionName(section, out technoName, out signalName);

                    if (prevMod == null || prevMod.Name != technoName)
                        prevMod = System.Linq.Enumerable.FirstOrDefault<CModule>(Modules, m => m.Name == technoName);

                    if (prevMod != null)
                    {
                        // A section with no signal part resolves to the module's first analog
                        // signal. A module with no analog signals gives no id.
                        if (string.IsNullOrEmpty(signalName))
                        {
                            if (prevMod.Analog.Length > 0)
                            {
                                bWasAdded = true;
                                result.Add(prevMod.Analog[0].Id);
                            }
                        }
                        else 
                        {
                            // The signal name must match exactly, including case, and only the
                            // first matching analog signal is used.
                            foreach (var sig in prevMod.Analog)
                            {
                                if (sig.Name == signalName)
                                {
                                    bWasAdded = true;
                                    result.Add(sig.Id);
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!bWasAdded && !bRemoveMissing)
                    result.Add(SignalId.Unassigned);
            }
            return result;
        }
    }

    /// <summary>
    /// Maps module numbers to data id strings.
    /// </summary>
    [Serializable]
    public class CIoMetadata
    {
        public Dictionary<int, string> InspectraDataIds;

        public CIoMetadata()
        {
            InspectraDataIds = new Dictionary<int, string>();
        }
        
        /// <summary>
        /// Returns the stored id for the module, or an empty string when the number has no entry,
        /// so callers never receive null from a missing key.
        /// </summary>
        public string GetDataId(int moduleNr)
        {
            string result = string.Empty;
            if (InspectraDataIds.TryGetValue(moduleNr, out result))
                return result;

            return string.Empty;
        }
    }

    /// <summary>
    /// Holds a module's identity and its two signal arrays. Only the arrays can be replaced after
    /// construction.
    /// </summary>
    [Serializable]
    public class CModule
    {
        protected string name;
        protected int moduleNr;
        protected int imageIndex;
        protected int moduleType;
        protected CSignal[] analog;
        protected CSignal[] digital;

        public CModule(string name, int moduleNr, int imageIndex, int moduleType, CSignal[] analog, CSignal[] digital)
        {
            this.name = name;
            this.moduleNr = moduleNr;
            this.imageIndex = imageIndex;
            this.moduleType = moduleType;
            this.analog = analog;
            this.digital = digital;
        }

        public string Name
        {
            get { return name; }
        }

        public int ModuleNr
        {
            get { return moduleNr; }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
        }

        public int ModuleType
        {
            get { return moduleType; }
        }

        public CSignal[] Analog
        {
            get { return analog; }
            set { analog = value; }
        }

        public CSignal[] Digital
        {
            get { return digital; }
            set { digital = value; }
        }
    }

    /// <summary>
    /// A module whose signals come from its connectors. The base constructor receives null arrays,
    /// which this constructor then fills.
    /// </summary>
    [Serializable]
    public class CStructuredModule : CModule
    {
        protected CConnector[] connectors;

        /// <summary>
        /// Splits every connector's signals by their Digital flag into the inherited analog and
        /// digital arrays, keeping connector order and then signal order. The CSignal instances are
        /// shared with the connectors, not copied. connectors must not be null, since its Length is
        /// read.
        /// </summary>
        public CStructuredModule(string name, int moduleNr, int imageIndex, int moduleType, CConnector[] connectors)
            : base(name, moduleNr, imageIndex, moduleType, null, null)
        {
            this.connectors = connectors;
            List<CSignal> analog = new List<CSignal>();
            List<CSignal> digital = new List<CSignal>();
            for (int i = 0; i < connectors.Length; i++)
            {
                for (int j = 0; j < connectors[i].Signals.Length; j++)
                {
                    CSignal sig = connectors[i].Signals[j];
                    if (sig.Digital)
                        digital.Add(sig);
                    else
                        analog.Add(sig);
                }
            }

            this.analog = analog.ToArray();
            this.digital = digital.ToArray();
        }

        public CConnector[] Connectors
        {
            get { return connectors; }
        }
    }

    /// <summary>
    /// A named connector with its own signal array and the base SignalId it was created with.
    /// </summary>
    [Serializable]
    public class CConnector
    {
        protected string name;
        protected int imageIndex;
        protected CSignal[] signals;
        protected SignalId baseId;

        public CConnector(string name, int imageIndex, CSignal[] signals, SignalId baseId)
        {
            this.name = name;
            this.imageIndex = imageIndex;
            this.signals = signals;
            this.baseId = baseId;
        }

        public string Name
        {
            get { return name; }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
        }

        public SignalId BaseId
        {
            get { return baseId; }
        }

        public CSignal[] Signals
        {
            get { return signals; }
            set { signals = value; }
        }
    }

    /// <summary>
    /// A named signal group. The short constructor leaves Datasources null.
    /// </summary>
    [Serializable]
    public class CGroup
    {
        protected string name;
        protected CSignal[] signals;
        protected bool vector;
        protected List<object> datasources;

        public CGroup(string name, bool vector, CSignal[] signals)
            : this(name, vector, signals, null)
        {
        }

        public CGroup(string name, bool vector, CSignal[] signals, List<object> datasources)
        {
            this.name = name;
            this.vector = vector;
            this.signals = signals;
            this.datasources = datasources;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Returns one of two fixed image indices, chosen only by the vector flag.
        /// </summary>
        public int ImageIndex
        {
            get { return vector ? 112 : 2; }
        }

        public bool Vector
        {
            get { return vector; }
        }

        public List<object> Datasources
        {
            get { return datasources; }
        }

        public CSignal[] Signals
        {
            get { return signals; }
            set { signals = value; }
        }
    }

    /// <summary>
    /// One I/O signal. Its kind comes from its DataType, and it is ordered by SignalId, so sorting
    /// a signal array sorts it by id.
    /// </summary>
    [Serializable]
    public class CSignal : IComparable, IComparable<CSignal>, ISignal
    {
        protected string name;
        protected string unit;
        protected SignalId id;
        protected bool digital;
        protected DataType type;
        protected int timebase;
        protected bool valid;
        protected bool tempDisabled;
        protected string comment1;
        protected string comment2;

        /// <summary>
        /// type must be assigned before the last line, because Digital reads it. If that assignment
        /// moved after the Digital read, the digital field would be computed from the unset default
        /// DataType.
        /// </summary>
        public CSignal(SignalId id, string name, string unit, DataType type, int timebase, bool valid, bool tempDisabled, string comment1, string comment2)
        {
            this.id = id;
            this.name = name;
            this.unit = unit;
            this.timebase = timebase;
            this.valid = valid;
            this.tempDisabled = tempDisabled;
            this.comment1 = comment1;
            this.comment2 = comment2;
            this.type = type;
            digital = Digital;
        }

        public string Name
        {
            get { return name; }
        }

        public string Unit
        {
            get { return unit; }
        }

        public SignalId Id
        {
            get { return id; }
        }

        /// <summary>
        /// Derived from the data type on each call, not from the stored digital field.
        /// </summary>
        public bool Digital
        {
            get { return type.IsDigital(); }
        }

        public bool IsText
        {
            get { return type.IsText(); }
        }

        public bool IsAnalog
        {
            get { return type.IsAnalog(); }
        }

        public virtual bool IsCamera
        {
            get { return false; }
        }

        /// <summary>
        /// Checks digital first, then text. Every other data type falls into the last branch.
        /// Within each branch, an invalid signal gets the alternative index.
        /// </summary>
        public virtual int ImageIndex
        {
            get
            {
                if (Digital)
                {
                    if (!valid)
                        return 228;

                    return 1;
                }
                else if (IsText)
                {
                    if (!valid)
                        return 260;

                    return 46;
                }
                else
                {
                    if (!valid)
                        return 227;

                    return 0;
                }
            }
        }

        public int Timebase
        {
            get { return timebase; }
        }

        public bool Valid
        {
            get { return valid; }
        }

        public bool TempDisabled
        {
            get { return tempDisabled; }
        }

        public string Comment1
        {
            get { return comment1; }
        }

        public string Comment2
        {
            get { return comment2; }
        }

        public DataType DataType
        {
            get { return type; }
        }

        #region IComparable Members

        /// <summary>
        /// The argument must be a CSignal. Any other type fails the cast, and null fails when its
        /// Id is read.
        /// </summary>
        public int CompareTo(object obj)
        {
            CSignal sig = (CSignal)obj;
            return id.CompareTo(sig.Id);
        }

        #endregion

        #region IComparable<CSignal> Members

        public int CompareTo(CSignal obj)
        {
            return id.CompareTo(obj.Id);
        }

        #endregion
    }

    /// <summary>
    /// A signal with a min and max range, stored as given.
    /// </summary>
    [Serializable]
    public class CScaledSignal : CSignal
    {
        protected double min;
        protected double max;

        public CScaledSignal(SignalId id, string name, string unit, DataType type, int timebase, bool valid, bool tempDisabled, string comment1, string comment2, double min, double max)
            : base(id, name, unit, type, timebase, valid, tempDisabled, comment1, comment2)
        {
            this.min = min;
            this.max = max;
        }

        public double Min
        {
            get { return min; }
        }

        public double Max
        {
            get { return max; }
        }
    }

    /// <summary>
    /// A signal tied to a camera on a video server. Note the constructor takes camera before
    /// videoServer.
    /// </summary>
    [Serializable]
    public class CCameraSignal : CSignal
    {
        protected string videoServer;
        protected string camera;

        public CCameraSignal(SignalId id, string name, string unit, DataType type, int timebase, bool valid, bool tempDisabled, string comment1, string comment2, string camera, string videoServer)
            : base(id, name, unit, type, timebase, valid, tempDisabled, comment1, comment2)
        {
            this.videoServer = videoServer;
            this.camera = camera;
        }

        public string VideoServer
        {
            get { return videoServer; }
        }

        public string Camera
        {
            get { return camera; }
        }

        public override bool IsCamera
        {
            get { return true; }
        }

        /// <summary>
        /// Ignores the data type entirely. Only the valid flag picks between the two indices.
        /// </summary>
        public override int ImageIndex
        {
            get
            {
                if (!valid)
                    return 229;

                return 118;
            }
        }
    }

    /// <summary>
    /// One named e-mail field that points at a channel, with a number format and an active flag.
    /// </summary>
    [Serializable]
    public class EmailField
    {
        /// <summary>
        /// Both markers are built from SignalId.Unassigned. The text variant wraps it as "{t:" plus
        /// the id plus "}".
        /// </summary>
        public static string InvalidChannelId = SignalId.Unassigned.ToString();
        public static string InvalidTextChannelId = "{t:" + SignalId.Unassigned.ToString() + "}";

        string name;
        string channel;
        qualelia.Server.Archiver.EventFloatFormat format;
        bool active;
        
        /// <summary>
        /// The defaults are an empty name, the invalid channel marker, a default format and active.
        /// LoadFromXml starts from these.
        /// </summary>
        public EmailField()
        {
            name = "";
            channel = InvalidChannelId;
            format = new qualelia.Server.Archiver.EventFloatFormat();
            active = true;
        }

        /// <summary>
        /// A null name becomes "", and a null or empty channel becomes InvalidChannelId. The format
        /// text is parsed by EventFloatFormat.
        /// </summary>
        public EmailField(string name, string channel, string format, bool active)
        {
            this.name = name ?? "";
            this.channel = (channel == null || channel == string.Empty) ? InvalidChannelId : channel;
            this.format = new qualelia.Server.Archiver.EventFloatFormat(format);
            this.active = active;
        }

        /// <summary>
        /// The clone gets its own EventFloatFormat object, filled from this one through CopyFormat,
        /// rather than sharing this field's reference.
        /// </summary>
        public EmailField Clone()
        {
            EmailField toReturn = new EmailField();
            toReturn.name = this.name;
            toReturn.channel = this.channel;
            toReturn.format.CopyFormat(format);
            toReturn.active = this.active;
            return toReturn;
        }

        public string Name { get => name; set => name = value; }
        public string Channel { get => channel; set => channel = value; }
        public qualelia.Server.Archiver.EventFloatFormat Format { get => format; set => format = value; }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        /// <summary>
        /// Looks only at the name. A field with a channel but no name still counts as empty.
        /// </summary>
        public bool IsEmty()
        {
            return String.IsNullOrEmpty(name);
        }

        /// <summary>
        /// Appends a new Field element under node each call, so calling it twice writes two fields.
        /// Empty name and channel elements are left out, while Format and Active are always
        /// written.
        /// </summary>
        public void SaveToXml(XmlElement node)
        {
            XmlElement child = node.OwnerDocument.CreateElement("Field");
            node.AppendChild(child);
            if (!String.IsNullOrEmpty(name))
                XmlHelper.AddElement(child, "Name", name);
            if (!String.IsNullOrEmpty(channel))
                XmlHelper.AddElement(child, "Channel", channel);
            XmlHelper.AddElement(child, "Format", format.ToString());
            XmlHelper.AddElement(child, "Active", active);
        }

        /// <summary>
        /// Expects the Field element itself. Each read falls back to the default instance's value,
        /// so an omitted Channel becomes InvalidChannelId and an omitted Name stays "".
        /// </summary>
        public static EmailField LoadFromXml(XmlNode node)
        {
            EmailField newField = new EmailField();
            newField.Name = XmlHelper.LoadElementString(node, "Name", newField.Name);
            newField.Channel = XmlHelper.LoadElementString(node, "Channel", newField.Channel);
            newField.Format = new qualelia.Server.Archiver.EventFloatFormat(
                XmlHelper.LoadElementString(node, "Format", newField.Format.ToString()));
            newField.Active = XmlHelper.LoadElementBool(node, "Active", newField.Active);
            return newField;
        }

        /// <summary>
        /// Formats are compared by their ToString text, so two separate format objects with the
        /// same text count as equal.
        /// </summary>
        public bool IsSame(EmailField config)
        {
            if (config == null)
                return false;

            if (Name != config.Name)
                return false;
            if (Channel != config.Channel)
                return false;
            if (Format.ToString() != config.Format.ToString())
                return false;
            if (Active != config.Active)
                return false;

            return true; // no changes found
        }
    }
}
