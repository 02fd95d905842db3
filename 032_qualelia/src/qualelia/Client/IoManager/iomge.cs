/*
 * Drives a module loaded as an iocava. Each load installs an iomgi frequency editor, moves this
 * control's change handler from the old module to the new one, and forwards module change events
 * to iomjp.ape.iomch. For diagnostics, iomar appends a single ReadRegister request for the module
 * and remembers its position. iomac takes the reply at that position, checks its three arrays
 * against the first link's input counts, writes them into the inputs' CurrentValue, and refreshes
 * through iomaj. iomb expands the GridFrequencySettings entry and is called by the frequency
 * editor after a choice.
 */
using DevExpress.XtraGrid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Controls;

namespace qualelia.Client.IoManager
{
    internal class iomge : iomhu
    {
        /// <summary>
        /// Position of this control's request in the diagn list built by iomar; iomac reads data at
        /// the same position, assuming replies arrive in request order.
        /// </summary>
        private int diagnoseRequestIndex;

        public iomge()
        {
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Removes the handler after base disposal so the module stops referencing this
            // control.
            if (iomcz != null)
                Unsubscribe(iomcz as iocava);
        }

        private void Subscribe()
        {
            var input = iomcz as iocava;
            if (input == null)
                return;

            // A change on the module is passed to the shared iomjp.ape instance. Subscribe is
            // called on every load; the handler from the previous load is removed first in iomax.
            input.ioca += ioma;
        }

        private void Unsubscribe(iocava input)
        {
            if (input == null)
                return;

            input.ioca -= ioma;
        }

        protected void ioma(object sender, EventArgs e)
        {
            // Passes the current iomcz rather than the event sender, and only when both iomjp.ape
            // and a module are present.
            if (iomjp.ape != null && iomcz != null)
            {
                iomjp.ape.iomch(iomcz);
            }
        }

        /// <inheritdoc />
        public override void iomax(object set, object state)
        {
            // The editor receives the property grid and this control so that a choice can call
            // iomb.
            iocaty.ioca = new iomgi(iomcx, this);
            // Removing before base.iomax and adding after keeps exactly one subscription even when
            // the same module is loaded twice in a row.
            Unsubscribe(iomcz as iocava);
            base.iomax(set, state);

            Subscribe();
        }

        public void iomb()
        {
            GridItem gridItem2 = iomcx.SelectedGridItem;

            // Uses the same reflection walk as iomgd.ioma, fixed to GridFrequencySettings; it does
            // nothing if the method is missing.
            System.Reflection.MethodInfo mi_getDefaultGridEntry = typeof(System.Windows.Forms.PropertyGrid).GetMethod("GetDefaultGridEntry", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (mi_getDefaultGridEntry == null)
            {
                return;
            }
            var s = mi_getDefaultGridEntry.Invoke(iomcx, new object[0]);
            if (s is GridItem gridItem)
            {
                GridItem defaultGridEntry = gridItem;
                if (defaultGridEntry != null)
                {
                    // Get the very top GridItem by looping up through the parent GridItems.
                    GridItem gridEntry = defaultGridEntry;
                    while (gridEntry.Parent != null)
                        gridEntry = gridEntry.Parent;
                    // If the root has fewer than three entries, nothing is expanded; for example,
                    // a root holding two categories returns here.
                    if (gridEntry.GridItems.Count < 3)
                        return;

                    GridItem itemCategory = null;
                    foreach (GridItem gi in gridEntry.GridItems)
                    {
                        foreach (GridItem gi2 in gi.GridItems)
                        {
                            if (gi2.PropertyDescriptor != null && gi2.PropertyDescriptor.Name == "GridFrequencySettings")
                            {
                                itemCategory = gi2;
                                break;
                            }

                        }
                        if (itemCategory != null)
                            break;
                    }

                    // If the item was found, expand it.
                    if (itemCategory != null)
                        itemCategory.Expanded = true;
                }
            }
        }

        /// <inheritdoc />
        protected override void iomar(IDiagnoseProvider parent, List<DiagnoseRequest> diagn, ref int currentRequestId)
        {
            // The base adds its requests first, so diagn.Count is then the index the new request
            // will take; if the base adds two, diagnoseRequestIndex becomes 2.
            base.iomar(parent, diagn, ref currentRequestId);

            qualelia.Data.iocava ufpq = iomcz as qualelia.Data.iocava;
            if (ufpq != null)
            {
                diagnoseRequestIndex = diagn.Count;
                // Reads a register of this module, identified by ModuleNr, with both remaining
                // arguments set to 0.
                qualelia.DiagnoseRequest req = new DiagnoseRequest(qualelia.DiagnoseRequestType.ReadRegister, ufpq.ModuleNr, 0, 0);
                diagn.Add(req);
            }
        }

        /// <inheritdoc />
        public override void iomac(string parentId, int requestId, object[] data)
        {
            base.iomac(parentId, requestId, data);

            var ufpq = iomcz as iocava;
            if (ufpq == null)
                return;
            // Replies tagged with any request id other than iomdh are ignored.
            if (requestId != iomdh)
                return;

            //get result
            if (data == null || diagnoseRequestIndex < 0 || diagnoseRequestIndex >= data.Length)
                return;
            object[] o = data[diagnoseRequestIndex] as object[];
            // The reply must be an object[] of at least three elements: float[] analog values,
            // uint[] values for calculation inputs, and bool[] status values.
            if (o == null || o.Length < 3)
                return;

            var analogInputs = ufpq.Links[0].iocag;
            var digitalInputs = ufpq.Links[0].iocah;
            float[] analogValues = o[0] as float[];
            uint[] digitalValues = o[1] as uint[];
            bool[] statusInputs = o[2] as bool[];

            // Any missing array or length mismatch drops the whole reply, so inputs are never
            // partly updated. The analog and uint arrays must match the analog input count, and
            // the bool array must match the digital input count.
            if (analogValues == null || digitalValues == null || statusInputs == null)
                return;
            if (analogValues.Length != digitalValues.Length)
                return;
            if (analogInputs.Length != analogValues.Length)
                return;
            if (digitalInputs.Length != statusInputs.Length)
                return;

            for (int i = 0; i < analogInputs.Length; i++)
            {
                var input = analogInputs[i] as iocawd;
                if (input != null)
                {
                    // Only Analog-typed inputs take a float, read from the same index.
                    if (input.iogt == DataType.Analog)
                        input.CurrentValue = analogValues[i];
                }
            }

            for (int i = 0; i < analogInputs.Length; i++)
            {
                var input = analogInputs[i] as iocawd;
                if (input != null)
                {
                    // Calculation-typed inputs take the uint at their own index; for example,
                    // input 3 of type Calculation gets digitalValues[3], and its float slot goes
                    // unused.
                    if (input.iogt == DataType.Calculation)
                        input.CurrentValue = digitalValues[i];
                }
            }

            for (int i = 0; i < digitalInputs.Length; i++)
            {
                var input = digitalInputs[i] as iocawh;
                if (input != null)
                    input.CurrentValue = statusInputs[i] ? 1 : 0;
            }

            // The refresh is skipped while the control is being disposed.
            if (!Disposing)
                iomaj();
        }
    }
}
