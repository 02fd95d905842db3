/*
 * Drop-down editor for an iocavw's grid type. It lists PQU, Standard and NotConnected under their
 * iocpi.iocd texts and returns the PQUGridType the user picks. Clicking an item closes the
 * drop-down and calls iomf on the owning iomgp.
 */
using System;
using System.Windows.Forms.Design;
using qualelia.Data;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.Utility;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager
{
    internal class iomgf : iocato
    {
        internal iomgf(Control c, iomgp pqu)
        {
            control = c;
            ipqu = pqu;
        }

        /// <summary>
        /// Returns null when the instance is not an iocavw. If the drop-down closes with nothing
        /// picked, it returns the current iocc rather than the incoming value. No item is
        /// preselected.
        /// </summary>
        public object ionb(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Kept in a field so that the selection handler can close the drop-down.
            edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            iocavw iufpq = context.Instance as iocavw;
            if (iufpq != null)
            {
                PQUGridType d = iufpq.iocc;

                using (var flb = new ListBox())
                {
                    flb.DisplayMember = "Item2";
                    flb.Items.Add(new Tuple<PQUGridType, string>(PQUGridType.PQU, iocpi.iocd(PQUGridType.PQU)));
                    flb.Items.Add(new Tuple<PQUGridType, string>(PQUGridType.Standard, iocpi.iocd(PQUGridType.Standard)));
                    flb.Items.Add(new Tuple<PQUGridType, string>(PQUGridType.NotConnected, iocpi.iocd(PQUGridType.NotConnected)));
                    // Attached only while the drop-down is shown, and detached before the list is
                    // disposed.
                    flb.SelectedIndexChanged += OnSelectedIndexChanged;
                    edSvc.DropDownControl(flb);
                    flb.SelectedIndexChanged -= OnSelectedIndexChanged;
                    if (flb.SelectedItem is Tuple<PQUGridType, string>)
                        return (flb.SelectedItem as Tuple<PQUGridType, string>).Item1;
                    else
                        return d;
                }
            }
            else
                return null;
            
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if ((sender as ListBox).SelectedItem != null)
            {
                edSvc.CloseDropDown();
                ipqu.iomf();
            }
        }

        private Control control;
        private iomgp ipqu;
        private IWindowsFormsEditorService edSvc;
    }
}
