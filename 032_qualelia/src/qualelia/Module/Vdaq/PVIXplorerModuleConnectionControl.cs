/*
 * Connection-tab variant of the module control. It turns on the embedded navigators of both signal
 * grids and handles property-grid edits by name: NrSamples refreshes the analog grid and line
 * numbering, TempUnits refreshes the analog grid only, and Name refreshes the property grid before
 * the base handling runs.
 */
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;

namespace qualelia.Module.Vdaq
{
    class PVIXplorerModuleConnectionControl : ModuleControl
    {
        public PVIXplorerModuleConnectionControl()
        {
            _analogGrid.UseEmbeddedNavigator = true;
            _digitalGrid.UseEmbeddedNavigator = true;
        }

        protected override void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The NrSamples and TempUnits branches return without calling the base handler.
            if (e.ChangedItem.PropertyDescriptor.Name == "NrSamples")
            {
                _analogGrid.RefreshData();
                UpdateLineNumbering();
                return;
            }
            if (e.ChangedItem.PropertyDescriptor.Name == "TempUnits")
            {
                _analogGrid.RefreshData();
                return;
            }
            if (e.ChangedItem.PropertyDescriptor.Name == "Name")
            {
                this.propertyGrid.Refresh();
                base.OnPropertyValueChanged(s, e);
                return;
            }
            base.OnPropertyValueChanged(s, e);
        }

    }

}
