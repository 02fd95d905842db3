using System;
using System.ComponentModel;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A setting of an element of a UCO module's description (XElement) shown in the property grid
    /// as a text; the encoder type (EncoderTypeDisplayString) is the element's EncoderType.
    /// </summary>
    public class TipPropXmlDescriptor : PropertyDescriptor
    {
        string value = "";

        public TipPropXmlDescriptor(string name, XElement element, Attribute[] attributes)
            : base(name, attributes)
        {
            XElement = element;
        }

        /// <summary>The element whose setting the property is.</summary>
        public XElement XElement { get; }

        public override Type ComponentType => typeof(XElement);
        public override bool IsReadOnly => false;
        public override Type PropertyType => typeof(string);
        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;

        public override object GetValue(object component)
        {
            return Name == "EncoderTypeDisplayString" ? XElement.EncoderType : value;
        }

        public override void SetValue(object component, object newValue)
        {
            if (Name == "EncoderTypeDisplayString")
                XElement.EncoderType = newValue as string ?? "";
            else
                value = newValue as string ?? "";
            OnValueChanged(component, EventArgs.Empty);
        }
    }
}
