using qualelia.IoConfiguration;

public partial class iocalv
{
    /// <summary>The number of requested input entries (its analog and digital input signals); the S7 request grid keys its row layout by it.</summary>
    public virtual int Connectors
    {
        get { return iocj(iocahb.mod_inp, true).Length + iocl(iocahb.mod_inp, true).Length; }
    }
}

public partial class iocalg
{
    /// <summary>A DIG512 module requests one entry per connector.</summary>
    public override int Connectors
    {
        get { return ((CS7Dig512Connector[])EditedConnectors()).Length; }
    }
}
