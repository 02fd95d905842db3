/*
 * Abstract base for HD store levels. It sets defaults and holds the shared flags, level id,
 * timeout, conflict choice, server connection and buffer settings, and it writes them to and reads
 * them from a level XML node. Derived levels supply StoreType and UpdateProcessingStats and extend
 * SaveToXml, LoadFromXml and IsSame, calling the base version first so the shared elements sit in
 * the same node as their own. The password is encrypted on save and decrypted on load.
 */
using System;
using System.Xml;
using qualelia.Utility;
using qualelia.IoConfiguration;

namespace qualelia.Server.Archiver
{
    [Serializable()]
    public abstract class HDArchiverLevelConfiguration : IArchiverLevelWithBufferConfiguration, IArchiverLevelConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HDArchiverLevelConfiguration()
        {
            Active = true;
            TempDisabled = false;
            Locked = false;
            Name = "HD";
            defaultSolution = 0;
            DefaultTimeout = 180;
            // Each new level gets a fresh random OriginId; LoadFromXml replaces it only when the
            // node holds a readable id.
            originId = Guid.NewGuid();
            HDStoreServerAddress = "";
            // Default port, used when a loaded node has no HDStoreServerPort element.
            HDStoreServerPort = 9180;
            HDStoreName = "";
            HDUserName = "";
            HDPassword = "";
            IsVersionCompatible = true;
            BufferConfig = new ArchiverBufferConfiguration();
        }

        public abstract DataStoreType StoreType { get; }

        public bool Active { get; set; }
        public bool TempDisabled { get; set; }
        public bool Locked { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The default solution to select when there is a conflict. 0 = new, 1 = old, 2 = merge
        /// </summary>
        public int DefaultSolution
        {
            get { return defaultSolution; }
            // Values outside 0 to 2 fall back to 0; for example, 5 or -1 become 0 while 2 stays 2.
            // LoadFromXml sets this property, so stored values are checked too.
            set { defaultSolution = value < 0 || value > 2 ? 0 : value; }
        }

        /// <summary>
        /// The unique id of this level.
        /// </summary>
        public Guid OriginId
        {
            get { return originId; }
            set { originId = value; }
        }

        /// <summary>
        /// The buffer config
        /// </summary>
        public ArchiverBufferConfiguration BufferConfig { get; }

        /// <summary>
        /// The id of this level, same as the origin id.
        /// </summary>
        public Guid Id
        {
            // Same value as OriginId, so changing OriginId also changes Id.
            get { return originId; }
        }

        /// <summary>
        /// Gets the type of diag command that can be sent to get level properties
        /// </summary>
        public virtual ArchiverDiagCommandType DiagCommand { get; } = ArchiverDiagCommandType.GetHdBufferSize;

        /// <summary>
        /// Updates the processing statistics with the signals of this level
        /// </summary>
        public abstract void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig);

        //------------old variables--------------
        private int defaultSolution;
        private Guid originId;

        //--------------server store info
        public string HDStoreServerAddress;
        public int HDStoreServerPort;
        public string HDStoreName;
        public string HDUserName;
        public string HDPassword;
        public int DefaultTimeout;

        /// <summary>
        /// Saves this configuration to the xmlfile (into the levels node)
        /// </summary>
        public virtual void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            XmlHelper.AddElement(xmlOut, "Name", Name);
            XmlHelper.AddElement(xmlOut, "Active", Active);
            XmlHelper.AddElement(xmlOut, "TempDisabled", TempDisabled);
            XmlHelper.AddElement(xmlOut, "Locked", Locked);
            // Written in the Guid string form, which LoadFromXml parses back with the Guid
            // constructor.
            XmlHelper.AddElement(xmlOut, "OriginId", originId.ToString());

            XmlHelper.AddElement(xmlOut, "DefaultTimeout", DefaultTimeout);
            XmlHelper.AddElement(xmlOut, "DefaultSolution", DefaultSolution);

            XmlHelper.AddElement(xmlOut, "HDStoreServerAddress", HDStoreServerAddress);
            XmlHelper.AddElement(xmlOut, "HDStoreServerPort", HDStoreServerPort);
            XmlHelper.AddElement(xmlOut, "HDStoreName", HDStoreName);
            XmlHelper.AddElement(xmlOut, "HDUserName", HDUserName);
            // A null password is saved as an encrypted empty string.
            XmlHelper.AddElement(xmlOut, "HDPassword", Crypt.Encrypt(HDPassword ?? ""));
            BufferConfig.SaveToXml(xmlOut);
        }

        /// <summary>
        /// loads this config from the given xml node
        /// </summary>
        public virtual void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            // Each element falls back to the current value when absent, so a partial node keeps
            // the constructor defaults.
            Name = XmlHelper.LoadElementString(levelNode, "Name", Name);
            Active = XmlHelper.LoadElementBool(levelNode, "Active", Active);
            TempDisabled = XmlHelper.LoadElementBool(levelNode, "TempDisabled", TempDisabled);
            Locked = XmlHelper.LoadElementBool(levelNode, "Locked", Locked);

            DefaultTimeout = XmlHelper.LoadElementInt(levelNode, "DefaultTimeout", DefaultTimeout);
            // Goes through the property, so an out-of-range stored value loads as 0.
            DefaultSolution = XmlHelper.LoadElementInt(levelNode, "DefaultSolution", DefaultSolution);

            try
            {
                // A missing element yields the current id string and keeps that id. An unparsable
                // one throws, is caught, and also leaves the current id.
                originId = new Guid(XmlHelper.LoadElementString(levelNode, "OriginId", originId.ToString()));
            }
            catch (Exception) { } //cannot have existed before...

            HDStoreServerAddress = XmlHelper.LoadElementString(levelNode, "HDStoreServerAddress", HDStoreServerAddress);
            HDStoreServerPort = XmlHelper.LoadElementInt(levelNode, "HDStoreServerPort", HDStoreServerPort);
            HDStoreName = XmlHelper.LoadElementString(levelNode, "HDStoreName", HDStoreName);
            HDUserName = XmlHelper.LoadElementString(levelNode, "HDUserName", HDUserName);
            // The fallback is the encrypted current password, so a missing element decrypts back
            // to the current value; a null result becomes an empty string.
            HDPassword = Crypt.Decrypt(XmlHelper.LoadElementString(levelNode, "HDPassword", Crypt.Encrypt(HDPassword))) ?? "";

            // Buffer settings load last from the same level node, matching their place at the end
            // of SaveToXml.
            BufferConfig.LoadFromXml(levelNode, version);
        }

        public virtual void ConvertTechnostrings(ConvertTechnostringFunc convert)
        { }

        #region IsSame
        /// <summary>
        /// Compares store type, flags, timeout, conflict choice, server settings and buffer
        /// settings. TempDisabled and OriginId are not compared, so two levels that differ only in
        /// those count as the same. Null and empty passwords are treated as equal.
        /// </summary>
        public virtual bool IsSame(HDArchiverLevelConfiguration level)
        {
            if (level == null)
                return false;
            if (StoreType != level.StoreType)
                return false;
            if (Name != level.Name)
                return false;
            if (Active != level.Active)
                return false;
            if (Locked != level.Locked)
                return false;
            if (DefaultTimeout != level.DefaultTimeout)
                return false;
            if (DefaultSolution != level.DefaultSolution)
                return false;
            if (HDStoreServerAddress != level.HDStoreServerAddress)
                return false;
            if (HDStoreServerPort != level.HDStoreServerPort)
                return false;
            if (HDStoreName != level.HDStoreName)
                return false;
            if (HDUserName != level.HDUserName)
                return false;
            if ((HDPassword ?? "") != (level.HDPassword ?? ""))
                return false;
            if (!BufferConfig.IsSame(level.BufferConfig))
                return false;
            return true;
        }
        #endregion

        #region version compatibility
        /// <summary>
        /// Returns the same number whether bLoading is true or false; derived levels may override
        /// it.
        /// </summary>
        internal virtual int GetVersionCompatibilityNumber(bool bLoading)
        {
            return VersionCompatibility.CreateNumber(7, 0, 1); // can load v7.0.1 configs and is self compatible
        }

        public bool IsVersionCompatible { get; set; }

        #endregion
    }

    /// <summary>
    /// stores some Conflict and timout information
    /// </summary>
    public class HDConflictEventArgs : EventArgs
    {
        /// <summary>
        /// Carries a conflict list of any type together with a timeout in seconds.
        /// </summary>
        public HDConflictEventArgs(object conflictList, int secTimeout)
        {
            ConflictList = conflictList;
            SecTimeout = secTimeout;
        }

        public object ConflictList;
        public int SecTimeout;
    }
}
