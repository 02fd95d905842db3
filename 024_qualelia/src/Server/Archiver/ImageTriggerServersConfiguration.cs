/*
 * Keeps one image trigger server entry per module number, in sorted order. AddServer and
 * LoadFromXml both sort after changing the list, which IsSame needs because it compares entries by
 * position. Saving writes each entry as a "Server" child of "ImageTriggers", and loading reads
 * back only those children.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// The image servers of a level (ArchiverLevelConfiguration.ImageTriggerConfiguration): one entry
    /// per analog camera module, kept in module order. Saved as an "ImageTriggers" element.
    /// </summary>
    [System.Serializable]
    public class ImageTriggerServersConfiguration
    {
        public List<ImageTriggerServerConfig> Servers = new List<ImageTriggerServerConfig>();

        /// <summary>Adds a server for module unless the module already has one.</summary>
        public void AddServer(CModule module)
        {
            // Module numbers are the identity here, so adding the same module twice leaves a
            // single entry.
            if (Servers.Exists(s => s.ModuleNr == module.ModuleNr))
                return;
            Servers.Add(new ImageTriggerServerConfig(module));
            // Sorting after each add makes the order independent of call order. For example,
            // adding module 5 and then module 2 gives the same list as adding them the other way
            // round.
            Servers.Sort();
        }

        public bool IsSame(ImageTriggerServersConfiguration other)
        {
            if (other == null || Servers.Count != other.Servers.Count)
                return false;
            for (int i = 0; i < Servers.Count; i++)
                if (!Servers[i].IsSame(other.Servers[i]))
                    return false;
            return true;
        }

        public void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            xmlOut.WriteStartElement("ImageTriggers");
            foreach (ImageTriggerServerConfig server in Servers)
            {
                xmlOut.WriteStartElement("Server");
                server.SaveToXml(xmlOut, bFull);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
        }

        public void LoadFromXml(XmlNode node, int version)
        {
            // The list is cleared before the null check, so a missing node loads as no servers.
            Servers.Clear();
            if (node == null)
                return;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name != "Server")
                    continue;
                ImageTriggerServerConfig server = new ImageTriggerServerConfig();
                server.LoadFromXml(child, version);
                Servers.Add(server);
            }
            Servers.Sort();
        }
    }
}
