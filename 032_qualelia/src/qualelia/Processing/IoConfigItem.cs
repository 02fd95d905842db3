using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Processing
{
	/// <summary>
	/// contains a cardwrapper or a given pcmcia card
	/// is able to create configuration-structure
	/// </summary>
	class IoConfigItem
	{
		/// <summary>
		/// Default item has neither part set, so Matches accepts any input and ToString shows the
		/// internal timer label.
		/// </summary>
		public IoConfigItem()
		{
			m_isacardwrapper = null;		// str configuration part
			m_ispcmcia = null;				// pc card configuration part
			isUcomSme = false;
		}

		public IoConfigItem(iocarl cardwr)
		{
			m_isacardwrapper = cardwr;
			m_ispcmcia = null;
			isUcomSme = false;

			// Only a Ucom card that casts to iocwr with iocm Sme gets the Ucom-Sme rule; others
			// use bus and slot.
			if (cardwr.iokf == PcInterfaceType.Ucom)
			{
				iocwr wr = cardwr as iocwr;
				if (wr != null && wr.iocm == iocwp.Sme)
					isUcomSme = true;
			} 
		}

		public IoConfigItem(iocqp p)
		{
			m_isacardwrapper = null;		// str configuration part
			m_ispcmcia = p;				// pc card configuration part
			isUcomSme = false;
		}

		public bool Matches(int driverType, int busNr, int slotNr, int interfaceNr)
		{
			if (m_ispcmcia != null)
			{
				// A pc card entry checks only the driver type, never bus, slot or interface.
				return driverType == 8;
			}
			else if (m_isacardwrapper != null)
			{
				// special tricks for ucom
				if (isUcomSme)
				{
					if (driverType == 0 && busNr == 0 && slotNr == 0)
					{
						// Stored interface number is zero-based, the queried one one-based: stored
						// 0 matches interfaceNr 1.
						return (this.m_isacardwrapper.iocb.InterfaceNr + 1) == interfaceNr;
					}
					else return false;
				}

				return driverType == 5 && m_isacardwrapper.BusNr == busNr && m_isacardwrapper.ioee == slotNr;
			}

			// Both parts null means internal timer, which matches any driver, bus, slot and
			// interface.
			return true;
		}

		public bool isUcomSme;
		public override string ToString()
		{
			if (m_isacardwrapper != null)
			{
				if (isUcomSme)
				{
					return m_isacardwrapper.ioccz;
				}
				return string.Format("{0}, bus {1}, slot {2}", m_isacardwrapper.ioccz, m_isacardwrapper.BusNr.ToString(), m_isacardwrapper.ioee.ToString());
			}
			else if (m_ispcmcia != null)
			{
				return iomf.ioma("strPcmcia");
			}
			return iomf.ioma("strInternalTimer");
		}

		// att: if both null --> internal timer itf
		public iocarl m_isacardwrapper;		
		// att: if both null --> internal timer itf
		public iocqp m_ispcmcia;			
	}
}
