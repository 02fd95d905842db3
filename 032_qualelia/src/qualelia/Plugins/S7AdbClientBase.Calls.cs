namespace qualelia.Plugins
{
    /// <summary>
    /// The S7 address book client as its callers name it (iomads): ioma is the one instance, ionw reads the
    /// books again (from the server when forced), efn generates them for all CPUs, ioma(cpu) for one CPU,
    /// iomd makes the books on the server the default ones, iocc forgets what was read, ioca finds a CPU
    /// or a symbol.
    /// </summary>
    internal partial class S7AdbClientBase
    {
        public static S7AdbClientBase ioma
        {
            get { return S7Instance; }
        }

        public bool ionw(bool noForceExport)
        {
            return Refresh(noForceExport);
        }

        public string efn()
        {
            return CreateAddressbook22();
        }

        public void iomd()
        {
            GenerateAddressbook22();
        }

        public void iocc()
        {
            ClearAddressbookCache();
        }

        public S7Cpu ioca(string cpuName)
        {
            return GetCpu(cpuName);
        }

        public S7SymbolInfo ioca(string symbol, S7Cpu cpu)
        {
            return FindSymbol(symbol, cpu);
        }

        /// <summary>The symbol of that name in the CPU with its folder and block (all null when there is none).</summary>
        public void ioca(string symbol, S7Cpu cpu, out iocayx folder, out iocayy block, out iocayz found)
        {
            found = FindSymbol(symbol, cpu);
            block = found != null ? found.Block : null;
            folder = null;
            if (block != null)
                foreach (iocayx f in cpu.iocda)
                    if (f.iocdu.Contains(block))
                        folder = f;
        }
    }
}
