/*
 * Provides a drop-down signal picker for property editing. EditValue fills a CSignalTreeEx, shows
 * it through the IWindowsFormsEditorService and writes the chosen node back into the edited value.
 * For number and bool signal-source values, special nodes are added whose numbers count down from
 * _quality. Picking one of them therefore means a fixed value or an enum member rather than a
 * signal. PrepareForSignalList adds these nodes, sets the filter and preselects the current
 * setting, and ProcessSpecialValueAfterDialog maps the selection back. Selecting a node that
 * resolves to a signal, or double-clicking one, closes the drop-down.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia.Client;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Data;
using qualelia.Processing;
using qualelia.Logging;
using qualelia.controls;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Controls.Tree;


namespace qualelia.Plugins
{
    public class SignalBaseDialog : IQualeliaUiTypeEditor, IDisposable
    {
        protected CSignalTreeEx _tree;
        private IWindowsFormsEditorService _editor;
        protected CIoConfig _ioconfig;
        /// <summary>
        /// Base number for special nodes. The fixed-value node uses it directly and enum value i
        /// uses it minus i, so an index is recovered by subtraction.
        /// </summary>
        protected SignalId _quality = new SignalId(4503599627370495ul);

        public SignalBaseDialog()
        {
            // Default filter; PrepareForSignalList and SetFilter replace it.
            _tree = new CSignalTreeEx();
            _tree.Filter = SignalTreeFilter.System | SignalTreeFilter.IecI;
            _tree.BorderStyle = BorderStyle.None;
            _tree.Tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
            _tree.Size = new System.Drawing.Size(350, 350);
        }

        /// <summary>
        /// Gets or sets the datasource the dialog uses to fill the user interface.
        /// When the value is changed, the internal signal tree is re-filled with the
        /// new datasource. This datasource must be a CIoConfig.
        /// </summary>
        public CIoConfig Datasource
        {
            get { return _ioconfig; }
            set
            {
                // Assigning the same config again does not refill the tree.
                if (_ioconfig == value) return;
                _ioconfig = value;

                _tree.Config = _ioconfig;
            }
        }

        /// <summary>
        /// Gets the the signaltreeview used to present the signals.
        /// </summary>
        public CSignalTreeEx SignalTree
        {
            get { return _tree; }
        }

        /// <summary>
        /// Resolves the selected node to a SignalId and returns false when nothing usable is
        /// selected. Text-section nodes carry no index, so the section's position is searched in
        /// the parent CTechnostringConfig. For example, the third section of module 5 gives
        /// SignalId(5, 2, false). Other nodes have their key parsed.
        /// </summary>
        protected bool GetSelectedSignal(out SignalId signal)
        {
            signal = SignalId.Unassigned;

            Crownwood.DotNetMagic.Controls.Node node = _tree.Tree.SelectedNode;
            if (node == null || node.Key == null) return false;

            bool ok = false;

            // is it ioconfig text section
            if (cytaRio.Shared.Gui.Data.PdaId.IsTextId(node.Key.ToString()))
            {
                // determine, as section index is not included in tree nodes
                CTechnostringConfig ts = null;
                CTechnostringConfig.CTechnostringSection tsec = node.Tag as CTechnostringConfig.CTechnostringSection;
                var pn = node.Parent;
                if (pn != null)
                {
                    ts = pn.Tag as CTechnostringConfig;
                }
                if (ts != null && tsec != null)
                {
                    for (int i = 0; i < ts.Sections.Count; i++)
                    {
                        if (ts.Sections[i] as CTechnostringConfig.CTechnostringSection == tsec)
                        {
                            signal = new SignalId(ts.ModuleNr, i, false);
                            ok = true;
                        }
                    }
                }
            }
            else
            {
                // it is a simple signalid
                var signalId = SignalId.Parse(node.Key.ToString(), out ok);

                if (ok)
                {
                    signal = signalId;
                }
            }
                        
            return ok;
        }

        private void AfterSelect(Crownwood.DotNetMagic.Controls.TreeControl tree, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            // Only selections that resolve to a signal close the drop-down, so clicking a node
            // that does not resolve keeps it open.
            if (GetSelectedSignal(out _))
            {
                _editor.CloseDropDown();
            }
        }
        private void This_DoubleClick(object sender, EventArgs e)
        {
            if (GetSelectedSignal(out _))
            {
                _editor.CloseDropDown();
            }
        }

        /// <summary>
        /// Called before the drop-down opens, once special nodes have been cleared. Input numbers
        /// get one node per enum value, other numbers and bools get a single fixed-value node at
        /// _quality, and any other value type leaves the tree unchanged.
        /// </summary>
        protected void PrepareForSignalList(object value)
        {
            var enumValue = value as NumberAsSignalSourceValue;
            if (enumValue != null)
            {
                InputNumberAsSignalSourceValue enumInput = value as InputNumberAsSignalSourceValue;
                if (enumInput != null)
                {
                    try
                    {
                        Array vals = Enum.GetValues(enumInput.EnumType);
                        TypeConverter conv = TypeDescriptor.GetConverter(enumInput.EnumType);
                        if (vals != null)
                            foreach (int i in vals)
                            {
                                string name = conv.ConvertTo(i, typeof(string)) as string;
                                // Example: enum values 0, 1 and 2 become nodes at _quality,
                                // _quality-1 and _quality-2.
                                AddSpecialValue(_quality.CompactNr - (ulong)i, name, 180);
                            }
                    }
                    catch(Exception ex) {
                        MessageBox.Show($"Unexpected error reading enum values: {ex.Message}");
                    }

                    _tree.Filter = SignalTreeFilter.System | SignalTreeFilter.ModulesI | SignalTreeFilter.IecI;
                    _tree.Fill(_tree.Mode);
                    ProcessExistingConfig(enumInput);
                }
                else
                {
                    AddSpecialValue(_quality.CompactNr, IOManagerResources.FixedValue, 180);
                    _tree.Filter = SignalTreeFilter.System | SignalTreeFilter.ModulesI | SignalTreeFilter.IecI;
                    _tree.Fill(_tree.Mode);
                    ProcessExistingConfig(enumValue);
                }
            }
            else
            {
                var boolValue = value as BoolAsSignalSourceValue;
                if (boolValue != null)
                {
                    AddSpecialValue(_quality.CompactNr, IOManagerResources.FixedValue, 180);
                    _tree.Filter = SignalTreeFilter.System | SignalTreeFilter.IvI;
                    _tree.Fill(_tree.Mode);
                    ProcessExistingConfig(boolValue);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs after the drop-down closes. For numbers, an unresolvable or Unassigned selection
        /// resets the value, and a defined enum node sets the number and clears the signal. The
        /// fixed-value node on a plain number clears the signal and turns NaN into 0. Any other
        /// selection becomes the signal. For bools, the fixed-value node or no selection clears the
        /// signal.
        /// </summary>
        protected void ProcessSpecialValueAfterDialog(object value)
        {
            NumberAsSignalSourceValue numberValue = value as NumberAsSignalSourceValue;
            if (numberValue != null)
            {
                SignalId selected;
                if (GetSelectedSignal(out selected))
                {
                    if (selected == SignalId.Unassigned)
                    {
                        numberValue.Reset();
                        return;
                    }

                    InputNumberAsSignalSourceValue numberSourceValue = value as InputNumberAsSignalSourceValue;
                    if (numberSourceValue != null)
                    {
                        try
                        {
                            // Example: a node at _quality-2 gives index 2. An index that is not a
                            // defined enum value falls through, and the selection is stored as the
                            // signal.
                            var index = (int) (_quality.CompactNr - selected.CompactNr);
                            if (Enum.IsDefined(numberSourceValue.EnumType, index))
                            {
                                numberSourceValue.Signal = SignalId.Unassigned;
                                numberSourceValue.SetNumber(index);
                                return;
                            }

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show($"Unexpected error reading enum values: {ex.Message}");
                        }
                    }
                    else if (selected == _quality)
                    {
                        numberValue.Signal = SignalId.Unassigned;
                        if (Double.IsNaN(numberValue.Value)) numberValue.Value = 0;
                        return;
                    }

                    numberValue.Signal = selected;
                    return;
                }

                numberValue.Reset();
                return;
            }
            else
            {
                // boolvalue
                BoolAsSignalSourceValue booleanValue = value as BoolAsSignalSourceValue;
                if (booleanValue != null)
                {
                    SignalId selected;
                    if (GetSelectedSignal(out selected))
                    {
                        if (selected == _quality)
                        {
                            booleanValue.Signal = SignalId.Unassigned;
                            return;
                        }

                        booleanValue.Signal = selected;
                        return;
                    }

                    booleanValue.Signal = SignalId.Unassigned;
                    return;
                }
            }
        }

        /// <summary>
        /// Preselects the stored setting: UseNumber selects the Unassigned node, UseSignal selects
        /// the _quality node, and otherwise the node for value.Signal is selected.
        /// </summary>
        protected void ProcessExistingConfig(NumberAsSignalSourceValue value)
        {
            SignalId toSelect;
            if (value.UseNumber)
            {
                toSelect = SignalId.Unassigned;
            }
            else if (value.UseSignal)
            {
                toSelect = _quality;
            }
            else
            {
                toSelect = value.Signal;
            }

            Crownwood.DotNetMagic.Controls.Node toSelectNode = _tree.GetSignalNode(toSelect);
            _tree.Tree.SelectedNode = toSelectNode;
        }
        protected void ProcessExistingConfig(InputNumberAsSignalSourceValue value)
        {
            SignalId toSelect;
            if (value.UseNumber)
            {
                toSelect = SignalId.Unassigned;
            }
            else if (value.UseSignal)
            {
                // The enum node is found by subtracting Value from _quality; e.g. Value 3 selects
                // _quality-3.
                toSelect = new SignalId(_quality.CompactNr - (ulong)value.Value);
            }
            else
            {
                toSelect = value.Signal;
            }

            Crownwood.DotNetMagic.Controls.Node toSelectNode = _tree.GetSignalNode(toSelect);
            _tree.Tree.SelectedNode = toSelectNode;
        }
        /// <summary>
        /// UseSignal selects the fixed-value node; otherwise the stored signal's node is selected.
        /// </summary>
        protected void ProcessExistingConfig(BoolAsSignalSourceValue value)
        {
            SignalId toSelect;
            if (value.UseSignal)
            {
                toSelect = _quality;
            }
            else
            {
                toSelect = value.Signal;
            }

            Crownwood.DotNetMagic.Controls.Node toSelectNode = _tree.GetSignalNode(toSelect);
            _tree.Tree.SelectedNode = toSelectNode;
        }

        /// <summary>
        /// With clear set, earlier special nodes are removed first; otherwise nodes accumulate
        /// until EditValue clears them.
        /// </summary>
        public void AddSpecialValue(ulong compactNr, string text, int extendedWidth=0, bool clear = false)
        {
            if (clear)
            {
                _tree.ClearSpecialNodes();
            }
            _tree.AddSpecialNode(compactNr, text, extendedWidth);
        }

        /// <summary>
        /// Returns value unchanged, without opening anything, when the property is read-only or no
        /// editor service is available. DropDownControl blocks until the drop-down closes, so the
        /// handlers are attached only while it is open. The selection is read afterwards, and the
        /// same object is returned after being changed in place.
        /// </summary>
        public object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.IsReadOnly)
            {
                return value;
            }

            if (provider == null)
            {
                return value;
            }

            _editor = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (_editor == null)
            {
                return value;
            }


            _tree.ClearSpecialNodes();
            PrepareForSignalList(value);

            _tree.Tree.AfterSelect += AfterSelect;
            _tree.Tree.DoubleClick += This_DoubleClick;

            _editor.DropDownControl(_tree);

            _tree.Tree.AfterSelect -= AfterSelect;
            _tree.Tree.DoubleClick -= This_DoubleClick;

            ProcessSpecialValueAfterDialog(value);

            return value;
        }

        /// <summary>
        /// System signals are always included, and each flag adds one more category to the filter.
        /// </summary>
        public void SetFilter(bool modules, bool config, bool iv)
        {
            SignalTreeFilter filter = SignalTreeFilter.System;
            if (iv) 
            {
                filter |= SignalTreeFilter.IvI;
            }
            if (modules)
            {
                filter |= SignalTreeFilter.ModulesI;
            }
            if (config)
            {
                filter |= SignalTreeFilter.IecI;
            }
            _tree.Filter = filter;
        }

        public void Dispose()
        {
            try
            {
                // Once the reference is null, later Dispose calls do nothing.
                _tree?.Dispose();
                _tree = null;
            }
            // there might be objects referencing the tree from other threads, in that case: ignore
            catch (Exception) { }
        }
    }
}
