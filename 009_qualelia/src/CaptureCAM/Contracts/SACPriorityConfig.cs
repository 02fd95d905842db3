/*
 * Loads, edits and saves the live view priority licences. LoadFromXml marks the result read-only
 * when the caller asks for it or the stored Version differs from the supported one, and then keeps
 * the whole element serialized in savedConfig. The licences are parsed into Licenses in both
 * cases. SaveToXml writes that saved text back unchanged while ReadOnly holds, so edits to
 * Licenses are not saved; after EnableEditing it writes Licenses in the current format.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.CaptureCAM.Utility;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// Live view priorities of the server: the licences (clients) with their priority, and those that
    /// reserve a stream. Saved under the element name the caller gives; other versions are kept
    /// read-only and written back unchanged.
    /// </summary>
    public class SACPriorityConfig
    {
        /// <summary>
        /// The only format written and edited; LoadFromXml passes it as the fallback for the
        /// "Version" element too.
        /// </summary>
        const int Version = 1;
        private string savedConfig = string.Empty;

        /// <summary>
        /// Order matters: licences are saved in list order and IsSame compares them by position.
        /// </summary>
        public List<SACLicense> Licenses = new List<SACLicense>();

        public bool ReadOnly { get; private set; }

        /// <summary>
        /// After this, saving drops the kept text and writes Licenses with Version 1.
        /// </summary>
        public void EnableEditing()
        {
            ReadOnly = false;
        }

        public static void SaveToXml(XmlWriter writer, SACPriorityConfig config, string elementName)
        {
            // The raw text already holds its own element, so elementName is not used on this path.
            if (config.ReadOnly)
            {
                writer.WriteRaw(config.savedConfig);
                return;
            }
            writer.WriteStartElement(elementName);
            XmlHelper.AddElement(writer, "Version", Version);
            foreach (SACLicense lic in config.Licenses)
            {
                // Any licence that is not a SACReservedLicense is saved as "Priority".
                writer.WriteStartElement(lic is SACReservedLicense ? "Reserved" : "Priority");
                lic.SaveToXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public static SACPriorityConfig LoadFromXml(XmlNode root, bool bIsReadOnly)
        {
            var config = new SACPriorityConfig();
            // For example a stored Version of 2 gives a read-only config even when bIsReadOnly is
            // false.
            if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", Version) != Version)
            {
                config.ReadOnly = true;
                config.savedConfig = XmlHelper.Serialize(root);
            }
            foreach (XmlNode node in root.ChildNodes)
            {
                // Children other than "Priority" and "Reserved", such as "Version", are skipped.
                SACLicense lic = node.Name == "Priority" ? new SACPriorityLicense()
                    : node.Name == "Reserved" ? (SACLicense)new SACReservedLicense() : null;
                if (lic == null)
                    continue;
                lic.LoadFromXml(node);
                config.Licenses.Add(lic);
            }
            return config;
        }

        /// <summary>Same licences with the same settings in the same order.</summary>
        public bool IsSame(SACPriorityConfig other)
        {
            // Different counts mean not the same, so an empty list matches only another empty
            // list.
            if (other == null || Licenses.Count != other.Licenses.Count)
                return false;
            for (int i = 0; i < Licenses.Count; i++)
                if (!Licenses[i].Equals(other.Licenses[i]))
                    return false;
            return true;
        }
    }
}
