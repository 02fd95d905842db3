// Names the OPC UA client module's diagnose page (qualelia.Utility.OpcUAClientDiagnoseControl and its
// grids) uses for classes the I/O manager holds under others: the module (iocalv) it shows, and the
// module page (iomjl) that registers the diagnose requests of its pages and is asked to register
// them again (StopClient) when the page's tab changes, as the other module pages' diagnose pages do
// (SinamicsDiagnoseControl calls iomjl.ioml).
global using IoModuleNode = iocalv;
global using DiagnoseManager = iomjl;

using qualelia.IoConfiguration;

public static class OpcUAClientDiagJoins
{
    extension(iocalv module)
    {
        /// <summary>The analog signals of all links of the module (inactive ones too when includeInactive), in either list mode.</summary>
        public iocbap[] GetAnalogSignals(SignalListMode mode, bool includeInactive) => module.iocj(iocahb.All, includeInactive);

        /// <summary>The digital signals of all links of the module.</summary>
        public iocbao[] GetDigitalSignals(SignalListMode mode, bool includeInactive) => module.iocl(iocahb.Digital, includeInactive);
    }

    extension(iomjl page)
    {
        /// <summary>Stops the page's diagnose requests and registers those of the shown pages again.</summary>
        public void StopClient() => page.ioml();
    }
}
