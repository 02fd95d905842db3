/*
 * Lets a channel report that it is temporarily disabled.
 */
namespace qualelia.Expressions.Data
{
    public interface ITempDisabledChannel
    {
        bool TempDisabled { get; }
    }
}
