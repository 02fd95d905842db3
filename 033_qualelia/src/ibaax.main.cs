using qualelia;

// The compressed XML side of the server's I/O manager (the I/O manager window loads, checks and applies the
// configuration and locks it for editing through it), forwarded to the remote of the current connection
// like the archiver's (ibar).
public partial class ibaax : IIoManagerCompressedXml
{
    private IIoManagerCompressedXml RemoteXml => (IIoManagerCompressedXml)Remote;

    public CompressedXml GetIoConfigXmlCompressed() => RemoteXml.GetIoConfigXmlCompressed();
    public bool SetNewIOConfigurationCompressed(ref CompressedXml newConfig, IValidateCallback callback) => RemoteXml.SetNewIOConfigurationCompressed(ref newConfig, callback);
    public bool ValidateIOConfigurationCompressed(ref CompressedXml newConfig, bool bLoading, IValidateCallback callback) => RemoteXml.ValidateIOConfigurationCompressed(ref newConfig, bLoading, callback);
    public CompressedXml AutoDetectIOConfigurationXmlCompressed(bool bEmpty) => RemoteXml.AutoDetectIOConfigurationXmlCompressed(bEmpty);
    public void AutoDetectOnInterfaceCompressed(ref CompressedXml config, int itfId) => RemoteXml.AutoDetectOnInterfaceCompressed(ref config, itfId);
    public bool StartEditing(out string errorMsg) => RemoteXml.StartEditing(out errorMsg);
    public void StopEditing() => RemoteXml.StopEditing();
}
