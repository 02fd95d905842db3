/*
 * Describes an enum-valued property: Type holds the enum type, and EnumValueTexts maps enum values
 * to display text and starts empty. Instantiate binds a value to this descriptor.
 */
using System;
using System.Collections.Generic;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class EnumPropertyDescriptor : PropertyDescriptor
    {
        public Type Type { get; set; }

        public IDictionary<Enum, string> EnumValueTexts { get; } = new Dictionary<Enum, string>();

        public Property Instantiate(System.Enum value)
        {
            return new Property() {Descriptor = this, Value = value};
        }
    }
}
