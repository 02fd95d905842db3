using qualelia.IoConfiguration;

/// <summary>The signal grids of the module pages and the Wago page's module under the names the module panels use.</summary>
public partial class ModuleControl
{
    protected z analogGrid => iomdd;

    iocbgq modToUse;

    /// <summary>The terminal module the page edits (a coupler, or a flex client module on the Flex page iomtf): the shown module unless one was picked (null picks again).</summary>
    protected iocbgq myModToUse
    {
        get { return modToUse ?? _module as iocbgq; }
        set { modToUse = value; }
    }

    /// <summary>Module type the page was laid out for.</summary>
    protected ModuleType myModuleType;

    /// <summary>The id the page's diagnose requests were registered under.</summary>
    protected int myDiagId => iomdh;

    /// <summary>Picks the edited module again from the shown one.</summary>
    protected void RefreshModuleToUse()
    {
        modToUse = null;
    }

    /// <summary>The property grid shows the module's settings again (read-only state and values).</summary>
    protected void FormatPropGrid()
    {
        ionk();
        iomr();
    }

    /// <summary>An OPC item of a module address is made; panels set its item name and type.</summary>
    protected virtual void AddOpcItem(MapAddress item, LinkDirection dir, bool tryVer)
    {
    }
}
