/*
 * Maps linear frame progress t to eased progress. Every curve maps 0 to 0 and 1 to 1, so frame
 * boundaries stay fixed.
 */
using System;
using qualelia.Client.View.Plr.Dynamics.Data;

namespace qualelia.Client.View.Plr.Dynamics.Evaluate
{
    class EaseCalculator
    {
        public static float CalculateEase(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Steps:
                    // Holds the lower frame until t reaches 1.
                    return t < 1f ? 0f : 1f;
                case Ease.Linear:
                    return t;
                case Ease.EaseIn:
                    return t * t * t;
                case Ease.EaseOut:
                    return 1.0f - (float)(Math.Pow(1 - t, 3));
                case Ease.EaseInOut:
                    // The two cubic halves meet at 0.5. For t = 0.75: x = 0.5, 1 - 0.125 = 0.875,
                    // 0.875/2 + 0.5 = 0.9375.
                    if (t < 0.5)
                    {
                        return 4 * (float)(Math.Pow(t, 3));
                    }

                    var x = 2 * (t - 0.5f);
                    return (1.0f - (float)(Math.Pow((1 - x), 3))) / 2 + 0.5f;
                default:
                    // Any other ease value falls back to linear.
                    return t;
            }
        }
    }
}
