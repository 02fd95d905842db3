using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.Dynamics.Evaluate
{
    /// <summary>
    /// This class takes 
    /// - the property descriptor; this describes to which property this object refers
    /// - a set of frame placeholders; this is the value for the property. These values will be interpolated
    /// - the dynamic; this describes how the interpolation process works
    ///
    /// This object is executed when the DynamicEvaluator ticks
    /// </summary>
    public class PropertyEvaluator
    {
        public List<object> Frames { get; set; }
        public PropertyDescriptor PropertyDescriptor { get; set; }
        public Interpolator Interpolator { get; set; }

        /// <summary>
        /// Given a progress, interpolate between child property instances
        /// </summary>
        public object Evaluate(DynamicProgress progress)
        {
            // Modulo wraps past the last frame, so index 2 of 3 frames pairs frame 2 with frame 0.
            // Frames must not be empty, or this divides by zero.
            object lower = Frames[progress.FrameIndex % Frames.Count];
            object upper = Frames[(progress.FrameIndex + 1) % Frames.Count];
            return Interpolator.Interpolate(progress.FrameProgress, lower, upper);
        }
    }

    public class PropertyEvaluatorFactory
    {
        public static PropertyEvaluator CreatePropertyEvaluator(Data.Dynamic dynamic, PlaceholderInstance pi,
            PropertyDescriptor propertyDescriptor)
        {
            // Frames lacking this placeholder take the value of the previous frame (or the first frame
            // that has it), so list positions match frame indices.
            List<FramePlaceholder> framePlaceholders = dynamic.Frames
                .Select(frame => frame.FindFramePlaceholderByGuid(pi.Id)).ToList();
            FramePlaceholder firstPresent = framePlaceholders.FirstOrDefault(fp => fp != null);
            for (int i = 0; i < framePlaceholders.Count; i++)
            {
                if (framePlaceholders[i] == null)
                    framePlaceholders[i] = i > 0 ? framePlaceholders[i - 1] : firstPresent;
            }
            framePlaceholders.RemoveAll(fp => fp == null);

            return new PropertyEvaluator
            {
                Frames = framePlaceholders.Select(x => x.Property.Value).Cast<object>().ToList(),
                Interpolator = CreateInterpolator(propertyDescriptor),
                PropertyDescriptor = propertyDescriptor
            };
        }

        private static Interpolator CreateInterpolator(PropertyDescriptor propertyDescriptor)
        {
            // Percentages blend as floats; unknown property types jump between frames without
            // blending.
            switch (propertyDescriptor)
            {
                case IntPropertyDescriptor _:
                    return new Interpolation.IntInterpolator();
                case FloatPropertyDescriptor _:
                    return new Interpolation.FloatInterpolator();
                case PercentagePropertyDescriptor _:
                    return new Interpolation.FloatInterpolator();
                case ColorPropertyDescriptor _:
                    return new Interpolation.ColorInterpolator();
                case FillColorPropertyDescriptor _:
                    return new Interpolation.FillColorInterpolator();
                default:
                    return new Interpolation.DefaultInterpolator();
            }
        }
    }
}
