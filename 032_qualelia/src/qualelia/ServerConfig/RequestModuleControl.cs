using System.Windows.Forms;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// A request module page that shows its module's requests again after the request manager changed them
    /// (UpdateRequests). The built FM458 request page (qualelia.Plugins.FM458RequestModuleControl) is not one, so the DPMS
    /// page finds none under "FM458RequestModuleControl" in the window's pages.
    /// </summary>
    internal abstract class RequestModuleControl : UserControl
    {
        public abstract void UpdateRequests();
    }
}
