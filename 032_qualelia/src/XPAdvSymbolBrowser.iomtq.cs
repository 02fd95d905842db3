global using iomtp = XPAdvSymbolBrowser;

using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

/// <summary>
/// The X-Pact symbol form under the names the module page iomtq (another version of the form)
/// gives its settings: Edit is the add mode (the form stays open and adds signals), DataTypeMode the
/// type asked for, Configuration the module (a data module takes the reflective memory variables),
/// SelectedSymbol the variable chosen.
/// </summary>
internal partial class XPAdvSymbolBrowser
{
    public bool Edit
    {
        get { return AddMode; }
        set { AddMode = value; }
    }

    public DataTypeMode DataTypeMode
    {
        get { return TypeMode; }
        set { TypeMode = value; }
    }

    public iocblq Configuration
    {
        set { RfmMode = value != null && value.iojn == ModuleType.XPactData; }
    }

    public CXPAdvVar SelectedSymbol
    {
        get { return SelectedVariable; }
    }
}
