using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.Certificates;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// Base configuration of a Kafka archiver level
    /// </summary>
    public abstract class KafkaLevelConfiguration : IArchiverLevelWithBufferConfiguration, ICertifiable
    {

        /// <summary>
        /// Serialized Connection Configuration of the RDKafkaProducer
        /// </summary>
        public KafkaConnectionConfig ConnectionConfig;


        /// <summary>
        /// Data Acknowledgement Mode
        /// </summary>
        public RequiredAcks AckMode;
        
        /// <summary>
        /// Size of one batch to send to the kafka cluster
        /// </summary>
        public int BatchNumMessages;

        /// <summary>
        /// Number of ms to wait before sending a message
        /// </summary>
        public int LingerMs;

        /// <summary>
        /// To send digital channels as float 0, 1
        /// </summary>
        public bool JSONDigitalsAsFloat;

        /// <summary>
        /// Ony send changed data which isn't on the same level as a changed system signal
        /// </summary>
        public bool SendOnlyChanged;

        /// <summary>
        /// Id of this arch level
        /// </summary>
        protected Guid id;

        /// <summary>
        /// <see cref="DataStoreType"/> this <see cref="ArchiverLevelConfiguration"/> is for.
        /// </summary>
        public abstract DataStoreType StoreType { get; }

        /// <summary>Diagnostic command used to query the buffer size</summary>
        public ArchiverDiagCommandType DiagCommand { get; } = ArchiverDiagCommandType.GetKafkaBufferSize;

        /// <summary>Returns default configurations</summary>
        public KafkaLevelConfiguration()
        {
            // These values are the fallbacks used when LoadFromXml finds no matching element.
            Active = true;
            TempDisabled = false;
            Locked = false;
            Name = "Kafka";
        
            // Each new instance gets a fresh Id. LoadFromXml replaces it with the saved Id when
            // one can be parsed.
            id = Guid.NewGuid();
            ConnectionConfig = new KafkaConnectionConfig();
            BatchNumMessages = 10000;
            LingerMs = 0;
            AckMode = RequiredAcks.Leader;
            BufferConfig = new ArchiverBufferConfiguration();
            JSONDigitalsAsFloat = false;
            SendOnlyChanged = false;
            IsVersionCompatible = true;
        }

        #region IArchiverLevelConfiguration implementations
        /// <summary>
        /// enabled/disabled.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// temporarily disabled because of e.g. blocked ups.
        /// </summary>
        public bool TempDisabled { get; set; }
        
        /// <summary>
        /// is locked => won't be logged to msi file
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// Human-readable name
        /// </summary>
        public string Name { get; set; }

        #endregion

        /// <summary>Gets buffer config for this level</summary>
        public ArchiverBufferConfiguration BufferConfig { get; }

        /// <summary>Unique identifier for each archiver level configuration</summary>
        /// <returns></returns>
        public Guid Id
        {
            get => id;
            set => id = value;
        }

        /// <summary>
        /// Saves the configuration into an xml format.
        /// </summary>
        /// <param name="xmlOut">The output stream</param>
        /// <param name="bFull">If full, saves addition info beside the essential (index for display, read-only etc.)</param>
        public virtual void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            // Connection settings are written into the same element as the level fields. Their
            // element names must therefore not collide with Name, Active and the others.
            XmlHelper.AddElement(xmlOut, "Id", Id.ToString());
            XmlHelper.AddElement(xmlOut, "Name", Name);
            XmlHelper.AddElement(xmlOut, "Active", Active);
            XmlHelper.AddElement(xmlOut, "TempDisabled", TempDisabled);
            XmlHelper.AddElement(xmlOut, "Locked", Locked);
            XmlHelper.AddElement(xmlOut, "BatchNumMessages", BatchNumMessages);
            XmlHelper.AddElement(xmlOut, "LingerMs", LingerMs);
            XmlHelper.AddElement(xmlOut, "JSONDigitalsAsFloat", JSONDigitalsAsFloat);
            XmlHelper.AddElement(xmlOut, "SendOnlyChanged", SendOnlyChanged);
            BufferConfig.SaveToXml(xmlOut);

            ConnectionConfig.SaveToXml(xmlOut);
            
            XmlHelper.AddElement(xmlOut, "AckMode", (int) AckMode);
        }

        /// <summary>
        /// Loads configuration from xml format.
        /// </summary>
        /// <param name="archConfig">Required by the recorder workarounds (BufferConfig). Could brake signal-sharing-related configuration integrity.</param>
        /// <param name="levelNode">The XmlNode containing saved configuration.</param>
        public virtual void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            // A missing or unparseable Id produces a new Guid. Such a level gets a different Id
            // each time it is loaded until it is saved again.
            if (!Guid.TryParse(XmlHelper.LoadElementString(levelNode, "Id", ""), out id))
                id = Guid.NewGuid();
            Name = XmlHelper.LoadElementString(levelNode, "Name", Name);
            Active = XmlHelper.LoadElementBool(levelNode, "Active", Active);
            TempDisabled = XmlHelper.LoadElementBool(levelNode, "TempDisabled", TempDisabled);
            Locked = XmlHelper.LoadElementBool(levelNode, "Locked", Locked);
            BatchNumMessages = XmlHelper.LoadElementInt(levelNode, "BatchNumMessages", BatchNumMessages);
            LingerMs = XmlHelper.LoadElementInt(levelNode, "LingerMs", LingerMs);
            // The file version is passed on so the buffer configuration can read older layouts.
            BufferConfig.LoadFromXml(levelNode, version);
            JSONDigitalsAsFloat = XmlHelper.LoadElementBool(levelNode, "JSONDigitalsAsFloat", JSONDigitalsAsFloat);
            SendOnlyChanged = XmlHelper.LoadElementBool(levelNode, "SendOnlyChanged", SendOnlyChanged);

            // The connection reads from the same node as the level, matching how SaveToXml writes
            // it inline.
            ConnectionConfig.LoadFromXml(levelNode);
            AckMode = (RequiredAcks)XmlHelper.LoadElementInt(levelNode, "AckMode", (int) AckMode);
        }

        /// <summary>
        /// Compares this to another <see cref="KafkaLevelConfiguration"/>
        /// </summary>
        /// <param name="level">the other level configuration.</param>
        /// <returns>True, if all members have the same value.</returns>
        public virtual bool IsSame(KafkaLevelConfiguration level)
        {
            // TempDisabled and Id are not compared, so two levels that differ only in these count
            // as the same.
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
            if (!ConnectionConfig.Equals(level.ConnectionConfig))
                return false;
            if (BatchNumMessages != level.BatchNumMessages)
                return false;
            if (LingerMs != level.LingerMs)
                return false;
            if (!BufferConfig.IsSame(level.BufferConfig))
                return false;
            if (JSONDigitalsAsFloat != level.JSONDigitalsAsFloat)
                return false;
            if (SendOnlyChanged != level.SendOnlyChanged)
                return false;
            if (AckMode != level.AckMode)
                return false;

            return true;
        }

        /// <summary>
        /// Gets the lowest version number that supports this configuration
        /// </summary>
        /// <param name="bLoading"></param>
        /// <returns></returns>
        public virtual int GetVersionCompatibilityNumber(bool bLoading)
        {
            // The connection requirement is the starting point. Level features are then merged in
            // through VersionCompatibility.UpdateNumber.
            int number = ConnectionConfig.GetVersionCompatibilityNumber(bLoading);
            if (SendOnlyChanged)
                number = VersionCompatibility.UpdateNumber(number, 7, 3, 0);
            // When loading, the JSONDigitalsAsFloat check is skipped and 7.1.5 is always merged
            // in.
            if (bLoading)
                return VersionCompatibility.UpdateNumber(number, 7,1,5);
            else
            if (!JSONDigitalsAsFloat)
                number = VersionCompatibility.UpdateNumber(number, 7, 1, 5);

            return number;
        }

        #region ICertifiable Implementation

        /// <inheritdoc/>
        public IEnumerable<ICertifiable> GetCertifiableChildItems() => Enumerable.Empty<ICertifiable>();

        /// <inheritdoc/>
        public IEnumerable<ICertificateInfo> GetCertificateInfo()
        {
            // Certificates are reported only for SSL and SASL_SSL. Entries with an empty
            // thumbprint are skipped, so plaintext connections yield nothing.
            if (ConnectionConfig.ClusterSecurity.SecurityType == KafkaSecurityType.SSL || ConnectionConfig.ClusterSecurity.SecurityType == KafkaSecurityType.SASL_SSL)
            {
                if (!string.IsNullOrEmpty(ConnectionConfig.ClusterSecurity.SSLConfig.CACert.Thumbprint))
                    yield return new KafkaSslCertificateInfo(ConnectionConfig.ClusterSecurity.SSLConfig.CACert, Name);

                if (!string.IsNullOrEmpty(ConnectionConfig.ClusterSecurity.SSLConfig.ClientCert.Thumbprint))
                    yield return new KafkaSslCertificateInfo(ConnectionConfig.ClusterSecurity.SSLConfig.ClientCert, Name);
            }
            
            // The schema registry is checked independently, so one level can report up to four
            // certificates.
            if (ConnectionConfig.SchemaRegistrySecurity.SecurityType == KafkaSecurityType.SSL || ConnectionConfig.SchemaRegistrySecurity.SecurityType == KafkaSecurityType.SASL_SSL)
            {
                if (!string.IsNullOrEmpty(ConnectionConfig.SchemaRegistrySecurity.SSLConfig.CACert.Thumbprint))
                    yield return new KafkaSslCertificateInfo(ConnectionConfig.SchemaRegistrySecurity.SSLConfig.CACert, Name);

                if (!string.IsNullOrEmpty(ConnectionConfig.SchemaRegistrySecurity.SSLConfig.ClientCert.Thumbprint))
                    yield return new KafkaSslCertificateInfo(ConnectionConfig.SchemaRegistrySecurity.SSLConfig.ClientCert, Name);
            }
        }

        /// <inheritdoc/>
        public abstract void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig);

        /// <inheritdoc/>
        public abstract bool AreProfilesTheSame(KafkaLevelConfiguration topic);

        /// <inheritdoc/>
        public string DisplayName => Name;

        /// <summary>
        /// Indicates if this configuration is compatible version with the current version.
        /// </summary>
        public bool IsVersionCompatible { get; set; }

        #endregion
    }
}
