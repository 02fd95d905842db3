namespace qualelia
{
    /// <summary>The commands of a diagnostic page: ShowHardDiag shows the hardware diagnosis (the page's memory view) anew.</summary>
    public interface IDiagCommands
    {
        void ShowHardDiag();
    }
}
