using System.ComponentModel;
using System.Linq;
using cytaRio.Shared;
using qualelia.Data;

namespace qualelia.Controls.StringsConverters
{
    /// <summary>The names offered for a parameter set module's profile: the ParameterSet profiles of its configuration, sorted.</summary>
    public class ParameterSetProfileNameConverterProvider
    {
        public string[] GetNames(ITypeDescriptorContext context)
        {
            ParameterSetModuleControlData module = context?.Instance as ParameterSetModuleControlData;
            if (module?.Source == null)
                return new string[0];
            return module.Source.iocdh.GetInspectraProfiles(ProfileBaseType.ParameterSet, true).Select(p => p.Name).OrderBy(n => n).ToArray();
        }
    }
}
