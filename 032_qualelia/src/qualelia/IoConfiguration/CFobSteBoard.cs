using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A FOB-SDe/TDCe board as its page (qualelia/Controls/FobSTeInterfaceControl.cs) names it: the configuration's
    /// PCI board interface (iocarl) under the readable names, one per board, so that the page sees the same board
    /// again (Of). Its interrupt mode is the board's (ioif), in use its iogu, bus and slot its BusNr and ioee, its
    /// modules its input and output connection points; its docking station (Dock) is the configuration.
    /// </summary>
    public class CFobSteBoard : CInterfaceParam
    {
        static readonly ConditionalWeakTable<iocarl, CFobSteBoard> boards = new ConditionalWeakTable<iocarl, CFobSteBoard>();

        CFobSteBoard(iocarl board)
        {
            Board = board;
            PhysId = board.iocb;
        }

        /// <summary>The page's board of a configuration interface (null when it is no PCI board).</summary>
        public static CFobSteBoard Of(object board)
        {
            return board as CFobSteBoard ?? (board is iocarl pci ? boards.GetValue(pci, b => new CFobSteBoard(b)) : null);
        }

        public static implicit operator iocarl(CFobSteBoard board) => board?.Board;

        public iocarl Board { get; }

        public PcInterfaceType Type => Board.iokf;

        public IntMode Mode
        {
            get { return (IntMode)Board.ioif; }
            set { Board.ioif = (iocaha)value; }
        }

        public bool Inuse
        {
            get { return Board.iogu; }
            set { Board.iogu = value; }
        }

        public int BusNr => Board.BusNr;

        public int SlotNr => Board.ioee;

        /// <summary>The sizes of the board's memory regions; the configuration keeps none, so no region is listed.</summary>
        public int[] MemSize { get; } = new int[0];

        /// <summary>The channels whose LEDs the page draws: the board's connection points, as the FobF page counts them.</summary>
        public int NrWitches => Board.iocd;

        public List<iocarf> InputModules => Board.iocc;

        public List<iocarf> OutputModules => Board.ioce;

        public iocagx Dock => Board.ioca;
    }

    /// <summary>The names the board page gives the configuration (its docking station), module slots and modules.</summary>
    public static class CFobSteBoardCalls
    {
        extension(iocagx dock)
        {
            /// <summary>The configuration changed (withInterfaces: the interfaces' state too).</summary>
            public void ConfigChanged(bool withInterfaces) => dock.ioci(withInterfaces);

            /// <summary>The FOB-SDe/TDCe boards of the configuration.</summary>
            public IEnumerable<CInterfaceParam> FOBSTE_Boards => dock.iocd.OfType<iocarl>()
                .Where(b => b.iokf == PcInterfaceType.FobST || b.iokf == PcInterfaceType.FobSTPlus || b.iokf == PcInterfaceType.FobSTe)
                .Select(b => (CInterfaceParam)CFobSteBoard.Of(b));
        }

        extension(iocarf slot)
        {
            /// <summary>The links assigned to the module slot.</summary>
            public List<iocals> Signals => slot.iocac;
        }

        extension(iocals link)
        {
            /// <summary>The module the link belongs to.</summary>
            public iocalv Info => link.ioca;
        }
    }
}
