/*
 * Turns a live channel value into an on/off blink flag: any value above zero means on. While
 * defaults are in use, the default is returned unchanged.
 */
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription
{
    public class ComputedBlink : DynamicComputedValue
    {
        public ComputedBlink(DynValueSettings dynValueSettings, object defaultValue) : base(dynValueSettings, defaultValue)
        {
        }

        public override object Compute()
        {
            if (useDefault)
                return defaultValue;
            else
                return (float) base.Compute() > 0;
        }
    }
}
