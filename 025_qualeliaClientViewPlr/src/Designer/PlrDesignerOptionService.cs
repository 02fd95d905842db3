/*
 * Supplies the options that the Windows Forms designer looks up: smart tags, snap lines, snapping
 * to the grid, showing the grid and showing smart tags automatically. They are attached only under
 * the root collection, as WindowsFormsDesigner/General.
 */
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace qualelia.Client.View.Plr.Designer
{
    class PlrDesignerOptionService : DesignerOptionService
    {
        protected override void PopulateOptionCollection(DesignerOptionCollection designerOptionCollection)
        {
            // Nested collections return here, so the two option collections are created only once,
            // under the root.
            if (designerOptionCollection.Parent != null)
                return;

            DesignerOptions designerOptions = new DesignerOptions()
            {
                UseSmartTags = true,
                UseSnapLines = true,
                SnapToGrid = true,
                ShowGrid = true,
                ObjectBoundSmartTagAutoShow = true
            };

            DesignerOptionCollection winFormsDesigner = CreateOptionCollection(
                designerOptionCollection, "WindowsFormsDesigner", null);
            DesignerOptionCollection winFormsGeneral = CreateOptionCollection(
                winFormsDesigner, "General", designerOptions);
        }
    }
}
