namespace qualelia
{
    /// <summary>What a module link is assigned to (ModuleLink.IOAssignment): the module pages compare an old and a new assignment.</summary>
    public class ModuleIoAssignment
    {
    }
}
