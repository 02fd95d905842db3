/*
 * Holds the settings for reaching a Kafka or Event Hub cluster and its optional schema registry,
 * writes them as child elements into whatever element the caller has open, and reads them back
 * over the current values so that each missing element keeps its present value. The constructor
 * supplies the values that loading falls back on, so a config should be built with it before
 * LoadFromXml is called. Equals compares every field, including both security settings and the
 * expert parameter pairs. GetVersionCompatibilityNumber derives the lowest version number able to
 * handle the settings in use.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Certificates;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// Class containing configuration for connecting to a Kafka Server
    /// </summary>
    [Serializable]
    public class KafkaConnectionConfig : IEquatable<KafkaConnectionConfig>
    {
        /// <summary>
        /// Default address for Kafka
        /// </summary>
        public const string DefaultClusterAddress_Kafka = "localhost:9092";
        /// <summary>
        /// Default address for Event Hub
        /// </summary>
        public const string DefaultClusterAddress_EventHub = "";

        /// <summary>
        /// Certificate for Azure Event Hub
        /// </summary>
        public const string DefaultEventHubCertificate = "DF3C24F9BFD666761B268073FE06D1CC8D4F82A4";


        /// <summary>
        /// Identifier of the configuration
        /// </summary>
        public string Identifier;
        /// <summary>
        /// Type of the cluster
        /// </summary>
        public KafkaClusterType ClusterType;
        /// <summary>
        /// Security settings for the connection to the kafka cluster
        /// </summary>
        public KafkaSecurityConfiguration ClusterSecurity;

        /// <summary>
        /// Address of the cluster
        /// </summary>
        public string ClusterAddress;

        /// <summary>
        /// Timeout when receiving a message from Kafka
        /// </summary>
        public int MsgTimeoutMs;

        /// <summary>
        /// Use a separate schema registry
        /// </summary>
        public bool UseSchemaRegistry;
        /// <summary>
        /// Address of the schema registry (not needed for Event Hub)
        /// </summary>
        public string SchemaRegistryAddress;
        /// <summary>
        /// Security settings for the connection to the schema registry
        /// </summary>
        public KafkaSecurityConfiguration SchemaRegistrySecurity;

        /// <summary>
        /// Collection of expert parameters for the librdkafka
        /// </summary>
        public Dictionary<string, string> ExpertParams;


        /// <summary>
        /// Create default configuration
        /// </summary>
        public KafkaConnectionConfig()
        {
            // These values act as the fallbacks for LoadFromXml, since every load call there
            // passes the current field as its default.
            Identifier = "";
            ClusterType = KafkaClusterType.Kafka;
            ClusterSecurity = new KafkaSecurityConfiguration();
            ClusterAddress = DefaultClusterAddress_Kafka;
            MsgTimeoutMs = 30000;

            // The registry is off by default but keeps an address; on a Kafka cluster that
            // combination makes GetVersionCompatibilityNumber return 7.3.5.
            UseSchemaRegistry = false;
            SchemaRegistryAddress = "http://localhost:8081";
            SchemaRegistrySecurity = new KafkaSecurityConfiguration();

            ExpertParams = new Dictionary<string, string>();
        }

        /// <summary>
        /// Serialize the settings to XML
        /// </summary>
        /// <param name="xmlOut"></param>
        public void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Identifier", Identifier);
            XmlHelper.AddElement(xmlOut, "ClusterType", (int) ClusterType);
            // Each security block is nested in its own named element so that LoadFromXml can find
            // it by name under the same node.
            xmlOut.WriteStartElement("ClusterSecurity");
            ClusterSecurity.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            XmlHelper.AddElement(xmlOut, "ClusterAddress", ClusterAddress);
            XmlHelper.AddElement(xmlOut, "UseSchemaRegistry", UseSchemaRegistry);
            XmlHelper.AddElement(xmlOut, "SchemaRegistryAddress", SchemaRegistryAddress);
            XmlHelper.AddElement(xmlOut, "MsgTimeoutMs", MsgTimeoutMs);
            xmlOut.WriteStartElement("SchemaRegistrySecurity");
            SchemaRegistrySecurity.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("ExpertParameters");
            // Each parameter becomes a Param element with the key in a Name attribute and the
            // value as its text, which is the shape LoadFromXml reads back.
            foreach (var p in ExpertParams)
            {
                xmlOut.WriteStartElement("Param");
                xmlOut.WriteAttributeString("Name", p.Key);
                xmlOut.WriteValue(p.Value);
                xmlOut.WriteEndElement();
            }

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Deserialize the settings from XML
        /// </summary>
        /// <param name="xmlNode"></param>
        public void LoadFromXml(XmlNode xmlNode)
        {
            Identifier = XmlHelper.LoadElementString(xmlNode, "Identifier", Identifier);
            // The cluster type is stored as its integer value, so renumbering KafkaClusterType
            // would change how saved files load.
            ClusterType = (KafkaClusterType) XmlHelper.LoadElementInt(xmlNode, "ClusterType", (int) ClusterType);

            var clusterSecurityNode = xmlNode["ClusterSecurity"];
            // Only an existing element is read; otherwise the security object built in the
            // constructor keeps its settings.
            if (clusterSecurityNode != null)
                ClusterSecurity.LoadFromXml(xmlNode["ClusterSecurity"]);
            ClusterAddress = XmlHelper.LoadElementString(xmlNode, "ClusterAddress", ClusterAddress);
            SchemaRegistryAddress = XmlHelper.LoadElementString(xmlNode, "SchemaRegistryAddress", SchemaRegistryAddress);
            // This must run after SchemaRegistryAddress is loaded: when the UseSchemaRegistry
            // element is missing, the registry counts as in use exactly when an address is
            // present, so a file with an address but no flag turns the registry on.
            UseSchemaRegistry = XmlHelper.LoadElementBool(xmlNode, "UseSchemaRegistry",
                !string.IsNullOrEmpty(SchemaRegistryAddress));
            MsgTimeoutMs = XmlHelper.LoadElementInt(xmlNode, "MsgTimeoutMs", MsgTimeoutMs);
            var schemaRegistryNode = xmlNode["SchemaRegistrySecurity"];
            if (schemaRegistryNode != null)
                SchemaRegistrySecurity.LoadFromXml(xmlNode["SchemaRegistrySecurity"]);

            // An Event Hub config loaded with no CA thumbprint gets DefaultEventHubCertificate
            // filled in, so the default need not be saved; a thumbprint that is already set is
            // left as it is.
            if (ClusterType == KafkaClusterType.EventHub &&
                string.IsNullOrEmpty(ClusterSecurity.SSLConfig.CACert.Thumbprint))
            {
                ClusterSecurity.SSLConfig.CACert.Thumbprint = DefaultEventHubCertificate;
            }

            var exParamsNode = xmlNode["ExpertParameters"];
            if (exParamsNode != null)
            {
                foreach (var node in exParamsNode.ChildNodes)
                {
                    // ChildNodes is non-generic, so the loop yields object; the pattern match
                    // takes XmlNode items and skips anything else.
                    if (!(node is XmlNode n))
                        continue;
                    var key = XmlHelper.LoadAttributeString(n, "Name", "");
                    var value = n.InnerText;
                    // Entries with a missing or empty Name attribute are dropped, and a repeated
                    // name overwrites the earlier value, so the last one wins.
                    if (!string.IsNullOrEmpty(key))
                        ExpertParams[key] = value;
                }
            }
        }

        /// <summary>
        /// Equals override
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(KafkaConnectionConfig other)
        {
            if (Identifier != other.Identifier)
                return false;
            if (ClusterType != other.ClusterType)
                return false;
            if (UseSchemaRegistry != other.UseSchemaRegistry)
                return false;
            if (ClusterAddress != other.ClusterAddress)
                return false;
            if (!ClusterSecurity.Equals(other.ClusterSecurity))
                return false;
            if (SchemaRegistryAddress != other.SchemaRegistryAddress)
                return false;
            if (!SchemaRegistrySecurity.Equals(other.SchemaRegistrySecurity))
                return false;
            if (MsgTimeoutMs != other.MsgTimeoutMs)
                return false;
            // Equal counts plus every key found in the other dictionary with an equal string value
            // means both hold the same pairs, whatever their order.
            if (ExpertParams.Count != other.ExpertParams.Count)
                return false;
            foreach (var kvp in ExpertParams)
            {
                if (!other.ExpertParams.TryGetValue(kvp.Key, out var otherVal))
                    return false;
                if (kvp.Value != otherVal)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the lowest version number that supports this configuration
        /// </summary>
        /// <param name="bLoading"></param>
        /// <returns></returns>
        public int GetVersionCompatibilityNumber(bool bLoading)
        {
            // When loading, the result is 7.3.5 whatever the settings are.
            if (bLoading)
                return VersionCompatibility.CreateNumber(7,3,5);
            // Otherwise the checks run from the highest version to the lowest and return the first
            // match, so the order of these branches decides the result.
            if (ClusterType == KafkaClusterType.EventHub)
            {
                // Because && binds tighter than ||, this returns 7.3.4 either when a thumbprint
                // other than the default is set or when verification is off; for example,
                // verification off with the default thumbprint still gives 7.3.4.
                if (!string.IsNullOrEmpty(ClusterSecurity.SSLConfig.CACert.Thumbprint) &&
                    ClusterSecurity.SSLConfig.CACert.Thumbprint != DefaultEventHubCertificate ||
                    !ClusterSecurity.SSLConfig.EnableVerification)
                    return VersionCompatibility.CreateNumber(7,3,4);
            } else if (ClusterType == KafkaClusterType.Kafka)
            {
                // The registry off with an address kept, as the constructor's defaults give,
                // yields 7.3.5; read without the UseSchemaRegistry element, that address alone
                // would switch the registry on.
                if(!UseSchemaRegistry && !string.IsNullOrEmpty(SchemaRegistryAddress))
                    return VersionCompatibility.CreateNumber(7,3,5);


                if (ClusterSecurity.SecurityType != KafkaSecurityType.Plaintext ||
                     SchemaRegistrySecurity.SecurityType != KafkaSecurityType.Plaintext)
                    return VersionCompatibility.CreateNumber(7,3,4);

                // With plaintext on both sides, a non-empty address gives 7.1.0; an empty address
                // falls through to 7.0.1.
                if (!string.IsNullOrEmpty(SchemaRegistryAddress))
                    return VersionCompatibility.CreateNumber(7, 1, 0);
            }
            // This is reached by an Event Hub config with verification on and no custom
            // thumbprint, and by any other cluster type.
            return VersionCompatibility.CreateNumber(7,0,1); //baseline
        }
    }
}
