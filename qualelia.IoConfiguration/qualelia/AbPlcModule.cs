using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A PLC-5 or SLC 500 controller module of an Allen-Bradley Ethernet interface (ModuleType.Plc5 / SLC500):
    /// its signals are read at data table addresses of the controller (PLCProvider, the address kept as the
    /// signal's Source). 032's PLC-5 module page (qualelia/Controls/src-lorderelPlcModuleControl.cs) shows it.
    /// </summary>
    public class CAbPlcModule : iocalv
    {
        /// <summary>The controller kind, by the module's type: the SLC 500 module's, else the PLC-5's.</summary>
        public ABEthPlcType PlcType
        {
            get { return iojn == ModuleType.SLC500 ? ABEthPlcType.SLC_500 : ABEthPlcType.Plc5; }
        }

        /// <summary>A disabled module is not read from its controller, so it has no values to diagnose.</summary>
        public bool IsDeviceOffline()
        {
            return !Enabled;
        }

        /// <summary>The analog signals (with the inactive ones when includeInactive), in the order the page's grid lists them.</summary>
        public qualelia.Controls.AdvAIProviderBase[] AnalogProviders(qualelia.Controls.ProviderFilter filter, bool includeInactive)
        {
            return Providers(iocj(iocahb.All, includeInactive));
        }

        /// <summary>The digital signals (with the inactive ones when includeInactive), in the order the page's grid lists them.</summary>
        public qualelia.Controls.AdvAIProviderBase[] DigitalProviders(qualelia.Controls.ProviderFilter filter, bool includeInactive)
        {
            return Providers(iocl(iocahb.Digital, includeInactive));
        }

        static qualelia.Controls.AdvAIProviderBase[] Providers(iocbao[] signals)
        {
            return System.Array.ConvertAll(signals, s => s as qualelia.Controls.AdvAIProviderBase);
        }
    }
}

namespace qualelia.Controls
{
    /// <summary>Which signals of a PLC module are asked for: Active, those the module acquires.</summary>
    public enum ProviderFilter
    {
        Active,
    }

    /// <summary>A signal of a PLC module: the data table address it reads (its Source) and that address parsed.</summary>
    public class AdvAIProviderBase : iocbap
    {
        /// <summary>The data table address text ("" while the signal is not addressed).</summary>
        public string Address { get; set; } = "";

        /// <summary>The address is where the signal's value comes from (kept in the configuration).</summary>
        public override string Source { get { return Address; } set { Address = value ?? ""; } }

        /// <summary>The address parsed for the controller kind of the signal's module.</summary>
        [System.ComponentModel.Browsable(false)]
        public iocbd Operand
        {
            get { return new iocbd((Link?.ioca as CAbPlcModule)?.PlcType ?? ABEthPlcType.Plc5, Address); }
        }
    }

    /// <summary>A signal of a PLC-5 / SLC 500 module (analog or digital, see Digital).</summary>
    public class PLCProvider : AdvAIProviderBase
    {
    }
}
