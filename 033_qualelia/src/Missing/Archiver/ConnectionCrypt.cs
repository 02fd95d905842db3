// The configurations that travel over the client's server connection (data stores, I/O) carry their
// passwords encoded by Crypt (024): the client encodes them as the server stand-in does (CryptBase64),
// before any is read or written.
using qualelia.Utility;

public partial class ibaau
{
    static ibaau()
    {
        CryptBase64.Install();
    }
}
