/*
 * Makes every property write from a property grid pass a check first. The provider wraps the
 * default type description, and each property list it hands out is rebuilt with every property as
 * a CheckedProperty. Reads, resets, conversion and read-only state go straight to the wrapped
 * property. A write reaches it only when iocu.iocc returns true; otherwise the value is dropped.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A module's properties as the I/O manager's grids set them: a value is set only when the checks of
    /// iocu.ioca allow it (the main window confirms fewer signals, a module number in use, the time base).
    /// </summary>
    public class ModulePropertyChecks : TypeDescriptionProvider
    {
        /// <summary>
        /// The base is the provider registered for object, so the base calls give the ordinary
        /// reflected description that is then wrapped.
        /// </summary>
        public ModulePropertyChecks() : base(TypeDescriptor.GetProvider(typeof(object))) { }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            return new Descriptor(base.GetTypeDescriptor(objectType, instance));
        }

        class Descriptor : CustomTypeDescriptor
        {
            public Descriptor(ICustomTypeDescriptor parent) : base(parent) { }

            public override PropertyDescriptorCollection GetProperties() => Checked(base.GetProperties());

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => Checked(base.GetProperties(attributes));

            /// <summary>
            /// Both GetProperties overloads go through here, so attribute-filtered lists are
            /// wrapped too, and each call builds a new collection.
            /// </summary>
            static PropertyDescriptorCollection Checked(PropertyDescriptorCollection properties) =>
                new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>().Select(p => (PropertyDescriptor)new CheckedProperty(p)).ToArray());
        }

        class CheckedProperty : PropertyDescriptor
        {
            readonly PropertyDescriptor inner;

            /// <summary>
            /// base(inner) takes over the wrapped property's name and attributes, so the grid shows
            /// it unchanged.
            /// </summary>
            public CheckedProperty(PropertyDescriptor inner) : base(inner) { this.inner = inner; }

            public override Type ComponentType => inner.ComponentType;
            public override bool IsReadOnly => inner.IsReadOnly;
            public override Type PropertyType => inner.PropertyType;
            public override TypeConverter Converter => inner.Converter;
            public override bool CanResetValue(object component) => inner.CanResetValue(component);
            public override object GetValue(object component) => inner.GetValue(component);
            public override void ResetValue(object component) => inner.ResetValue(component);
            public override bool ShouldSerializeValue(object component) => inner.ShouldSerializeValue(component);

            public override void SetValue(object component, object value)
            {
                // The check gets this wrapper, not the inner property. A false result leaves the
                // old value without an exception.
                if (iocu.iocc(this, component, value))
                    inner.SetValue(component, value);
            }
        }
    }
}
