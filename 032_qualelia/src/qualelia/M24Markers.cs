// The marker tree names an I/O configuration by its interface type and number.
global using CIoConfigKey = qualelia.IoConfiguration.PcInterfaceKey;

using System.Collections.Generic;
using System.Linq;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Inspectra;
using qualelia.IoConfiguration;

namespace qualelia.Data
{
    /// <summary>A sub-module of a ring of an I/O configuration, with the configuration data of its kind.</summary>
    public class CIOSubModule
    {
        public object configData;
    }
}

namespace qualelia.DBCL
{
    /// <summary>A ring of an I/O configuration: its sub-modules.</summary>
    public class CIORing
    {
        public List<qualelia.Data.CIOSubModule> subModules = new List<qualelia.Data.CIOSubModule>();
    }

    /// <summary>An I/O configuration of the M24 model: its rings.</summary>
    public class CIOConfiguration
    {
        private readonly List<CIORing> rings = new List<CIORing>();

        /// <summary>The ring of the number (made when first asked for).</summary>
        public CIORing Ring(int nr)
        {
            while (rings.Count <= nr)
                rings.Add(new CIORing());
            return rings[nr];
        }
    }

    /// <summary>What the signal tree shows: the I/O configurations per interface and the extension device's.</summary>
    public class CModuleTreeInfo
    {
        public Dictionary<CIoConfigKey, CIOConfiguration> Configurations { get; } = new Dictionary<CIoConfigKey, CIOConfiguration>();

        /// <summary>The configuration of the extension device (null without one).</summary>
        public CIOConfiguration exDevice;

        public CIOConfiguration GetIOConfig(CIoConfigKey key)
        {
            CIOConfiguration config;
            return Configurations.TryGetValue(key, out config) ? config : null;
        }
    }

    /// <summary>An M24 RTP module: its Inspectra markers and the markers of other modules it takes (per module number).</summary>
    public class CM24Rtp
    {
        public int ModuleNr { get; set; }
        public string Name { get; set; }

        public List<CInspectraMarker> Markers { get; } = new List<CInspectraMarker>();

        public Dictionary<int, List<CInspectraMarker>> MarkerConfigs { get; } = new Dictionary<int, List<CInspectraMarker>>();

        public List<CInspectraMarker> GetInspectraMarkers()
        {
            return Markers.ToList();
        }

        /// <summary>Takes (selected) or leaves the marker of the module.</summary>
        public void SetInspectraState(int moduleNr, CInspectraMarker marker, bool selected)
        {
            List<CInspectraMarker> markers;
            if (!MarkerConfigs.TryGetValue(moduleNr, out markers))
                MarkerConfigs[moduleNr] = markers = new List<CInspectraMarker>();
            if (selected && !markers.Contains(marker))
                markers.Add(marker);
            else if (!selected)
                markers.Remove(marker);
            if (markers.Count == 0)
                MarkerConfigs.Remove(moduleNr);
        }
    }
}

namespace qualelia.TreeViewCS
{
    /// <summary>
    /// Keeps the check marks of a tree consistent: a checked or unchecked node passes its mark to its children, a
    /// parent is checked when all its children are. Suspended while a tree is filled.
    /// </summary>
    internal class CTreeControlChecker
    {
        private readonly TreeControl m_tree;
        private bool m_updating;

        public CTreeControlChecker(TreeControl tree)
        {
            m_tree = tree;
            m_tree.AfterCheck += Tree_AfterCheck;
        }

        public bool Suspended { get; set; }

        /// <summary>Sets every parent's mark from its children.</summary>
        public void CheckAll()
        {
            m_updating = true;
            foreach (Node node in m_tree.Nodes.Cast<Node>().ToList())
                Update(node);
            m_updating = false;
        }

        private static void Update(Node node)
        {
            if (node.Nodes.Count == 0)
                return;
            foreach (Node child in node.Nodes.Cast<Node>().ToList())
                Update(child);
            node.Checked = node.Nodes.Cast<Node>().All(c => c.Checked);
        }

        private void Tree_AfterCheck(TreeControl tree, NodeEventArgs e)
        {
            if (Suspended || m_updating)
                return;
            m_updating = true;
            foreach (Node child in e.Node.Nodes.Cast<Node>().ToList())
                child.Checked = e.Node.Checked;
            for (Node parent = e.Node.Parent; parent != null; parent = parent.Parent)
                parent.Checked = parent.Nodes.Cast<Node>().All(c => c.Checked);
            m_updating = false;
        }
    }
}
