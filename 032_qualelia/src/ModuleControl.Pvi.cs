using System.Reflection;
using System.Windows.Forms;

/// <summary>The generic module control's widgets and calls under the names the readable PVI page uses.</summary>
public partial class ModuleControl
{
    /// <summary>The module picture of the general page.</summary>
    protected PictureBox pictureBoxAdd => iomcy;

    /// <summary>The module shown.</summary>
    protected iocalv _ioConfigurationModule => iomcz;

    /// <summary>
    /// Sets the width of the general page's property grid's name column (the grid's splitter), so the page's
    /// longer property names show in full; a grid without a movable splitter keeps its own.
    /// </summary>
    protected void _addPropPanelWidth(int width)
    {
        object view = typeof(PropertyGrid).GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(iomcx);
        view?.GetType().GetMethod("MoveSplitterTo", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(int) }, null)?.Invoke(view, new object[] { width });
    }

    /// <summary>The pages are laid out again: pages of signal kinds the module now has appear, with their signals.</summary>
    protected void FillSignalGrids()
    {
        iomag(false);
    }

    /// <summary>The signal grids read the module's signals again (after their number changed) and the property grid shows the new counts.</summary>
    protected void FillConfigGrid()
    {
        iomdd.iombw();
        iomde.iombw();
        iomr();
    }

    /// <summary>The id the module's diagnose requests were registered under: answers under another are not this control's.</summary>
    protected int LineNr => iomdh;
}
