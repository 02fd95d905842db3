/*
 * Represents a vector channel whose members are the signals of a named group in a file's I/O
 * configuration. CFileVectorChannelInfo keeps a VectorChannel that describes the group, along with
 * the member channel infos obtained from the FileDataStore. UpdateSubchannels keeps both in step
 * with each new configuration by taking and releasing references in the store. Validity and data
 * requests are answered from the members.
 */
using qualelia.Client.Data;
using qualelia.Data;
using qualelia.IO.Data;
using qualelia.Utility;
using qualelia.Client.Transfer;
using System;
using qualelia.Processing.XmlObjects;
using qualelia.IoConfiguration;
using qualelia.DatFile;

namespace qualelia.View.GraphMan.Data
{
    /// <summary>
    /// The member list starts empty and stays so until a group with the configured name is found.
    /// </summary>
    class CFileVectorChannelInfo : IVectorChannelInfo2, IChannelInfo2, IChannelInfo
    {
        protected string id;
        protected string groupName;

        protected VectorChannel channel;

        private IChannelInfo2[] subChannels;

        public int RefCount = 1;

        #region construction

        public CFileVectorChannelInfo(string id, string groupName)
        {
            this.id = id;
            this.groupName = groupName;
            subChannels = new IChannelInfo2[0];
        }

        #endregion

        #region update

        /// <summary>
        /// Finds the group by name. A missing group releases all member references and clears the
        /// channel. A first match creates the channel and takes references, and a group whose
        /// member ids differ replaces both. An unchanged group is left alone, whatever bLoadData
        /// says.
        /// </summary>
        public void UpdateSubchannels(CIoConfig ioConfig, FileDataStore datastore, bool bLoadData)
        {
            CGroup group = null;
            if (ioConfig != null)
                group = Array.Find(ioConfig.Groups, g => g.Name == groupName);
            if (group == null)
            {
                if (channel != null)
                {
                    RemoveReferences(subChannels, datastore);
                    subChannels = new IChannelInfo2[0];
                    //references lost
                    channel = null;
                }
            }
            else
            {
                if (channel == null)
                {
                    channel = new VectorChannel(group, id);
                    subChannels = AddReferences(group, ioConfig, datastore, bLoadData);
                }
                else if (!channel.IsSameGroup(group))
                {
                    channel = new VectorChannel(group, id);
                    // New references are taken before the old ones are released, so a signal in
                    // both the old and the new group keeps a reference throughout the switch.
                    var newSubChannels = AddReferences(group, ioConfig, datastore, bLoadData);
                    RemoveReferences(subChannels, datastore);
                    subChannels = newSubChannels;
                }
            }
        }

        IChannelInfo2[] AddReferences(CGroup group, CIoConfig ioConfig, FileDataStore datastore, bool bLoadData)
        {
            // Converts each group signal into the store's id format; the signals are expected to
            // be CFileSignal instances.
            string[] ids = new string[group.Signals.Length];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = datastore.IdParser.CreateId(group.Signals[i] as CFileSignal);
            return datastore.AddReferences(ids, bLoadData);
        }

        void RemoveReferences(IChannelInfo[] channels, FileDataStore datastore)
        {
            string[] ids = new string[channels.Length];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = channels[i].Id;
            datastore.RemoveReferences(ids);
        }

        #endregion

        #region IChannelInfo
        public string Id { get { return id; } }
        /// <summary>
        /// gets the corresponding IChannel
        /// </summary>
        public IChannel Channel { get { return channel; } }

        /// <summary>
        /// True when at least one member is valid and false with no members; assignments are
        /// ignored.
        /// </summary>
        public bool Valid
        {
            get
            {
                if (subChannels.Length == 0)
                    return false;
                for (int i = 0; i < subChannels.Length; i++)
                    if (subChannels[i].Valid)
                        return true;
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// gets the IChannelData
        /// </summary>
        public IChannelData Data
        {
            // Data and CloneData come from the first member only.
            get { return subChannels.Length == 0 ? null : subChannels[0].Data; }
        }

        public IChannelData CloneData()
        {
            return subChannels.Length == 0 ? null : subChannels[0].CloneData();
        }

        public int ProviderId { get { return -3; } }
        #endregion

        #region IVectorChannelInfo
        public IChannelInfo2[] SubChannels { get { return subChannels; } }
        #endregion
    }

    class VectorChannel : IChannel
    {
        public CGroup group;
        private string id;

        public VectorChannel(CGroup group, String id)
        {
            this.group = group;
            this.id = id;
        }

        public string IdString { get { return id; } }
        public string Name { get { return group.Name; } }
        public string Unit { get { return group.Signals.Length == 0 ? string.Empty : group.Signals[0].Unit; } }
        public bool Digital { get { return group.Signals.Length == 0 ? false : group.Signals[0].Digital; } }
        public bool IsText { get { return false; } }
        public int ImageIndex { get { return 112; } }
        /// <summary>
        /// Unit, digital flag and timebase follow the first signal; an empty group reports 100
        /// milliseconds, which is 1,000,000 ticks.
        /// </summary>
        public int Timebase { get { return group.Signals.Length == 0 ? (int)TimeSpan.FromMilliseconds(100).Ticks : group.Signals[0].Timebase; } }
        public long TimebaseL { get { return group.Signals.Length == 0 ? TimeSpan.FromMilliseconds(100).Ticks : group.Signals[0].Timebase; } }
        public string Comment1 { get { return string.Empty; } }
        public string Comment2 { get { return string.Empty; } }
        public int DataType { get { return 3; } }

        /// <summary>
        /// Checks if it is the same group -> signals are generally changed afterwards => the comparison is by id...
        /// </summary>
        public bool IsSameGroup(CGroup other)
        {
            // Ids are compared position by position, so the same ids in a different order count as
            // a different group.
            if (group.Signals.Length != other.Signals.Length)
                return false;
            for (int i = 0; i < group.Signals.Length; i++)
                if (group.Signals[i].Id != other.Signals[i].Id)
                    return false;
            return true;
        }
    }
}
