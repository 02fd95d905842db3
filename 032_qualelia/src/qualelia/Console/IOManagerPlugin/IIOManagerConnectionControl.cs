// The kinds of the data base connection panels (qualelia/Client/IOManagerConnections.cs): the Oracle and
// PostgreSQL panels are connection panels, the PostgreSQL panel also lists the server's data bases. No file
// calls a panel through these kinds (the Oracle page of the data store dialog holds its panel as the class
// itself), so they have no members.
namespace qualelia.Console.IOManagerPlugin
{
    /// <summary>A panel that edits the connection to a data base (user, password, address, test button).</summary>
    public interface IIOManagerConnectionControl
    {
    }

    /// <summary>A connection panel whose data base box lists the names the server offers.</summary>
    public interface IDatabaseNameListControl
    {
    }
}
