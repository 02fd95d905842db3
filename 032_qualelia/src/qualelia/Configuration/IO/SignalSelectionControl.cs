/*
 * Lets a property-grid user pick a single signal, a checked set of signals, or a static-or-signal
 * value from a drop-down signal tree tied to an IO module. EditValue is the entry point: it finds
 * the module behind the edited object, turns the incoming value into a preselected id via
 * ParseValue, narrows the tree with UpdateSignalTree and the property-specific filter, then shows
 * the tree through the editor service. Handlers attached only while the drop-down is open close it
 * on a usable selection, or keep the unassigned checkbox exclusive of all others. Afterwards the
 * result is rebuilt from the tree, and RestoreSignalTree clears the module restrictions in a
 * finally block. One tree instance is reused across calls, with _currentFilter as the base filter
 * each call starts from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using System.Windows.Forms.Design;
using qualelia.IoConfiguration;
using cytaRio.Shared;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Controls.Tree;
using cytaRio.Shared.Inspectra;

namespace qualelia.Configuration.IO
{
	/// <summary>
	/// Signal selection dialog for IoMaager mask, this wraps a CSignalTreeEx control
	/// </summary>
	class SignalSelectionControl : ISignalSelectionControl, IDisposable
    {
		/// <summary>
		/// The module to which this selection is related to
		/// </summary>
		private CIoModule _module;
        /// <summary>
        /// Editor service of the current EditValue call; NodeSelected and DoubleClicked use it to
        /// close the drop-down.
        /// </summary>
        private IWindowsFormsEditorService _service;
        /// <summary>
        /// Created once in the constructor and reused by every EditValue call until Dispose.
        /// </summary>
        private CSignalTreeEx _tree;
		/// <summary>
		/// Base filter set by the constructor or SetFilter; the property-specific filter overwrites
		/// _tree.Filter but never this field.
		/// </summary>
		private SignalTreeFilter _currentFilter;
        /// <summary>
        /// Key of the node treated as exclusive in checkbox mode; EditValue only ever sets it to
        /// the unassigned id's string.
        /// </summary>
        private string _previouslySelectedKey;
        /// <summary>
        /// Set while TreeBeforeCheck changes Checked states itself, so any check events those
        /// changes raise skip its logic.
        /// </summary>
        private bool _checkedUpdateInProgress;
        
		/// <summary>
		/// Init.
		/// </summary>
		public SignalSelectionControl()
		{
            // Starting filter of replay files and outputs, recorded as the base filter further
            // down.
            _tree = new CSignalTreeEx
            {
                Filter = SignalTreeFilter.ReplayFiles | SignalTreeFilter.Outputs
            };

            // add unassigned identifier
            _tree.AddSpecialNode(qualelia.SignalId.Unassigned.CompactNr, Localisation.TryGetString("Unassigned"), 53);

            _tree.BorderStyle = BorderStyle.None;
            _tree.AllowDrag = false;
			_tree.Tree.BorderStyle = TreeBorderStyle.None;
			_tree.Size = new System.Drawing.Size(350, 350);
			// Record the base filter so later EditValue calls start from it.
			_currentFilter = _tree.Filter;
		}

		/// <summary>
		/// Gets the signal tree
		/// </summary>
		public CSignalTreeEx SignalTree { get { return _tree; } }

		/// <summary>
		/// Adds a special item to the list tree that shows at the top.
		/// </summary>
		/// <param name="id">signal id</param>
		/// <param name="name">displayed text</param>
		/// <param name="image">displayed image</param>
		/// <param name="clearList">clear the list first</param>
		public void AddSpecialNode(ulong id, string name, int image, bool clearList)
		{
			// Clearing also removes the unassigned node added by the constructor.
			if (clearList)
				_tree.ClearSpecialNodes();
			_tree.AddSpecialNode(id, name, image);
		}

	    /// <summary>
	    /// Configures the filter for signals
	    /// </summary>
	    /// <param name="showPdaSignals"></param>
	    /// <param name="showDatFileSignals"></param>
	    /// <param name="showSoftwareSignals"></param>
	    public void SetFilter(bool showPdaSignals, bool showDatFileSignals, bool showSoftwareSignals = false)
	    {
	        // Outputs are always included and each flag adds one source, e.g. SetFilter(true,
	        // false) gives Outputs | Fds.
	        var filter = SignalTreeFilter.Outputs;
	        if (showDatFileSignals)
	            filter |= SignalTreeFilter.ReplayFiles;
	        if (showPdaSignals)
	            filter |= SignalTreeFilter.Fds;
	        if (showSoftwareSignals)
	            filter |= SignalTreeFilter.Software;

	        // Stored in both places: it applies now and becomes the base for later edits.
	        _tree.Filter = filter;
	        _currentFilter = filter;
	    }

        /// <summary>
        /// Returns the value unchanged when the property is read-only, the provider, service or
        /// context is null, or no module can be found.
        /// </summary>
        public object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.PropertyDescriptor != null &&
                context.PropertyDescriptor.IsReadOnly)
            {
                return value;
            }

            if (provider == null)
                return value;
            
            _service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (_service == null || context == null)
                return value;
            
            // The module is the instance itself or the Module of an Inspectra profile, Inspectra
            // group or voltages-and-currents object; any other instance type leaves the value
            // unchanged.
            _module = (context.Instance as CIoModule) ?? (context.Instance as FilledInspectraProfile)?.Module ??
                      (context.Instance as CInspectraGroupBase)?.Module ??
                      (context.Instance as CVoltagesAndCurrents)?.Module;
            if (_module == null)
                return value;

            // Only set for placeholder descriptors; otherwise null, and GetValue uses it as the
            // static value when the default id is chosen.
            var defaultVal = (context.PropertyDescriptor as PlaceholderValueLocalizedPropertyDescriptor)?.DefaultValue;

            SignalId currentId;
            StaticOrSignalValue currentValue;
            List<SignalId> currentSignalIds;
            
            // Must run after _module is set, because ParseValue reads _module.Type for static
            // values.
            ParseValue(value, out currentId, out currentValue, out currentSignalIds);

            // Module restrictions are set first, then the filter chosen for this particular
            // property.
            UpdateSignalTree();
            UpdateSignalTreeAccordingToPropertyDescriptor(context.PropertyDescriptor);
            try
            {
                // The module configuration is loaded into the tree before the current id's node is
                // looked up and selected.
                _tree.Config = _module.ModuleConfiguration.GetConfig();
                var selectedNode = _tree.GetSignalNode(currentId);
                _tree.Tree.SelectedNode = selectedNode;

                // A list value switches the tree to checkbox mode; ids that have no node are
                // skipped when restoring the checks.
                if (currentSignalIds != null)
                {
                    _tree.MultiSelect = true;
                    _tree.CheckBoxes = true;

                    _tree.UncheckAllNodes();
                    foreach (SignalId id in currentSignalIds)
                    {
                        var node = _tree.GetSignalNode(id);
                        if (node != null)
                            node.Checked = true;
                    }

                    _tree.UpdateChecks();
                    // The unassigned node becomes the exclusive checkbox handled by
                    // TreeBeforeCheck.
                    _previouslySelectedKey = qualelia.SignalId.Unassigned.ToString();
                    _tree.TreeAfterCheck += TreeBeforeCheck;
                }
                else
                {
                    _tree.MultiSelect = false;
                    _tree.CheckBoxes = false;
                }

                // DropDownControl blocks until the drop-down closes, so these handlers are live
                // only while it is open and are detached afterwards to keep the reused tree from
                // collecting duplicates.
                _tree.Tree.AfterSelect += NodeSelected;
                _tree.Tree.DoubleClick += DoubleClicked;

                _service.DropDownControl(_tree);
                _tree.Tree.AfterSelect -= NodeSelected;
                _tree.Tree.DoubleClick -= DoubleClicked;
                if (currentSignalIds != null)
                    _tree.TreeAfterCheck -= TreeBeforeCheck;

                // return something
                if (currentSignalIds != null)
                {
                    // Collects checked nodes tagged with a real signal; when none remain the list
                    // holds just the unassigned id, so the result is never empty.
                    var list = new List<SignalId>();
                    foreach (Node node in _tree.Tree.EnumerateCheckedNodes())
                    {
                        if (node.Tag is CSignal signal && signal.Id != qualelia.SignalId.Unassigned)
                            list.Add(signal.Id);
                    }

                    if (list.Count == 0)
                        list.Add(qualelia.SignalId.Unassigned);
                    return list;
                }

                // A selected node with a parseable key yields either a rebuilt
                // StaticOrSignalValue, when the original was one, or a plain SignalId; with no
                // usable selection the original value is returned.
                if (GetSelectedSignalId(out var selectedSignalId))
                {
                    if (currentValue != null)
                    {
                        return GetValue(selectedSignalId, currentValue, defaultVal);
                    }

                    return selectedSignalId;
                }

                return value;
            }
            finally
            {
                // Runs even if the drop-down throws, so the next edit starts without this module's
                // restrictions.
                RestoreSignalTree();
            }
        }

        /// <summary>
        /// Parses the current value to extract useful information from it
        /// </summary>
        /// <param name="value">a SignalId or a StaticOrSignalValue (from inspectra modules)</param>
        /// <param name="currentSignalId">the currently selected signal id</param>
        /// <param name="currentValue">the complex (static/signal) value from Inspectra modules</param>
        /// <param name="currentSignalIds">list of currently selected ids for the checkbox trees</param>
        private void ParseValue(object value, out SignalId currentSignalId, out StaticOrSignalValue currentValue, out List<SignalId> currentSignalIds)
        {
            // Defaults: unassigned id, no compound value, no list.
            currentValue = null;
            currentSignalId = qualelia.SignalId.Unassigned;
            currentSignalIds = null;

            if (value is SignalId id)
            {
                currentSignalId = id;
            }
            else if (value is StaticOrSignalValue signalValue)
            {
                currentValue = signalValue;
                // Static values map to pseudo ids so the tree can preselect a node: unassigned for
                // event modules, DefaultValueId for defaults, StaticValueId otherwise.
                if (currentValue.IsStatic())
                {
                    if (CInEvent.IsEventModule(_module.Type))
                        currentSignalId = qualelia.SignalId.Unassigned;
                    else if (currentValue.IsDefault())
                        currentSignalId = SpecialSignalValues.DefaultValueId;
                    else
                        currentSignalId = SpecialSignalValues.StaticValueId;
                } else
                    currentSignalId = currentValue.SignalId;
            }
            else if (value is List<SignalId> signalIds)
            {
                // An empty list keeps the unassigned id as the preselected one.
                currentSignalIds = signalIds;
                if (currentSignalIds.Count > 0)
                    currentSignalId = currentSignalIds[0];
            }
        }

        /// <summary>
        /// If the previous value was a complex one, e.g. a StaticOrSignalValue, we need to update that value here based on the newly selected signal id
        /// </summary>
        /// <param name="currentSignalId"></param>
        /// <param name="currentValue"></param>
        /// <param name="newStaticValue">static value</param>
        /// <returns></returns>
        private StaticOrSignalValue GetValue(SignalId currentSignalId, StaticOrSignalValue currentValue, StaticValue newStaticValue)
        {
            StaticOrSignalValue newValue;
            // if event module, handle special cases
            if (CInEvent.IsEventModule(_module.Type))
            {
                // Event modules get the instance passed in, changed in place; other modules get a
                // new object.
                newValue = currentValue;
            }
            else
            {
                newValue = new StaticOrSignalValue();
            }

            // handle special cases of static values
            if (currentSignalId == SpecialSignalValues.DefaultValueId)
                newValue.SetStatic(newStaticValue, true);
            else
                newValue.SetStatic(currentValue.StaticValue, false);

            // Both special ids produce a purely static value; a real id keeps the old static part
            // (not as default) and adds the signal, e.g. choosing DefaultValueId calls only
            // SetStatic(newStaticValue, true).
            if (currentSignalId != SpecialSignalValues.StaticValueId && currentSignalId != SpecialSignalValues.DefaultValueId)
                newValue.SetDynamic(currentSignalId);

            return newValue;
        }

        /// <summary>
        /// Configures the tree for possible blocked modules
        /// </summary>
        private void UpdateSignalTree()
        {
            // The module being edited is blocked in the tree.
            _tree.BlockedModuleNr = _module.ModuleNr;

            if (CInEvent.IsEventModule(_module.Type))
            {
                var eventModule = _module as CInEvent;
                // A CInEventR takes its blocked-module list from its OriginalInEvent.
                if (eventModule == null && _module is CInEventR)
                    eventModule = ((CInEventR) _module).OriginalInEvent as CInEvent;
                if (eventModule != null)
                {
                    // filter available modules based on the event module
                    var idList = eventModule.GetBlockedModuleNrList();
                    // Only modules whose numbers are in the event module's list stay selectable.
                    _tree.IsModuleAllowed = module => idList.Contains(module.ModuleNr);
                }
            }
            else if (_module is CInGenGenR)
            {
                // do not allow primary or secondary modules to be displayed
                _tree.IsModuleAllowed = module =>
                    module.ModuleType != (int)IoConfiguration.ModuleType.GeneralPurpose
                    && module.ModuleType != (int)IoConfiguration.ModuleType.GeneralPurposeR;
            }
        }

        /// <summary>
        /// Restore before dialog is opened
        /// </summary>
        private void RestoreSignalTree()
        {
            // Back to unrestricted; BlockedModuleType is also reset although this class never sets
            // it.
            _tree.IsModuleAllowed = null;
            _tree.BlockedModuleNr = -1;
            _tree.BlockedModuleType = -1;
        }

        /// <summary>
        /// Set tree's filter correctly
        /// </summary>
        /// <param name="descriptor"></param>
        private void UpdateSignalTreeAccordingToPropertyDescriptor(PropertyDescriptor descriptor)
        {
            // Starts from the base filter; modules and properties not matched below keep it.
            var filter = _currentFilter;

            // overwrite filter if we know that this does not fit
            switch (_module)
            {
                // The first matching type case wins, and a matched case with an unmatched property
                // name keeps the base filter.
                case CInEventBase _:
                    if (descriptor.Name == nameof(CInEventBase.OutputTriggerSignal))
                        filter = SignalTreeFilter.Fds | SignalTreeFilter.Outputs;
                    break;

                case COutCsvGen _:
                    if (descriptor.Name == nameof(COutCsvGen.SourceSignalIds))
                    {
                        if (_module.Type == IoConfiguration.ModuleType.OutCsvGenR)
                            filter = SignalTreeFilter.Software | SignalTreeFilter.Outputs;
                        else
                            filter = SignalTreeFilter.ReplayFiles | SignalTreeFilter.Fds | SignalTreeFilter.Outputs;
                    }
                    else if (descriptor.Name == nameof(COutCsvGen.TriggerSignalId) ||
                             descriptor.Name == nameof(COutCsvGen.ResetSignalId))
                    {
                        filter = SignalTreeFilter.Fds | SignalTreeFilter.Outputs;
                    }
                    break;

                case CInGenGen _:
                    if (descriptor.Name == nameof(CInGenGen.SourceSignalId))
                        filter = SignalTreeFilter.Software | SignalTreeFilter.Outputs;
                    break;

                case CInSpeed _:
                    if (descriptor.Name == nameof(CInSpeed.SpeedSignal))
                    {
                        if (_module is CInSpeedTime)
                            filter = SignalTreeFilter.Fds | SignalTreeFilter.Outputs;
                        else
                            filter = SignalTreeFilter.ReplayFiles | SignalTreeFilter.Fds | SignalTreeFilter.Outputs;
                    }
                    break;

                // This filter applies to every property of the module, not just one.
                case CInInspectraR _:
                    filter = SignalTreeFilter.ReplayFiles | SignalTreeFilter.Outputs;
                    break;

                case CInRecoGen _:
                    filter = SignalTreeFilter.ReplayFiles | SignalTreeFilter.Software | SignalTreeFilter.Outputs;
                    break;

                case COutGen _:
                    // Only OnEvents and AllSamples change the filter; other send modes keep the
                    // base filter.
                    switch (((COutGen)_module).SendMode)
                    {
                        case OutputSendMode.OnEvents:
                            filter = SignalTreeFilter.ReplayFiles | SignalTreeFilter.Fds | SignalTreeFilter.Software;
                            break;

                        case OutputSendMode.AllSamples:
                            filter = SignalTreeFilter.Fds;
                            break;
                    }

                    break;

                case CInVoltagesAndCurrents _:
                    filter = SignalTreeFilter.ReplayFiles | SignalTreeFilter.Fds;
                    break;
            }

            _tree.Filter = filter;
        }

        /// <summary>
        /// Retrieves the currently selected signal id
        /// </summary>
        private bool GetSelectedSignalId(out SignalId signalId)
        {
            // Returns false with the unassigned id when nothing is selected or the node has no
            // key; otherwise the result is whether the key parsed.
            signalId = qualelia.SignalId.Unassigned;
            var node = _tree.Tree.SelectedNode;
            if (node?.Key == null)
                return false;
            
            bool succ;
            var id = SignalId.Parse(node.Key.ToString(), out succ);
            if (succ)
                signalId = id;
            return succ;
        }

        /// <summary>
        /// If a certain node was selected fully, we close the dialog
        /// </summary>
        private void NodeSelected(TreeControl list, NodeEventArgs e)
        {
			// Selection never closes the drop-down in multi-select mode.
			if (list.SelectMode == SelectMode.Multi) // dont auto close in multiselect
				return;
            
            // Closes once a node with a parseable id is selected; nodes whose key does not parse
            // leave it open.
            if (GetSelectedSignalId(out _))
                _service.CloseDropDown();
        }

        /// <summary>
        /// Same closing rule as NodeSelected, applied on double click.
        /// </summary>
        private void DoubleClicked(object sender, EventArgs e)
        {
			if (_tree.Tree.SelectMode == SelectMode.Multi) // dont auto close in multiselect
				return;
            
            if (GetSelectedSignalId(out _))
                _service.CloseDropDown();
        }

        /// <summary>
        /// Force checking of one node only for our checkbox usecases
        /// </summary>
        private void TreeBeforeCheck(TreeControl list, NodeEventArgs e)
        {
            // Ignores check changes this handler makes itself.
            if (_checkedUpdateInProgress)
                return;
            var previouslySelectedNode = _tree.Tree.GetNodeFromKey(_previouslySelectedKey);
            // Checking the exclusive node clears every other check and keeps only that node
            // checked.
            if (previouslySelectedNode == e.Node && e.Node.Checked)
            {
                _checkedUpdateInProgress = true;
                _tree.UncheckAllNodes();
                previouslySelectedNode.Checked = true;
                _checkedUpdateInProgress = false;
                return;
            }

            // Checking another node while the exclusive one is checked unchecks it, e.g. with
            // unassigned checked, checking signal A leaves only A checked.
            if (previouslySelectedNode != e.Node && e.Node.Checked && previouslySelectedNode.Checked)
            {
                _checkedUpdateInProgress = true;
                previouslySelectedNode.Checked = false;
                _checkedUpdateInProgress = false;
            }
        }
        
        /// <summary>
        /// Disposes the shared tree and drops the reference; any exception is swallowed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _tree?.Dispose();
                _tree = null;
            }
            catch (Exception)
            {
                //explicitly do nothing
            }
        }
    }
}
