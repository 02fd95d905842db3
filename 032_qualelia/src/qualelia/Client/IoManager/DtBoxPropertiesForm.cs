/*
 * A property-grid form for a box node that reports no hardware diagnostics; when BusNr changes it
 * refills hardware node info for link 1 on an EthernetDTBox address space, else link 0, then runs
 * the base handling.
 */
using System.Windows.Forms;
using qualelia.Shared.Library;
using hwi;
using qualelia.supportedHW;

namespace qualelia.Client.IoManager
{
    class DtBoxPropertiesForm : AbstractSummaryUdp
    {
        public DtBoxPropertiesForm() : base() { }

        public override void UpdateHWDiagData(IDiagnoseProvider diagProvider) { }

        protected override void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.PropertyDescriptor.Name == "BusNr")
                ProjectManager.Instance.FillHWNodesInfoThread(m_HWANode.Links[(AddressSpace == GedDevice.EthernetDTBox ? 1 : 0)]);
            base.OnPropertyValueChanged(s, e);
        }
    }
}
