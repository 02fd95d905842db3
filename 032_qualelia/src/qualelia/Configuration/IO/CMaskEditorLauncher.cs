using System.ComponentModel;
using System.Drawing.Design;

namespace qualelia.Configuration.IO
{
    /// <summary>
    /// Base of the property grid editors that open their edit control as a drop-down under the
    /// property (TimespanSpinSelectControlEditor): the grid shows the drop-down button.
    /// </summary>
    public class CMaskEditorLauncher : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
