namespace qualelia.IoConfiguration
{
    /// <summary>A module placed on a controller: its slot and the name the tree shows for it.</summary>
    public class IOModuleBase
    {
        public int SlotIndex { get; set; }

        public string DisplayName { get; set; } = "";
    }
}
