/*
 * Returns one fixed value from Compute and keeps the base's no-op Start, Stop and AdvanceTime, so
 * it never reports a change.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription
{
    public class StaticComputedValue : ComputedValue
    {
        private readonly object staticValue;

        public StaticComputedValue(object staticValue)
        {
            this.staticValue = staticValue;
        }

        public override object Compute()
        {
            return staticValue;
        }
    }
}
