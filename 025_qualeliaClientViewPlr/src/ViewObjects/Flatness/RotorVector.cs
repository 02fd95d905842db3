using System;
using System.Collections.Generic;
using qualelia.View.Utility;
using qualelia.Client.Data;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// The vector that is used for data delevery to the rotors
    /// </summary>
    internal class RotorVector: IHighlightable
    {
        FlatnessView view;
        IVectorChannelInfo2[] channels;

        public RotorVector(FlatnessView view)
        {
            this.view = view;
            channels = new IVectorChannelInfo2[3];
        }

        /// <summary>
        /// Frees allocated resources.
        /// </summary>
        public void Dispose()
        {
            // An empty id removes the vector and clears the matching channel of every rotor.
            for (int i = 0; i < channels.Length; ++i)
                SetChannelId(String.Empty, i);
        }

        bool highlighted = false;
        /// <summary>
        /// Highlights all rotors.
        /// </summary>
        public bool Highlighted
        {
            get { return highlighted; }
            set
            {
                if (value == highlighted)
                    return;
                highlighted = value;
                foreach (Rotor r in view.rotors)
                    r.Highlighted = value;
            }
        }

        /// <summary>
        /// Sets a channel identifier for one of the vectors.
        /// </summary>
        /// <param name="id">Id to set, if this is an empty string the channel is removed.</param>
        /// <param name="i">0: Value; 1: Color; 2: Profile</param>
        public void SetChannelId(string id, int i)
        {
            var provider = view.provider;
            if(channels[i] != null)
            {
                // The same id is already referenced, so the subchannels are only handed to the
                // rotors again without taking a new reference.
                if(channels[i].Id == id) // restore channels
                {
                    // Rotors beyond the subchannel count keep whatever channel they had; extra
                    // subchannels are ignored.
                    if (channels[i].SubChannels != null)
                    for (int j = 0; j < view.rotors.Count && j < channels[i].SubChannels.Length; ++j)
                        view.rotors[j].SetChannel(channels[i].SubChannels[j], true, i);
                    return;
                }
                else
                    provider.RemoveReferences(new string[] { channels[i].Id });
                channels[i] = null;
            }
            // remove all channels referencing this vector
            foreach (Rotor r in view.rotors)
                r.SetChannel(null, false, i);
            // and continue

            provider.AddReferencesEx(new string[]{id}, out IChannelInfo2[] list);
            if (list != null && list.Length > 0)
            {
                // A result that is not a vector channel leaves the slot empty while the provider
                // reference stays held.
                channels[i] = list[0] as IVectorChannelInfo2;
                if (channels[i] != null && channels[i].SubChannels != null)
                {
                    for (int j = 0; j < view.rotors.Count && j < channels[i].SubChannels.Length; ++j)
                        view.rotors[j].SetChannel(channels[i].SubChannels[j], true, i);
                }
            }
        }

        /// <summary>
        /// Returns true, iff the given vector has a channel.
        /// </summary>
        /// <param name="i">0: Value; 1: Color; 2: Profile</param>
        /// <returns>True iff the given vector has channel</returns>
        public bool HasChannel(int i) { return channels[i] != null; }

        /// <summary>
        /// Returns true if the value vector is valid an nothing changed. If it is not available it returns true.
        /// </summary>
        public bool Valid { get { return channels[0] == null || channels[0].Valid; } }
        public string ChannelName { get { return channels[0] != null ? view.idParser.GetDisplayName(channels[0].Id) : string.Empty; } }

        /// <summary>
        /// Updated the list with all channels.
        /// </summary>
        /// <param name="list">List to update.</param>
        public void GetChannels(List<string> list)
        {
            for (int i = 0; i < 3; ++i)
                if (HasChannel(i))
                    list.Add(channels[i].Id);
        }
    }
}
