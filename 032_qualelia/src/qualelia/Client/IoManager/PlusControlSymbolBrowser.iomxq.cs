using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    // The Sigmatek controllers' symbol browser as the Sigmatek module page's symbol form (iomxq) uses it: it shows the
    // address book of a connection instead of a PlusControl device's.
    internal partial class PlusControlSymbolBrowser
    {
        /// <summary>Shows the symbols of an address book (null: none).</summary>
        internal void ShowAddressBook(ioczk book)
        {
            if (ReferenceEquals(book, device))
                return;
            tree.Nodes.Clear();
            device = book;
            if (Visible)
                LoadSymbols();
        }
    }
}
