using System.Collections;
using System.IO;
using qualelia.Data;

namespace qualelia.Client.IoManager.TextCreator
{
    /// <summary>
    /// The B&amp;R address books of the client (TextCreator/PviAdressbookServer.cs derives from it): local copies of the
    /// server's books in adressbooksDir (cacheDir), which Load reads into the I/O manager's address books
    /// (IoManagerDataLinker.AdressBooks, one PviServerAddressbook per file, under its name without ".adr").
    /// SynchronizeAddressbooks brings the copies up to date first (the base only makes the folder); instance: the
    /// server of books in use.
    /// </summary>
    internal class PvIAddressbookShieldedServer
    {
        public static PvIAddressbookShieldedServer instance;

        protected string adressbooksDir = "";

        /// <summary>The folder of the local copies.</summary>
        protected string cacheDir
        {
            get { return adressbooksDir; }
        }

        protected virtual void SynchronizeAddressbooks()
        {
            Directory.CreateDirectory(cacheDir);
        }

        /// <summary>Deletes the local copies and drops the books read from them.</summary>
        protected void RemoveAllAddressbooks()
        {
            IDictionary books = IoManagerDataLinker.Instance.AdressBooks;
            foreach (object key in new ArrayList(books.Keys))
                if (books[key] is PviServerAddressbook)
                    books.Remove(key);
            if (!Directory.Exists(cacheDir))
                return;
            foreach (string file in Directory.GetFiles(cacheDir, "*.adr"))
                File.Delete(file);
        }

        /// <summary>
        /// Brings the copies up to date and reads each into the address books; false when a book can't be read
        /// (with returnErrors; else such a book is left out) or none is there.
        /// </summary>
        public virtual bool Load(bool returnErrors)
        {
            SynchronizeAddressbooks();
            IDictionary books = IoManagerDataLinker.Instance.AdressBooks;
            bool ok = true;
            string[] files = Directory.Exists(cacheDir) ? Directory.GetFiles(cacheDir, "*.adr") : new string[0];
            foreach (string file in files)
            {
                PviServerAddressbook book = new PviServerAddressbook(file);
                try
                {
                    book.ioca();
                    books[Path.GetFileNameWithoutExtension(file)] = book;
                }
                catch (System.Exception ex)
                {
                    qualelia.Logging.qualeliaLogger.DebugFormat("Error when reading the PVI address book {0}: {1}", file, ex);
                    if (returnErrors)
                        ok = false;
                }
            }
            return ok && files.Length > 0;
        }
    }
}
