namespace qualelia.IoConfiguration
{
    /// <summary>A module of the I/O configuration: its number, type and the device it sits on.</summary>
    public abstract class IoModule : ModuleBase, IReadOnlyItem
    {
        public int ModuleNr { get; set; }

        /// <summary>Number of the device (interface) the module belongs to.</summary>
        public int DeviceNr { get; set; }

        public abstract override ModuleType Type { get; }

        public ModuleType ModuleKind { get { return Type; } }

        [System.ComponentModel.Browsable(false)]
        public ModuleType ModType { get { return Type; } }

        /// <summary>The module's type under the name the device pages read it by.</summary>
        [System.ComponentModel.Browsable(false)]
        public override ModuleType ModuleType { get { return Type; } }

        public bool IsReadOnly { get; set; }

        // The module as a hardware node of the I/O explorer (a board or network adapter with its buses): locked it
        // offers no changes; GetItem is the node that serves a link type of it (the index-th added for the type).
        [System.ComponentModel.Browsable(false)]
        public bool Locked { get; set; }

        private readonly System.Collections.Generic.Dictionary<LinkType, System.Collections.Generic.List<IoNode>> items =
            new System.Collections.Generic.Dictionary<LinkType, System.Collections.Generic.List<IoNode>>();

        public void AddItem(LinkType type, IoNode item)
        {
            System.Collections.Generic.List<IoNode> list;
            if (!items.TryGetValue(type, out list))
                items[type] = list = new System.Collections.Generic.List<IoNode>();
            list.Add(item);
        }

        /// <summary>The index-th node serving the link type, or null.</summary>
        public IoNode GetItem(LinkType type, int index)
        {
            System.Collections.Generic.List<IoNode> list;
            return items.TryGetValue(type, out list) && index >= 0 && index < list.Count ? list[index] : null;
        }

        // Added for the driver library (027): the module's links and their signals.
        public IoLink[] Links { get; set; } = new IoLink[0];

        public IoSignalBase[] GetAnalogSignals(IoSignalDirection direction, bool activeOnly)
        {
            return CollectSignals(true, direction, activeOnly);
        }

        public IoSignalBase[] GetDigitalSignals(IoSignalDirection direction, bool activeOnly)
        {
            return CollectSignals(false, direction, activeOnly);
        }

        /// <summary>Number of active signals over all links.</summary>
        public int GetUsedSignalCount()
        {
            int count = 0;
            foreach (IoLink link in Links)
            {
                foreach (IoSignalBase signal in link.AnalogSignals)
                    if (signal.Active) count++;
                foreach (IoSignalBase signal in link.DigitalSignals)
                    if (signal.Active) count++;
            }
            return count;
        }

        /// <summary>
        /// The channels a channel list of the module offers (e.g. a trigger picker): each link's analog,
        /// then digital signals, in link order. NoChannels gives none (the caller only wants to know the
        /// list is asked for). The configuration keeps no channels in memory only, so includeMemOnly
        /// adds none.
        /// </summary>
        public IoSignalBase[] AvailableChannels(ChannelListMode mode, bool includeMemOnly)
        {
            System.Collections.Generic.List<IoSignalBase> channels = new System.Collections.Generic.List<IoSignalBase>();
            if (mode == ChannelListMode.NoChannels)
                return channels.ToArray();
            foreach (IoLink link in Links)
            {
                channels.AddRange(link.AnalogSignals);
                channels.AddRange(link.DigitalSignals);
            }
            return channels.ToArray();
        }

        /// <summary>The channels a pre-trigger may watch: the module offers the same channels before as after a trigger.</summary>
        public IoSignalBase[] AvailableChannelsPre(ChannelListMode mode, bool includeMemOnly)
        {
            return AvailableChannels(mode, includeMemOnly);
        }

        /// <summary>
        /// The signals of all links in link order; the array has the element type of the first link's
        /// array, so callers can cast it to e.g. S7OutputSignal[].
        /// </summary>
        private IoSignalBase[] CollectSignals(bool analog, IoSignalDirection direction, bool activeOnly)
        {
            System.Collections.Generic.List<IoSignalBase> found = new System.Collections.Generic.List<IoSignalBase>();
            System.Type elementType = typeof(IoSignalBase);
            foreach (IoLink link in Links)
            {
                IoSignalBase[] signals = analog ? link.AnalogSignals : link.DigitalSignals;
                if (found.Count == 0 && elementType == typeof(IoSignalBase))
                    elementType = signals.GetType().GetElementType();
                foreach (IoSignalBase signal in signals)
                    if (signal.Direction == direction && (signal.Active || !activeOnly))
                        found.Add(signal);
            }
            IoSignalBase[] result = (IoSignalBase[])System.Array.CreateInstance(elementType, found.Count);
            found.CopyTo(result);
            return result;
        }
    }
}
