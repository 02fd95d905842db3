/*
 * Delegate type for callbacks that receive a single boolean value.
 */
namespace qualelia.Client.View.Plr
{
    internal delegate void BoolChangedHandler(bool value);
}
