using System;
using System.Globalization;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>
    /// One row of the placeholder grid (InspectraPlaceholderControl): the columns Name,
    /// DefaultValue, PlaceholderTypeString, Unit and Comment read and write the wrapped definition
    /// directly. Cells are edited and pasted as text, so the default value is parsed into the
    /// definition's value type.
    /// </summary>
    public class PlaceholderDefinitionViewObject
    {
        public PlaceholderDefinition PlaceholderDefinition { get; set; } = new PlaceholderDefinition(PlaceholderDefinition.DefaultPlaceholderType);

        public string Name
        {
            get { return PlaceholderDefinition.PlaceholderString; }
            set { PlaceholderDefinition.PlaceholderString = value ?? string.Empty; }
        }

        public PlaceholderValueType PlaceholderType
        {
            get { return PlaceholderDefinition.ValueType; }
            set { PlaceholderDefinition.ValueType = value; }
        }

        /// <summary>The type's display text, as the type column's combo box lists it; unknown text is ignored.</summary>
        public string PlaceholderTypeString
        {
            get { return EnumUtilityShared.GetStringByEnum(PlaceholderType); }
            set
            {
                foreach (PlaceholderValueType t in Enum.GetValues(typeof(PlaceholderValueType)))
                {
                    if (EnumUtilityShared.GetStringByEnum(t) == value)
                    {
                        PlaceholderType = t;
                        return;
                    }
                }
            }
        }

        /// <summary>A text that does not parse as the value type (number, true/false) leaves the value unchanged.</summary>
        public string DefaultValue
        {
            get { return Convert.ToString(PlaceholderDefinition.DefaultValue.Value, CultureInfo.CurrentCulture); }
            set
            {
                StaticValue v = PlaceholderDefinition.DefaultValue;
                switch (ValueTypeConverter.GetStaticValueType(PlaceholderType))
                {
                    case StaticValueType.Numeric:
                        if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double d))
                            v.SetValue(d);
                        break;
                    case StaticValueType.Digital:
                        if (bool.TryParse(value, out bool b))
                            v.SetValue(b);
                        break;
                    default:
                        v.SetValue(value ?? string.Empty);
                        break;
                }
            }
        }

        public string Unit
        {
            get { return PlaceholderDefinition.Unit; }
            set { PlaceholderDefinition.Unit = value ?? string.Empty; }
        }

        public string Comment
        {
            get { return PlaceholderDefinition.Comment; }
            set { PlaceholderDefinition.Comment = value ?? string.Empty; }
        }
    }
}
