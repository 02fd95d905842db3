/*
 * Converts SVG attributes to and from a flat form in which every field is text. AttributeModel
 * carries the fields, and AttributeModelManager maps the three enums to display labels through two
 * dictionaries filled in its constructor. The manager turns Value into text, writing a colour as
 * "R,G,B" and a float in the current culture, and parses it back according to the attribute type.
 * Both conversions work element by element and keep list order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using qualelia.Client.View.Plr.Dynamics.Data;

namespace qualelia.Client.View.Plr.ViewObjects.Svg.SettingsControl
{
    /// <summary>
    /// Mirror of Attribute in which the enums and Value are strings. SvgProperty, TransformOrigin
    /// and AttributeType must hold labels that AttributeModelManager knows, or conversion back
    /// throws.
    /// </summary>
    public class AttributeModel
    {
        public string Text { get; set; }
        public string Name { get; set; }
        public string ElementId { get; set; }
        public float OriginX { get; set; }
        public float OriginY { get; set; }
        public string SvgProperty { get; set; }
        public string TransformOrigin { get; set; }
        public string AttributeType { get; set; }
        public string Value { get; set; }
    }

    class AttributeModelManager
    {
        /// <summary>
        /// Keys are boxed enums, and enum equality includes the enum type, so values of different
        /// enums never collide even when their numbers are equal.
        /// </summary>
        private Dictionary<string, System.Enum> stringToEnum = new Dictionary<string, System.Enum>();
        private Dictionary<System.Enum, string> enumToString = new Dictionary<System.Enum, string>();

        public AttributeModelManager()
        {
            MapEnum(ViewObjects.Svg.SvgProperty.ScaleX, "Scale X");
            MapEnum(ViewObjects.Svg.SvgProperty.ScaleY, "Scale Y");
            MapEnum(ViewObjects.Svg.SvgProperty.Rotate, "Rotate");
            MapEnum(ViewObjects.Svg.SvgProperty.Fill, "Fill");

            MapEnum(ViewObjects.Svg.TransformOrigin.LeftTop, "Left top");
            MapEnum(ViewObjects.Svg.TransformOrigin.LeftBottom, "Left bottom");
            MapEnum(ViewObjects.Svg.TransformOrigin.RightBottom, "Right bottom");
            MapEnum(ViewObjects.Svg.TransformOrigin.RightTop, "Right top");
            MapEnum(ViewObjects.Svg.TransformOrigin.Center, "Center");
            MapEnum(ViewObjects.Svg.TransformOrigin.Custom, "Custom");

            MapEnum(ViewObjects.Svg.AttributeType.Color, "Color");
            MapEnum(ViewObjects.Svg.AttributeType.Float, "Float");
        }

        /// <summary>
        /// An enum value with no mapped label makes the dictionary indexer throw
        /// KeyNotFoundException, which aborts the whole list.
        /// </summary>
        public List<AttributeModel> ConvertToModel(List<Attribute> attributes)
        {
            return attributes.Select(attribute =>
            {
                return new AttributeModel()
                {
                    Text = attribute.Text,
                    Name = attribute.Name,
                    AttributeType = enumToString[attribute.AttributeType],
                    ElementId = attribute.ElementId,
                    OriginX = attribute.OriginX,
                    OriginY = attribute.OriginY,
                    SvgProperty = enumToString[attribute.SvgProperty],
                    TransformOrigin = enumToString[attribute.TransformOrigin],
                    Value = AnyToString(attribute.Value)
                };
            }).ToList();
        }

        public List<Attribute> ConvertToAttributes(IList<AttributeModel> attributeModels)
        {
            return attributeModels.Select(model =>
            {
                // The type is read first because StringToAny needs it to choose how Value is
                // parsed; an unknown label throws KeyNotFoundException.
                var type = (ViewObjects.Svg.AttributeType) stringToEnum[model.AttributeType];
                return new Attribute()
                {
                    Text = model.Text,
                    Name = model.Name,
                    AttributeType = type,
                    ElementId = model.ElementId,
                    OriginX = model.OriginX,
                    OriginY = model.OriginY,
                    SvgProperty = (ViewObjects.Svg.SvgProperty) stringToEnum[model.SvgProperty],
                    TransformOrigin = (ViewObjects.Svg.TransformOrigin) stringToEnum[model.TransformOrigin],
                    Value = StringToAny(type, model.Value)
                };
            }).ToList();
        }

        private string AnyToString(Any value)
        {
            var obj = value.ToObject();
            // Alpha is dropped, so an opaque Color(255, 128, 0) becomes "255,128,0".
            if (obj is Color color)
                return new []{color.R, color.G, color.B}.Select(x => x.ToString()).Aggregate((a, b) => a + "," + b);
            if (obj is float f)
                return ((float) obj).ToString(CultureInfo.CurrentCulture);
            // Any value that is neither a Color nor a float yields an empty string.
            return string.Empty;
        }

        private Any StringToAny(ViewObjects.Svg.AttributeType type, string value)
        {
            if (type == ViewObjects.Svg.AttributeType.Float)
            {
                // Uses the same culture as AnyToString, so "1,5" written under a comma-decimal
                // culture reads back as 1.5. An empty or non-numeric string throws
                // FormatException.
                return new Any(float.Parse(value, CultureInfo.CurrentCulture));
            }
            else
            {
                // Parts that fail to parse become 0 because TryParse leaves x at zero, so
                // "12,x,40" gives (12, 0, 40); any parts after the third are ignored.
                int[] rgb = value.Split(',').Select(part =>
                {
                    int.TryParse(part, out var x);
                    return x;
                }).ToArray();
                // Fewer than three parts, such as an empty string, give opaque black. A component
                // above 255 or below 0 makes Color.FromArgb throw ArgumentException.
                if (rgb.Length < 3)
                    return new Any(Color.FromArgb(255, 0, 0, 0));
                else
                    return new Any(Color.FromArgb(255, rgb[0], rgb[1], rgb[2]));
            }
        }

        /// <summary>
        /// Fills both directions at once; a label used twice would leave stringToEnum pointing at
        /// whichever enum was mapped last.
        /// </summary>
        private void MapEnum(System.Enum e, string s)
        {
            stringToEnum[s] = e;
            enumToString[e] = s;
        }
    }
}
