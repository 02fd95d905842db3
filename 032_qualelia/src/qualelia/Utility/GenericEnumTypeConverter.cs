using System.ComponentModel;

namespace qualelia.Utility
{
    /// <summary>Converts the values of the enum <typeparamref name="T"/> to and from their names (property grids list them).</summary>
    public class GenericEnumTypeConverter<T> : EnumConverter
    {
        public GenericEnumTypeConverter() : base(typeof(T))
        {
        }
    }
}
