/*
 * Supplies an object's default visibility and enabled conditions.
 */
using qualelia.Client.View.Plr.QPanelSettings;

namespace qualelia.Client.View.Plr
{
    internal interface IHasPlrDefaults
    {
        SignalOrUserCondition GetDefaultVisibility();
        SignalOrUserCondition GetDefaultEnabled();
    }
}
