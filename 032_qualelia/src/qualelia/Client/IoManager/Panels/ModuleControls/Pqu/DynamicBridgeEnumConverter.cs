using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>
    /// Drop-down editor of an enum value of the PQU module's based-on information (the cellular
    /// monitor's bridge): the property grid opens it as a drop-down and hands the value with its
    /// services to ConvertFrom, whose result is the new value; the base keeps the value.
    /// </summary>
    public class DynamicBridgeEnumConverter : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return ConvertFrom(context, provider, value);
        }

        public virtual object ConvertFrom(ITypeDescriptorContext context, IServiceProvider services, object obj)
        {
            return obj;
        }
    }
}
