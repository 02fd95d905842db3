/*
 * Drop-down editor that picks a PQUInput for an iocawa value. It lists the inputs returned by the
 * value's iocb.iocah(false), sorted with PQUInputOrder.Compare, preselects the current one, and
 * returns a new iocawa for the chosen input bound to the same iocb.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.Data;
using qualelia.Utility;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager
{
    internal class iomgk : iocatu
    {
        internal iomgk(Control c)
        {
            control = c;
        }

        /// <summary>
        /// Any value that is not an iocawa is returned unchanged, and so is the value when nothing
        /// is picked.
        /// </summary>
        public object ione(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            iocawa fc = value as iocawa;
            if (fc != null)
            {
                var u = fc.iocb;
                using (var flb = new ListBox())
                {
                    // Copying into a new list means the sort reorders only this copy, not what
                    // iocah returned.
                    List<PQUInput> inputs = new List<PQUInput>(u.iocah(false));
                    inputs.Sort(PQUInputOrder.Compare);
                    // Each input is wrapped in a fresh iocawa. With no DisplayMember set, the list
                    // shows each item's ToString. If the same input appears twice, the later entry
                    // ends up preselected.
                    foreach (var i in inputs)
                    {
                        var item = new iocawa(i, u);
                        flb.Items.Add(item);
                        if (i == fc.ioca)
                            flb.SelectedItem = item;
                    }

                    // Attached after preselection so that it fires only on a user click, and that
                    // click just closes the drop-down.
                    flb.SelectedIndexChanged += OnSelectedIndexChanged;
                    edSvc.DropDownControl(flb);
                    flb.SelectedIndexChanged -= OnSelectedIndexChanged;
                    iocawa item2 = flb.SelectedItem as iocawa;
                    if (item2 != null)
                        return new iocawa(item2.ioca, u);
                    else
                        return value;
                }
            }
            else
                return value;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            var cb = sender as ListBox;
            if (cb.SelectedItem != null)
            {
                edSvc.CloseDropDown();
            }
        }

        private Control control;
        private IWindowsFormsEditorService edSvc;
    }
}
