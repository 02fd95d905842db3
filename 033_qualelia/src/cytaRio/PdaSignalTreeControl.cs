/*
 * Sets up a signal tree for PDA and HD data sources, restores its tree modes and filters from the
 * "Views" profile section in the constructor, and writes the same five keys back in PreRead when
 * SaveSettingsToRegistry is set. It decides which nodes count as signals and converts between
 * nodes and signal ids. For context menus, it fills a menu from where the selected nodes sit in
 * the tree and then raises ShowContextMenu with the cancel state. It also translates between each
 * source's own tree mode enum and the shared SignalTreeDisplayMode.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Controls;
using qualelia.Controls;
using qualelia.Data;
using System.ComponentModel;
using System.Linq;
using qualelia.IoConfiguration;
using qualelia.Client;
using qualelia.Client.View;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.Logging;

using cytaRio.Shared.Gui.Controls.Tree;
using cytaRio.Shared.Gui.Data;

using SF = qualelia.Utility.StringTools;

namespace cytaRio
{
  public class PdaSignalTreeControl : SignalTreeControlBase
  {
    /// <summary>
    /// Backing flag for AllowContextMenu, whose setter also attaches or detaches the node context
    /// menu handler.
    /// </summary>
    private bool _allowContextMenu = false;

    public bool UserFlag;

    #region Constructors

    /// <summary>
    /// May be null; the tree callbacks use the null-conditional operator, so they do nothing
    /// without an instance control.
    /// </summary>
    protected ClientInstanceControl _clientInstanceControl;

    public PdaSignalTreeControl(ClientInstanceControl clientInstanceControl)
    {
      PdaShowAllSignals = true;
      AllowDrop = true;
      ShowObjectsOnly = false;
      _clientInstanceControl = clientInstanceControl;
      _trvSignals.ShowContextMenuSpace += new CancelEventHandler(_trvSignals_ShowContextMenuSpace);
      // Setting this to true subscribes _trvSignals_ShowContextMenuNode, so node context menus
      // work from construction on.
      AllowContextMenu = true;
      SaveSettingsToRegistry = true;
      // Each stored setting is read with the value already in the field passed along, and the keys
      // match those written in PreRead so settings round-trip.
      PdaTreeMode = (SignalTreeMode)global::qualelia.Utility.Profiler.ReadProfileInt("Views", "Pda_SignalTreeMode", (int)PdaTreeMode);

      // Only the Invalid bit is taken from the profile; the set and clear below leave every other
      // filter bit unchanged, e.g. a filter with Invalid plus other bits and a stored false keeps
      // only the other bits.
      bool invalid = _pdaFilter.HasFlag(SignalTreeFilter.Invalid);
      invalid = global::qualelia.Utility.Profiler.ReadProfileBool("Views", "Pda_ShowInvalidSignals", invalid);
      if (invalid)
        _pdaFilter |= SignalTreeFilter.Invalid;
      else
        _pdaFilter &= ~SignalTreeFilter.Invalid;

      _hdTreeMode = (HdTreeMode)global::qualelia.Utility.Profiler.ReadProfileInt("Views", "Hd_SignalTreeMode", (int)_hdTreeMode);
      _hdFilter = (HdTreeWriteFilter)global::qualelia.Utility.Profiler.ReadProfileInt("Views", "Hd_SignalTreeFilter", (int)_hdFilter);
      _hdShowSubSignals = global::qualelia.Utility.Profiler.ReadProfileBool("Views", "Hd_ShowSubSignals", _hdShowSubSignals);
    }

    public bool AllowContextMenu
    {
      get { return _allowContextMenu; }
      set
      {
        // True subscribes the node handler and false unsubscribes it; the space handler is wired
        // separately in the constructor and is unaffected.
        if (value) // activate context menu
          _trvSignals.ShowContextMenuNode += new CancelNodeEventHandler(_trvSignals_ShowContextMenuNode);
        else  // deactivate context menu
          _trvSignals.ShowContextMenuNode -= new CancelNodeEventHandler(_trvSignals_ShowContextMenuNode);

        _allowContextMenu = value;
      }
    }

    #region Settings storage

    bool _saveSettingsToRegistry;

    /// <summary>
    /// Get or set the flag if the settings of the signal tree should
    /// be stored in the registry.
    /// </summary>
    public bool SaveSettingsToRegistry
    {
      get { return _saveSettingsToRegistry; }
      set { _saveSettingsToRegistry = value; }
    }
    #endregion Settings storage

    /// <summary>
    /// The base step runs first; settings are persisted only when SaveSettingsToRegistry is set,
    /// using the same section and keys the constructor reads.
    /// </summary>
    protected override void PreRead()
    {
      base.PreRead();

      if (!_saveSettingsToRegistry)
        return;

      global::qualelia.Utility.Profiler.WriteProfileInt("Views", "Pda_SignalTreeMode", (int)PdaTreeMode);
      global::qualelia.Utility.Profiler.WriteProfileBool("Views", "Pda_ShowInvalidSignals", _pdaFilter.HasFlag(SignalTreeFilter.Invalid));
      global::qualelia.Utility.Profiler.WriteProfileInt("Views", "Hd_SignalTreeMode", (int)_hdTreeMode);
      global::qualelia.Utility.Profiler.WriteProfileInt("Views", "Hd_SignalTreeFilter", (int)_hdFilter);
      global::qualelia.Utility.Profiler.WriteProfileBool("Views", "Hd_ShowSubSignals", _hdShowSubSignals);
    }

    #endregion Constructors

    #region Tree

    protected override void OnFillSignalTree()
    {
      _clientInstanceControl?._clientControl.OnFillSignalTree();
    }

    protected override void OnTreeBeforeDragDrop(DragDropEffects effect, object dragData)
    {
      _clientInstanceControl?._clientControl.OnUpdateSignalTree();
    }

    /// <summary>
    /// The drag image is attached only when the drag data is a DragImage and the dragged object is
    /// a ChannelDragObject; any other combination is ignored.
    /// </summary>
    protected override void OnTreeDragBeginData(object dragObj, object dragData)
    {
      global::qualelia.View.Utility.DragImage dragImage = dragData as global::qualelia.View.Utility.DragImage;
      if (dragImage == null)
        return;

      ChannelDragObject channelDragObject = dragObj as ChannelDragObject;
      if (channelDragObject == null)
        return;
      
      channelDragObject.DragImage = dragImage;
    }
    #endregion Tree

    #region Tree functionality

    /// <summary>
    /// Both source flags can be set, so PDA rules are tried first and HD rules after. PDA signals
    /// are CSignal tags, vector groups, and Inspectra or PQU modules. HD signals are HdReaderSignal
    /// tags or nodes in the vector, asterisk or custom node collections.
    /// </summary>
    public bool NodeIsSignal(Node node)
    {
      if (node == null)
        return false;

      if (this.SourceTypeFilter.HasFlag(DataProviderType.Pda))
      {
        if (node.Tag is CSignal)
          return true;

        CGroup g = node.Tag as CGroup;
        if (g != null && g.Vector)
          return true;

        CModule m = node.Tag as CModule;
        if (m != null)
        {
          var modType = (ModuleType)m.ModuleType;
          if (IolibCore.Helpers.Helpers.IsInspectraModule(modType, ModuleTypes.All))
            return true;
          if (IolibCore.Helpers.Helpers.IsPquModule(modType))
            return true;
        }
      }

      if (SourceTypeFilter.HasFlag(DataProviderType.Hd))
      {
        if (node.Tag is HdReaderSignal)
          return true;

        // not only the hds signals, we also want the subsignals
        if (_hdTreeNodes.VectorNodes.Contains(node)
            || _hdTreeNodes.AsteriskNodes.Contains(node)
            || _hdTreeNodes.CustomNodes.Contains(node))
          return true;
      }

      return false;
    }

    /// <summary>
    /// The order matters: a CSignal tag gives a signal id, Inspectra or PQU modules give module
    /// ids, and any other node falls back to its Key, which yields null when the key is not a
    /// string.
    /// </summary>
    public virtual string GetNodeId(Node node)
    {
      if (node == null)
        return null;

      CSignal signal = node.Tag as CSignal;
      if (signal != null)
        return PdaId.CreateId(signal);

      CModule module = node.Tag as CModule;
      if (module != null)
      {
        var modType = (ModuleType)module.ModuleType;
        if (IolibCore.Helpers.Helpers.IsInspectraModule(modType, ModuleTypes.All))
          return PdaId.CreateInspectraId(module.ModuleNr);
        if (IolibCore.Helpers.Helpers.IsPquModule(modType))
          return PdaId.CreatePQUId(module.ModuleNr);
      }

      string key = node.Key as string;  // other special nodes (groups/modules)
      return key;
    }

    /// <summary>
    /// Reverses the id prefix added for signals and looks the node up by key; null or empty ids
    /// give null without touching the tree.
    /// </summary>
    public virtual Node GetSignalNode(string id)
    {
      if (String.IsNullOrEmpty(id))
        return null;

      string key = PdaId.RemovePrefixFromSignalId(id);

      return _trvSignals.GetNodeFromKey(key);
    }

    #endregion Tree

    #region Context Menu handling

    /// <summary>
    /// Each selected node is walked up through its ancestors, itself included. Under _hdModuleNode
    /// it sets hasGroup, and under _hDAnalyzerNode it sets hasModule; once a flag is set, its walk
    /// is skipped for later nodes.
    /// </summary>
    void _trvSignals_ShowContextMenuNode(object sender, CancelNodeEventArgs e)
    {
      // first see if we have a group selected that can be added AND converted
      // or just one of them selected
      bool hasGroup = false;
      bool hasModule = false;
      foreach (Node n in _trvSignals.SortedSelectedNodes)
      {
        if (!hasGroup)
        {
          for (Node parent = n; parent != null; parent = parent.Parent)
          {
            if (parent == _hdModuleNode)
            {
              hasGroup = true;
              break;
            }
          }
        }

        if (!hasModule)
        {
          for (Node parent = n; parent != null; parent = parent.Parent)
          {
            if (parent == _hDAnalyzerNode)
            {
              hasModule = true;
              break;
            }
          }
        }
      }

      // With both kinds selected, only the two plain add entries are offered; each single kind
      // gets its own item set, and no match cancels the menu.
      if (hasGroup && hasModule)
      {
        _contextMenu.Items.Clear();
        _contextMenu.Items.Add(_cmiAddSignals);
        _contextMenu.Items.Add(_cmiAddSignalsMirror);
      }
      else if (hasGroup)
      {
        //we have a group
        _contextMenu.Items.Clear();

        _contextMenu.Items.Add(_cmiAddGroupsAsSignal);
        _contextMenu.Items.Add(new ToolStripSeparator());
        _contextMenu.Items.Add(_cmiAddGroupsAsConverted);
      }
      else if (hasModule)
      {
        _contextMenu.Items.Clear();
        _contextMenu.Items.Add(_cmiAddTreeModuleAsSignal);
        _contextMenu.Items.Add(new ToolStripSeparator());
        _contextMenu.Items.Add(_cmiAddModulesAsSignals);
        _contextMenu.Items.Add(new ToolStripSeparator());
        _contextMenu.Items.Add(_cmiAddModulesAsConverted);
      }
      else
      {
        e.Cancel = true;
      }

      // The cancel state is handed to ContextMenuEventArgs by reference and the local is written
      // back to e.Cancel afterwards.
      bool cancel = e.Cancel;
      OnShowContextMenu(new ContextMenuEventArgs(_contextMenu, e.Node, ref cancel));
      e.Cancel = cancel;
    }

    /// <summary>
    /// Over empty space the menu always offers the same two add entries, and this handler never
    /// cancels on its own.
    /// </summary>
    void _trvSignals_ShowContextMenuSpace(object sender, CancelEventArgs e)
    {
      // the context menu for the tree if the mouse is not over a node (eg. if there are no nodes)
      _spaceContextMenu.Items.Clear();
      _spaceContextMenu.Items.Add(_cmiAddSignals);
      _spaceContextMenu.Items.Add(_cmiAddSignalsMirror);

      bool cancel = e.Cancel;
      OnShowContextMenu(new ContextMenuEventArgs(_spaceContextMenu, ref cancel));
      e.Cancel = cancel;
    }

    protected virtual void OnShowContextMenu(ContextMenuEventArgs e)
    {
      // The handler is copied to a local before the null check, so an unsubscribe between the
      // check and the call cannot cause a null invocation.
      var h = ShowContextMenu;
      if (h != null)
        h(this, e);
    }

    public event EventHandler<ContextMenuEventArgs> ShowContextMenu;

    #endregion Context Menu handling

    #region misc

    /// <summary>
    /// Set the TreeBorder to the given TreeBorderStyle
    /// </summary>
    /// <param name="style">The TreeBorderStyle</param>
    public void SetBorderStyle(TreeBorderStyle style)
    {
      if (_trvSignals == null)
        return;

      _trvSignals.BorderStyle = style;
    }

    public void SynchronizeConfig()
    {
      SynchronizeTreeToConfig();
    }


    /// <summary>
    /// Source types other than Pda and Hd report AllSources.
    /// </summary>
    public SignalTreeDisplayMode GetSourceSignalTreeMode(DataProviderType t)
    {
      switch (t)
      {
        case DataProviderType.Pda:
          return GetPdaTreeMode(base.PdaTreeMode);
        case DataProviderType.Hd:
          return GetHdTreeMode(base._hdTreeMode);
        default:
          return SignalTreeDisplayMode.AllSources;
      }
    }
    /// <summary>
    /// Source types other than Pda and Hd are ignored and no mode changes.
    /// </summary>
    public void SetSourceSignalTreeMode(DataProviderType t, SignalTreeDisplayMode m)
    {
      switch (t)
      {
        case DataProviderType.Pda:
          PdaTreeMode = GetPdaTreeMode(m);
          return;
        case DataProviderType.Hd:
          _hdTreeMode = GetHdTreeMode(m);
          return;
      }
    }
    
    /// <summary>
    /// Modules maps to IOSignals. IOSignalsModules maps to the combination of all three display
    /// flags, which the reverse mapping below matches only as that exact combination.
    /// </summary>
    private SignalTreeDisplayMode GetPdaTreeMode(SignalTreeMode m)
    {
      switch (m)
      {
        case SignalTreeMode.Signals:
          return SignalTreeDisplayMode.AllSources;
        case SignalTreeMode.Modules:
          return SignalTreeDisplayMode.IOSignals;
        case SignalTreeMode.AllPlusSubSignals:
          return SignalTreeDisplayMode.SubSignals;
        case SignalTreeMode.IOSignalsModules:
          return SignalTreeDisplayMode.AllSources | SignalTreeDisplayMode.IOSignals | SignalTreeDisplayMode.SubSignals;
        default:
          return SignalTreeDisplayMode.AllSources;
      }
    }

    /// <summary>
    /// Only single flags or the full three-flag combination are recognised; for example
    /// AllSources|IOSignals alone falls to the default and becomes Signals.
    /// </summary>
    private SignalTreeMode GetPdaTreeMode(SignalTreeDisplayMode m)
    {
      switch (m)
      {
        case SignalTreeDisplayMode.AllSources:
          return SignalTreeMode.Signals;
        case SignalTreeDisplayMode.IOSignals:
          return SignalTreeMode.Modules;
        case SignalTreeDisplayMode.SubSignals:
          return SignalTreeMode.AllPlusSubSignals;
        case SignalTreeDisplayMode.AllSources | SignalTreeDisplayMode.IOSignals | SignalTreeDisplayMode.SubSignals:
          return SignalTreeMode.IOSignalsModules;
        default:
          return SignalTreeMode.Signals;
      }
    }

    /// <summary>
    /// HD has three modes that map one to one, so converting to display mode and back returns the
    /// original mode; anything else becomes AllSources.
    /// </summary>
    private SignalTreeDisplayMode GetHdTreeMode(HdTreeMode a)
    {
      switch (a)
      {
        case HdTreeMode.AllSources:
          return SignalTreeDisplayMode.AllSources;
        case HdTreeMode.Modules:
          return SignalTreeDisplayMode.IOSignals;
        case HdTreeMode.SubSignals:
          return SignalTreeDisplayMode.SubSignals;
        default:
          return SignalTreeDisplayMode.AllSources;
      }
    }

    private HdTreeMode GetHdTreeMode(SignalTreeDisplayMode a)
    {
      switch (a)
      {
        case SignalTreeDisplayMode.AllSources:
          return HdTreeMode.AllSources;
        case SignalTreeDisplayMode.IOSignals:
          return HdTreeMode.Modules;
        case SignalTreeDisplayMode.SubSignals:
          return HdTreeMode.SubSignals;
        default:
          return HdTreeMode.AllSources;
      }
    }

    #endregion misc
  }
}
