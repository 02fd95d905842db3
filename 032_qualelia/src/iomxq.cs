using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

/// <summary>
/// The symbol form of the Sigmatek module page (src/iomxt.cs): the Sigmatek controllers' symbol browser
/// (PlusControlSymbolBrowser, the built Sigmatek page's symbol browser too) under the page's names, showing the address
/// book of the module's connection (ioma(connection)); the page is its owner (iomzy).
/// </summary>
internal class iomxq : PlusControlSymbolBrowser
{
    public iomxq(iomxt owner) : base(owner)
    {
    }

    /// <summary>The picked symbols are added to the owner's grids (Add / Close), not chosen for one cell.</summary>
    public bool AddMode
    {
        get { return DialogMode; }
        set { DialogMode = value; }
    }

    /// <summary>The kind of symbols offered.</summary>
    public DataTypeMode DataTypeMode
    {
        get { return base.DataType; }
        set { base.DataType = value; }
    }

    /// <summary>The data type typed in the form.</summary>
    public new string DataType
    {
        get { return DataTypeAsString; }
        set { DataTypeAsString = value; }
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
        ShowAddressBook(connection == null ? null : iomxr.ioma.ioma(connection.ConnectionName));
    }
}
