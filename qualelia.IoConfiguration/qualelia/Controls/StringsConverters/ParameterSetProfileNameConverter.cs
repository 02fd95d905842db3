using System.ComponentModel;

namespace qualelia.Controls.StringsConverters
{
    /// <summary>The profile name of a parameter set module in the property grid: its choices are the names Provider gives.</summary>
    public class ParameterSetProfileNameConverter : StringConverter
    {
        public static ParameterSetProfileNameConverterProvider Provider { get; set; }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => Provider != null;

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => false;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            => new StandardValuesCollection(Provider == null ? new string[0] : Provider.GetNames(context));
    }
}
