using System.Drawing;

namespace qualelia.ViewUtilities
{
    /// <summary>The validation dialog under the name the DPMS device page uses: the fault list (AddError, one line each) of qualelia.Controls.CanValidationDialog.</summary>
    internal class ValidationDialog : qualelia.Controls.CanValidationDialog
    {
        public ValidationDialog(string title, Icon icon) : base(title, icon)
        {
        }
    }
}
