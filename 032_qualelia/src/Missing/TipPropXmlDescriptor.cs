using System;
using System.ComponentModel;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A property of a UCO module's description shown in the property grid: the named string
    /// setting of one element (XElement); a changed value is kept by the element.
    /// </summary>
    public class TipPropXmlDescriptor : PropertyDescriptor
    {
        readonly System.Collections.Generic.Dictionary<object, string> values = new System.Collections.Generic.Dictionary<object, string>();

        public TipPropXmlDescriptor(string name, XElement element, Attribute[] attributes)
            : base(name, attributes)
        {
            XElement = element;
        }

        /// <summary>The element whose setting the property is.</summary>
        public XElement XElement { get; }

        public override Type ComponentType => typeof(object);
        public override bool IsReadOnly => false;
        public override Type PropertyType => typeof(string);
        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;

        public override object GetValue(object component)
        {
            string value;
            return values.TryGetValue(component ?? XElement, out value) ? value : "";
        }

        public override void SetValue(object component, object value)
        {
            values[component ?? XElement] = value as string ?? "";
            if (Name == "EncoderTypeDisplayString")
                XElement.EncoderType = value as string ?? "";
            OnValueChanged(component, EventArgs.Empty);
        }
    }
}
