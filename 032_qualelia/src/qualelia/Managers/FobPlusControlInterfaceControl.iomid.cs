// The FOB PlusControl page's names for what the I/O manager holds under others: its board's generic form (a PCI
// board), a module slot, the board diagnosis and firmware dialog (the FobD board's), the hex view's edit handler,
// the window's page interfaces (a page of the configuration, one that Ctrl+E toggles) and the window itself.
global using CFobPlusSet = iocarl;
global using CEnumeratorBits = iocarf;
global using CFobPlusControlBoardDiag = qualelia.CFobDBoardDiag;
global using FlashForm = qualelia.Client.FirmwareForm;
global using HexValueChangedHandler = iomae;
global using IProvideInterfaceManager = iomid;
global using IActivateManager = iomii;
global using ProductConfigurationForm = iomjp;

using System.Collections.Generic;
using System.Linq;
using qualelia.IoConfiguration;

namespace qualelia.Managers
{
    // The FOB PlusControl board page as a page of the main window's panel: it is handed the board (iomid.iomax:
    // LoadManager) and stops its refresh when it is left (iomay: CloseManager); it asks for its diagnose data
    // (iomih.ionl: ReadDiagnosticData) and shows the answers (iomac: DiagReceived); Ctrl+E takes the board in or
    // out of use (iomii.iombb).
    public partial class FobPlusControlInterfaceControl
    {
        void iomid.iomax(object data, object context) => LoadManager(data, context);

        void iomid.iomay() => CloseManager();

        void iomih.ionl(IDiagnoseProvider provider) => ReadDiagnosticData(provider);

        void iomih.iomac(string name, int id, object[] results) => DiagReceived(name, id, results);

        void iomii.iombb() => InvertCheckBoxActive();
    }
}

/// <summary>The names the FOB PlusControl page gives a board, a module slot and a module.</summary>
public static class FobPlusControlCalls
{
    extension(iocarl board)
    {
        public PhysId m_physIO => board.iocb;
    }

    extension(iocarf slot)
    {
        /// <summary>The links assigned to the module slot.</summary>
        public List<iocals> m_bits => slot.iocac;
    }

    extension(iocals link)
    {
        /// <summary>The module the link belongs to.</summary>
        public iocalv m_bit => link.ioca;
    }

    extension(iocalv module)
    {
        /// <summary>The module's kind (0: none, whose modules keep their state).</summary>
        public ModuleType DataType => module.iojn;
    }
}
