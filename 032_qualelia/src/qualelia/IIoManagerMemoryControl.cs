namespace qualelia
{
    /// <summary>A link panel of the I/O manager that shows an interface card's memory.</summary>
    public interface IIoManagerMemoryControl
    {
    }
}
