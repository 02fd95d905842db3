using Crownwood.DotNetMagic.Controls;

/// <summary>
/// Page of an S7 request module over a PROFIBUS/DPMS connection (compare the readable
/// DpmsRequestModuleControl): a module page whose tab changes go to ionr and which the request
/// pages tell about themselves: iomv (true here; both request pages answer false, no caller reads it
/// yet), iomo (the extended variant with co-master) and ioom() (the module's signals are addressed
/// by symbols; false unless the module says so).
/// </summary>
public partial class iomik : iomjl
{
    public iomik()
    {
        this.iomcv.SelectionChanged += (tabs, previous, current) => this.ionr(tabs, previous, current);
    }

    public virtual bool iomv
    {
        get { return true; }
    }

    public virtual bool iomo
    {
        get { return false; }
    }

    protected virtual bool ioom()
    {
        return false;
    }

    /// <summary>Called when another tab is selected; back on the general tab the settings are shown anew, as other tabs may have changed them.</summary>
    protected virtual void ionr(TabControl tabControl, TabPage oldPage, TabPage newPage)
    {
        if (newPage == this.iomcw)
            this.iomcx.Refresh();
    }
}
