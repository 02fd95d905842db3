/*
 * Answers whether a given view belongs to a locked sub-layout.
 */
namespace qualelia.Client.View.Plr
{
    public interface ILockedSubLayoutService
    {
        bool IsPartOfLockedSubLayout(IView view);
    }
}
