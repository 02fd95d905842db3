using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// The symbols of the two SIMADYN D CPUs (CPU1, CPU2) that the CPU symbol cell editor (Editors/TreeEditManager.cs,
    /// its drop-down SDCpuEditForm) offers; TreeEditManager.Cpu1/Cpu2 ask for a CPU's tree to be built again.
    /// </summary>
    internal static class CSimadynGlobals
    {
        public static SDCpuSymbols Cpu1Symbols { get; } = new SDCpuSymbols();

        public static SDCpuSymbols Cpu2Symbols { get; } = new SDCpuSymbols();
    }

    /// <summary>The symbol list of a SIMADYN D CPU (full names "parent.child").</summary>
    internal class SDCpuSymbols
    {
        readonly List<CSymbolObject> symbols = new List<CSymbolObject>();

        public CSymbolObject[] Array => this.symbols.ToArray();
    }

    internal static class SDSymbolNames
    {
        extension(CSymbolObject)
        {
            /// <summary>The part of a full symbol name before its last '.' (its folder; "" for a name without one).</summary>
            public static string ParentOf(string name)
            {
                int dot = name.LastIndexOf('.');
                return dot < 0 ? "" : name.Substring(0, dot);
            }

            /// <summary>The part of a full symbol name after its last '.' (the whole name without one).</summary>
            public static string ChildOf(string name)
            {
                return name.Substring(name.LastIndexOf('.') + 1);
            }
        }
    }
}

namespace qualelia.Client.Editors
{
    /// <summary>
    /// The manager of a SIMADYN D CPU symbol grid the CPU symbol cell editor (TreeEditManager) sits on: which CPU's
    /// symbols the grid takes, its grid view, and the check after a row was deleted.
    /// </summary>
    internal abstract class GridManager
    {
        public abstract bool IsCpu1 { get; }

        public abstract GridView GetGridView();

        /// <summary>The grid's rows changed (a row was deleted): the owner takes the new list.</summary>
        public abstract void CheckCollectionChanged();
    }
}
