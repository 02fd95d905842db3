using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using cytaRio.Shared;
using qualelia.Controls.StringsConverters;
using qualelia.IoConfiguration;

namespace qualelia.Data
{
    /// <summary>
    /// A parameter set module (ModuleType.ParameterSet), a virtual module: it gives the values of the set of its
    /// parameter set profile (ParameterSetProfileName, a ParameterSet profile of its configuration) that its
    /// selector picks. Its signals are the profile's parameters: UpdateCollections makes one analog signal per analog
    /// parameter and one digital signal per digital parameter, named as they are.
    /// </summary>
    public class ParameterSetModuleControlData : VirtualSignalsModule
    {
        [TypeConverter(typeof(ParameterSetProfileNameConverter))]
        [Editor(typeof(ParameterSetProfileNameEditor), typeof(UITypeEditor))]
        public string ParameterSetProfileName { get; set; } = "";

        /// <summary>The module's profile: the configuration's ParameterSet profile of that name, or null.</summary>
        public ParameterSetProfile GetProfile()
        {
            return iocc == null ? null : iocc.iocdh.GetProfile(ParameterSetProfileName, ProfileBaseType.ParameterSet) as ParameterSetProfile;
        }

        /// <summary>The signals follow the profile's parameters (none without a profile).</summary>
        public void UpdateCollections()
        {
            ParameterSetProfile profile = GetProfile();
            NrAnalogSignals = profile == null ? 0 : profile.AnalogSignals.Count;
            NrDigitalSignals = profile == null ? 0 : profile.DigitalSignals.Count;
            if (profile == null)
                return;
            iocbap[] analog = iocj(iocahb.All, true);
            for (int i = 0; i < analog.Length; i++)
                analog[i].Name = profile.AnalogSignals[i].Name;
            iocbao[] digital = iocl(iocahb.Digital, true);
            for (int i = 0; i < digital.Length; i++)
                digital[i].Name = profile.DigitalSignals[i].Name;
        }

        internal override void SaveSettings(XmlWriter w)
        {
            if (!string.IsNullOrEmpty(ParameterSetProfileName))
                w.WriteAttributeString("ParameterSet", ParameterSetProfileName);
        }

        internal override void LoadSettings(XmlElement e)
        {
            ParameterSetProfileName = e.GetAttribute("ParameterSet");
        }
    }
}
