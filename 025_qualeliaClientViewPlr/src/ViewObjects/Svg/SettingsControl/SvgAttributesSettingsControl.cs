using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Svg.SettingsControl
{
    /// <summary>
    /// Page that lists the attributes of a customised symbol in a grid (one row per attribute, in
    /// the string form of AttributeModel) and writes them back to the settings on save.
    /// </summary>
    public class SvgAttributesSettingsControl : UserControl, IViewPropertyControl
    {
        private readonly SvgSettings settings;
        private readonly AttributeModelManager manager = new AttributeModelManager();
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private BindingList<AttributeModel> rows;

        public SvgAttributesSettingsControl(IViewHost3 viewHost3, SvgSettings settings)
        {
            this.settings = settings;
            Controls.Add(grid);
        }

        public void LoadProperties()
        {
            rows = new BindingList<AttributeModel>(manager.ConvertToModel(settings.Attributes)) { AllowNew = true, AllowRemove = true };
            grid.DataSource = rows;
        }

        public void SaveProperties()
        {
            grid.EndEdit();
            settings.Attributes = manager.ConvertToAttributes(rows.ToList());
        }
    }
}
