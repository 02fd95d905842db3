using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.DBCloud;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace qualelia.Plugins
{
    /// <summary>
    /// The SQL database interface (PcInterfaceType.SqlDatabase) as its page edits it: the database connections its
    /// SQL modules may use (each with its own id, ConnectionConfigId), and whether signal values are set to zero
    /// (SetValuesToZero) and the acquisition starts (StartAcquisitionAlways) when a database can't be reached.
    /// The connections and options are kept with the interface's settings in the I/O configuration file.
    /// </summary>
    public class SqlDatabaseConfiguration : iocarg
    {
        private List<BaseDbSpecificConfiguration> connections = new List<BaseDbSpecificConfiguration>();

        public SqlDatabaseConfiguration(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
        {
        }

        public bool SetValuesToZero { get; set; }

        public bool StartAcquisitionAlways { get; set; }

        public IEnumerable<BaseDbSpecificConfiguration> GetConnections() => connections;

        /// <summary>The connections as the page's list holds them (null keeps the current ones).</summary>
        public void SetConnections(List<BaseDbSpecificConfiguration> list)
        {
            if (list != null)
                connections = new List<BaseDbSpecificConfiguration>(list);
        }

        /// <summary>Adds a connection; one without an id, or with an id another connection has, gets the next free id.</summary>
        public void AddConnection(BaseDbSpecificConfiguration connection)
        {
            if (connection.ConnectionConfigId < 0 || connections.Any(c => c.ConnectionConfigId == connection.ConnectionConfigId))
                connection.ConnectionConfigId = connections.Count == 0 ? 1 : connections.Max(c => c.ConnectionConfigId) + 1;
            connections.Add(connection);
        }

        /// <summary>Replaces the connection with the same id.</summary>
        public void UpdateConnection(BaseDbSpecificConfiguration connection)
        {
            int i = connections.FindIndex(c => c.ConnectionConfigId == connection.ConnectionConfigId);
            if (i >= 0)
                connections[i] = connection;
        }

        public bool RemoveConnection(BaseDbSpecificConfiguration connection)
        {
            return connections.RemoveAll(c => c.ConnectionConfigId == connection.ConnectionConfigId) > 0;
        }

        /// <summary>An SQL module on this interface runs its statement on the connection (same id).</summary>
        public bool IsConnectionInUse(BaseDbSpecificConfiguration connection)
        {
            return iocc.Concat(ioce).SelectMany(point => point.iocac).Select(link => link.ioca).OfType<iocbmn>()
                .Any(module => module.ioce.ioca(module.iocd)?.ConnectionConfigId == connection.ConnectionConfigId);
        }

        /// <summary>The options as attributes of the interface's element, each connection as a Connection element (its database type in DbType).</summary>
        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("SetValuesToZero", SetValuesToZero ? "1" : "0");
            w.WriteAttributeString("StartAcquisitionAlways", StartAcquisitionAlways ? "1" : "0");
            XmlDocument doc = new XmlDocument();
            foreach (BaseDbSpecificConfiguration connection in connections)
            {
                XmlElement e = connection.SaveToXml(doc, true);
                e.SetAttribute("DbType", ((int)connection.DBType).ToString());
                e.WriteTo(w);
            }
        }

        /// <summary>Reads what SaveSettings wrote; a connection of a database type without settings is dropped.</summary>
        internal override void LoadSettings(XmlElement e)
        {
            SetValuesToZero = e.GetAttribute("SetValuesToZero") == "1";
            StartAcquisitionAlways = e.GetAttribute("StartAcquisitionAlways") == "1";
            connections.Clear();
            foreach (XmlElement c in e.GetElementsByTagName("Connection"))
            {
                BaseDbSpecificConfiguration connection = new DbConfigurationService().CreateExtraConfiguration((DBType)int.Parse(c.GetAttribute("DbType"))) as BaseDbSpecificConfiguration;
                if (connection == null)
                    continue;
                connection.LoadFromXml(c, 0, true);
                connections.Add(connection);
            }
        }
    }
}
