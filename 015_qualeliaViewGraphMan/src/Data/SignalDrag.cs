/*
 * Provides a drag payload of signals and adapts a FileSignalTree to IChannelTree for one
 * FileDataSource. The constructor wires the tree's selection and double-click events and
 * subscribes to the data source's config changes, and that subscription is removed when the tree
 * control is disposed. A config change either just relabels the file or swaps the whole config
 * while keeping the selection by id. The shared bIgnoreSelect flag stops selection events from
 * being forwarded during these programmatic changes. In multi-select mode, SelectChannels then
 * raises a single AfterSelectionChanged of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using qualelia.Client.View;
using qualelia.Client;
using qualelia.IoConfiguration;
using System.Windows.Forms;

namespace qualelia.View.GraphMan.Data
{
    /// <summary>
    /// The payload always holds an array, so the single-signal constructor wraps its argument in a
    /// one-element array.
    /// </summary>
    public class SignalDrag
    {
        public CSignal[] Signals;
        public SignalDrag(CSignal signal)
        {
            Signals = new CSignal[1];
            Signals[0] = signal;
        }
        public SignalDrag(CSignal[] signals)
        {
            // The array is stored by reference, so later changes to the caller's array show
            // through Signals.
            Signals = signals;
        }
    }
    class FileViewChannelTree : IChannelTree
    {
        /// <summary>
        /// Static counter shared by all instances: each constructor takes its current value as its
        /// own number and then increments it, so the first tree gets 0 and the second gets 1.
        /// </summary>
        private static int Numbers = 0;
        private int number;
        private FileSignalTree signalTree;
        private FileDataSource dataSource;

        public FileViewChannelTree(FileDataSource dataSource)
        {
            this.dataSource = dataSource;
            number = Numbers++;

            signalTree = new FileSignalTree(dataSource.ChannelIdParser);
            // Unhooking on dispose keeps the data source from calling into, and holding on to, an
            // adapter whose tree is gone.
            signalTree.Disposed += OnSignalTreeDisposed;

            signalTree.Tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(Tree_AfterSelect);
            signalTree.Tree.AfterSelectionChanged += new EventHandler(Tree_AfterSelectionChanged);
            signalTree.Tree.DoubleClick += new EventHandler(Tree_DoubleClick);
            
            dataSource.IoConfigChanged += OnIoConfigChanged;
            // Loads the current config at once, so the tree is filled before any change event
            // arrives.
            signalTree.Config = dataSource.CurrentFileInfo.IoConfig;
        }
        private void OnSignalTreeDisposed(object sender, EventArgs e)
        {
            dataSource.IoConfigChanged -= OnIoConfigChanged;
        }

        private void OnIoConfigChanged(qualelia.DatFile.CFileIoConfig newConfig, bool bOnlyFileName)
        {
            UpdateConfig(newConfig, bOnlyFileName);
        }
        public void UpdateConfig(qualelia.DatFile.CFileIoConfig newConfig, bool bOnlyFileName)
        {
            // For a file-name-only change, just the label is updated, and a null config gives an
            // empty name.
            if (bOnlyFileName)
            {
                if (newConfig != null)
                    signalTree.SetFileName(newConfig.FileName);
                else
                    signalTree.SetFileName(string.Empty);
            }
            else
            {
                //save selected signals
                bIgnoreSelect = true;
                // The selection is saved as ids so they can be looked up again with GetNodeWithId
                // after the config swap. In multi-select mode, ids missing from the new config are
                // skipped. In single-select mode, a missing first id clears the selection.
                string[] oldSelectedChannels = GetSelectedChannels();
                //change config
                signalTree.Config = newConfig;
                //restore selected signals if any
                SelectChannels(oldSelectedChannels);
                bIgnoreSelect = false;
            }
        }

        #region IChannelTree Members

        public bool HideBorder
        {
            get
            {
                // True only for BorderStyle None; setting false gives FixedSingle.
                return signalTree.Tree.BorderStyle == Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
            }
            set
            {
                signalTree.Tree.BorderStyle = value ? Crownwood.DotNetMagic.Controls.TreeBorderStyle.None : Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
            }
        }

        public FileSignalTree SignalTree
        {
            get
            {
                return signalTree;
            }
        }

        public Control Control
        {
            get
            {
                return signalTree;
            }
        }

        public bool AllowDrag
        {
            get
            {
                return signalTree.AllowDrag;
            }
            set
            {
                signalTree.AllowDrag = value;
            }
        }

        public ChannelTreeFilter Filter
        {
            get
            {
                return (ChannelTreeFilter)signalTree.Filter;
            }
            set
            {
                signalTree.Filter = (SignalTreeFilter)value;
            }
        }

        public string SelectedChannel
        {
            get
            {
                // May be null, which GetSelectedChannels and Tree_DoubleClick check for.
                return signalTree.GetIdFromNode(signalTree.Tree.SelectedNode);
            }
            set
            {
                Crownwood.DotNetMagic.Controls.Node node = signalTree.GetNodeWithId(value);
                // A null or unknown id clears the selection instead of failing.
                if (node != null)
                    signalTree.Tree.SelectedNode = node;
                else
                    signalTree.Tree.ClearSelection();
            }
        }

        public event ChannelNodeEventHandler AfterSelect;

        public bool MultiSelect
        {
            get
            {
                return signalTree.MultiSelect;
            }
            set
            {
                signalTree.MultiSelect = value;
            }
        }

        public string[] GetSelectedChannels()
        {
            // Single-select gives zero or one id. Multi-select follows SortedSelectedNodes order
            // and skips nodes without an id.
            if (!MultiSelect)
            {
                string channel = SelectedChannel;
                if (channel == null)
                    return new string[] { };
                else
                    return new string[1] { channel };
            }
            else
            {
                List<string> channels = new List<string>();
                foreach (Crownwood.DotNetMagic.Controls.Node node in signalTree.Tree.SortedSelectedNodes)
                {
                    string id = signalTree.GetIdFromNode(node);
                    if (id != null)
                        channels.Add(id);
                }
                return channels.ToArray();
            }
        }

        public void SelectChannels(string[] channels)
        {
            if (!MultiSelect)
            {
                // In single-select mode only the first id is used, and an empty array clears the
                // selection.
                if (channels.Length == 0)
                    SelectedChannel = null;
                else
                    SelectedChannel = channels[0];
            }
            else
            {
                //select given channels
                bIgnoreSelect = true;
                // The events are suppressed while nodes are selected one by one, then one
                // AfterSelectionChanged is raised. This also resets bIgnoreSelect to false when
                // called from UpdateConfig.
                signalTree.Tree.DeselectAll();
                foreach (string channel in channels)
                {
                    Crownwood.DotNetMagic.Controls.Node node = signalTree.GetNodeWithId(channel);
                    if (node != null)
                        node.Select();
                }
                bIgnoreSelect = false;
                Tree_AfterSelectionChanged(signalTree.Tree, EventArgs.Empty);
            }
        }

        public event EventHandler AfterSelectionChanged;
        /// <summary>
        /// While true, tree selection events are not passed on to this adapter's subscribers.
        /// </summary>
        private bool bIgnoreSelect = false;

        private void Tree_AfterSelectionChanged(object sender, EventArgs e)
        {
            if (!bIgnoreSelect && AfterSelectionChanged != null)
                AfterSelectionChanged(sender, e);
        }

        private void Tree_AfterSelect(Crownwood.DotNetMagic.Controls.TreeControl tc, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            if (!bIgnoreSelect && AfterSelect != null)
            {
                // The id may be null for nodes that carry none.
                string id = signalTree.GetIdFromNode(e.Node);
                AfterSelect(this, id);
            }
        }

        public string AddSpecialNode(string text, Image image)
        {
            // Special-node ids count down from this constant by the tree's current special-node
            // count. With a count of 0 the id is the constant itself, and with a count of 2 it is
            // the constant minus 2.
            ulong nodeid = 4503599627370495UL - (ulong) signalTree.NrSpecialNodes;
            signalTree.AddSpecialNode(nodeid, text, image);

            SignalId sigId = new SignalId(nodeid);
            return sigId.ToString();
        }

        #endregion

        public event ChannelNodeEventHandler DoubleClick;

        private void Tree_DoubleClick(object sender, EventArgs e)
        {
            // Raised only when a handler is attached and the selected node has an id.
            if (DoubleClick == null)
                return;
            string channel = SelectedChannel;
            if (channel != null)
                DoubleClick(this, channel);
        }
    }
}
