/*
 * Names the easing modes: steps, linear, and three eased curves.
 */
namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public enum Ease
    {
        Steps,
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }
}
