/*
 * Drop-down editor for the iocavc of a flicker input reached through an iocavn or iocawp instance.
 * It lists PerPhase, Delta and SymmetricalComponents in that order, returns the chosen value, and
 * on a click closes the drop-down and calls iomb on the owning iomew.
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
    internal class iomgh : iocaur
    {
        internal iomgh(Control c, iomew pqu)
        {
            control = c;
            ipqu = pqu;
        }

        public object ionm(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            // Both casts are tried on the same instance; iocavn wins when the instance is both.
            iocavn icp = context.Instance as iocavn;
            iocawp ifp = context.Instance as iocawp;

            iocavm input = null;
            if (icp != null)
                input = icp.FlickerInput;
            else if (ifp != null)
                input = ifp.FlickerInput;

            // With no flicker input, the incoming value is returned unchanged, unlike the
            // grid-type editors, which return null. If nothing is picked, the input's current iocd
            // is returned.
            if (input != null)
            {
                iocavc v = input.iocd;

                using (var flb = new ListBox())
                {
                    flb.DisplayMember = "Item2";
                    flb.Items.Add(new Tuple<iocavc, string>(iocavc.PerPhase, iocpi.iocd(iocavc.PerPhase)));
                    flb.Items.Add(new Tuple<iocavc, string>(iocavc.Delta, iocpi.iocd(iocavc.Delta)));
                    flb.Items.Add(new Tuple<iocavc, string>(iocavc.SymmetricalComponents, iocpi.iocd(iocavc.SymmetricalComponents)));
                    // Attached only around the blocking DropDownControl call, so the handler
                    // cannot outlive the list.
                    flb.SelectedIndexChanged += OnSelectedIndexChanged;
                    edSvc.DropDownControl(flb);
                    flb.SelectedIndexChanged -= OnSelectedIndexChanged;
                    if (flb.SelectedItem is Tuple<iocavc, string>)
                        return (flb.SelectedItem as Tuple<iocavc, string>).Item1;
                    else
                        return v;
                }
            }
            else
                return value;
            
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if ((sender as ListBox).SelectedItem != null)
            {
                edSvc.CloseDropDown();
                ipqu.iomb();
            }
        }

        private Control control;
        private iomew ipqu;
        private IWindowsFormsEditorService edSvc;
    }
}
