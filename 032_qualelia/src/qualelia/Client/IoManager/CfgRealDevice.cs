using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A device of the presenters' configuration tree (e.g. a DP slave) with numbered slots: each slot holds at most one of its
    /// links and accepts the module types SlotTypes gives for it. SetLinks(link) takes the link out of its slot,
    /// SetLinks(link, position) puts it into a slot; GetCompatibleTypes(position) gives the types a free slot accepts.
    /// </summary>
    public class CfgRealDevice
    {
        readonly Dictionary<int, CfgDeviceLink> m_slots = new Dictionary<int, CfgDeviceLink>();

        /// <summary>The module types each slot accepts (index: position); a position beyond it accepts none.</summary>
        public ModuleType[][] SlotTypes { get; set; } = new ModuleType[0][];

        public void SetLinks(CfgLink link)
        {
            CfgDeviceLink deviceLink = link as CfgDeviceLink;
            if (deviceLink == null)
                return;
            int position = deviceLink.HardwareLink.Position;
            CfgDeviceLink placed;
            if (m_slots.TryGetValue(position, out placed) && placed == deviceLink)
                m_slots.Remove(position);
        }

        public void SetLinks(CfgLink link, int position)
        {
            CfgDeviceLink deviceLink = link as CfgDeviceLink;
            if (deviceLink == null)
                return;
            SetLinks(deviceLink);
            deviceLink.Parent = this;
            deviceLink.HardwareLink.Position = position;
            m_slots[position] = deviceLink;
        }

        public ModuleType[] GetCompatibleTypes(int position)
        {
            if (m_slots.ContainsKey(position) || position < 0 || position >= SlotTypes.Length || SlotTypes[position] == null)
                return new ModuleType[0];
            return (ModuleType[])SlotTypes[position].Clone();
        }
    }
}
