/*
 * Modal editor for TeachLimitPercentagesDescriptor values that hands the editing to a static
 * IEditorGui hook when one is set. Without the hook, or when it returns nothing usable, the base
 * UITypeEditor result is used.
 */
using cytaRio.Shared.Inspectra;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace cytaRio.Shared
{
    public class TeachLimitEditor : UITypeEditor
    {
        /// <summary>
        /// Static, so one assignment serves every instance of this editor.
        /// </summary>
        public static IEditorGui EditorGui;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            // Other value types, or a missing editor service, go straight to the base editor,
            // whose default implementation returns the value unchanged.
            if (!(value is TeachLimitPercentagesDescriptor) || svc == null)
            {
                return base.EditValue(context, provider, value);
            }

            TeachLimitPercentages chosenSettings = null;

            if (EditorGui != null)
            {
                chosenSettings = EditorGui.EditValue(context, provider, value) as TeachLimitPercentages;
                
            }
            
            // Reached when the hook is unset or returns something other than
            // TeachLimitPercentages; the fallback result is cast the same way and may be null,
            // which is returned as is.
            if (chosenSettings == null)
            {
                //fallback
                chosenSettings = base.EditValue(context, provider, value) as TeachLimitPercentages;
            }

            return chosenSettings;
        }

       
    }

    
}
