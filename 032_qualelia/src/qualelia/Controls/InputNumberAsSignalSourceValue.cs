using System;

namespace qualelia.controls
{
    /// <summary>A number setting whose fixed values are the values of an enum (EnumType); SetNumber picks one.</summary>
    public class InputNumberAsSignalSourceValue : NumberAsSignalSourceValue
    {
        public InputNumberAsSignalSourceValue(Type enumType)
        {
            EnumType = enumType;
        }

        public Type EnumType { get; }

        public void SetNumber(int number)
        {
            Value = number;
        }
    }
}
