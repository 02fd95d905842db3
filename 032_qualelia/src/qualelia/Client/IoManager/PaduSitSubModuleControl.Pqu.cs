using System.Reflection;
using System.Windows.Forms;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager
{
    // The PADU-SIT page under the names its PQU standards variant (Panels/ModuleControls/Pqu) uses.
    internal partial class PaduSitSubModuleControl
    {
        bool pquHooked;

        protected PropertyGrid pg => iomcx;
        protected CTabPage generalPage => iomcw;
        protected CTabControl tabControl => iomcv;

        /// <summary>The item shown in the property grid (a PQU module's information for the PQU variant).</summary>
        public object Instance => iomcx.SelectedObject;

        /// <summary>After the page showed an item: its variant fills its own controls; a changed property reaches pg_PropertyValueChanged.</summary>
        void ShowControlCollection(object selectedObject, object module)
        {
            if (!pquHooked)
            {
                pquHooked = true;
                iomcx.PropertyValueChanged += (s, e) => pg_PropertyValueChanged(s, e);
            }
            InitControlCollection(selectedObject, module);
        }

        /// <summary>The controls of the shown item are filled (the page has shown it).</summary>
        public virtual void InitControlCollection(object obj, object module)
        {
        }

        /// <summary>A property of the shown item changed (after the page's own handling).</summary>
        protected virtual void pg_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
        }

        /// <summary>Opens the cellular monitor's bridge property (CellularMonitorBasedOnMeasurementBridge) when the item has one.</summary>
        protected void SelectCMBGridLineIfNecessary()
        {
            MethodInfo method = typeof(PropertyGrid).GetMethod("GetDefaultGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
            GridItem item = method?.Invoke(pg, new object[0]) as GridItem;
            if (item == null)
                return;
            while (item.Parent != null)
                item = item.Parent;
            foreach (GridItem category in item.GridItems)
                foreach (GridItem property in category.GridItems)
                    if (property.PropertyDescriptor != null && property.PropertyDescriptor.Name == "CellularMonitorBasedOnMeasurementBridge")
                    {
                        property.Expanded = true;
                        return;
                    }
        }
    }

    internal static class TopLevelPanelExtensions
    {
        /// <summary>The I/O manager window shows the item's node anew (its state).</summary>
        public static void UpdateState(this IWin32Window window, object item)
        {
            (window as iomjp)?.UpdateNodeOf(item);
        }
    }
}
