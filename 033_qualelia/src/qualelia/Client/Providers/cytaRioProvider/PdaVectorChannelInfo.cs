/*
 * Tracks one vector channel, whose id yields a group name, against the I/O configuration.
 * HandleConfigChange looks that group up in a new config and then creates, replaces or drops the
 * PdaVectorChannel and its per-signal subchannels. It passes newly built generated channels and
 * ids to remove back through the caller's lists. Validity, data and cloned data come from the
 * subchannels; data and cloned data come from the first one only.
 */
using System;
using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Data;

namespace qualelia.Client.Providers.cytaRioProvider
{
    /// <summary>
    /// Represents a vector channel from the cytaRio client 'vector channel' settings.
    /// </summary>
    internal class PdaVectorChannelInfo : IVectorChannelInfo2, IChannelInfo2, IChannelInfo
    {
        protected PdaVectorChannel channel;
        protected string id;
        private IChannelInfo2[] subchannels;
        public int CounterPreBuffer = 1;

        /// <summary>
        /// Starts with no channel and an empty subchannel array, so Valid is false and Data is null
        /// until a config with the matching group arrives.
        /// </summary>
        public PdaVectorChannelInfo(string id)
        {
            this.id = id;
            subchannels = new IChannelInfo2[0];
        }

        public void HandleConfigChange(CIoConfig newConfig, PdaClient cli, ref List<qualeliaGeneratedSignalAlive> newGenChannels, ref List<SignalId> toRemove)
        {
            // Stays null for a null config, which is handled the same as a config without the
            // group.
            CGroup newGroup = null;
            
            if (newConfig != null)
            {
                string signalName;
                PdaId.ParseVectorId(this.id, out signalName);
                newGroup = Array.Find(newConfig.Groups, delegate(CGroup grp) { return grp.Name == signalName; });                
            } 

            // A missing group removes an existing channel; when there is no channel yet, nothing
            // changes.
            if (newGroup == null)
            {
                // vector not in new config 
                if (channel != null)
                {
                    handleRemoveSubs(subchannels, cli, ref toRemove);
                    subchannels = new IChannelInfo2[0];
                    channel = null;
                }
                return;
            }

            // First time the group is seen, so there are no old subchannels to queue for removal.
            if (channel == null)
            {
                // add new vector channel
                channel = new PdaVectorChannel(newGroup);
                subchannels = createSubChannels(newGroup, newConfig, cli, ref newGenChannels);
                return;
            }

            // When the vector matches, channel and subchannels are kept unchanged.
            if (!channel.IsSameVector(newGroup))
            {
                // completely new channel
                channel = new PdaVectorChannel(newGroup);
                // The new subchannels are built before the old ones are queued for removal, and
                // only then is the array replaced.
                IChannelInfo2[] tmpChannels = createSubChannels(newGroup, newConfig, cli, ref newGenChannels);
                handleRemoveSubs(subchannels, cli, ref toRemove);
                subchannels = tmpChannels;
            }
        }

        private IChannelInfo2[] createSubChannels(CGroup newGroup, CIoConfig newConfig, PdaClient cli, ref List<qualeliaGeneratedSignalAlive> newGenChannels)
        {
            // The array is typed qualeliaGeneratedSignalAlive, so storing an object of another
            // IChannelInfo2 type throws ArrayTypeMismatchException, and handleRemoveSubs relies on
            // that element type.
            IChannelInfo2[] subs = new qualeliaGeneratedSignalAlive[newGroup.Signals.Length];
            // One basic channel per signal in the group, in the group's signal order; the client
            // adds any generated channels through the shared list.
            for (int i = 0; i < subs.Length; ++i)
            {
                subs[i] = cli.CreateBasicChannel(
                    PdaId.CreateId(newGroup.Signals[i]),
                    newGroup.Signals[i].Id,
                   newConfig,
                    ref newGenChannels);
            }

            return subs;
        }

        private void handleRemoveSubs(IChannelInfo2[] subs, PdaClient cli, ref List<SignalId> toRemove)
        {
            foreach (qualeliaGeneratedSignalAlive chan in subs)
            {
                // Only queues the id with the client; the subchannel objects are not touched here.
                cli.AddToRemoveChannels(chan.ID, ref toRemove);
            }  
        }

        public string Id
        {
            get { return id; }
        }

        public IChannel Channel
        {
            get { return channel; }
        }

        public bool Valid
        {
            get
            {
                // At least one valid subchannel makes the vector valid; the setter ignores
                // assignments.
                if (subchannels.Length == 0)
                    return false;

                for (int i = 0; i < subchannels.Length; i++)
                {
                    if (subchannels[i].Valid)
                        return true;
                }

                return false;
            }
            set
            {
            }
        }

        public IChannelData Data
        {
            get
            {
                // Vector data is represented by the first subchannel only.
                if (subchannels.Length != 0)
                    return subchannels[0].Data;

                return null;
            }
        }

        public IChannelData CloneData()
        {
            if (subchannels.Length != 0)
                return subchannels[0].CloneData();

            return null;
        }

        public int ProviderId
        {
            get { return 0; }
        }

        public IChannelInfo2[] SubChannels
        {
            get { return subchannels; }
        }
     }
}
