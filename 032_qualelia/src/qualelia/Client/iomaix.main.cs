using qualelia.IoConfiguration;

namespace qualelia.Client
{
    // The telegram view as its telegram page (EthercatTelegramControl) calls it.
    internal partial class iomaix
    {
        EtherCatDaqAccess daq;

        /// <summary>The module page the view belongs to, under the names the telegram page uses.</summary>
        internal EtherCatDaqAccess EtherCatDaq
        {
            get { return daq ?? (daq = new EtherCatDaqAccess(owner)); }
        }

        /// <summary>A datagram was picked on the telegram page: its node is selected.</summary>
        internal void NotifyDatagramSelected(int telegram, int datagram)
        {
            this.ioma(telegram, datagram);
        }

        /// <summary>The owner (the EtherCAT module page) of the view: whether it takes entries over as signals, its byte order, taking one over.</summary>
        internal class EtherCatDaqAccess
        {
            readonly iomaiu owner;

            public EtherCatDaqAccess(iomaiu owner)
            {
                this.owner = owner;
            }

            public bool AllowSignalDefinition
            {
                get { return owner != null && owner.iomr; }
            }

            public ByteOrderEnum ByteOrder
            {
                get { return owner != null ? owner.ioms : default(ByteOrderEnum); }
            }

            /// <summary>Takes the selected entry over as a signal of the module (in the module's byte order, as the page shows the data); false when the module refuses it.</summary>
            public bool CheckTelegramData(TelegramDataDefinition definition)
            {
                if (owner == null || definition == null)
                    return false;
                return owner.ionj(new iomaiw(definition.csu, definition.iomb, definition.iomc, definition.iomd, definition.iome, owner.ioms));
            }
        }
    }
}
