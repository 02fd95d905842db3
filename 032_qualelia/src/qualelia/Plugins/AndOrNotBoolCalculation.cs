using System.Windows.Forms;

namespace qualelia.Plugins
{
    /// <summary>
    /// The page of an AND/OR/NOT calculation of boolean signals: it hosts the grid of its conditions
    /// (ExpressionGridControl) and makes the dialog a condition is edited in.
    /// </summary>
    internal class AndOrNotBoolCalculation : UserControl
    {
        public FormAndOrNotBoolCalcConnEdit CreateConnEditForm()
        {
            return new FormAndOrNotBoolCalcConnEdit();
        }
    }
}
