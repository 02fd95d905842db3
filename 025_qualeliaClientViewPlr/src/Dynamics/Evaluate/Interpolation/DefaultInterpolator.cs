/*
 * Values without blending jump from lower to upper once t reaches 1 or is NaN.
 */
namespace qualelia.Client.View.Plr.Dynamics.Evaluate.Interpolation
{
    public class DefaultInterpolator : Interpolator
    {
        public object Interpolate(float t, object lower, object upper)
        {
            if (!(t < 1f))
            {
                return upper;
            }

            return lower;
        }
    }
}
