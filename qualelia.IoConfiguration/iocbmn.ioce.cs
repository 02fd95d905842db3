using System.Collections.Generic;
using qualelia.Server.Archiver;

/// <summary>ioce: the database connections an SQL request module can choose from (iocd indexes it).</summary>
public partial class iocbmn
{
    public new Connections ioce { get; set; } = new Connections();

    public class Connections
    {
        private readonly List<BaseDbSpecificConfiguration> items = new List<BaseDbSpecificConfiguration>();

        /// <summary>The connection at index, null when the index does not resolve.</summary>
        public BaseDbSpecificConfiguration ioca(int index)
        {
            return index >= 0 && index < items.Count ? items[index] : null;
        }

        /// <summary>Index of the connection (same object or same connection id), added when absent; -1 for null.</summary>
        public int ioca(BaseDbSpecificConfiguration configuration)
        {
            if (configuration == null) return -1;
            int i = items.FindIndex(c => c == configuration || c.ConnectionConfigId == configuration.ConnectionConfigId);
            if (i >= 0) return i;
            items.Add(configuration);
            return items.Count - 1;
        }
    }
}
