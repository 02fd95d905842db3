using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using cytaRio.Shared.Gui.Inspectra;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui
{
    /// <summary>
    /// Installs the kit's dialogs behind the property-grid editors of cytaRio.Shared (the I/O
    /// manager calls InitEditors at start and DisposeEditors at the end).
    /// </summary>
    public static class Initializer
    {
        public static void InitEditors()
        {
            TeachLimitEditor.EditorGui = new TeachLimitEditorGui();
        }

        public static void DisposeEditors()
        {
            TeachLimitEditor.EditorGui = null;
        }
    }

    /// <summary>
    /// Edits teach limits in the offset dialog (fixed offsets in simple mode) or the percentage
    /// dialog; returns the edited copy, or null when the dialog is cancelled.
    /// </summary>
    internal class TeachLimitEditorGui : IEditorGui
    {
        public object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var limits = value as TeachLimitPercentagesDescriptor;
            var svc = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (limits == null || svc == null)
                return null;

            if (limits.UseFixedOffsetForSimpleMode)
            {
                using (var form = new TeachLimitOffsetForm(limits, limits.EventMode))
                    return svc.ShowDialog(form) == DialogResult.OK ? form.TeachLimitPercentages : null;
            }
            using (var form = new TeachLimitPercentagesForm(limits, limits.EventMode))
                return svc.ShowDialog(form) == DialogResult.OK ? form.TeachLimitPercentages : null;
        }
    }
}
