using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Node of a PADU-SIT CPU sub-module (ModuleType.CPU_FDA, made as iocavx): its page is the PADU-SIT CPU
/// page iomfd, unrestricted, kept under "PaduSitCPUSubModuleControl", as the left-out module control of
/// these modules (PaduSitCPUSubModuleControlBase, qualelia/Client/IoManager/ModuleBase.cs) makes it.
/// </summary>
internal class iomPaduSitCpuNode : iommg
{
    public iomPaduSitCpuNode(iomie manager, iocals slot) : base(manager, slot)
    {
    }

    public override Control iopc()
    {
        Control control = avj.iomt["PaduSitCPUSubModuleControl"] as Control;
        if (control == null)
        {
            control = new iomfd(false);
            avj.iomt["PaduSitCPUSubModuleControl"] = control;
        }
        return control;
    }
}
