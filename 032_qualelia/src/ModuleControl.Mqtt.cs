using System;

// The signal grids, property grid and layout of the module pages under the names the MQTT module page uses.
public partial class ModuleControl
{
    protected z _analogSignalListControl => iomdd;
    protected z _digitalSignalListControl => iomde;

    /// <summary>The description pane of the property grid gets its fixed height (the pages call it with 190, as iomi).</summary>
    protected void AddIconToResource(int height) => iomi(height);

    /// <summary>The module's signal counts changed: the grids show its signals again.</summary>
    protected void SignalsChanged()
    {
        iomdd.iombw();
        iomde.iombw();
    }

    /// <summary>The pages are laid out again (a signal page appears when its count becomes non-zero).</summary>
    protected void UpdateLayout() => iomag();
}

public partial class z
{
    EventHandler<EditorValueEventArgs> browserButtonPress;
    bool browserButtonHooked;

    /// <summary>A cell value was edited (sender: this grid).</summary>
    public event EventHandler<EditorValueEventArgs> OnBrowserButtonPress
    {
        add
        {
            if (!browserButtonHooked)
            {
                browserButtonHooked = true;
                iomh += (s, e) => browserButtonPress?.Invoke(this, new EditorValueEventArgs(e.iomb, e.iomc, e.ioma, e.iomf));
            }
            browserButtonPress += value;
        }
        remove { browserButtonPress -= value; }
    }
}
