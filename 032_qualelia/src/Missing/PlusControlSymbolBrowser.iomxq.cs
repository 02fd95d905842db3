// The Sigmatek module page (src/iomxt.cs) names its symbol form iomxq: it is the Sigmatek controllers' symbol browser
// (qualelia/Client/IoManager/PlusControlSymbolBrowser.cs, the built Sigmatek page's iomzx too) under the page's names,
// showing the address book of the module's connection (ioma(connection)); the page is its owner (iomzy).
global using iomxq = qualelia.Client.IoManager.PlusControlSymbolBrowser;

using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    internal partial class PlusControlSymbolBrowser
    {
        /// <summary>The picked symbols are added to the owner's grids (Add / Close), not chosen for one cell.</summary>
        public bool AddMode
        {
            get { return DialogMode; }
            set { DialogMode = value; }
        }

        public DataTypeMode DataTypeMode
        {
            get { return DataType; }
            set { DataType = value; }
        }

        public string Symbol
        {
            get { return Filter; }
            set { Filter = value; }
        }

        /// <summary>The address books were read again: the symbols are shown anew.</summary>
        public void iomc() => ReloadSymbols();

        /// <summary>Shows the address book of a Sigmatek connection (its local copy, named after the connection).</summary>
        public void ioma(CSigmatekConnectionConfig connection)
        {
            ioczk book = connection == null ? null : iomxr.ioma.ioma(connection.ConnectionName);
            if (ReferenceEquals(book, device))
                return;
            tree.Nodes.Clear();
            device = book;
            if (Visible)
                LoadSymbols();
        }
    }
}
