/*
 * Configures an HD level that records by length, holding a clamped maximum speed and a list of
 * measuring locations. SaveToXml and LoadFromXml extend the base level node with the speed and one
 * ML element per location. IsSame, UpdateProcessingStats and ConvertTechnostrings pass through to
 * each location in turn.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    [Serializable()]
    public class HDLengthArchiverLevelConfiguration : HDArchiverLevelConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HDLengthArchiverLevelConfiguration()
        {
            MaxSpeed   = 100;
            MLs        = new List<HDMeasuringLocation>();
        }

        /// <summary>
        /// The used data store type
        /// </summary>
        public override DataStoreType StoreType { get { return DataStoreType.HdLength; } }

        protected float maxSpeed;
        /// <summary>
        /// Maximum speed for the measuring locations of this level
        /// </summary>
        public float MaxSpeed
        {
            get { return maxSpeed; }
            // Clamped to the range 1 to 1000; for example, 0 becomes 1 and 1500 becomes 1000. Both
            // the constructor and LoadFromXml go through this setter.
            set { maxSpeed = Math.Max(1, Math.Min(1000, value)); }
        }
        /// <summary>
        /// A list with the measuring locations on this level
        /// </summary>
        public List<HDMeasuringLocation> MLs;

        /// <summary>
        /// Saves this configuration to the xmlfile (into the levels node)
        /// </summary>
        public override void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            base.SaveToXml(xmlOut, bFull);
            XmlHelper.AddElement(xmlOut, "MaxSpeed", MaxSpeed);
            xmlOut.WriteStartElement("MLs");
            // The Count attribute is written, but LoadFromXml does not read it; it loads every
            // child node of MLs instead.
            xmlOut.WriteAttributeString("Count", MLs.Count.ToString());
            foreach (var ml in MLs)
            {
                xmlOut.WriteStartElement("ML");
                ml.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// loads this config from the given xml node
        /// </summary>
        public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            base.LoadFromXml(archConfig, levelNode, version);
            MaxSpeed = (float)XmlHelper.LoadElementDouble(levelNode, "MaxSpeed", MaxSpeed);
            // Without an MLs element, the location list is left as it is.
            XmlNode MLsNode = levelNode["MLs"];
            if (MLsNode == null)
                return;
            // Each child becomes a new location appended to MLs, so loading into a fresh object
            // gives exactly the saved locations in their saved order.
            foreach (XmlNode MLNode in MLsNode.ChildNodes)
            {
                var saveMl = new HDMeasuringLocation();
                saveMl.LoadFromXml(archConfig, MLNode);
                MLs.Add(saveMl);
            }
        }

        public override bool IsSame(HDArchiverLevelConfiguration level)
        {
            if (!base.IsSame(level))
                return false;

            if (!(level is HDLengthArchiverLevelConfiguration lengthLevel))
                return false;
            if (MaxSpeed != lengthLevel.MaxSpeed)
                return false;

            // Locations are compared pairwise in list order, so a reordered list counts as
            // different.
            if (MLs.Count != lengthLevel.MLs.Count)
                return false;
            for (int i = 0; i < MLs.Count; i++)
            {
                if (!MLs[i].IsSame(lengthLevel.MLs[i]))
                    return false;
            }
            return true;
        }

        public override void UpdateProcessingStats(ArchiverProcessingStats stats, IoConfiguration.CIoConfig ioconfig)
        {
            if (!Active)
                return;

            // Each location skips itself when inactive, so only active locations on an active
            // level add to the statistics.
            foreach (HDMeasuringLocation ML in MLs)
            {
                ML.UpdateProcessingStats(stats, ioconfig);
            }
        }

        public override void ConvertTechnostrings(IoConfiguration.ConvertTechnostringFunc convert)
        {
            foreach (var ml in MLs)
                ml.ConvertTechnostrings(convert);
        }
    }
}
