namespace qualelia
{
    /// <summary>What a module link is assigned to (ModuleLink.IOAssignment): the module pages compare an old and a new assignment.
    /// SubLinks: the links of the sub-modules the assignment holds.</summary>
    public class ModuleIoAssignment
    {
        public ModuleLink[] SubLinks { get; set; } = new ModuleLink[0];
    }
}
