using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A list of the HPCi signals of a control module (ControlModule's data interface and interface statistics
    /// tabs): its analog signals (the data interfaces) or its digital ones, with their number, name and symbol.
    /// </summary>
    public class HPCiSignalListControl : UserControl
    {
        readonly ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };

        public HPCiSignalListControl()
        {
            list.Columns.Add(global::iomf.ioma("Nr"), 50);
            list.Columns.Add(global::iomf.ioma("Name"), 200);
            list.Columns.Add(global::iomf.ioma("Symbol"), 250);
            Controls.Add(list);
        }

        /// <summary>Lists the module's analog signals (analog) or digital ones; inactive ones too when includeInactive.</summary>
        public void InitListView(iocalv module, bool analog, bool includeInactive)
        {
            list.BeginUpdate();
            list.Items.Clear();
            iocbao[] signals = analog ? module.iocj(iocahb.CpuTypeDP_HPCi, includeInactive) : module.iocl(iocahb.CpuTypeDP_HPCi, includeInactive);
            foreach (iocbao s in signals)
                list.Items.Add(new ListViewItem(new[] { s.SignalNr.ToString(), s.Name, (s as iocabq)?.HPCiSymbol ?? "" }));
            list.EndUpdate();
        }
    }
}
