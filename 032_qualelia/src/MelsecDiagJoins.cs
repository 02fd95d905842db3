// Names the Melsec module's diagnose page (qualelia.Dynamic.Profinet.MelsecDiagnoseControl and its grids)
// uses for classes the I/O manager holds under others: the module (iocalv; a Melsec module is iocakb), the
// link direction of its signals (iocahb), the module page that owns the diagnose page and registers its
// requests (iomjl; the Melsec module page iomafa hands itself in), the operand display mode of the Melsec
// pages (iocaju) and the saved column layout of a diagnose grid (GridViewAppearance).
global using CIoModule = iocalv;
global using CMelsecModule = iocakb;
global using IoGroupType = iocahb;
global using SlaveIoDiagnostics = iomjl;
global using AddressDisplayMode = iocaju;
global using TypeUpdateObject = qualelia.IoConfiguration.GridViewAppearance;

using qualelia.IoConfiguration;

public static class MelsecDiagJoins
{
    extension(iocalv module)
    {
        /// <summary>The analog signals of the module's links of a direction (inactive ones too when includeInactive).</summary>
        public iocbap[] GetAnalogSignals(iocahb direction, bool includeInactive) => module.iocj(direction, includeInactive);

        /// <summary>The digital signals of the module's links of a direction.</summary>
        public iocbao[] GetDigitalSignals(iocahb direction, bool includeInactive) =>
            System.Linq.Enumerable.ToArray(module.ioco<iocbao>(direction, false, true, includeInactive));
    }

    extension(iomjl page)
    {
        /// <summary>Registers the requests of the page's shown tabs again (after a tab change).</summary>
        public void RefreshAll() => page.ioml();

        /// <summary>How the Melsec operands are shown (set by the Melsec module page).</summary>
        public iocaju AddressMode => iocajv.ioca;
    }

    extension(CMelsecSignalInfo info)
    {
        /// <summary>The signal's operand, from the name the server stores (the device number in decimal).</summary>
        public MelsecOperand Operand
        {
            get
            {
                MelsecOperand operand = new MelsecOperand();
                operand.TryParse(info.OperandName ?? "", iocaju.Decimal);
                return operand;
            }
        }
    }
}
