using qualelia;
using qualelia.IoConfiguration;
using qualelia.supportedHW;

namespace hwi
{
    /// <summary>
    /// The module page (ModuleControl) under the name the DTBox property form (qualelia/Client/IoManager/DtBoxPropertiesForm.cs)
    /// derives from: m_HWANode is the module shown, AddressSpace the kind of device it is reached through (an Ethernet DTBox
    /// when its interface is a DTBox UDP interface); UpdateHWDiagData gets the diagnose provider the page is given.
    /// </summary>
    public abstract class AbstractSummaryUdp : ModuleControl
    {
        protected iocalv m_HWANode => iomcz;

        public GedDevice AddressSpace
        {
            get
            {
                iocals link = iomcz != null && iomcz.Links.Length > 0 ? iomcz.Links[0] : null;
                return link?.ioch?.iocax?.iokf == PcInterfaceType.DTBoxUDP ? GedDevice.EthernetDTBox : GedDevice.None;
            }
        }

        public override void SetDiagnoseProvider(IDiagnoseProvider provider)
        {
            base.SetDiagnoseProvider(provider);
            UpdateHWDiagData(provider);
        }

        public virtual void UpdateHWDiagData(IDiagnoseProvider diagProvider) { }
    }
}

namespace qualelia.supportedHW
{
    /// <summary>The kind of device a module is reached through.</summary>
    public enum GedDevice
    {
        None,
        EthernetDTBox,
    }
}

public partial class iomjp
{
    // A changed bus number moves the module's link under another bus node of its master (iombq), as for a DP slave.
    public void FillHWNodesInfoThread(iocals link) => iombq(link);
}
