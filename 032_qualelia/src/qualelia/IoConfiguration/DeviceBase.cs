using System;
using System.Collections;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A base device of the configuration dialog's device model: the links at its positions (a link group, DeviceLink,
    /// gathers the eight positions of the input range of a base position), the device object its links are inserted on,
    /// the module owning it (Locked: nothing may change) and where its output positions begin.
    /// </summary>
    public class DeviceBase
    {
        public const int PositionsPerBase = 8;

        public DeviceBase(iocalv owner, object device)
        {
            Owner = owner;
            Device = device;
        }

        public iocalv Owner { get; private set; }
        public object Device { get; private set; }
        public List<Link> Links { get; } = new List<Link>();

        /// <summary>The first output position; positions before it are inputs (none: int.MaxValue).</summary>
        public int OutputRangeBegin { get; set; } = int.MaxValue;

        /// <summary>The first position of the input range of a base position (eight positions each).</summary>
        public static int GetInputRangeBegin(int basePosition)
        {
            return basePosition * PositionsPerBase;
        }

        /// <summary>Whether a link covers the position (a link spans LinkCount positions from its own).</summary>
        public bool HasAddress(int position)
        {
            foreach (Link link in Links)
            {
                int start = link.Address.Position;
                if (position >= start && position < start + ((ILinkRange)link).LinkCount)
                    return true;
            }
            return false;
        }

        public bool IsOutputLink(Link link)
        {
            return link.Address.Position >= OutputRangeBegin;
        }
    }

    /// <summary>The number of positions a link spans.</summary>
    public interface ILinkRange
    {
        int LinkCount { get; }
    }

    /// <summary>The placeholder of a free position of a link group: one unused link of the channel type, on the base device.</summary>
    public class DeviceLinkInputUnused
    {
        public DeviceLinkInputUnused(int index, qualelia.Client.Data.ChannelType channelType, DeviceBase baseDevice)
        {
            Index = index;
            ChannelType = channelType;
            Links = new List<Link> { new Link { Owner = this } };
        }

        public int Index { get; private set; }
        public qualelia.Client.Data.ChannelType ChannelType { get; private set; }
        public List<Link> Links { get; private set; }
    }

    /// <summary>A fixed number of flags.</summary>
    public class BitSet
    {
        private readonly BitArray bits;

        public BitSet(int length)
        {
            bits = new BitArray(length);
        }

        public bool this[int index]
        {
            get { return bits[index]; }
            set { bits[index] = value; }
        }

        public int Length { get { return bits.Length; } }

        public int CountTrues()
        {
            int n = 0;
            for (int i = 0; i < bits.Length; i++)
                if (bits[i])
                    n++;
            return n;
        }
    }

    /// <summary>What the link configurations know of module types.</summary>
    public static partial class LinkConfigs
    {
        /// <summary>The number of module type values (one more than the highest), the size of a flag per type.</summary>
        public static int GetExistentTypes()
        {
            int max = 0;
            foreach (ModuleType type in Enum.GetValues(typeof(ModuleType)))
                max = Math.Max(max, (int)type);
            return max + 1;
        }
    }
}
