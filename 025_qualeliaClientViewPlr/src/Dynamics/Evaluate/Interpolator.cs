/*
 * Produces a value between lower and upper at position t, with untyped objects in and out.
 */
namespace qualelia.Client.View.Plr.Dynamics.Evaluate
{
    public interface Interpolator
    {
        object Interpolate(float t, object lower, object upper);
    }
}
