using System.Collections.Generic;
using System.Linq;

namespace qualelia
{
    /// <summary>The list of a module's inputs and outputs; IO_Type is the kind of signal a module link shows (ModuleLink.Type).
    /// Modules: the modules of the list (ModuleByNr finds one by number); ConfigLocked: the list can't be changed.</summary>
    public class IoList
    {
        public enum IO_Type
        {
            IO_Analog = 0,
            IO_Digital_Out = 1,
        }

        public List<global::qualelia.IoConfiguration.Module> Modules { get; } = new List<global::qualelia.IoConfiguration.Module>();

        public bool ConfigLocked { get; set; }

        public global::qualelia.IoConfiguration.Module ModuleByNr(int nr)
        {
            return Modules.FirstOrDefault(m => m.ModuleNr == nr);
        }
    }
}
