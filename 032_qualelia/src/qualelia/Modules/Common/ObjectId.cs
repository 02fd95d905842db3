/*
 * Packs a dotted address of up to four numbers (slave, group, signal, bit) into one int: slave in
 * bits 0-7, group in 8-15, signal in 16-23 and bit number in 24-28, with bits 29, 30 and 31
 * flagging group, signal and bit as present. Each setter masks its value to its field width and
 * sets the matching flag, and each getter returns -1 when its flag is clear. Parse fills the int
 * from text, and ToString turns it back into two-digit dotted text.
 */
using System;

namespace qualelia.Modules.Common
{
	internal struct ObjectId
	{
		public ObjectId(int id)
		{
			m_id = id;
		}

		/// <summary>
		/// parse a dotted object id into the structure
		/// </summary>
		/// <param name="objectID"></param>
		public ObjectId(string objectID)
		{
			m_id = 0;
			Parse(objectID);
		}

		public bool IsValid
		{
			get
			{
				// A slave-only id with slave 0 has no bits set, so it counts as invalid and
				// SlaveNr then returns -1.
				return m_id != 0;
			}
		}

		public int SlaveNr
		{
			get
			{
				if (!IsValid) return -1;
				return m_id & 0xff;
			}
			set
			{
				m_id &= (unchecked((int)0xffffff00));
				m_id |= (value & 0xff);
			}
		}

		public bool HasGroup
		{
			get
			{
				return (m_id & (bitGroup)) != 0;
			}
		}

		public int GroupNr
		{
			get
			{
				if (!HasGroup) return -1;
				return (m_id >> 8) & 0xff;
			}
			set
			{
				m_id &= (unchecked((int)0xffff00ff));
				m_id |= (value & 0xff) << 8;
				m_id |= (bitGroup);
			}
		}

		public bool HasSignal
		{
			get
			{
				return (m_id & (bitSignal)) != 0;
			}
		}

		public int SignalNr
		{
			get
			{
				if (!HasSignal) return -1;
				return (m_id >> 16) & 0xff;
			}
			set
			{
				m_id &= (unchecked((int)0xff00ffff));
				m_id |= (value & 0xff) << 16;
				m_id |= (bitSignal);
			}
		}

		public bool HasBit
		{
			get
			{
				return (m_id & (bitBit)) != 0;
			}
		}

		public int BitNr
		{
			get
			{
				if (!HasBit) return -1;
				return (m_id >> 24) & 0x1f;
			}
			set
			{
				// Only five bits are kept, so the bit number ranges from 0 to 31; setting 33
				// stores 1.
				m_id &= (unchecked((int)0xe0ffffff));
				m_id |= (value & 0x1f) << 24;
				m_id |= (bitBit);
			}
		}

		public void ClearBit()
		{
			// Clears the bit number field and the bit flag, leaving slave, group, signal and their
			// flags as they were.
			m_id &= (unchecked((int)0x60FFFFFF));
		}

		public override string ToString()
		{
			if (HasBit)
				return SlaveNr.ToString("d2") + "." + GroupNr.ToString("d2") + "." + SignalNr.ToString("d2") + "." + BitNr.ToString("d2");
			if (HasSignal)
				return SlaveNr.ToString("d2") + "." + GroupNr.ToString("d2") + "." + SignalNr.ToString("d2");
			if (HasGroup)
				return SlaveNr.ToString("d2") + "." + GroupNr.ToString("d2");
			if (IsValid)
				return SlaveNr.ToString("d2");
			return "";
		}

		public bool Parse(string objectID)
		{
			m_id = 0;
			if (string.IsNullOrEmpty(objectID)) return false;
			string[] values = objectID.Split('.');
			int nComponents = Math.Min(values.Length, 4);
			for (int i = 0; i < nComponents; ++i)
			{
				int comp;
				if (Int32.TryParse(values[i], out comp))
				{
					// Component i lands at bit i*8 and, for i from 1 to 3, sets flag bit 28+i.
					// Example: "3.12.7" gives 3 | 12<<8 | 7<<16 plus flags 0x20000000 and
					// 0x40000000, so 0x60070C03, which prints back as "03.12.07". A component that
					// fails to parse is skipped and leaves its field and flag clear.
					m_id |= ((comp & 0xff) << (i * 8));
					if (i != 0)
					{
						m_id |= (1 << (28 + i));
					}
				}
			}
			// True only when the third component parsed, so "3.12" fills the id but still returns
			// false.
			return HasSignal;
		}

		///<summary>
		/// overrides GetHashCode()
		///</summary>
		///<returns></returns>
		public override int GetHashCode()
		{
			return m_id;
		}

		/// <summary>
		/// the integer holding the data + bits that define which are valid
		/// </summary>
		private int m_id;
		private const Int32 bitGroup = 0x20000000; //0010 0000 0000 0000 0000 0000 0000 0000
		private const Int32 bitSignal = 0x40000000;//0100 0000 0000 0000 0000 0000 0000 0000
		private const Int32 bitBit = unchecked((int)0x80000000); //1000 0000 0000 0000 0000 0000 0000 0000
	}
}
