/*
 * Holds the archiver's buffer settings: an in-memory size limit, an optional file buffer with
 * size, age and path limits, segment count and periodic flushing. The constructor sets defaults,
 * and LoadFromXml overwrites only those values whose elements are present. Both SaveToXml
 * overloads write the same nine child elements under a "BufferConfiguration" element. LoadFromXml
 * reads those elements back by the same names, and IsSame compares all nine fields.
 */
using System.Xml;

namespace qualelia.Server.Archiver
{
    public class ArchiverBufferConfiguration
    {
        public double MaxBufferSizeInMB;
        public double MaxFileBufferSizeInGB;
        public int MaxFileBufferHours;
        public string FileBufferPath;
        public bool UseFileBuffer;
        public bool PersistentFileBuffer;
        public bool PeriodicFlushEnabled;
        public int PeriodicFlushTimeoutMs;
        public int MinimumNumberOfSegments;

        /// <summary>
        /// Defaults apply to any value that a later LoadFromXml call finds no element for. With
        /// these defaults the file buffer is off, as is periodic flushing.
        /// </summary>
        public ArchiverBufferConfiguration()
        {
            MaxBufferSizeInMB = 8;
            MaxFileBufferSizeInGB = 2;
            MaxFileBufferHours = 48;
            FileBufferPath = string.Empty;
            UseFileBuffer = false;
            PersistentFileBuffer = true;
            MinimumNumberOfSegments = 8;
            PeriodicFlushEnabled = false;
            // 10 * 1000 ms is a 10-second timeout.
            PeriodicFlushTimeoutMs = 10 * 1000;
        }

        /// <summary>
        /// Streams the settings through a forward-only writer, so the writer must already be
        /// positioned where a child element is allowed. The element is opened and closed here,
        /// leaving the writer at the same depth as before.
        /// </summary>
        public void SaveToXml(System.Xml.XmlWriter xmlOut)
        {
            xmlOut.WriteStartElement("BufferConfiguration");
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "MaxBufferSizeInMB", this.MaxBufferSizeInMB);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "MaxFileBufferSizeInGB", MaxFileBufferSizeInGB);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "MaxFileBufferHours", MaxFileBufferHours);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "FileBufferPath", FileBufferPath);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "UseFileBuffer", UseFileBuffer);
            // The XML name is "PersistantFileBuffer", not the field name. LoadFromXml reads the
            // same name, so the two must change together or stored files stop loading this value.
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "PersistantFileBuffer", PersistentFileBuffer);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "MinimumNumberOfSegments", MinimumNumberOfSegments);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "PeriodicFlushEnabled", PeriodicFlushEnabled);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "PeriodicFlushTimeoutMs", PeriodicFlushTimeoutMs);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Builds the same content as a DOM subtree appended under the given element, and returns
        /// the new element so callers can add to it.
        /// </summary>
        public virtual System.Xml.XmlElement SaveToXml(XmlElement xmlOut)
        {
            // The new element is created through the parent's owning document because nodes can
            // only be appended within the document that created them.
            System.Xml.XmlElement newElem = xmlOut.OwnerDocument.CreateElement("BufferConfiguration");
            xmlOut.AppendChild(newElem);

            qualelia.Utility.XmlHelper.AddElement(newElem, "MaxBufferSizeInMB", this.MaxBufferSizeInMB);
            qualelia.Utility.XmlHelper.AddElement(newElem, "MaxFileBufferSizeInGB", MaxFileBufferSizeInGB);
            qualelia.Utility.XmlHelper.AddElement(newElem, "MaxFileBufferHours", MaxFileBufferHours);
            qualelia.Utility.XmlHelper.AddElement(newElem, "FileBufferPath", FileBufferPath);
            qualelia.Utility.XmlHelper.AddElement(newElem, "UseFileBuffer", UseFileBuffer);
            qualelia.Utility.XmlHelper.AddElement(newElem, "PersistantFileBuffer", PersistentFileBuffer);
            qualelia.Utility.XmlHelper.AddElement(newElem, "MinimumNumberOfSegments", MinimumNumberOfSegments);
            qualelia.Utility.XmlHelper.AddElement(newElem, "PeriodicFlushEnabled", PeriodicFlushEnabled);
            qualelia.Utility.XmlHelper.AddElement(newElem, "PeriodicFlushTimeoutMs", PeriodicFlushTimeoutMs);

            return newElem;
        }

        /// <summary>
        /// Returns the "BufferConfiguration" child, or null if there is none; in that case every
        /// field keeps its current value.
        /// </summary>
        public virtual System.Xml.XmlNode LoadFromXml(XmlNode parentNode, int version)
        {
            System.Xml.XmlNode node = parentNode["BufferConfiguration"];
            if (node != null)
            {
                // Each load passes the field's current value as its fallback, so a missing element
                // leaves that setting unchanged instead of resetting it.
                MaxBufferSizeInMB = qualelia.Utility.XmlHelper.LoadElementDouble(node, "MaxBufferSizeInMB", MaxBufferSizeInMB);
                MaxFileBufferSizeInGB = qualelia.Utility.XmlHelper.LoadElementDouble(node, "MaxFileBufferSizeInGB", MaxFileBufferSizeInGB);
                MaxFileBufferHours = qualelia.Utility.XmlHelper.LoadElementInt(node, "MaxFileBufferHours", MaxFileBufferHours);
                FileBufferPath = qualelia.Utility.XmlHelper.LoadElementString(node, "FileBufferPath", FileBufferPath);
                UseFileBuffer = qualelia.Utility.XmlHelper.LoadElementBool(node, "UseFileBuffer", UseFileBuffer);
                PersistentFileBuffer = qualelia.Utility.XmlHelper.LoadElementBool(node, "PersistantFileBuffer", PersistentFileBuffer);
                MinimumNumberOfSegments = qualelia.Utility.XmlHelper.LoadElementInt(node, "MinimumNumberOfSegments", MinimumNumberOfSegments);
                PeriodicFlushEnabled = qualelia.Utility.XmlHelper.LoadElementBool(node, "PeriodicFlushEnabled", PeriodicFlushEnabled);
                PeriodicFlushTimeoutMs = qualelia.Utility.XmlHelper.LoadElementInt(node, "PeriodicFlushTimeoutMs", PeriodicFlushTimeoutMs);
            }
            return node;
        }

        /// <summary>
        /// Returns false for null or the first differing field. The doubles are compared exactly,
        /// so 8.0 and 8.0000001 count as different.
        /// </summary>
        public bool IsSame(ArchiverBufferConfiguration buffer)
        {
            if (buffer == null) return false;

            if (MaxBufferSizeInMB != buffer.MaxBufferSizeInMB) return false;
            if (MaxFileBufferSizeInGB != buffer.MaxFileBufferSizeInGB) return false;
            if (MaxFileBufferHours != buffer.MaxFileBufferHours) return false;
            // string.Compare is case-sensitive, so paths differing only in case are unequal. Two
            // null paths compare as equal.
            if (string.Compare(FileBufferPath, buffer.FileBufferPath) != 0) return false;
            if (UseFileBuffer != buffer.UseFileBuffer) return false;
            if (PersistentFileBuffer != buffer.PersistentFileBuffer) return false;
            if (MinimumNumberOfSegments != buffer.MinimumNumberOfSegments) return false;
            if (PeriodicFlushEnabled != buffer.PeriodicFlushEnabled) return false;
            if (PeriodicFlushTimeoutMs != buffer.PeriodicFlushTimeoutMs) return false;
            return true;
        }
    }
}
