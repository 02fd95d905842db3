using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.View.Utility;

namespace qualelia.Client
{
    /// <summary>
    /// A combo that picks one signal of an I/O configuration: its drop-down tree lists the
    /// configuration's modules with their analog signals, its value is the chosen signal's id. Create puts
    /// it in the place of a designer's placeholder combo box.
    /// </summary>
    public class SignalCustomCombo : CustomCombo
    {
        public SignalCustomCombo() : base(true)
        {
            _tree.AfterSelect += _tree_AfterSelect;
        }

        /// <summary>Signals (FilterSignal) and modules (FilterModule) the drop-down offers; null: all.</summary>
        public System.Func<CSignal, bool> FilterSignal { get; set; }
        public System.Func<CModule, bool> FilterModule { get; set; }

        /// <summary>The configuration whose signals the drop-down offers.</summary>
        public CIoConfig IoConfig { get; set; }

        /// <summary>The chosen signal (SignalId.Unassigned when none).</summary>
        public new SignalId Value
        {
            get { return string.IsNullOrEmpty(base.Value) ? SignalId.Unassigned : SignalId.Parse(base.Value); }
            set { base.Value = value == SignalId.Unassigned ? "" : value.ToString(); }
        }

        /// <summary>Makes a combo with the placeholder's place, size and tab order and hides the placeholder.</summary>
        public static SignalCustomCombo Create(ComboBox placeholder)
        {
            SignalCustomCombo combo = new SignalCustomCombo();
            combo.Bounds = placeholder.Bounds;
            combo.Anchor = placeholder.Anchor;
            combo.TabIndex = placeholder.TabIndex;
            if (placeholder.Parent != null)
                placeholder.Parent.Controls.Add(combo);
            placeholder.Visible = false;
            return combo;
        }

        protected override void OnBeforeDropDown()
        {
            _tree.Nodes.Clear();
            if (IoConfig == null || IoConfig.Modules == null)
                return;
            foreach (CModule module in IoConfig.Modules)
            {
                if (FilterModule != null && !FilterModule(module))
                    continue;
                Node moduleNode = new Node(module.Name);
                foreach (CSignal signal in module.Analog ?? new CSignal[0])
                {
                    if (FilterSignal != null && !FilterSignal(signal))
                        continue;
                    Node signalNode = new Node(string.Format("{0}: {1}", signal.Id, signal.Name));
                    signalNode.Key = signal.Id.ToString();
                    moduleNode.Nodes.Add(signalNode);
                }
                _tree.Nodes.Add(moduleNode);
            }
        }
    }
}
