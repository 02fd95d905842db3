/*
 * Wraps a ChannelTreeView control behind the IChannelTree4 interface, forwarding most properties
 * and calls to it and turning tree nodes into signal-id strings for callers. The constructor
 * subscribes to the view's events and, when connectEvents is true, to the client's I/O
 * configuration events; those subscriptions are removed again when the view is disposed. Channels
 * are loaded lazily the first time the view becomes visible, unless a configuration-file change
 * has already loaded them. While the selection is rebuilt internally, the _selChanging flag holds
 * back AfterSelect and AfterSelectionChanged so that subscribers are not notified once per node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.Client;
using qualelia.Client.View;
using qualelia.IoConfiguration;
using Crownwood.DotNetMagic.Controls;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Client.Data;
namespace qualeliaVision
{
    class ChannelTree : IChannelTree4
    {
        /// <summary>
        /// Backing delegate for BeforeShowContextMenu; it is invoked from
        /// _treeView_BeforeShowContextMenu whenever the inner view is about to show its menu.
        /// </summary>
        EventHandler<ContextMenuEventArgs> _beforeShowContextMenu;
        public event EventHandler<ContextMenuEventArgs> BeforeShowContextMenu
        {
            add
            {
                // http://msdn.microsoft.com/en-us/library/ty97wssf.aspx
                EventHandler<ContextMenuEventArgs> save;
                EventHandler<ContextMenuEventArgs> temp;
                // Lock-free subscribe: the current delegate is read, a combined copy is built, and
                // the swap succeeds only if no other thread replaced the field in between;
                // otherwise the loop retries with the newer value.
                do
                {
                    save = _beforeShowContextMenu;
                    temp = (EventHandler<ContextMenuEventArgs>)Delegate.Combine(save, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _beforeShowContextMenu, temp, save) != save);
            }
            remove
            {
                // http://msdn.microsoft.com/en-us/library/ty97wssf.aspx
                EventHandler<ContextMenuEventArgs> save;
                EventHandler<ContextMenuEventArgs> temp;
                // Same retry loop as add, but builds the delegate with value removed.
                do
                {
                    save = _beforeShowContextMenu;
                    temp = (EventHandler<ContextMenuEventArgs>)Delegate.Remove(save, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _beforeShowContextMenu, temp, save) != save);
            }
        }

        private ChannelTreeView _treeView;
        private ClientInstanceControl _clientInstanceControl;
        /// <summary>
        /// Also decides in _treeView_Disposed whether there are configuration subscriptions to
        /// undo.
        /// </summary>
        private bool _connectEvents;
        /// <summary>
        /// Becomes true once clientInstanceControl_IoConfigFileChanged has filled the tree; while
        /// false, each time the view is shown it tries to load the channels.
        /// </summary>
        private bool firstConfig;

        public ChannelTree(ClientInstanceControl clientInstanceControl, bool connectEvents)
        {
            _clientInstanceControl = clientInstanceControl;
            _connectEvents = connectEvents;
            _treeView = new ChannelTreeView(clientInstanceControl);
            _treeView.BeforeShowContextMenu += new EventHandler<ContextMenuEventArgs>(_treeView_BeforeShowContextMenu);
        
            _treeView.AppTweak = true;
            _treeView.Disposed += new EventHandler(_treeView_Disposed);
            // _treeView._treeView is the inner tree control; node selection and double-click
            // events come from it rather than from the wrapping view.
            _treeView._treeView.AfterSelect += new NodeEventHandler(_treeView_AfterSelect);
            _treeView._treeView.AfterSelectionChanged += new EventHandler(_treeView_AfterSelectionChanged);
            _treeView._treeView.DoubleClick += new EventHandler(_treeView_DoubleClick);

            // The tree starts out showing signal providers; callers can change this through
            // Providers.
            _treeView.Providers = DataProviderType.Signals;

            _treeView.VisibleChanged += new EventHandler(_treeView_VisibleChanged);

            // With connectEvents false, the tree does not follow configuration changes; it only
            // picks up a configuration when it is shown or through SetIoConfig.
            if (connectEvents)
            {
                clientInstanceControl.IoConfigChanged += new IoConfigChangedHandler(_clientInstanceControl_IoConfigChanged);
                clientInstanceControl.IoConfigFileChanged += new EventHandler(clientInstanceControl_IoConfigFileChanged);
                clientInstanceControl.IoConfigFileChanging += new EventHandler(clientInstanceControl_IoConfigFileChanging);
            }
        }

        void _treeView_BeforeShowContextMenu(object sender, ContextMenuEventArgs e)
        {
            // Passes the view's own sender through, so handlers receive the view and not this
            // wrapper.
            if (_beforeShowContextMenu != null)
                _beforeShowContextMenu(sender, e);
        }

        void _treeView_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the view does nothing; all loading happens when it becomes visible.
            if (!_treeView.Visible) return;

            // Fills in the configuration only if none is set yet; the null-checked chain leaves it
            // null if the client, its IoManager or the configuration is missing.
            if (_treeView._iocfg == null)
                _treeView._iocfg = _clientInstanceControl != null && _clientInstanceControl.Client != null && _clientInstanceControl.Client.IoManager != null && _clientInstanceControl.Client.IoManager.IoConfiguration != null ? _clientInstanceControl.Client.IoManager.IoConfiguration : null;

            // This runs the file-changed handler directly for the first load. If Client is still
            // null, firstConfig stays false and the load is tried again on the next show.
            if (!firstConfig)
            {
                if (_clientInstanceControl != null && _clientInstanceControl.Client != null)
                    clientInstanceControl_IoConfigFileChanged(this, EventArgs.Empty);
            }
        }

        void _treeView_Disposed(object sender, EventArgs e)
        {
            if (!_connectEvents) return;

            // Unsubscribing with new delegate instances works because delegate equality compares
            // the target and method, not the instance.
            _clientInstanceControl.IoConfigChanged -= new IoConfigChangedHandler(_clientInstanceControl_IoConfigChanged);
            _clientInstanceControl.IoConfigFileChanged -= new EventHandler(clientInstanceControl_IoConfigFileChanged);
            _clientInstanceControl.IoConfigFileChanging -= new EventHandler(clientInstanceControl_IoConfigFileChanging);
        }

        /// <summary>
        /// Only the new configuration object is used; both path arguments are ignored.
        /// </summary>
        void _clientInstanceControl_IoConfigChanged(string filepath, string newConfigPath, CIoConfig newConfig)
        {
            SetIoConfig(newConfig);               
        }
               
        /// <summary>
        /// Also called directly from _treeView_VisibleChanged; rebuilds the channels from the
        /// client's current Configuration and marks the first load done.
        /// </summary>
        void clientInstanceControl_IoConfigFileChanged(object sender, EventArgs e)
        {
            firstConfig = true;
            _treeView.UpdateTreeViewChannels(_clientInstanceControl.Configuration);
        }

        /// <summary>
        /// Empties the tree as the configuration file is about to change; IoConfigFileChanged fills
        /// it again afterwards.
        /// </summary>
        void clientInstanceControl_IoConfigFileChanging(object sender, EventArgs e)
        {
            _treeView.Clear();
        }

        /// <summary>
        /// Keeps the selection across a configuration swap by signal id: the ids are read before
        /// _iocfg is replaced and looked up again afterwards. Ids that no longer exist are dropped
        /// in multi-select mode, or clear the selection in single-select mode. Any AfterSelect or
        /// AfterSelectionChanged raised while the flag is set is not forwarded.
        /// </summary>
        public void SetIoConfig(CIoConfig iocfg)
        {
            _selChanging = true;
            string[] sel = GetSelectedChannels();
            _treeView._iocfg = iocfg;
            SelectChannels(sel);
            // In multi-select mode, SelectChannels has already cleared the flag and raised one
            // AfterSelectionChanged; this line matters for the single-select path.
            _selChanging = false;
        }
        /// <summary>
        /// The view itself, for the host to place in its layout.
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get { return _treeView; }
        }

        /// <summary>
        /// Pair each call with EndStateChange; updateSelection is passed to the view's EndUpdate.
        /// </summary>
        public void BeginStateChange()
        {
            _treeView.BeginUpdate();
        }

        public void EndStateChange(bool updateSelection = true)
        {
            _treeView.EndUpdate(updateSelection);
        }

        public bool CheckBoxes
        {
            get
            {
                return _treeView.CheckBoxes;
            }
            set
            {
                _treeView.CheckBoxes = value;
            }
        }

        public bool AllowDrag
        {
            get
            {
                return _treeView.AllowDrag;
            }
            set
            {
                _treeView.AllowDrag = value;
            }
        }

        public ChannelTreeFilter Filter
        {
            get
            {
                return _treeView.Filter;
            }
            set
            {
                _treeView.Filter = value;
            }
        }

        public bool AllowContextMenuNode
        {
            get
            {
                return _treeView.AllowContextmenu;
            }
            set
            {
                _treeView.AllowContextmenu = value;
            }
        }

        public bool SaveInRegistry
        {
            get
            {
                return _treeView.saveinreg;
            }
            set
            {
                _treeView.saveinreg = value;
            }
        }

        /// <summary>
        /// The getter returns null when nothing is selected or when the selected node is not a
        /// signal node (see GetSignalId).
        /// </summary>
        public string SelectedChannel
        {
            get
            {
                return GetSignalId(_treeView._treeView.SelectedNode);
            }
            set
            {
                // Selecting by id before the tree was ever shown needs a configuration, so one is
                // fetched from the client here if none is set.
                if (_treeView._iocfg == null && !string.IsNullOrEmpty(value))
                {
                    _treeView._iocfg = _clientInstanceControl?.Client?.IoManager?.IoConfiguration;
                }

                // When no node matches value, the old selection is cleared rather than left in
                // place.
                Node node = _treeView.GetSignalNode(value);
                if (node != null)
                    _treeView._treeView.SelectedNode = node;
                else
                    _treeView._treeView.ClearSelection();
            }
        }

        public bool ShowSubSignals
        {
            get { return _treeView.ShowSubSignals; }
            set { _treeView.ShowSubSignals = value; }
        }

        /// <summary>
        /// Raised with the signal id of the node just selected, or null if that node is not a
        /// signal node; the sender is this wrapper.
        /// </summary>
        public event ChannelNodeEventHandler AfterSelect;

        public bool MultiSelect
        {
            get
            {
                return _treeView.Multiselect;
            }
            set
            {
                _treeView.Multiselect = value;
            }
        }

        /// <summary>
        /// Multi-select returns the ids in the tree's sorted selection order and skips non-signal
        /// nodes, so a selection of one non-signal node and two signal nodes gives two ids.
        /// Single-select returns an empty array when nothing usable is selected, never null.
        /// </summary>
        public string[] GetSelectedChannels()
        {
            if (MultiSelect)
            {
                List<string> selection = new List<string>();

                foreach (Node node in _treeView._treeView.SortedSelectedNodes)
                {
                    string signalId = GetSignalId(node);
                    if (signalId != null)
                        selection.Add(signalId);
                }

                return selection.ToArray();
            }
            else
            {
                string selection = SelectedChannel;
                if (selection == null)
                    return new string[0];
                return new string[] { selection };
            }
        }

        /// <summary>
        /// Multi-select replaces the whole selection, ignores ids that are not found and then
        /// raises a single AfterSelectionChanged. Single-select uses only the first id and clears
        /// the selection for an empty array.
        /// </summary>
        public void SelectChannels(string[] channels)
        {
            if (MultiSelect)
            {
                // Keeps each node.Select() below from sending its own notification.
                _selChanging = true;
                _treeView._treeView.DeselectAll();
                foreach (string signalId in channels)
                {
                    Node node = _treeView.GetSignalNode(signalId);
                    if (node != null)
                        node.Select();
                }
                // The flag must be cleared before the direct call below, or that single
                // notification would be dropped too.
                _selChanging = false;
                _treeView_AfterSelectionChanged(_treeView._treeView, EventArgs.Empty);
            }
            else
            {
                if (channels.Length > 0)
                    SelectedChannel = channels[0];
                else
                    SelectedChannel = null;
            }
        }

        public DataProviderType Providers
        {
            get
            {
                return _treeView.Providers;
            }
            set
            {
                _treeView.Providers = value;
            }
        }

        EventHandler _afterSelectionChanged;
        /// <summary>
        /// Shared by SetIoConfig, SelectChannels and both selection handlers; while it is true,
        /// selection events from the inner tree are not forwarded.
        /// </summary>
        bool _selChanging = false;

        public event EventHandler AfterSelectionChanged
        {
            add
            {
                // http://msdn.microsoft.com/en-us/library/ty97wssf.aspx
                EventHandler save;
                EventHandler temp;
                do
                {
                    save = _afterSelectionChanged;
                    temp = (EventHandler)Delegate.Combine(save, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _afterSelectionChanged, temp, save) != save);
            }
            remove
            {
                // http://msdn.microsoft.com/en-us/library/ty97wssf.aspx
                EventHandler save;
                EventHandler temp;
                do
                {
                    save = _afterSelectionChanged;
                    temp = (EventHandler)Delegate.Remove(save, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _afterSelectionChanged, temp, save) != save);
            }
        }
        /// <summary>
        /// Forwards the inner tree's sender unless an internal selection rebuild is running.
        /// </summary>
        void _treeView_AfterSelectionChanged(object sender, EventArgs e)
        {
            if (_selChanging) return;

            if (_afterSelectionChanged != null)
                _afterSelectionChanged(sender, e);
        }

        void _treeView_AfterSelect(object sender, NodeEventArgs e)
        {
            if (_selChanging) return;

            if (AfterSelect != null)
            {
                string selection = GetSignalId(e.Node);
                AfterSelect(this, selection);
            }
        }

        /// <summary>
        /// Null for any node that the view does not treat as a signal node, including a null node
        /// if IsSignalNode rejects it; otherwise the id string comes from the view.
        /// </summary>
        private string GetSignalId(Node node)
        {
            if (!_treeView.IsSignalNode(node)) return null;
            return _treeView.CreateSignalId(node);
        }

        /// <summary>
        /// The id depends only on two constants, so every call computes the same value; the node is
        /// added under that id with the given key and image, and the id's SignalId text form is
        /// returned.
        /// </summary>
        public string AddSpecialNode(string key, Image Image)
        {
            ulong newid = 0xFFFFFFFFFFFFF - Auxil.MAX_SUBSIGNALS;
            _treeView.AddSignalNode(newid, key, Image);
            return new SignalId(newid).ToString();

        }

        public event ChannelNodeEventHandler DoubleClick
        {
            add
            {
                // http://msdn.microsoft.com/en-us/library/ty97wssf.aspx
                ChannelNodeEventHandler save;
                ChannelNodeEventHandler temp;
                do
                {
                    save = _doubleClick;
                    temp = (ChannelNodeEventHandler)Delegate.Combine(save, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _doubleClick, temp, save) != save);
            }
            remove
            {
                // http://msdn.microsoft.com/en-us/library/ty97wssf.aspx
                ChannelNodeEventHandler save;
                ChannelNodeEventHandler temp;
                do
                {
                    save = _doubleClick;
                    temp = (ChannelNodeEventHandler)Delegate.Remove(save, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _doubleClick, temp, save) != save);
            }
        }

        /// <summary>
        /// Backing delegate for DoubleClick; it is invoked with the selected signal id.
        /// </summary>
        ChannelNodeEventHandler _doubleClick;
        /// <summary>
        /// A double-click is reported only if a handler is attached, a node is selected, the
        /// pointer is over that selected node (clicks on empty space or other rows are ignored) and
        /// that node is a signal node.
        /// </summary>
        void _treeView_DoubleClick(object sender, EventArgs e)
        {
            if (_doubleClick == null) return;

            // is double click on the selected node?
            TreeControl tv = _treeView._treeView;
            if (tv.SelectedNode == null) return;
            // Cursor.Position is in screen coordinates, so it is converted to the tree's client
            // coordinates before the hit test.
            if (tv.GetNodeAt(tv.PointToClient(Cursor.Position)) != tv.SelectedNode) return;            

            string selection = SelectedChannel;
            if (selection != null)
                _doubleClick(this, selection);
        }

        public void SetBorderStyle(TreeBorderStyle style)
        {
            if (_treeView != null)
                _treeView.SetBorderStyle(style);
        }

        /// <summary>
        /// Returns null, not an empty list, when there is no view; otherwise the view's own results
        /// for the search text.
        /// </summary>
        public List<ISignalSearchResult> Search(string search, bool showSubSignals)
        {
            if (_treeView == null)
                return null;
            return _treeView.Search(search, showSubSignals);
        }

        public ImageList ImageList
        {
            get { return _treeView._imageList; }
        }

        /// <summary>
        /// This method and the ones below pass straight through to the view, keyed by data provider
        /// type.
        /// </summary>
        public List<string> GetCheckedKeys(DataProviderType type)
        {
            return _treeView.GetCheckedKeys(type);
        }

        public void SetCheckedKeys(DataProviderType type, List<string> keys)
        {
            _treeView.SetCheckedKeys(type, keys);
        }

        public void SetSignalIdFilter(DataProviderType type, List<string> ids)
        {
            _treeView.SetSignalIdFilter(type, ids);
        }


        public void SetSignalTreeDisplayMode(DataProviderType provider, SignalTreeDisplayMode displayMode)
        {
            _treeView.SetSignalTreeDisplayMode(provider, displayMode);
        }

        public SignalTreeDisplayMode GetSignalTreeDisplayMode(DataProviderType provider)
        {
            return _treeView.GetSignalTreeDisplayMode(provider);
        }
    }
}
