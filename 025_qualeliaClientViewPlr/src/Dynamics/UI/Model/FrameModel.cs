/*
 * Frame whose value maps linearly onto a percentage of its range, plus a preset default frame.
 */
using qualelia.Client.View.Plr.Dynamics.Data;

namespace qualelia.Client.View.Plr.Dynamics.UI.Model
{
    public class FrameModel
    {
        public string Name { get; set; }
        public float Value { get; set; }

        public float Percentage
        {
            // Range 0..100 with Value 25 gives 25%. Range 10..20 with Value 15 gives 50%.
            get => (Value - RangeMin) / (RangeMax - RangeMin) * 100.0f;
            set => Value = value / 100.0f * (RangeMax - RangeMin) + RangeMin;
        }

        public float RangeMin { get; set; }
        public float RangeMax { get; set; } = 100.0f;
    }

    public class DefaultFrameModel : FrameModel
    {
        public DefaultFrameModel()
        {
            Name = Plr.Properties.Resources.Default;
            Value = -1;
            // With the default 0..100 range, this sets Value to 1, replacing the -1 assigned just
            // before.
            Percentage = 1.0f;
        }
    }
}
