/// <summary>
/// Shows a module's sampled-value list in a grid and keeps its row filter in step with the module's
/// Mode. The constructor keeps groups expanded when sorting. When the Mode property changes,
/// several refresh calls run before UpdateFilter, and then the base handler runs. iomax fills the
/// shared adapter list iocbmc.iocc if it is still null, gives a module with no adapter the first
/// listed one, and applies the filter. UpdateFilter shows every row for Publisher mode and hides
/// reserved rows otherwise.
/// </summary>
internal class Iec61850SVListHdr : iomjl
{
    public Iec61850SVListHdr()
    {
        iomde.iomb.OptionsBehavior.KeepGroupExpandedOnSorting = true;
    }

    protected override void iomae(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
    {
        // Only a change to Mode triggers the refreshes and the filter update; every change still
        // reaches the base handler afterwards.
        if (e.ChangedItem.PropertyDescriptor.Name == "Mode")
        {
            iong();
            iomr();
            iomdd.ioml();
            iomde.ioml();
            UpdateFilter();
        }
        base.iomae(sender, e);
    }

    public override void iomax(object data, object extra)
    {
        base.iomax(data, extra);
        if (iocbmc.iocc == null)
        {
            // The adapter list is queried only while the cache is null. If the provider is not an
            // IDiagnoseProvider3 or the result is not an NdisAdaptersList, the cache stays null
            // and the query is tried again on the next call.
            iocbmc.iocc = (iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3)?.DoCommandEx(qualelia.DiagCommandType.PDC_ENUM_ADAPTERS, null) as qualelia.IoConfiguration.NdisAdaptersList;
            if (iocbmc.iocc != null)
            {
                iomcx.Refresh();
            }
        }
        iocade module = iomcz as iocade;
        // A module with no adapter name takes the first entry. Names is read at the same index as
        // NdisNames, so it must have at least as many entries.
        if (string.IsNullOrEmpty(module.NetworkAdapter.iocb) && iocbmc.iocc != null && iocbmc.iocc.NdisNames.Length > 0)
        {
            module.NetworkAdapter.iocb = iocbmc.iocc.NdisNames[0];
            module.NetworkAdapter.ioca = iocbmc.iocc.Names[0];
        }
        UpdateFilter();
    }

    void UpdateFilter()
    {
        iocade module = iomcz as iocade;
        // With no iocade module the current filter is left as it is.
        if (module == null)
        {
            return;
        }
        // An empty filter string shows every row. Any other mode shows only rows whose IsReserved
        // is false.
        if (module.Mode == qualelia.IoConfiguration.Iec61850_SV_Mode.Publisher)
        {
            iomde.iome("");
        }
        else
        {
            iomde.iome("[IsReserved] = false");
        }
    }
}
