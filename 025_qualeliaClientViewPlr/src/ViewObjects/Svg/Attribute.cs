/*
 * Describes one adjustment to a single element of an SVG symbol. It names the element by id, the
 * property it drives, the pivot used for transforms, and a value that is either a float or a
 * colour. VisitAll exposes every field to the settings visitor, so attributes are stored with the
 * enclosing settings. ToProperty turns an attribute into a Property for the property editors.
 */
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
    public class Attribute : Settings
    {
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ElementId
        {
            get { return elementId; }
            set { elementId = value; }
        }

        public float OriginX
        {
            get { return originX; }
            set { originX = value; }
        }

        public float OriginY
        {
            get { return originY; }
            set { originY = value; }
        }

        public SvgProperty SvgProperty { get; set; }
        public TransformOrigin TransformOrigin { get; set; }
        public AttributeType AttributeType { get; set; }

        private string text = string.Empty;
        private string name = string.Empty;
        /// <summary>
        /// Offsets measured from the top-left corner of the element's bounds; SvgControl adds them
        /// to the pivot only when TransformOrigin is Custom.
        /// </summary>
        private float originX;
        private float originY;
        private string elementId = string.Empty;

        /// <summary>
        /// Holds a boxed float for Float attributes and a Color otherwise. SvgControl casts it
        /// directly, so the kind of value must match AttributeType.
        /// </summary>
        public Any Value { get; set; } = new Any();

        public Property ToProperty()
        {
            PropertyDescriptor descriptor;
            // Only Float gets a float descriptor; Color and any other AttributeType value fall
            // through to the colour descriptor.
            if (AttributeType == AttributeType.Float)
            {
                descriptor = new FloatPropertyDescriptor
                {
                    Name = Name,
                    Text = Text
                };
            }
            else
            {
                descriptor = new ColorPropertyDescriptor()
                {
                    Name = Name,
                    Text = Text
                };
            }
            return new Property()
            {
                Descriptor = descriptor,
                Value = Value.ToObject()
            };
        }
        
        /// <summary>
        /// Fields are passed by ref and enums are assigned from the returned value, so the visitor
        /// can replace each value as well as read it. Value is visited as nested settings under its
        /// own key.
        /// </summary>
        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit(nameof(Text), ref text);
            visitor.Visit(nameof(Name), ref name);
            visitor.Visit(nameof(ElementId), ref elementId);
            visitor.Visit(nameof(OriginX), ref originX);
            visitor.Visit(nameof(OriginY), ref originY);
            SvgProperty = (SvgProperty) visitor.VisitEnum(nameof(SvgProperty), SvgProperty, typeof(SvgProperty));
            TransformOrigin = (TransformOrigin) visitor.VisitEnum(nameof(TransformOrigin), TransformOrigin, typeof(TransformOrigin));
            AttributeType = (AttributeType) visitor.VisitEnum(nameof(AttributeType), AttributeType, typeof(AttributeType));

            visitor.VisitSubSettings(nameof(Value), Value);
        }
    }
}
