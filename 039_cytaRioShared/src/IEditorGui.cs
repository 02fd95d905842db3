using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;

namespace cytaRio.Shared
{
    /// <summary>
    /// This interface is required for the qualelia.Analyzer.CEditorGUI class. 
    /// It is basically the same as UITypeEditor
    /// </summary>
    public interface IEditorGui
    {
        /// <summary>
        /// Same signature as UITypeEditor.EditValue: returns the edited value.
        /// </summary>
        Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value);
    }
}
