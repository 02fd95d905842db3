/*
 * Provides a module node whose editor is always the single iomit control, created on first use and
 * cached in avj.iomt.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using DevExpress.XtraVerticalGrid;


internal class iommm : iommg
{
    public iommm(iomie manager, iocals slot) : base(manager, slot, null)
    {
    }

    public override Control iopc()
    {
        Control control = avj.iomt["Dig512ModuleControl"] as Control;
        if (control == null)
        {
            control = new iomit();
            avj.iomt["Dig512ModuleControl"] = control;
        }
        return control;
    }
}
