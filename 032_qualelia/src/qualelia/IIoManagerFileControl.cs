namespace qualelia
{
    /// <summary>A link panel of the I/O manager that shows the document of the configuration control it is given.</summary>
    public interface IIoManagerFileControl
    {
    }
}
