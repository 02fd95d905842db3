// The Logix Xplorer interface page (qualelia/Client/LogixXplorerInterfaceControl.cs) under the page interfaces it
// names, and the main window as it reaches it (Util).
namespace qualelia.Client
{
    /// <summary>An interface's runtime settings page: shows the interface's object, writes the edits back, asks for diagnose and receives it.</summary>
    internal interface IPluginRuntimeInterfaceControl
    {
        void GuiToObject();
        void ObjectToGui(object obj, object readOnly);
        void DiagnoseUpdate(IDiagnoseProvider source);
        void DiagnoseCallback(string sender, int reqId, object[] data);
    }

    /// <summary>An interface page of a plug-in's user interface (the page's grid drawing and its buttons).</summary>
    internal interface IPluginUiInterfaceControl
    {
    }

    /// <summary>The I/O manager as the interface pages reach it: the main window, and its texts.</summary>
    internal static class Util
    {
        public static iomjp MainApp => iomjp.Instance;

        public static string GetLocalizedString(string key, params object[] args) => iomf.ioma(key, args);
    }

    // The main window's panel shows the page (iomid: the interface, then its edits written back) and hands it the
    // diagnose provider and the answers (iomih).
    internal partial class LogixXplorerInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => ObjectToGui(data, context);
        void iomid.iomay() => GuiToObject();
        void iomih.ionl(IDiagnoseProvider provider) => DiagnoseUpdate(provider);
        void iomih.iomac(string name, int id, object[] results) => DiagnoseCallback(name, id, results);
    }
}

public partial class iomjp
{
    /// <summary>Shows a file of the server (%serverpath% names the server folder).</summary>
    public void OpenDisplayFile(string pathName, string fileName) => iomhy(pathName, fileName);
}
