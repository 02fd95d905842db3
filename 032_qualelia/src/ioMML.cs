/*
 * Provides a module node that chooses among three cached editors by the module's runtime type.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using DevExpress.XtraVerticalGrid;

internal class iomml : iommg
{
    public iomml(iomie manager, iocals slot) : base(manager, slot, null)
    {
    }

    /// <summary>
    /// iocalg is tested before iocbfu, so a module matching both gets iomln. An iocbfu gets
    /// TcpIpModuleControl(true) and any other module TcpIpModuleControl(false), each under its own
    /// key, so each cached instance keeps a fixed flag.
    /// </summary>
    public override Control iopc()
    {
        Control control;
        if (this.iomf is iocalg)
        {
            control = (avj.iomt["TcpIpDig512ModuleControl"] as Control);
            if (control == null)
            {
                control = new iomln();
                avj.iomt["TcpIpDig512ModuleControl"] = control;
            }
            return control;
        }
        if (this.iomf is iocbfu)
        {
            control = (avj.iomt["TcpIpGenericModuleControl"] as Control);
            if (control == null)
            {
                control = new TcpIpModuleControl(true);
                avj.iomt["TcpIpGenericModuleControl"] = control;
            }
            return control;
        }
        Control tcpIpControl = avj.iomt["TcpIpModuleControl"] as Control;
        if (tcpIpControl == null)
        {
            tcpIpControl = new TcpIpModuleControl(false);
            avj.iomt["TcpIpModuleControl"] = tcpIpControl;
        }
        return tcpIpControl;
    }
}
