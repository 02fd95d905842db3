using System.Collections.Generic;

namespace cytaRioInterface
{
    /// <summary>An item of a device's configuration as the device settings pages read it: what it stands for (Module) and the items below it (Modules).</summary>
    public class IOConfigItem
    {
        public IOConfigItem(object module)
        {
            Module = module;
        }

        public object Module { get; }

        public List<IOConfigItem> Modules { get; set; } = new List<IOConfigItem>();
    }
}
