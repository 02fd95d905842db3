using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using cytaRio.Shared;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A lookup table module (ModuleType.LOOKUP_TABLE), a virtual module: each of its analog signals (ProjectSignal)
    /// is the value that the module's lookup table (LookupTableProfileName, a LookupTable profile of its configuration)
    /// gives for the value of the signal's key signal (KeySelector). The table name is chosen in the General grid with
    /// the drop-down of EditorHelper.LookupTableEdit, which the lookup module page fills.
    /// </summary>
    public class ModuleLookup : VirtualSignalsModule
    {
        [Editor(typeof(EditorHelper.LookupTableEditor), typeof(UITypeEditor))]
        public string LookupTableProfileName { get; set; } = "";

        /// <summary>The module's lookup table: the configuration's LookupTable profile of that name, or null.</summary>
        public ProfileBase GetProfile()
        {
            return iocc == null ? null : iocc.iocdh.GetProfile(LookupTableProfileName, ProfileBaseType.LookupTable);
        }

        protected override iocbap NewAnalogSignal() => new ProjectSignal();

        internal override void SaveSettings(XmlWriter w)
        {
            if (!string.IsNullOrEmpty(LookupTableProfileName))
                w.WriteAttributeString("LookupTable", LookupTableProfileName);
        }

        internal override void LoadSettings(XmlElement e)
        {
            LookupTableProfileName = e.GetAttribute("LookupTable");
        }
    }
}
