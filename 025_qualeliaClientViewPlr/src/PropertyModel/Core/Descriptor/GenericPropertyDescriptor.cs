/*
 * Describes a property whose value is an arbitrary object and records its Type; Instantiate
 * accepts any object without checking it against Type.
 */
using System;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class GenericPropertyDescriptor : PropertyDescriptor
    {
        public Type Type { get; set; }

        public Property Instantiate(object value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
