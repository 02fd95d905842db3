/// <summary>
/// Maps a fixed binary header and formats its firmware and hardware version words as text: the
/// firmware word as decimal groups with an optional release-candidate suffix, the hardware word as
/// hexadecimal groups.
/// </summary>
internal unsafe struct FirmwareInfo
{
	public fixed byte Header[2];
	public ushort TypeCode;
	public uint Identifier;
	public uint Flags;
	public byte Revision;
	public byte Variant;
	public ushort Length;
	public fixed byte ReservedA[2];
	public fixed byte ReservedB[2];
	public uint FirmwareVersion;
	public uint HardwareVersion;

	public static string GetFirmwareVersionString(FirmwareInfo* a)
	{
		uint num = a->FirmwareVersion & 0xFFu;
		// The upper 24 bits pack major*100000 + minor*1000 + patch, so 1023045 gives v10.23.045,
		// and a low byte of 3 appends -RC3.
		uint num2 = a->FirmwareVersion >> 8;
		System.Text.StringBuilder c = new System.Text.StringBuilder(16);
		c.Append("v");
		c.Append((num2 / 100000).ToString("00"));
		c.Append(".");
		num2 %= 100000;
		c.Append((num2 / 1000).ToString("00"));
		c.Append(".");
		num2 %= 1000;
		c.Append(num2.ToString("000"));
		if (num != 0)
		{
			c.Append("-RC");
			c.Append(num);
		}
		return c.ToString();
	}

	public static string GetHardwareVersionString(FirmwareInfo* a)
	{
		uint num = a->HardwareVersion;
		System.Text.StringBuilder j = new System.Text.StringBuilder();
		j.Append("v");
		// For example, 0x01020304 formats as v01.02.0304.
		byte b = (byte)(num >> 24 & 0xFF);
		j.Append(b.ToString("X2"));
		j.Append(".");
		b = (byte)(num >> 16 & 0xFF);
		j.Append(b.ToString("X2"));
		j.Append(".");
		ushort low = (ushort)(num & 0xFFFF);
		j.Append(low.ToString("X4"));
		return j.ToString();
	}
}
