using System;
using qualelia.IoConfiguration;

/// <summary>
/// Connection panel of a database that lists the server's databases: the owner fills the list
/// (SetDatabaseNames / ClearDatabaseNames) when the panel asks for it (UpdateCatalogs).
/// </summary>
public interface iomcy
{
    event EventHandler UpdateCatalogs;

    void SetDatabaseNames(string[] databaseNames);

    void ClearDatabaseNames();
}

/// <summary>
/// What the DDCS data set browser asks of its owner: adding a data set value as a signal
/// (true when it was added) and taking the analog/digital choice of the browser.
/// </summary>
public interface DDCSDataSetBrowserHost
{
    bool ioma(string address, string name, bool analog);

    void ioma(bool analog);
}

/// <summary>
/// Owner of the DDCS data set browser: the DDCS module browsed (ioma). Callers use ioma as this
/// property and as the two methods of the base, which C# cannot declare on one type.
/// </summary>
public interface iomhb : DDCSDataSetBrowserHost
{
    new iocqu ioma { get; }
}
