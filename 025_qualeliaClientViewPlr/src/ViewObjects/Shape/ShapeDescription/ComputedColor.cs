/*
 * Maps a live value, normalized by ScaledComputedValue between its minimum and maximum, to a Color
 * through the given ColorList. While defaults are in use, the default value is returned instead.
 */
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription
{
    class ComputedColor : ScaledComputedValue
    {
        private readonly ColorList colorList;

        public ComputedColor(DynValueSettings dynValueSettings, DynValueSettings minimumSettings, DynValueSettings maximumSettings, ColorList colorList, object defaultValue) : base(dynValueSettings, minimumSettings, maximumSettings, defaultValue)
        {
            this.colorList = colorList;
        }

        public override object Compute()
        {
            if (useDefault)
                return defaultValue;

            float value = (float) base.Compute();
            return colorList.GetColorAsColor(value);
        }
    }
}
