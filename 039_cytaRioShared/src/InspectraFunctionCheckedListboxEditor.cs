/*
 * Drop-down editor that lets the user tick which analog signal functions are chosen in an
 * InspectraAnalogFunctionList. EditValue takes a snapshot of the list and shows every available
 * function in a checked list, with the chosen ones ticked. It blocks until the drop-down closes,
 * then rewrites the chosen functions in place. The returned object is a fresh clone when the
 * selection changed and the same instance otherwise.
 */
using cytaRio.Shared.Inspectra;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace cytaRio.Shared
{
    public class InspectraFunctionCheckedListboxEditor : UITypeEditor
    {
        private IWindowsFormsEditorService svc;
        private CheckedListBox listBox;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Wraps a function so the list box shows its localized text through ToString while the
        /// enum value is kept for the copy-back.
        /// </summary>
        class FunctionAndName
        {
            public InspectraAnalogSignalFunction Function;
            public string Name = string.Empty;

            public FunctionAndName(InspectraAnalogSignalFunction f)
            {
                Function = f;
                Name = EnumUtilityShared.GetStringByEnum(f);
            }

            public override string ToString()
            {
                return Name;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            var origFuncs = value as InspectraAnalogFunctionList;
            if (origFuncs == null)
            {
                // Values of any other type are returned untouched, without showing a drop-down.
                return value;
            }
            // The snapshot is needed because origFuncs itself is overwritten after the drop-down
            // closes.
            var funcs = origFuncs.Clone();

            listBox = new CheckedListBox();
            listBox.CheckOnClick = true;

            var availableFunctions = origFuncs.GetAvailableFunctions();

            for (int i = 0; i < availableFunctions.Count; i++)
            {
                listBox.Items.Add(new FunctionAndName(availableFunctions[i]));
                if (origFuncs.ChosenFunctions.Contains(availableFunctions[i]))
                {
                    listBox.SetItemChecked(listBox.Items.Count - 1, true);
                    // The first ticked function becomes the selected row; if none is ticked, the
                    // first row is selected below.
                    if (listBox.SelectedItem == null)
                    {
                        listBox.SelectedItem = listBox.Items[listBox.Items.Count - 1];
                    }
                }
            }

            if (listBox.SelectedItem == null && listBox.Items.Count > 0)
            {
                listBox.SelectedItem = listBox.Items[0];
            }

            // Blocks until the drop-down is closed.
            svc.DropDownControl(listBox);

            //copy back to list
            origFuncs.ChosenFunctions.Clear();
            // The chosen list is rebuilt in the display order of the available functions, not in
            // its previous order.
            foreach (FunctionAndName fn in listBox.CheckedItems)
            {
                origFuncs.ChosenFunctions.Add(fn.Function);
            }

            listBox.Items.Clear();
            listBox.Dispose();
            listBox = null;

            // Comparing against the snapshot decides what to return, so the caller gets a
            // different reference only when the ticks changed.
            if (!funcs.EqualsNotOverride(origFuncs))
            {
                return origFuncs.Clone();
            }
            else
            {
                return origFuncs;
            }
        }
    }
}
