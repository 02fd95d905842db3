/*
 * Dialog for editing a dynamic. It builds an editing model from the dynamic and shows it in the
 * property grid. OK writes the edited values back into that same dynamic. Cancel only sets the
 * dialog result.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Dynamics.Data;

namespace qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties
{
    public partial class DynamicPropertyForm : Form
    {
        private readonly Data.Dynamic dynamic;
        private readonly Model model;

        public DynamicPropertyForm(PlrView plrView, Data.Dynamic dynamic)
        {
            InitializeComponent();

            this.dynamic = dynamic;
            ModelManager modelManager = new ModelManager(plrView);
            // Keep this model instance: Save later reads the current values of the editors created
            // here, which are the editors SetModel places in the grid.
            model = modelManager.CreateModel(dynamic);

            grid.SetModel(model);
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            model.Save(dynamic);
        }
    }
}
