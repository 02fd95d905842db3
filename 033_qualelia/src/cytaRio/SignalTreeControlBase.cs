using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.View;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Controls.Tree;
using cytaRio.Shared.Gui.Data;

namespace cytaRio
{
    /// <summary>
    /// Signal tree of the client's signal panel: the signals of the I/O configuration (PDA part,
    /// filled from Config in PdaTreeMode with _pdaFilter) followed by the HD part (_hdModuleNode,
    /// _hDAnalyzerNode and the nodes the host adds, listed in _hdTreeNodes). FillSignalTree
    /// rebuilds it: PreRead, the PDA part, then OnFillSignalTree for the host's part. Dragging
    /// nodes hands a ChannelDragObject with their channel ids (OnTreeDragBeginData may add data);
    /// a drop on the tree first runs OnTreeBeforeDragDrop. The context menus and their commands
    /// are prepared here; derived trees choose which to show.
    /// </summary>
    public abstract class SignalTreeControlBase : UserControl
    {
        /// <summary>The HD nodes whose channels are signals although their tag is no reader signal.</summary>
        protected class HdTreeNodes
        {
            public readonly List<Node> VectorNodes = new List<Node>();
            public readonly List<Node> AsteriskNodes = new List<Node>();
            public readonly List<Node> CustomNodes = new List<Node>();

            public void Clear()
            {
                VectorNodes.Clear();
                AsteriskNodes.Clear();
                CustomNodes.Clear();
            }
        }

        protected readonly TreeControl _trvSignals = new TreeControl { Dock = DockStyle.Fill };
        protected readonly SignalTreeNodes _pdaTreeNodes;
        protected readonly HdTreeNodes _hdTreeNodes = new HdTreeNodes();
        protected readonly Node _hdModuleNode = new Node("HD modules");
        protected readonly Node _hDAnalyzerNode = new Node("HD analyzer");

        protected SignalTreeFilter _pdaFilter = SignalTreeFilter.Default;
        protected HdTreeMode _hdTreeMode = HdTreeMode.AllSources;
        protected HdTreeWriteFilter _hdFilter = HdTreeWriteFilter.All;
        protected bool _hdShowSubSignals;

        protected readonly ContextMenuStrip _contextMenu = new ContextMenuStrip();
        protected readonly ContextMenuStrip _spaceContextMenu = new ContextMenuStrip();
        protected readonly ToolStripMenuItem _cmiAddSignals = new ToolStripMenuItem("Add signals");
        protected readonly ToolStripMenuItem _cmiAddSignalsMirror = new ToolStripMenuItem("Add signals mirrored");
        protected readonly ToolStripMenuItem _cmiAddGroupsAsSignal = new ToolStripMenuItem("Add groups as signals");
        protected readonly ToolStripMenuItem _cmiAddGroupsAsConverted = new ToolStripMenuItem("Add groups converted");
        protected readonly ToolStripMenuItem _cmiAddTreeModuleAsSignal = new ToolStripMenuItem("Add module as signal");
        protected readonly ToolStripMenuItem _cmiAddModulesAsSignals = new ToolStripMenuItem("Add modules as signals");
        protected readonly ToolStripMenuItem _cmiAddModulesAsConverted = new ToolStripMenuItem("Add modules converted");

        private SignalTreeMode pdaTreeMode = SignalTreeMode.All;
        private bool pdaShowAllSignals;
        private bool showObjectsOnly;

        protected SignalTreeControlBase()
        {
            _pdaTreeNodes = new SignalTreeNodes(_trvSignals.Nodes);
            _trvSignals.ImageList = SignalTreeImageList.List;
            _trvSignals.NodeDrag += OnNodeDrag;
            _trvSignals.ClientDragDrop += (s, e) => OnTreeBeforeDragDrop(e.Effect, e.Data);
            Controls.Add(_trvSignals);
            // Which sources the tree shows: both the PDA and the HD part.
            SourceTypeFilter = DataProviderType.Pda | DataProviderType.Hd;
        }

        /// <summary>The configuration whose signals the PDA part shows.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CIoConfig Config
        {
            get { return _pdaTreeNodes.Config; }
            set
            {
                _pdaTreeNodes.Config = value;
                FillSignalTree();
            }
        }

        /// <summary>The sources whose nodes count as signals (flags of DataProviderType).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataProviderType SourceTypeFilter { get; set; }

        public SignalTreeMode PdaTreeMode
        {
            get { return pdaTreeMode; }
            set
            {
                if (pdaTreeMode == value)
                    return;
                pdaTreeMode = value;
                FillSignalTree();
            }
        }

        /// <summary>Also lists invalid and temporarily disabled signals.</summary>
        public bool PdaShowAllSignals
        {
            get { return pdaShowAllSignals; }
            set
            {
                pdaShowAllSignals = value;
                if (value)
                    _pdaFilter |= SignalTreeFilter.Invalid | SignalTreeFilter.TempDisabled;
                else
                    _pdaFilter &= ~(SignalTreeFilter.Invalid | SignalTreeFilter.TempDisabled);
            }
        }

        /// <summary>Lists modules and groups only, no signals.</summary>
        public bool ShowObjectsOnly
        {
            get { return showObjectsOnly; }
            set { showObjectsOnly = value; }
        }

        /// <summary>Rebuilds the tree: settings are taken (PreRead), the PDA part is filled, then the host's part.</summary>
        public void FillSignalTree()
        {
            PreRead();
            _trvSignals.SuspendLayout();
            try
            {
                _trvSignals.Nodes.Clear();
                _hdTreeNodes.Clear();
                _hdModuleNode.Nodes.Clear();
                _hDAnalyzerNode.Nodes.Clear();
                if (SourceTypeFilter.HasFlag(DataProviderType.Pda) && _pdaTreeNodes.Config != null)
                {
                    _pdaTreeNodes.Filter = _pdaFilter;
                    SignalTreeMode mode = showObjectsOnly ? pdaTreeMode & ~SignalTreeMode.Signals : pdaTreeMode;
                    _pdaTreeNodes.Fill(mode);
                }
                if (SourceTypeFilter.HasFlag(DataProviderType.Hd))
                {
                    _trvSignals.Nodes.Add(_hdModuleNode);
                    _trvSignals.Nodes.Add(_hDAnalyzerNode);
                }
                OnFillSignalTree();
            }
            finally
            {
                _trvSignals.ResumeLayout();
            }
        }

        /// <summary>Refills the tree from the configuration, keeping the selected nodes where they still exist.</summary>
        protected void SynchronizeTreeToConfig()
        {
            List<object> keys = new List<object>();
            foreach (Node node in _trvSignals.SortedSelectedNodes)
                keys.Add(node.Key);
            FillSignalTree();
            foreach (object key in keys)
            {
                Node node = _trvSignals.GetNodeFromKey(key);
                if (node != null)
                    _trvSignals.SelectNode(node);
            }
        }

        /// <summary>Runs before every fill; derived trees store or read their settings here.</summary>
        protected virtual void PreRead()
        {
        }

        /// <summary>Fills the host's part of the tree after the PDA part.</summary>
        protected abstract void OnFillSignalTree();

        /// <summary>Something is dropped on the tree; runs before the drop is handled.</summary>
        protected abstract void OnTreeBeforeDragDrop(DragDropEffects effect, object dragData);

        /// <summary>A drag starts with dragObj (a ChannelDragObject) and dragData (the drag image).</summary>
        protected abstract void OnTreeDragBeginData(object dragObj, object dragData);

        private void OnNodeDrag(TreeControl tc, StartDragEventArgs e)
        {
            List<string> ids = new List<string>();
            foreach (Node node in _trvSignals.SortedSelectedNodes)
            {
                CSignal signal = node.Tag as CSignal;
                string id = signal != null ? PdaId.CreateId(signal) : node.Key as string;
                if (!string.IsNullOrEmpty(id))
                    ids.Add(id);
            }
            if (ids.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            ChannelDragObject dragObj = new ChannelDragObject(ids.ToArray());
            Image image = e.Node.Image;
            if (image == null && _trvSignals.ImageList != null && e.Node.ImageIndex >= 0 && e.Node.ImageIndex < _trvSignals.ImageList.Images.Count)
                image = _trvSignals.ImageList.Images[e.Node.ImageIndex];
            DragImage dragImage = image != null ? new DragImage(image, Color.Magenta) : null;
            OnTreeDragBeginData(dragObj, dragImage);
            e.Object = dragObj;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _contextMenu.Dispose();
                _spaceContextMenu.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
