// Names the DDCS parameter browser (DDCSParameterBrowser.cs) gives classes the tree holds: its owner is the DDCS
// browsers' owner iomhb (a picked parameter is added as a signal, the analog/digital choice selects the page), its
// PdaData the DDCS device's driver data iocqu (a client module iocapb of the FLEX device: the device's address and
// the service port offset), its diagnose provider the connected server's (iomjp.iomhb).
global using IOManagerFmDataHolder = iomhb;
global using PdaData = iocqu;

/// <summary>The members the DDCS parameter browser calls on its owner and on the DDCS driver data.</summary>
internal static class DDCSParameterBrowserJoins
{
    extension(iomhb owner)
    {
        /// <summary>Adds the parameter at <paramref name="address"/> as a signal; true when it was added.</summary>
        public bool AddParameter(string address, string name, bool analog) => owner.ioma(address, name, analog);

        /// <summary>Takes the browser's analog/digital choice.</summary>
        public void SetDDCSParametersAnalog(bool analog) => owner.ioma(analog);

        /// <summary>The DDCS device browsed.</summary>
        public iocqu PdaData => owner.ioma;
    }

    extension(iocqu data)
    {
        /// <summary>The FLEX device the DDCS client module sits on (its IpAddress is asked).</summary>
        public iocqg ServerConn => ((iocapb)data).ioed;

        /// <summary>The module's position: its service port is 62100 + PortOffset.</summary>
        public int PortOffset => ((iocapb)data).ioee;
    }
}

/// <summary>The diagnose providers of the I/O manager's server connection.</summary>
internal sealed class DiagnoseProviders
{
    public static readonly DiagnoseProviders Instance = new DiagnoseProviders();

    /// <summary>The connected server's diagnose provider (null without a server); true first stops a running acquisition.</summary>
    public qualelia.IDiagnoseProvider GetEthernetDiagnoseProvider(bool stopIfRunning) => iomjp.ape?.iomhb(stopIfRunning);
}
