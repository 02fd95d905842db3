using qualelia.IoConfiguration;

namespace qualelia.Plugins
{
    /// <summary>
    /// A technology data interface (the text interface) as its connections page (DataInterfaceControl) sees
    /// it: the configuration's interface and its options; the interface type in the options is the id under
    /// which the server reports the state of the interface's connections (DiagnoseRequestType.TechnoConnDiag).
    /// </summary>
    public class DataInterface
    {
        public DataInterface(iocarg itf)
        {
            Interface = itf;
            Options = new InterfaceOptions { InterfaceType = (int)itf.iokf };
        }

        public iocarg Interface { get; }

        public InterfaceOptions Options { get; }

        public class InterfaceOptions
        {
            public int InterfaceType { get; set; }
        }
    }
}
