// No 039 file declares this enum of the cytaRio.Shared.PQU namespace; the I/O configuration's limit profiles use it.
namespace cytaRio.Shared.PQU
{
    /// <summary>Type of a PQU limit profile: individual or fixed limits, limits as values (%), or relative limits.</summary>
    public enum PQULimitProfileType
    {
        Individual,
        Fixed,
        value,
        Relative,
    }
}
