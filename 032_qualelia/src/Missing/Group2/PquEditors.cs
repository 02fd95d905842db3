using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.IoManager;

/// <summary>
/// Editor provider of a PQU module page (set into iocauk.ioca while the page loads): the
/// flicker wiring editor (iocaur) and the input editor (iocatu) of the page's properties, both
/// shown over the page; after a wiring choice the page is redrawn.
/// </summary>
public class iomdq : iocaur, iocatu, iomew
{
    private readonly Control page;

    public iomdq(Control page)
    {
        this.page = page;
    }

    public object ionm(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        return new iomgh(page, this).ionm(context, provider, value);
    }

    public object ione(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        return new iomgk(page).ione(context, provider, value);
    }

    public void iomb()
    {
        page.Refresh();
    }
}
