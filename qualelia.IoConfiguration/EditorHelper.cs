using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Property grid editors whose drop-down the shown module page gives: LookupTableEdit edits a lookup module's
    /// table name (ModuleLookup.LookupTableProfileName); without a handler the value stays.
    /// </summary>
    public static class EditorHelper
    {
        public static event Func<ITypeDescriptorContext, IServiceProvider, object, object> LookupTableEdit;

        /// <summary>The drop-down editor of a lookup table name: asks LookupTableEdit.</summary>
        public class LookupTableEditor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                Func<ITypeDescriptorContext, IServiceProvider, object, object> edit = LookupTableEdit;
                return edit == null ? value : edit(context, provider, value);
            }
        }
    }
}
