namespace qualelia.Client
{
    /// <summary>A view that lists the certificates of the server's store (CertificatesControl).</summary>
    public interface ICertificatesView
    {
    }
}
