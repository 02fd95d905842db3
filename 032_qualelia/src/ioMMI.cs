/*
 * Provides a module node for an unknown interface. It always shows one shared
 * UnknownInterfaceControl, created on first use and cached in avj.iomt, and returns an empty help
 * topic instead of looking one up.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using DevExpress.XtraVerticalGrid;


internal class iommi : iommg
{
    public iommi(iomie manager, iocals slot) : base(manager, slot, null)
    {
    }

    public override Control iopc()
    {
        Control control = avj.iomt["UnknownInterfaceControl"] as Control;
        if (control == null)
        {
            control = new qualelia.Client.UnknownInterfaceControl();
            avj.iomt["UnknownInterfaceControl"] = control;
        }
        return control;
    }

    public override string iopd()
    {
        return "";
    }
}
