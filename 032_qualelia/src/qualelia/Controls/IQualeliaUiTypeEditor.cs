using System;
using System.ComponentModel;

namespace qualelia.controls
{
    /// <summary>
    /// An editor of a property grid value: EditValue shows the editor for the value of the property
    /// the context names (through the provider's editor service) and returns the edited value.
    /// </summary>
    public interface IQualeliaUiTypeEditor
    {
        object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value);
    }
}
