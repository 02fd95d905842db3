// The GCOM interface page (GcomInterfaceControl) names its link pages and their data source otherwise: a link page
// GcomLinkControl is the link tab GcomLinkTab (same constructor), the data it reads and writes (IoDiagnosticProvider)
// is the GCOM interface iocaaa with its link settings, and its access to the server (ServerAccess) is the connection of
// the main window ServerConnection (Instance.GetDiagnoseProvider).
global using GcomLinkControl = qualelia.Client.GcomLinkTab;
global using IoDiagnosticProvider = qualelia.Client.iocaaa;
global using ServerAccess = qualelia.Client.IoManager.ServerConnection;

/// <summary>The link tab's call as the GCOM interface page makes it: RefreshData takes the tab's edits back into the interface (SaveData).</summary>
public static class GcomLinkTabCalls
{
    public static void RefreshData(this qualelia.Client.GcomLinkTab tab, int index, qualelia.Client.iocaaa info, qualelia.IoConfiguration.NdisAdaptersList ndisAdaptersList)
    {
        tab.SaveData(index, info, ndisAdaptersList);
    }
}
