using qualelia.Client.Data;
using qualelia.Logging;
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Channel ids and values split into plain channels (X) and formula zones (Y). Entries with the
    /// same index in an id list and its value list refer to the same channel.
    /// </summary>
    public class ValuesOfZones
    {
        /// <summary>
        /// Contains Id's of all Channels without formula zone.
        /// </summary>
        public List<int> idsX;
        /// <summary>
        /// Contains Values of all Channels without formula zone.
        /// </summary>
        public List<double> valuesX;
        /// <summary>
        /// Contains Value deltas of all Channels without formula zone.
        /// </summary>
        public List<double> valuesXDeltas;

        /// <summary>
        /// Contains Id's of all Formula Zones.
        /// </summary>
        public List<int> idsY;
        /// <summary>
        /// Contains Values of all Formula Zones.
        /// </summary>
        public List<double> valuesY;
    }
}
