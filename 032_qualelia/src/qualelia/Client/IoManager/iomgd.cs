/*
 * Shows the loaded module's input channels in the iomdd grid and the iomde list, both limited to
 * rows where Disabled is false, next to the property grid iomcx. iomax installs the translation
 * and edit handlers and runs the base load. It then takes a snapshot of each channel's name into
 * channelNames. When a NameWithoutPrefix cell is edited, that snapshot supplies the old name,
 * which is passed to every iocath module wired to this input; the map is then updated. Function
 * and input cell edits call iock on the channel, and selected property-grid changes rebind the
 * grid through iomb and re-expand the BasedOnInformation entry.
 */
using qualelia.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using System.ComponentModel;
using qualelia.Utility;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager
{
    internal partial class iomgd : PaduSitSubModuleControl
    {
        public iomgd()
        {
            // ions is virtual and runs before channelNames is assigned and before the cell handler
            // is attached, so an override must not touch the map.
            ions();
            iomdd.iomb.CellValueChanged += OnCellValueChanged;
            // The map stays empty until FillNameMap runs in iomax; until then the rename branch of
            // OnCellValueChanged finds no old name and returns early.
            channelNames = new Dictionary<iocawd, string>();
        }

        protected virtual void ions()
        {
            // The same filter goes to both lists, so a row with Disabled true is hidden in each of
            // them.
            var filter = "[Disabled] = false";
            iomdd.iome(filter);
            iomde.iome(filter);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The constructor always assigns channelNames, so it is not null here; base disposal
            // runs afterwards.
            channelNames.Clear();

            base.Dispose(disposing);
        }

        public iocawm InputChannel
        {
            // Uses an as cast, so this is null whenever the loaded iomcz is not an iocawm.
            get { return iomcz as iocawm; }
        }

        protected void FillNameMap()
        {
            // Clear is required because Dictionary.Add throws when a key already exists, and every
            // later load would re-add the same channel objects.
            channelNames.Clear();
            // Only the first link's iocag entries are read, and of those only the ones that are
            // also iocawd. Each is keyed by the channel object itself, and the value is its
            // NameWithoutPrefix at load time.
            foreach (iocbao obj in iomcz.Links[0].iocag)
            {
                var input = obj as iocawd;
                if (input != null)
                {
                    channelNames.Add(input, obj.NameWithoutPrefix);
                }
            }
        }

        protected override void iono(DevExpress.XtraGrid.Views.Grid.GridView sender, iombz e)
        {
            // The cell flag is set only when a module is loaded and iomdf equals iocahb.iomb;
            // otherwise e is left untouched.
            if (iomcz == null || iomdf != iocahb.iomb)
                return;

	        var col = e.iomc;
            if (col != null)
            {
                if (col.FieldName == "Order")
                {
                    var input = sender.GetRow(e.iomb) as iocawd;
                    // Trend always passes the first test even when iocawo.ioca is true for it.
                    // NotUsed, User and MultipleInputs never set the flag, whatever iocawo.ioca
                    // returns.
                    if (input != null && (!iocawo.ioca(input.iohp) ||
                        input.iohp == PQUAnalogSignalFunction.Trend) &&
                        input.iohp != PQUAnalogSignalFunction.NotUsed &&
                        input.iohp != PQUAnalogSignalFunction.User &&
                        input.iohp != PQUAnalogSignalFunction.MultipleInputs)
                    {
                        e.ioma = true;
                    }
                }
                else if (col.FieldName == "PQUInputWrapper")
                {
                    var channel = sender.GetRow(e.iomb) as iocawd;
                    if (channel != null)
                    {
                        // Only channels whose iocak is PQUInput.NA are candidates; any other input
                        // leaves the flag unset.
                        if (channel.iocak == PQUInput.NA)
                        {
                            bool canReset = true;
                            // If the loaded module is not an iocath, canReset stays true and the
                            // flag is set.
                            iocath aufpq = iomcz as iocath;
                            if (aufpq != null)
                            {
                                //#2186, #2636
                                //Dont reset order to -1 for a ActPwr - otherwise (if a dummy exists) the channel is added again
                                if (aufpq.ioca(channel.iocg) is iocawo)
                                    canReset = false;
                            }
                            if(canReset)
                                e.ioma = true;
                        }
                    }
                }
	        }
        }

        protected override bool ionn(bool value)
        {
            // The argument is ignored, and the result is always true.
            return true;
        }

        private void OnCellValueChanged(object sender, CellValueChangedEventArgs args)
        {
            // Rows that are not iocawd, such as group rows, are ignored.
            iocawd channel = iomdd.iomb.GetRow(args.RowHandle) as iocawd;
            if (channel == null)
                return;

            //Name changed
            if (args.Column.FieldName == "NameWithoutPrefix")
            {
                //get old name from our map (hack)
                string oldName;
                // A channel missing from the map (added after the last load) gets no rename
                // propagation, and it is also not added to the map.
                if (!channelNames.TryGetValue(channel, out oldName))
                    return;
                string newName = args.Value as string;
                if (oldName == null || newName == null)
                    return;

                iocawm input = InputChannel;
                iocavw unit = input.ioca;
                // Propagation is skipped when the input has no iocavw unit or its module type is
                // UCOEPFE; the map is still refreshed below.
                if (unit != null && input.iojn != qualelia.IoConfiguration.ModuleType.UCOEPFE)
                {
                    foreach (iocalv module in unit.iodr)
                    {
                        var aufpq = module as iocath;
                        if (aufpq != null)
                        {
                            //find all aufpq.Voltage ... computer inputs connected to this computer input
                            //and rename as well
                            foreach (iocawm ch in aufpq.iocb)
                            {
                                // For every iocath in the unit, each entry of its iocb that equals
                                // this input gets the rename call, so one input wired into several
                                // modules is renamed in all of them.
                                if (ch == input)
                                    aufpq.ioca(ch, channel, oldName, newName);
                            }
                        }
                    }
                }

                // Stores what the channel reports after the edit rather than args.Value. Renaming
                // U1 to Ua leaves Ua in the map, so a later rename to Ub passes Ua as the old
                // name.
                channelNames[channel] = channel.NameWithoutPrefix;
            }
            else if (args.Column.FieldName == "PQUFunctionWrapper")
            {
                // Only a User function on a channel whose ioks is false gets a new Order:
                // iocawo.iocxd when iocawd.iocab(iocak) is true, otherwise iocawo.iocxc. Every
                // function change then calls iock.
                if (channel.iohp == PQUAnalogSignalFunction.User &&
                    !channel.ioks)
                {
                    if (iocawd.iocab(channel.iocak))
                    {
                        channel.Order = iocawo.iocxd;
                    }
                    else
                    {
                        channel.Order = iocawo.iocxc;
                    }
                }
                channel.iock();
            }
            else if (args.Column.FieldName == "PQUInputWrapper")
            {
                channel.iock();
            }
        }

        private void OnSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Rebinds the grid only when the newly selected property's descriptor is an iocawk.
            if (e.NewSelection.PropertyDescriptor is iocawk)
                iomb();
        }

        protected override void iomae(object sender, PropertyValueChangedEventArgs e)
        {
            // Base handling runs first; the branches below only add refreshes for specific
            // property names.
            base.iomae(sender, e);
            var input = iomcx.SelectedObject as iocawm;

            var property = e.ChangedItem.PropertyDescriptor.Name;
            // BasedOnInformation and Mode refresh the property grid, expand BasedOnInformation
            // again, and rebind the channel grid. Any property not named in these branches gets
            // only the base handling.
            if (property == nameof(iocawm.BasedOnInformation) || property == nameof(iocawm.Mode))
            {
                iomcx.Refresh();
                iomc();
                iomb();
                return;
            }
            else if(property == nameof(iocawm.FlickerModel) || property == nameof(iocawm.EnableDistortionPower))
            {
                // Flicker model and distortion power changes call ioceh on the selected input and
                // rebind the grid without refreshing the property grid.
                input.ioceh();
                iomb();
                return;
            }
            else if (property == "DummyPropertyCompliant" || property == "DummyPropertyActive")
            {
                iomcx.Refresh();
                iomb();
                return;
            }
        }

        protected void iomb()
        {
            // iomcd runs first, then iombv rebinds to iomcz; groups are collapsed afterwards so
            // the grid opens with all groups closed.
            iomdd.iomcd();
            iomdd.iombv(iomcz, true, false);
            iomdd.iomb.CollapseAllGroups();
        }

        /// <inheritdoc />
        public override void iomax(object set, object state)
        {
            //#2557 properties translation
            iocaue.ioca = new PquPropertyNameTranslations();
            // Both handlers are assigned before base.iomax, so they are in place while the base
            // load runs.
            iocauk.ioca = new SubModuleEditHandler(this);
            base.iomax(set, state);

            //load settings here instead of constructor due to #2533
            FillNameMap();
            iomdd.iombw();
            iomdd.iomb.CollapseAllGroups();
            iomde.iombw();
            iomde.iomb.CollapseAllGroups();
            iomag();
            // Runs last, so the BasedOnInformation expansion applies to the property grid as it
            // stands after iomag.
            iomc();
        }

        public void iomc()
        {
            ioma(iomcx, "BasedOnInformation");
        }

        /// <summary>
        /// Calls PropertyGrid's non-public GetDefaultGridEntry through reflection, climbs to the
        /// root entry, and searches exactly two levels (categories, then their direct children). It
        /// expands the first item whose descriptor Name matches. If the method is missing or
        /// nothing matches, nothing happens, and properties nested deeper than a category's
        /// children are never found.
        /// </summary>
        public static void ioma(PropertyGrid propertyGrid, string propertyName)
        {
            var selectedGridItem = propertyGrid.SelectedGridItem;
            MethodInfo mi_getDefaultGridEntry = typeof(PropertyGrid).GetMethod("GetDefaultGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
            if (mi_getDefaultGridEntry == null)
            {
                return;
            }
            var s = mi_getDefaultGridEntry.Invoke(propertyGrid, new object[0]);
            if(s is GridItem gridItem)
            {
                GridItem defaultGridEntry = gridItem;
                if (defaultGridEntry != null)
                {
                    // Get the very top GridItem by looping up through the parent GridItems.
                    GridItem gridEntry = defaultGridEntry;
                    while (gridEntry.Parent != null)
                        gridEntry = gridEntry.Parent;

                    GridItem itemCategory = null;
                    // Example: root, then category entry, then BasedOnInformation is found in the
                    // inner loop; the outer break stops the search at that first match.
                    foreach (GridItem gi in gridEntry.GridItems)
                    {
                        foreach (GridItem gi2 in gi.GridItems)
                        {
                            if (gi2.PropertyDescriptor != null && gi2.PropertyDescriptor.Name == propertyName)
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

        /// <summary>
        /// A public static, non-readonly colour with red 0, green 170, blue 0; any code can
        /// reassign it.
        /// </summary>
        public static Color iomao = System.Drawing.Color.FromArgb(0, 170, 0);

        /// <summary>
        /// Keyed by channel object; each value is the name at the last load or the last propagated
        /// rename.
        /// </summary>
        private Dictionary<iocawd, string> channelNames;
    }
}
