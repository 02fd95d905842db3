using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.IoManager;

/// <summary>
/// Editor provider of a PQU module page (set into iocauk.ioca while the page loads): the
/// flicker wiring editor (iocaur) of the page's properties, shown over the page; after a wiring
/// choice the page is redrawn. (The input editor iomgk is set into iocatv.ioca by the spectrum page
/// qualelia/Client/IoManager/PQUSpectrumSubModuleControl.cs, not by this provider.)
/// </summary>
public class SubModuleEditHandler : iocaur, iomew
{
    private readonly Control page;
    private readonly PropertyGrid properties;

    public SubModuleEditHandler(Control page)
    {
        this.page = page;
    }

    /// <summary>The provider of a page whose settings are in that property grid: it shows them anew after a choice.</summary>
    public SubModuleEditHandler(PropertyGrid properties, Control page) : this(page)
    {
        this.properties = properties;
    }

    public object ionm(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        return new iomgh(page, this).ionm(context, provider, value);
    }

    public void iomb()
    {
        properties?.Refresh();
        page.Refresh();
    }
}
