/*
 * Linear blend truncated toward zero: t = 0.5 between 1 and 4 gives 2.5, then 2.
 */
namespace qualelia.Client.View.Plr.Dynamics.Evaluate.Interpolation
{
    public class IntInterpolator : Interpolator
    {
        public object Interpolate(float t, object lower, object upper)
        {
            int lowerInt = (int) lower;
            int upperInt = (int) upper;
            return (int) (t * (upperInt - lowerInt) + lowerInt);
        }
    }
}
