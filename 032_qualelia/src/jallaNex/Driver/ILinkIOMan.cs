namespace JallaNex.Driver
{
    /// <summary>The I/O side of a driver's link, the object a link page is synchronized with.</summary>
    public interface ILinkIOMan
    {
    }
}
