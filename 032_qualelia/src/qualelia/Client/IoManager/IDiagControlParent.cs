namespace qualelia.Client.IoManager
{
    /// <summary>The driver panel holding a device page: the page has it write its log file before a maintenance action on the device.</summary>
    public interface IDiagControlParent
    {
        void WriteLogfile();
    }
}
