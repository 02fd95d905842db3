/*
 * Linear blend: t = 0.25 between 10 and 20 gives 12.5. A t outside 0..1 extrapolates.
 */
namespace qualelia.Client.View.Plr.Dynamics.Evaluate.Interpolation
{
    class FloatInterpolator : Interpolator
    {
        public object Interpolate(float t, object lower, object upper)
        {
            float lowerFloat = (float) lower;
            float upperFloat = (float) upper;

            return t * (upperFloat - lowerFloat) + lowerFloat;
        }
    }
}
