// The configurations that travel over the client's server connection (data stores, I/O) carry their
// passwords encoded by Crypt (024): the client encodes them as the server stand-in does (CryptBase64),
// before any is read or written. The protection schemes of the I/O configuration and the protected
// Inspectra profiles go through 039's CEncryption, whose encoding the client hands in the same way.
using qualelia.Utility;

public partial class ibaau
{
    static ibaau()
    {
        CryptBase64.Install();
        cytaRio.Shared.ProtectionEncoding.Install();
    }
}
