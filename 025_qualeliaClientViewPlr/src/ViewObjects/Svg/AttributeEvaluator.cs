/*
 * Holds a single Attribute reference and has no behaviour of its own.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
    public class AttributeEvaluator
    {
        public Attribute Attribute { get; set; }
    }
}
