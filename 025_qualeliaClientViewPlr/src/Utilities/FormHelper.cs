using System.Windows.Forms;

namespace qualelia.Client.View.Plr
{
    /// <summary>Finds the window that owns a view's control; the view objects open their properties dialog over it.</summary>
    internal static class FormHelper
    {
        public static Form FindForm(Control control)
        {
            // a control not placed on a form (yet) opens the dialog over the application's active form
            return control?.FindForm() ?? Form.ActiveForm;
        }
    }
}
