using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The parameter window of a Wago coupler, owned by the main window: its settings in a property
/// grid; expert shows the advanced ones too. Changes are reported to the page that opened it.
/// </summary>
public class WagoPropertyForm : Form
{
    readonly PropertyGrid grid;

    public WagoPropertyForm(iocbkb module, Control page, bool expert)
    {
        grid = new PropertyGrid();
        grid.Dock = DockStyle.Fill;
        grid.Name = "propGrid";
        grid.BrowsableAttributes = expert ? new System.ComponentModel.AttributeCollection() : new System.ComponentModel.AttributeCollection(System.ComponentModel.BrowsableAttribute.Yes);
        grid.SelectedObject = module;
        grid.PropertyValueChanged += (s, e) => page?.Refresh();
        Controls.Add(grid);
        Name = "WagoPropertyForm";
        Text = module != null ? module.DisplayName : "";
        ClientSize = new Size(360, 480);
        FormBorderStyle = FormBorderStyle.SizableToolWindow;
        ShowInTaskbar = false;
    }
}
