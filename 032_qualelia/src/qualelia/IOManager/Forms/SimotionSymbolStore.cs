using System;
using System.Collections.Generic;
using System.IO;

namespace qualelia.IoManager.Forms
{
    /// <summary>
    /// The data points of the Simotion address books in the I/O manager's Simotion folder (the folder the Simotion
    /// address book manager keeps in step with the server): one book a file "name.adr", one data point a line,
    /// its dotted name and its data type's name separated by a tab (lines starting with ';' are comments).
    /// </summary>
    public class SimotionSymbolStore
    {
        public static SimotionSymbolStore Instance { get; } = new SimotionSymbolStore();

        readonly Dictionary<string, List<SimotionSymbol>> books = new Dictionary<string, List<SimotionSymbol>>(StringComparer.OrdinalIgnoreCase);
        bool read;

        /// <summary>The folder of the books.</summary>
        public string Folder => qualelia.Utility.ClientPath.GetAbsolutePath("Simotion");

        /// <summary>Reads the books again when asked to (or not read yet); true when they were read.</summary>
        public bool Refresh(bool force)
        {
            if (read && !force)
                return false;
            books.Clear();
            if (Directory.Exists(Folder))
                foreach (string file in Directory.GetFiles(Folder, "*.adr"))
                    books[Path.GetFileNameWithoutExtension(file)] = Read(file);
            read = true;
            return true;
        }

        /// <summary>The readable data points of a book (none for an unknown book).</summary>
        public List<SimotionSymbol> GetSymbols(string book)
        {
            List<SimotionSymbol> symbols;
            return book != null && books.TryGetValue(book, out symbols) ? symbols : new List<SimotionSymbol>();
        }

        static List<SimotionSymbol> Read(string file)
        {
            List<SimotionSymbol> symbols = new List<SimotionSymbol>();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length < 2 || line.StartsWith(";") || !SimotionSymbolHelper.IsReadable(parts[1].Trim()))
                    continue;
                symbols.Add(new SimotionSymbol(parts[0].Trim(), parts[1].Trim()));
            }
            return symbols;
        }
    }
}
