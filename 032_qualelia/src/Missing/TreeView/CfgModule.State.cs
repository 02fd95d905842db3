namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Whether a module of the presenters' tree may be changed: a read-only module (a configuration opened without write
    /// rights) and a protected one (under the configuration's write protection) offer no module entries in their menu.
    /// </summary>
    public partial class CfgModule
    {
        public bool IsReadOnly { get; set; }

        public bool Protected { get; set; }

        public bool IsProtected()
        {
            return Protected;
        }
    }
}
