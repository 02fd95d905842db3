using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>The interfaces of an I/O configuration data set, as the module selection lists them.</summary>
    public partial class IoConfigurationData
    {
        public List<IoInterface> Interfaces { get; } = new List<IoInterface>();
    }

    /// <summary>An interface as the module selection shows it: its name, tree image and its input and output connections.</summary>
    public partial class IoInterface
    {
        public string Text { get; set; } = "";
        public int ImageIndex { get; set; }

        /// <summary>Whether the interface is present (not only configured).</summary>
        public bool Available { get; set; } = true;

        public List<IoConnection> InputConnections { get; } = new List<IoConnection>();
        public List<IoConnection> OutputConnections { get; } = new List<IoConnection>();

        /// <summary>Whether the interface is present; with <paramref name="withConnections"/> one without connections is not.</summary>
        public bool IsAvailable(bool withConnections)
        {
            return Available && (!withConnections || InputConnections.Count + OutputConnections.Count > 0);
        }
    }

    /// <summary>A connection (link) of an interface and the module links placed on it (the I/O manager's ModuleLink objects).</summary>
    public class IoConnection
    {
        public string Name { get; set; } = "";
        public int ImageIndex { get; set; }
        public List<object> ModuleLinks { get; } = new List<object>();
    }
}
