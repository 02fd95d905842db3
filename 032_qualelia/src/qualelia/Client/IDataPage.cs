namespace qualelia.Client
{
    /// <summary>A page of a settings dialog that shows data of the server (the certificates page is one).</summary>
    public interface IDataPage
    {
    }
}
