// Stand-in: the route dialog of the TwinCAT router (the ADS router of the controller's runtime, a host
// program outside this project). Without that router on this computer there are no routes to edit: the
// dialog can't be shown, and the caller tells the user why.
namespace qualelia.Client.IoManager
{
    internal static class CTwinCATRouteDialog
    {
        public static void ShowRouteDialog()
        {
            throw new System.InvalidOperationException(iomf.ioma("TwinCATNoRouter"));
        }
    }
}
