/*
 * Builds a tree control with one root per application found in the connection table, then adds its
 * output objects, their input objects and the applications each input maps to. It then keeps
 * expanding those target applications with their own connections. FillTree rebuilds everything
 * from m_connections and m_mapping, and FillTreeNode adds one level of output, input and target
 * nodes. UpdateNodes drives a breadth-first expansion and uses IsOnPath to stop cycles. Node keys
 * join Guid strings with '+', as app+output+input+target repeating, and ImageIndex marks the node
 * kind, with 3 meaning a target to expand. Filter limits the tree to application roots, and
 * selection and double-click are passed on as node keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.Client;

namespace qualelia.Client
{
    internal class PipeLayoutTree : View.ILayoutTree
    {
        private Crownwood.DotNetMagic.Controls.TreeControl m_tree;
        private ClientInstanceControl m_clientControl;
        /// <summary>
        /// Connections per application id; each key is compared with an application's
        /// ButtonCaption.
        /// </summary>
        private Dictionary<Guid, List<PipeConnection>> m_connections;
        /// <summary>
        /// Maps a target id to an application id, merged from every connection's mapping during
        /// FillTree.
        /// </summary>
        private Dictionary<Guid, Guid> m_mapping;
        private bool m_filter;
        public PipeLayoutTree(ClientInstanceControl clientControl, Dictionary<Guid,List<PipeConnection>> connections)
        {
            m_clientControl = clientControl;
            m_connections = connections;
            m_mapping = new Dictionary<Guid,Guid>();
            m_tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            m_tree.AfterSelect += OnAfterSelect;
            m_tree.AfterSelectionChanged += OnAfterSelectionChanged;
            m_tree.DoubleClick += OnDoubleClick;
            m_tree.ImageList = new System.Windows.Forms.ImageList();
            m_tree.ImageList.Images.AddStrip(ibalm.ibabe("LayoutTreeImageList.png"));
            m_tree.LabelEdit = false;
            // m_filter is still false here, so the first build always includes the full expansion.
            FillTree();
        }

        private void FillTree()
        {
            ClearTree();
            // Cleared together with the tree, so targets from an earlier build cannot drive
            // expansion.
            m_mapping.Clear();
            foreach (KeyValuePair<Guid, List<PipeConnection>> entry in m_connections)
            {
                // Entries whose key matches no application are skipped entirely, and so are their
                // mappings.
                ibaay application = m_clientControl.PipeStructure.ApplicationList.Find(app => app.ButtonCaption == entry.Key);
                if (application != null)
                {
                    foreach (PipeConnection connection in entry.Value)
                    {
                        foreach (var map in connection.ConnectionMapping)
                        {
                            // For a duplicate target id, the value from the first connection
                            // processed is kept.
                            if (!m_mapping.ContainsKey(map.Key)) m_mapping.Add(map.Key, map.Value);
                        }
                    }
                    Crownwood.DotNetMagic.Controls.Node appNode = new Crownwood.DotNetMagic.Controls.Node(application.AppCaption);
                    // The root key is the bare application Guid, so the first '+' segment of any
                    // key names the root of its branch.
                    appNode.Key = entry.Key.ToString();
                    appNode.ImageIndex = 0;
                    FillTreeNode(appNode, entry.Value);
                    m_tree.Nodes.Add(appNode);

                }
            }
            // Expansion runs only after all roots and the whole of m_mapping are in place, because
            // a target under one root may map through an entry processed later.
            if (!Filter)
            {
            UpdateNodes();
            }
        }



        private void FillTreeNode(Crownwood.DotNetMagic.Controls.Node parent, List<PipeConnection> connections)
        {
            // With Filter set nothing is added, which leaves bare application roots.
            if (!Filter)
            {
                foreach (PipeConnection connection in connections)
                {
                    Crownwood.DotNetMagic.Controls.Node outputNode = null;
                    // Connections sharing an OutObjectName reuse one output node, found through
                    // its Tag, so their inputs group under it.
                    foreach (Crownwood.DotNetMagic.Controls.Node child in parent.Nodes)
                    {
                        if (child.Tag is Guid && (Guid)child.Tag == connection.OutObjectName)
                        {
                            outputNode = child;
                            break;
                        }
                    }
                    if (outputNode == null)
                    {
                        outputNode = new Crownwood.DotNetMagic.Controls.Node(connection.OutObjectPath);
                        // Example: root key A gives the output key A+O. Guid strings hold only hex
                        // digits and hyphens, so splitting on '+' separates segments without
                        // ambiguity.
                        outputNode.Key = parent.Key as string + "+" + connection.OutObjectName.ToString();
                        outputNode.Tag = connection.OutObjectName;
                        outputNode.ImageIndex = 1;
                        parent.Nodes.Add(outputNode);
                    }
                    // The input node is added even when none of its targets resolves to an
                    // application.
                    Crownwood.DotNetMagic.Controls.Node inputNode = new Crownwood.DotNetMagic.Controls.Node(connection.InpObjectPath);
                    inputNode.Key = outputNode.Key + "+" + connection.InpObjectName.ToString();
                    inputNode.ImageIndex = 2;
                    foreach (Guid target in connection.ConnectionMapping.Keys)
                    {
                        
                        // Targets whose mapped application is not in ApplicationList get no node.
                        ibaay targetApplication = m_clientControl.PipeStructure.ApplicationList.Find(app => app.ButtonCaption == connection.ConnectionMapping[target]);
                        if (targetApplication != null)
                        {
                            Crownwood.DotNetMagic.Controls.Node targetNode = new Crownwood.DotNetMagic.Controls.Node(targetApplication.AppCaption);
                            targetNode.Key = inputNode.Key + "+" + target;
                            // Index 3 is what PopulateGettNodeIcon queues for later expansion.
                            targetNode.ImageIndex = 3;
                            inputNode.Nodes.Add(targetNode);
                        }
                    }
                    outputNode.Nodes.Add(inputNode);
                }
            }
        }


        /// <summary>
        /// Each queued target node receives the connections of its mapped application as children.
        /// New target nodes under them are queued in turn, so the tree grows level by level until
        /// no queued node can be expanded.
        /// </summary>
        private void UpdateNodes()
        {
            Queue<Crownwood.DotNetMagic.Controls.Node> pending = new Queue<Crownwood.DotNetMagic.Controls.Node>();
            foreach (Crownwood.DotNetMagic.Controls.Node rootNode in m_tree.Nodes)
            { 
                PopulateGettNodeIcon(rootNode, pending);
            }
            while (pending.Count > 0)
            {
                Crownwood.DotNetMagic.Controls.Node node = pending.Dequeue();
                if (node != null)
                {
                    // For the key A+O+I+T, the text after the last '+' is T, the target id.
                    Guid targetId = new Guid((node.Key as string).Substring((node.Key as string).LastIndexOf('+') + 1));
                    Guid appId;
                  // An application already expanded higher on this branch is not expanded again.
                  if (m_mapping.TryGetValue(targetId, out appId) && !IsOnPath(node.Key as string, appId))
                  {
                   // A target whose application has no connections keeps no children, but it still
                   // counts as expanded.
                   List<PipeConnection> connections;
                      if (m_connections.TryGetValue(appId, out connections))
                      {
                            FillTreeNode(node, connections);
                      }
                      // Queued after filling, so this node's new targets go behind the rest of the
                      // current level.
                      PopulateGettNodeIcon(node, pending);
                  }
                }
            }
        }

        /// <summary>
        /// True if the application is the root of this key or the mapped application of a target
        /// segment above its last segment.
        /// </summary>
        private bool IsOnPath(string key, Guid appId)
        {
            string[] parts = key.Split('+');
            if (new Guid(parts[0]) == appId) return true;
            // Target segments sit at indices 3, 6, 9 and so on, and the last segment, the node
            // being tested, is skipped. Example: for A+O+I+T+O2+I2+T2 the loop checks A and then
            // the mapping of T, but not T2.
            for (int i = 3; i < parts.Length - 1; i += 3)
            {
                Guid mapped;
                if (m_mapping.TryGetValue(new Guid(parts[i]), out mapped) && mapped == appId) return true;
            }
            return false;
        }

        /// <summary>
        /// Collects target nodes (ImageIndex 3) below parent without descending into them, and
        /// searches other nodes recursively. Called on a freshly filled target node, it queues only
        /// the targets just added beneath it.
        /// </summary>
        private void PopulateGettNodeIcon(Crownwood.DotNetMagic.Controls.Node parent, Queue<Crownwood.DotNetMagic.Controls.Node> pending)
        {
            foreach (Crownwood.DotNetMagic.Controls.Node child in parent.Nodes)
            {
                if (child.ImageIndex == 3)
                {
                    pending.Enqueue(child);
                }
                else
                {
                    PopulateGettNodeIcon(child, pending);
                }
            }
        }




        private void ClearTree()
        {
            m_tree.Nodes.Clear();
        }

        public System.Windows.Forms.Control Control
        {
            get { return m_tree; }
        }

        public bool Filter
        {
            get { return m_filter; }
            set 
            {
                m_filter = value;
                // Every assignment rebuilds the whole tree, even when the value is unchanged.
                FillTree();
            }
        }

        public string SelectedGuidPath
        {
            get
            {
                if (m_tree.SelectedNode != null)
                    return (string)m_tree.SelectedNode.Key;
                return String.Empty;
            }
            set
            {
                // A value that is no node key is tried as a text path through SelectedName, unless
                // it parses as a Guid; such a Guid is then ignored.
                Crownwood.DotNetMagic.Controls.Node node = m_tree.GetNodeFromKey(value);
                if (node != null)
                {
                    m_tree.SelectNode(node);
                }
                else
                {
                    Guid parsed;
                    if(!Guid.TryParse(value, out parsed))
                        SelectedName = value;
                }
            }
        }
        public string SelectedName
        {
            get
            {
                if (m_tree.SelectedNode == null) return String.Empty;
                return m_tree.SelectedNode.FullPath;
            }
            set
            {
                // Only the first character of PathSeparator is used to split.
                string[] parts = value.Split(new char[] { m_tree.PathSeparator[0] });
                Crownwood.DotNetMagic.Controls.NodeCollection nodes = m_tree.Nodes;
                Crownwood.DotNetMagic.Controls.Node node = null;
                for (int i = 0; i < parts.Length; i++)
                {

                    // At each level the first node with matching text is taken. If none matches,
                    // the next part is searched at the same level, and the deepest match found is
                    // selected.
                    foreach (Crownwood.DotNetMagic.Controls.Node n in nodes)
                    {
                        if (n.Text == parts[i])
                        {
                            node = n;
                            nodes = n.Nodes;
                            break;
                        }
                    }

                }
                if (node != null)
                    node.Select();
            }
        }

        public event View.LayoutNodeEventHandler AfterSelect;
        public event EventHandler AfterSelectionChanged;

        private void OnAfterSelectionChanged(object sender, EventArgs e)
        {
            if(AfterSelectionChanged != null)
                AfterSelectionChanged(sender, e);
        }

        private void OnAfterSelect(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            // Selection changes that leave no node selected are not passed on.
            if (AfterSelect != null && m_tree.SelectedNode != null)
                AfterSelect(this, m_tree.SelectedNode.Key as string);
        }

        public event View.LayoutNodeEventHandler DoubleClick;
        private void OnDoubleClick(object sender, EventArgs e)
        {
            if (DoubleClick == null)
                return;
            string key = SelectedGuidPath;
            // An empty key means nothing is selected, so no event is raised.
            if (key != string.Empty)
                DoubleClick(this, key);
        }
    }
}
