/*
 * Stands in for an HD channel that could not be resolved. It always reports itself invalid,
 * carries no data, shows its id as its name and returns fixed metadata values.
 */
using qualelia.Client.Data;
using System;

namespace qualelia.Plugins
{
    /// <summary>
    /// This class represents a signal fetched from a hdServer whilst impossible to login (wrong signal address for example).
    /// </summary>
    class InvalidHdChannelInfo : IChannelInfo2, IChannel
    {
        /// <summary>
        /// Starts at one, set both by the initializer and again in the constructor.
        /// </summary>
        public int ReferenceCount = 1;   // Reference count
        private string id;
        public InvalidHdChannelInfo(string id)
        {
            this.id = id;
            this.ReferenceCount = 1;
        }

        #region IChannelInfo2 Members

        public string Id { get { return id; } }

        public IChannel Channel { get { return this; } }

        /// <summary>
        /// The setter discards the value, so Valid stays false whatever is assigned.
        /// </summary>
        public bool Valid { get { return false; } set { } }

        /// <summary>
        /// Data and CloneData both return null, so consumers must handle a channel without data.
        /// </summary>
        public IChannelData Data { get { return null; } }

        #endregion

        #region IChannel Members

        public string IdString { get { return id; } }

        public string Name { get { return id; } }

        public string Unit { get { return ""; } }

        public bool Digital { get { return false; } }

        public bool IsText { get { return true; } }

        public int ImageIndex { get { return 266; } }

        /// <summary>
        /// Both timebase properties report one second in ticks, which is 10,000,000.
        /// </summary>
        public int Timebase { get { return (int)TimeSpan.TicksPerSecond; } }

        public long TimebaseL { get { return (long)TimeSpan.TicksPerSecond; } }

        public string Comment1 { get { return ""; } }

        public string Comment2 { get { return ""; } }

        public int DataType { get { return 25; } }

        public IChannelData CloneData()
        {
            return null;
        }

        public int ProviderId
        {
            get { return 0; }
        }

        #endregion
    }
}
