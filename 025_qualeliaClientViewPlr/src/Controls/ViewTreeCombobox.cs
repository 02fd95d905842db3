/*
 * Makes a checkable, multi-select view tree from the host's IViewCommander and uses it as the
 * drop-down of a CustomCombo. Checking in the tree or setting CheckedViewIds refreshes the edit
 * text. Tree changes then also raise CheckChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.View.Interfaces;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    /// <summary>
    /// A combo whose drop-down is the host's view tree with check boxes; CheckedViewIds are the
    /// '+'-separated GUID paths of the checked views, and the edit box lists their names.
    /// </summary>
    public class ViewTreeCombobox : CustomCombo
    {
        private readonly IViewTree tree;
        private readonly IViewCommander commander;

        public event EventHandler CheckChanged;

        public ViewTreeCombobox(IViewHost3 host)
        {
            // With no host or no commander service, tree stays null: the combo then has no
            // drop-down, CheckedViewIds is empty and the text is empty.
            commander = host?.GetService(typeof(IViewCommander)) as IViewCommander;
            tree = commander?.CreateViewTree();
            if (tree != null)
            {
                tree.ShowCheckboxes = true;
                tree.MultiSelect = true;
                tree.CheckedChanged += tree_CheckedChanged;
                BindDropDownControl += (s, e) => e.DropDownControl = tree.Control;
            }
        }

        public IEnumerable<string> CheckedViewIds
        {
            get { return tree?.CheckedViewIds ?? Enumerable.Empty<string>(); }
            set
            {
                if (tree != null)
                    tree.CheckedViewIds = value ?? Enumerable.Empty<string>();
                UpdateText();
            }
        }

        private void UpdateText()
        {
            List<string> ids = CheckedViewIds.ToList();
            // Names are requested only when something is checked. If the commander is missing or
            // returns null, the ids themselves are joined, so two ids give "id1, id2".
            IEnumerable<string> names = ids.Count == 0 ? null : commander?.GetNames(ids);
            Value = string.Join(", ", names ?? ids);
        }

        private void tree_CheckedChanged(object sender, EventArgs e)
        {
            // The text is refreshed before CheckChanged is raised, so handlers already read the
            // new Value.
            UpdateText();
            CheckChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && tree != null)
                tree.CheckedChanged -= tree_CheckedChanged;
            base.Dispose(disposing);
        }
    }
}
