using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace qualelia.Controls.StringsConverters
{
    /// <summary>The drop-down editor of a parameter set module's profile name: the shown module page answers EditValueHandler; without one the value stays.</summary>
    public class ParameterSetProfileNameEditor : UITypeEditor
    {
        public static event Func<ITypeDescriptorContext, IServiceProvider, object, object> EditValueHandler;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Func<ITypeDescriptorContext, IServiceProvider, object, object> edit = EditValueHandler;
            return edit == null ? value : edit(context, provider, value);
        }
    }
}
