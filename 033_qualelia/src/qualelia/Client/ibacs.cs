/*
 * Wraps a channel tree control behind a name-based interface, so channels are read and selected by
 * full-name strings that are translated to and from tree nodes. When asked to, it follows the
 * parent's I/O configuration changes, swapping in each new configuration and reselecting the
 * previous channels by name. A flag suppresses the outward selection events while the selection is
 * rebuilt from code. Double-clicks are forwarded only when they land on the selected node.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.View;
using qualelia.IoConfiguration;
using qualeliaChannelTreeView;

namespace qualelia.Client
{
    internal class ibacs : IChannelTree
    {
        ChannelTreeViewPda _tree;
        ClientInstanceControl _parent;
        bool _advisesIoConfig;
        /// <summary>
        /// True while the selection is changed from code; the tree handlers then do not forward
        /// AfterSelect or AfterSelectionChanged.
        /// </summary>
        bool _selectionChanged;

        public ibacs(ClientInstanceControl parent, bool advisesIoConfig)
        {
            _parent = parent;
            _advisesIoConfig = advisesIoConfig;
            _selectionChanged = false;

            _tree = new ChannelTreeViewPda(parent);
            _tree.HideIOConfigButtons = true;
            // Unsubscribing on Disposed removes this wrapper's handler from the parent's
            // IoConfigChanged event.
            _tree.Disposed += _tree_Disposed;
            _tree.Tree.AfterSelect += Tree_AfterSelect;
            _tree.Tree.AfterSelectionChanged += Tree_AfterSelectionChanged;
            _tree.Tree.DoubleClick += Tree_DoubleClick;

            if (advisesIoConfig)
            {
                parent.IoConfigChanged += _parent_IoConfigChanged;
            }

            //need to set it
            //timing: first the constructor then the event (it occurs on PropertiesGui rebuilds)
            if (parent.PdafileClientControl?.IoManager != null)
            {
                _tree.Config = parent.PdafileClientControl.IoManager.IoConfiguration;
            }
        }

        void _tree_Disposed(object sender, EventArgs e)
        {
            if (_advisesIoConfig)
            {
               _parent.IoConfigChanged -= _parent_IoConfigChanged;
            }
        }

        void _parent_IoConfigChanged(string oldId, string newId, CIoConfig newConfig)
        {
            _parent_IoConfigChanged(newConfig);
        }

        /// <summary>
        /// Selected names are read before the configuration is replaced and reselected by name
        /// afterward, so channels absent from the new configuration end up unselected. In
        /// multi-select mode SelectChannels clears the flag itself and raises AfterSelectionChanged
        /// once.
        /// </summary>
        public void _parent_IoConfigChanged(CIoConfig newConfig)
        {
            _selectionChanged = true;

            string[] channels = GetSelectedChannels();

            _tree.Config = newConfig;

            SelectChannels(channels);

            _selectionChanged = false;
        }

        public Control Control => _tree;

        public bool AllowDrag
        {
            get
            {
                return _tree.AllowDrag;
            }
            set
            {
                _tree.AllowDrag = value;
            }
        }

        public ChannelTreeFilter Filter
        {
            get
            {
                return _tree.Filter;
            }
            set
            {
                _tree.Filter = value;
            }
        }

        public string SelectedChannel
        {
            get
            {
                return _tree.GetFullName(_tree.Tree.SelectedNode);
            }
            set
            {
                // When no node is found for the name, the selection is cleared instead of keeping
                // a stale node.
                var node = _tree.GetNodeForFullName(value);
                if (node != null)
                {
                    _tree.Tree.SelectedNode = node;
                }
                else
                {
                    _tree.Tree.ClearSelection();
                }
            }
        }

        public bool MultiSelect
        {
            get
            {
                return _tree.MultiSelect;
            }
            set
            {
                _tree.MultiSelect = value;
            }
        }

        /// <summary>
        /// Multi-select returns names in the tree's sorted selection order, skipping nodes without
        /// a full name. Single-select returns zero or one name.
        /// </summary>
        public string[] GetSelectedChannels()
        {
            if (MultiSelect)
            {
                var channels = new System.Collections.Generic.List<string>();
                foreach (Node node in _tree.Tree.SortedSelectedNodes)
                {
                    var name = _tree.GetFullName(node);
                    if (name != null)
                    {
                        channels.Add(name);
                    }
                }
                return channels.ToArray();
            }
            else
            {
                var name = SelectedChannel;
                if (name == null)
                    return new string[0];
                return new string[] { name };
            }
        }

        public void SelectChannels(string[] value)
        {
            if (MultiSelect)
            {
                // Per-node events are suppressed during the rebuild and a single
                // AfterSelectionChanged is raised at the end. Selecting three names therefore
                // produces one event, not one per node.
                _selectionChanged = true;

                _tree.Tree.DeselectAll();

                foreach (var name in value)
                {
                    var node = _tree.GetNodeForFullName(name);
                    if (node != null)
                    {
                        node.Select();
                    }
                }

                _selectionChanged = false;
                Tree_AfterSelectionChanged(_tree.Tree, EventArgs.Empty);
            }
            else
            {
                // Single-select mode uses only the first name; any further names are ignored.
                if (value.Length > 0)
                    SelectedChannel = value[0];
                else
                    SelectedChannel = null;
            }
        }

        public event ChannelNodeEventHandler AfterSelect;

        public event EventHandler AfterSelectionChanged;

        public event ChannelNodeEventHandler DoubleClick;

        void Tree_AfterSelect(TreeControl sender, NodeEventArgs e)
        {
            if (!_selectionChanged && AfterSelect != null)
            {
                string fullName = _tree.GetFullName(e.Node);
                AfterSelect(this, fullName);
            }
        }

        void Tree_AfterSelectionChanged(object sender, EventArgs e)
        {
            if (!_selectionChanged && AfterSelectionChanged != null)
            {
                AfterSelectionChanged(sender, e);
            }
        }

        public string AddSpecialNode(string name, Image icon)
        {
            // Special node numbers count down from 0xFFFFFFFFFFFFF by the current special-node
            // count. For example, while NrSpecialNodes is 2 the number is 0xFFFFFFFFFFFFD, and the
            // caller receives that number's SignalId string.
            ulong nr = 0xFFFFFFFFFFFFFUL - (ulong)_tree.NrSpecialNodes;

            _tree.AddSpecialNode(nr, name, icon);

            return new SignalId(nr).ToString();
        }

        private void Tree_DoubleClick(object sender, EventArgs e)
        {
            if (DoubleClick == null)
                return;

            var tree = _tree.Tree;
            if (tree.SelectedNode == null)
                return;

            // Forwarded only when the pointer is over the selected node, so double-clicks on empty
            // space or on another node are ignored.
            var hit = tree.GetNodeAt(tree.PointToClient(Cursor.Position));
            if (hit != tree.SelectedNode)
                return;

            var channel = SelectedChannel;
            if (channel != null)
            {
                DoubleClick(this, channel);
            }
        }
    }
}
