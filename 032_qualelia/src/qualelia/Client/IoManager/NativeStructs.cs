/*
 * Fixed-size unsafe structs whose fields lie inline in sequential order, so a value can be copied
 * byte for byte to or from native memory. Fixed byte buffers hold text and codes in place, with no
 * managed arrays involved.
 */
using System;

namespace qualelia.Client.IoManager
{
	internal unsafe struct NativeAdapterInfo
	{
		public fixed byte Prefix[16];
		public fixed byte Description[256];
		public fixed byte Name[64];

		/// <summary>
		/// Entries 1 to 3 have 244 text bytes and entries 4 and 5 only 116. Each then adds a flag,
		/// 3 code bytes, two single bytes and 6 id bytes, making 256 or 128 bytes per entry.
		/// </summary>
		public fixed byte Entry1Text[244];
		public byte Entry1Flag;
		public fixed byte Entry1Code[3];
		public byte Entry1First;
		public byte Entry1Second;
		public fixed byte Entry1Id[6];

		public fixed byte Entry2Text[244];
		public byte Entry2Flag;
		public fixed byte Entry2Code[3];
		public byte Entry2First;
		public byte Entry2Second;
		public fixed byte Entry2Id[6];

		public fixed byte Entry3Text[244];
		public byte Entry3Flag;
		public fixed byte Entry3Code[3];
		public byte Entry3First;
		public byte Entry3Second;
		public fixed byte Entry3Id[6];

		public fixed byte Entry4Text[116];
		public byte Entry4Flag;
		public fixed byte Entry4Code[3];
		public byte Entry4First;
		public byte Entry4Second;
		public fixed byte Entry4Id[6];

		public fixed byte Entry5Text[116];
		public byte Entry5Flag;
		public fixed byte Entry5Code[3];
		public byte Entry5First;
		public byte Entry5Second;
		public fixed byte Entry5Id[6];

		/// <summary>
		/// Brings the struct to 1448 bytes: 336 for the prefix, description and name, plus three
		/// 256-byte entries, two 128-byte entries and these 88.
		/// </summary>
		public fixed byte Reserved[88];
	}

	internal unsafe struct NativeVersionInfo
	{
		public byte Kind;
		public byte Version;
		public fixed byte Reserved[2];
		/// <summary>
		/// Kind, Version and the two reserved bytes fill offsets 0 to 3, so the shorts start at 4
		/// and Flags at 8 without hidden padding. Name follows at 12, for 44 bytes in all.
		/// </summary>
		public short First;
		public short Second;
		public uint Flags;
		public fixed byte Name[32];
	}

	internal unsafe struct NativeSlotInfo
	{
		public ushort Id;
		public byte Slot;
		public fixed byte Address[4];
		public byte Mode;
		/// <summary>
		/// Id, Slot, the four Address bytes and Mode fill the first 8 bytes, so the four shorts
		/// start at offset 8 with no padding, 16 bytes in all.
		/// </summary>
		public short Value1;
		public short Value2;
		public short Value3;
		public short Value4;
	}
}
