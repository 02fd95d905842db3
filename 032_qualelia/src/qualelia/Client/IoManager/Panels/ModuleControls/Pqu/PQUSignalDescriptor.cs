using System;
using System.ComponentModel;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>
    /// A setting of one PQU signal as a property of the module's based-on information
    /// (CPQUBasedOnInformation): its value is kept there under the property's name; a value never
    /// set is the type's default.
    /// </summary>
    public class PQUSignalDescriptor : PropertyDescriptor
    {
        readonly Type type;

        public PQUSignalDescriptor(string name, Type type, Attribute[] attributes) : base(name, attributes)
        {
            this.type = type;
        }

        public override Type ComponentType => typeof(CPQUBasedOnInformation);
        public override bool IsReadOnly => false;
        public override Type PropertyType => type;

        public override object GetValue(object component)
        {
            object value;
            return component is CPQUBasedOnInformation info && info.Values.TryGetValue(Name, out value) ? value
                : type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        public override void SetValue(object component, object value)
        {
            if (component is CPQUBasedOnInformation info)
            {
                info.Values[Name] = value;
                OnValueChanged(component, EventArgs.Empty);
            }
        }

        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;
    }
}
