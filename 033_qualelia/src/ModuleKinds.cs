using System;
using System.Linq;
using qualelia.IoConfiguration;
using cytaRio;

namespace cytaRio
{
    /// <summary>Kinds of Inspectra modules a module type test accepts; combine with bitwise OR.</summary>
    [Flags]
    public enum ModuleTypes
    {
        Inspectra = 1,
        InspectraOrbit = 2,
        InCycle = 4,
        All = Inspectra | InspectraOrbit | InCycle
    }
}

namespace IolibCore.Helpers
{
    /// <summary>
    /// Module type tests of the I/O library: which module types stand for Inspectra and PQU
    /// modules (the type numbers the signal tree and the channel handler of the client test).
    /// </summary>
    public static class Helpers
    {
        private static readonly int[] inspectraTypes = { 181, 230, 330, 369 };
        private static readonly int[] inspectraOrbitTypes = { 305 };
        private static readonly int[] inCycleTypes = { 344, 347 };
        private static readonly int[] pquTypes = { 233, 234, 235, 236, 237, 243, 248, 250, 258, 269, 270, 281, 283 };

        /// <summary>True when the module type is an Inspectra module of one of the given kinds.</summary>
        public static bool IsInspectraModule(ModuleType type, ModuleTypes kinds)
        {
            int t = (int)type;
            return (kinds.HasFlag(ModuleTypes.Inspectra) && inspectraTypes.Contains(t))
                || (kinds.HasFlag(ModuleTypes.InspectraOrbit) && inspectraOrbitTypes.Contains(t))
                || (kinds.HasFlag(ModuleTypes.InCycle) && inCycleTypes.Contains(t));
        }

        /// <summary>True when the module type is a PQU (power quality) module.</summary>
        public static bool IsPquModule(ModuleType type)
        {
            return pquTypes.Contains((int)type);
        }
    }
}
