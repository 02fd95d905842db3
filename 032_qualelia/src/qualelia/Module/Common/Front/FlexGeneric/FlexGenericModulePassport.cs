using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.Module.Common;

namespace qualelia.Module.Common.Front.FlexGeneric
{
    /// <summary>
    /// The passport of a FLEX unit on the summary page of its module page: its name, kind, the
    /// address and service port of the device it is reached at, and how many input and output
    /// signals its device lists.
    /// </summary>
    internal class FlexGenericModulePassport : ListView
    {
        public FlexGenericModulePassport(ModuleControlBase page)
        {
            Name = "passport";
            View = System.Windows.Forms.View.Details;
            FullRowSelect = true;
            HeaderStyle = ColumnHeaderStyle.None;
            Columns.Add("", 150);
            Columns.Add("", 250);
            IoNode unit = page.devConfig;
            if (unit == null)
                return;
            int inputs = 0, outputs = 0;
            foreach (IoNode.LinkInfo link in unit.Links)
            {
                inputs += link.Inputs.Length;
                outputs += link.Outputs.Length;
            }
            ModuleIoNode device = unit as ModuleIoNode;
            Add("Name", unit.Name);
            Add("Type", unit.Type.ToString());
            if (device != null && device.ParentSystem != null)
            {
                Add("IpAddress", device.ParentSystem.IpAddress);
                Add("Port", (62100 + device.IndexInSystem).ToString());
            }
            Add("Inputs", inputs.ToString());
            Add("Outputs", outputs.ToString());
        }

        void Add(string key, string value)
        {
            Items.Add(new ListViewItem(new[] { LocalizationHelper.Translate(key), value ?? "" }));
        }
    }
}
