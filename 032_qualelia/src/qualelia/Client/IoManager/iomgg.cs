/*
 * Drop-down editor for an iocavw's ioch value. It offers SymmetricalComponents, PerPhase and
 * Delta, each under its iocpi.iocd text, and returns the chosen iocavc. A click closes the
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
    internal class iomgg : iocatq
    {
        internal iomgg(Control c, iomgp pqu)
        {
            control = c;
            ipqu = pqu;
        }

        /// <summary>
        /// Returns null when the instance is not an iocavw. When nothing is picked, it returns the
        /// current ioch, not the incoming value. Nothing is preselected, so the first click always
        /// counts as a change.
        /// </summary>
        public object ionc(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            iocavw iufpq = context.Instance as iocavw;
            if (iufpq != null)
            {
                var d = iufpq.ioch;

                using (var flb = new ListBox())
                {
                    flb.DisplayMember = "Item2";
                    flb.Items.Add(new Tuple<iocavc, string>(iocavc.SymmetricalComponents, iocpi.iocd(iocavc.SymmetricalComponents)));
                    flb.Items.Add(new Tuple<iocavc, string>(iocavc.PerPhase, iocpi.iocd(iocavc.PerPhase)));
                    flb.Items.Add(new Tuple<iocavc, string>(iocavc.Delta, iocpi.iocd(iocavc.Delta)));
                    // The handler exists only while DropDownControl blocks, and it is removed
                    // before the list is disposed.
                    flb.SelectedIndexChanged += OnSelectedIndexChanged;
                    edSvc.DropDownControl(flb);
                    flb.SelectedIndexChanged -= OnSelectedIndexChanged;
                    if (flb.SelectedItem is Tuple<iocavc, string>)
                        return (flb.SelectedItem as Tuple<iocavc, string>).Item1;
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
                this.ipqu.iomf();
            }
        }

        private Control control;
        private iomgp ipqu;
        private IWindowsFormsEditorService edSvc;
    }
}
