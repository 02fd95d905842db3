/*
 * Reports whether a channel reference is ambiguous, with warning text.
 */
namespace qualelia.Expressions.Data
{
    public interface IChannelAmbiguousReference
    {
        bool IsAmbiguous { get; }
        string GetAmbiguousWarningText();
    }
}
