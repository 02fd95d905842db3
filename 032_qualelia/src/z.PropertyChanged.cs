// The channel grid's cell change (iomh) under the readable name the raw module pages subscribe to.
public partial class z
{
    public event qualelia.Plugins.PropertyEventHandler PropertyChanged
    {
        add { this.iomh += new iomcc(value); }
        remove { this.iomh -= new iomcc(value); }
    }
}
