using System.IO;

namespace jallaNex
{
    /// <summary>Progress of resolving a loader symbol: item of count lines of its address book read.</summary>
    public delegate void ResolveProgressCallback(int item, int count);

    /// <summary>
    /// A symbol of a Simadyn/TDC CPU the SD symbol loader resolves (FileHolder.m_loadersymbols):
    /// ResolveSymbolAndCopyCache looks it up in the CPU's address book of its file holder (one symbol a line,
    /// its name first, tab-separated), reports each line read, and copies the book's line for it into
    /// Cache (null: the book has no such symbol).
    /// </summary>
    public class LoaderSymbolObject
    {
        readonly FileHolder holder;

        public LoaderSymbolObject(FileHolder holder, string cpu, string name)
        {
            this.holder = holder;
            Cpu = cpu ?? "";
            Name = name ?? "";
        }

        public string Cpu { get; }
        public string Name { get; }
        public string Cache { get; private set; }

        public string GetFullSymbolName()
        {
            return Cpu + "\\" + Name;
        }

        public void ResolveSymbolAndCopyCache(ResolveProgressCallback progress)
        {
            Cache = null;
            iocbcb book = holder.ioca(Cpu);
            if (book == null || !File.Exists(book.ioca))
                return;
            string[] lines = File.ReadAllLines(book.ioca);
            for (int i = 0; i < lines.Length; i++)
            {
                progress?.Invoke(i + 1, lines.Length);
                if (Cache == null && lines[i].Split('\t')[0].Trim() == Name)
                    Cache = lines[i];
            }
        }
    }
}
