/*
 * Drop-down editor for an iocath module's aggregation setting. It lists six
 * PQUAggregationIntervalType entries: the two band entries take their text from iocatg.ioca, and
 * the harmonic ones from iocpi.iocd. It preselects the current iocj and returns a new iocatg built
 * from the old value and the pick. Picking Harm150_180cycles also makes the iomgx control run
 * iomc.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia.Data;
using qualelia.Utility;
using cytaRio;
using cytaRio.Shared.PQU;


namespace qualelia.Client.IoManager
{
    /// <summary>
    /// grid settings property Aggregation
    /// </summary>
    public class iomgj : iocats
    {
        internal iomgj(Control c, iomgx freq)
        {
            control = c;
            gridControl = freq;
        }

        /// <summary>
        /// Requires an iocath instance and an iocatg value; otherwise the value is returned as it
        /// came.
        /// </summary>
        public object iond(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            iocath ff = context.Instance as iocath;
            iocatg fc = value as iocatg;

            if (fc != null && ff != null)
            {
                //the pqu / fft class
                if (((iocawm)ff).ioca == null)
                    return value;

                using (var flb = new ListBox())
                {
                    flb.DisplayMember = "Item2";
                    // The two band entries call different iocatg.ioca overloads, chosen by the
                    // argument's static type: iocawm for Band500ms and iocath for BandHarm.
                    flb.Items.Add(new Tuple<PQUAggregationIntervalType, string>(PQUAggregationIntervalType.Band500ms, iocatg.ioca((iocawm)ff)));
                    flb.Items.Add(new Tuple<PQUAggregationIntervalType, string>(PQUAggregationIntervalType.BandHarm, iocatg.ioca(ff)));
                    flb.Items.Add(new Tuple<PQUAggregationIntervalType, string>(PQUAggregationIntervalType.HarmNone, iocpi.iocd(PQUAggregationIntervalType.HarmNone)));
                    flb.Items.Add(new Tuple<PQUAggregationIntervalType, string>(PQUAggregationIntervalType.Harm200ms, iocpi.iocd(PQUAggregationIntervalType.Harm200ms)));
                    flb.Items.Add(new Tuple<PQUAggregationIntervalType, string>(PQUAggregationIntervalType.Harm3s, iocpi.iocd(PQUAggregationIntervalType.Harm3s)));
                    flb.Items.Add(new Tuple<PQUAggregationIntervalType, string>(PQUAggregationIntervalType.Harm150_180cycles, iocpi.iocd(PQUAggregationIntervalType.Harm150_180cycles)));

                    // A current iocj outside these six values leaves nothing preselected.
                    if (fc.iocj == PQUAggregationIntervalType.Band500ms)
                        flb.SelectedItem = flb.Items[0];
                    else if (fc.iocj == PQUAggregationIntervalType.BandHarm)
                        flb.SelectedItem = flb.Items[1];
                    else if (fc.iocj == PQUAggregationIntervalType.HarmNone)
                        flb.SelectedItem = flb.Items[2];
                    else if (fc.iocj == PQUAggregationIntervalType.Harm200ms)
                        flb.SelectedItem = flb.Items[3];
                    else if (fc.iocj == PQUAggregationIntervalType.Harm3s)
                        flb.SelectedItem = flb.Items[4];
                    else if (fc.iocj == PQUAggregationIntervalType.Harm150_180cycles)
                        flb.SelectedItem = flb.Items[5];

                    // Attached after preselection, so the preselection does not trigger a close.
                    flb.SelectedIndexChanged += OnSelectedIndexChanged;
                    edSvc.DropDownControl(flb);
                    flb.SelectedIndexChanged -= OnSelectedIndexChanged;

                    if (flb.SelectedItem is Tuple<PQUAggregationIntervalType, string>)
                        return new iocatg(fc, (flb.SelectedItem as Tuple<PQUAggregationIntervalType, string>).Item1);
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
                // Every item added is a tuple of this type, so the cast succeeds for any
                // selection.
                var item = cb.SelectedItem as Tuple<PQUAggregationIntervalType, string>;
                edSvc.CloseDropDown();
                // Only Harm150_180cycles triggers iomc on the grid control; any other pick just
                // closes.
                if (item.Item1 == PQUAggregationIntervalType.Harm150_180cycles)
                {
                    gridControl.iomc();
                }
            }
        }

        private Control control;
        private iomgx gridControl;
        private IWindowsFormsEditorService edSvc;
    }
}
