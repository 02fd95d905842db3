using System.Linq;
using qualelia;
using qualelia.Certificates;

/// <summary>
/// Calls of the OPC UA server page (iomanr) in the short forms it uses: a command without arguments,
/// and the certificate selector bound to the server configuration (its own certificate).
/// </summary>
internal static class OpcUaServerPageCalls
{
    public static object DoCommandEx(this IDiagnoseProvider3 provider, DiagCommandType command)
    {
        return provider.DoCommandEx(command, null);
    }

    public static void Bind(this qualelia.Client.CertificateComboBox selector, qualelia.Client.ConfigurationContext context, ICertifiable owner)
    {
        selector.Bind(context, owner?.GetCertificateInfo().FirstOrDefault());
    }
}
