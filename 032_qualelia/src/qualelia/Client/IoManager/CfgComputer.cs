namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A computer of the presenters' configuration tree (an acquisition server): its host address, the version of
    /// its server software and whether it is locked (a locked computer takes no data).
    /// </summary>
    public class CfgComputer
    {
        public string Address { get; set; }

        public System.Version Version { get; set; }

        public bool IsLocked { get; set; }
    }
}
