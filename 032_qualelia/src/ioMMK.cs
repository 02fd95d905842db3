/*
 * Provides a module node that chooses among three cached editors by module type and link modes,
 * each kept in avj.iomt under its own key.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using DevExpress.XtraVerticalGrid;

internal class iommk : iommg
{
    public iommk(iomie manager, iocals slot) : base(manager, slot, null)
    {
    }

    /// <summary>
    /// SM64 is checked first and always gets the iomgy control, even when it has a Free link.
    /// Otherwise SM128, SM128V or any iocyb link in Free mode selects the SMModuleControl, and
    /// everything else gets the iomje editor.
    /// </summary>
    public override Control iopc()
    {
        bool useSmControl = false;
        for (int i = 0; i < this.iomf.Links.Length; i++)
        {
            iocyb fobLink = this.iomf.Links[i] as iocyb;
            if (fobLink != null && fobLink.ioca == FobLinkModeEnum.Free)
            {
                useSmControl = true;
                break;
            }
        }
        if (this.iomf.iojn == ModuleType.SM128 || this.iomf.iojn == ModuleType.SM128V)
        {
            useSmControl = true;
        }
        Control control;
        if (this.iomf.iojn == ModuleType.SM64)
        {
            control = (avj.iomt["Sm64GenericModuleControl"] as Control);
            if (control == null)
            {
                control = new iomgy();
                avj.iomt["Sm64GenericModuleControl"] = control;
            }
            return control;
        }
        if (useSmControl)
        {
            control = (avj.iomt["SMModuleControl"] as Control);
            if (control == null)
            {
                control = new SMModuleControl();
                avj.iomt["SMModuleControl"] = control;
            }
            return control;
        }
        Control procModeControl = avj.iomt["FobProcModeModuleControl"] as Control;
        if (procModeControl == null)
        {
            procModeControl = new iomje();
            avj.iomt["FobProcModeModuleControl"] = procModeControl;
        }
        return procModeControl;
    }
}
