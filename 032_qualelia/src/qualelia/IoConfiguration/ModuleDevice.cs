namespace qualelia.IoConfiguration
{
    /// <summary>A device (module) plugged in at a link of a FLEX unit; its page shows it in the window's tree.</summary>
    public class ModuleDevice
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
