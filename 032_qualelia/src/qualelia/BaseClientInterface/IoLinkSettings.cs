using System.Runtime.CompilerServices;
using qualelia.Client.IoManager;

namespace qualelia.BaseClientInterface
{
    /// <summary>
    /// A link of a network module as its module control sees it: whether it is assigned to an
    /// interface (LinkEnabled), its kind (a FOB link is Flex), its physical id and its settings.
    /// The settings live as long as the link, so a reported link mode is kept between pages.
    /// </summary>
    public class IoLinkSettings
    {
        static readonly ConditionalWeakTable<iocals, object> settings = new ConditionalWeakTable<iocals, object>();

        public IoLinkSettings(iocals link)
        {
            Link = link;
        }

        public iocals Link { get; private set; }

        public bool LinkEnabled { get { return Link.iock; } }

        public IoLinkType LinkType { get { return Link is iocyb ? IoLinkType.Flex : IoLinkType.Standard; } }

        public uint LinkId { get { return Link.iocj.Value; } }

        /// <summary>The link's protocol settings (FOB links are read over Modbus unless set otherwise).</summary>
        public object Settings
        {
            get { return settings.GetValue(Link, l => l is iocyb ? new ModbusLinkSettings() : null); }
            set { settings.Remove(Link); settings.Add(Link, value); }
        }
    }
}
