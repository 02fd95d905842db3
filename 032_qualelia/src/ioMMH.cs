/*
 * Builds the module editor from a given type and constructor arguments through
 * Activator.CreateInstance and caches it in avj.iomt by the type's short Name. Because the key
 * ignores the arguments, the first instance built for a type is reused even when later nodes pass
 * different arguments.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using DevExpress.XtraVerticalGrid;

internal class iommh : iommg
{
    private Type controlType;

    private object[] controlArguments;

    public iommh(iomie manager, iocals slot, Type controlType, params object[] controlArguments) : base(manager, slot, null)
    {
        this.controlType = controlType;
        this.controlArguments = controlArguments;
    }

    public override Control iopc()
    {
        Control control = avj.iomt[this.controlType.Name] as Control;
        if (control == null)
        {
            control = (Activator.CreateInstance(this.controlType, this.controlArguments) as Control);
            avj.iomt[this.controlType.Name] = control;
        }
        return control;
    }
}
