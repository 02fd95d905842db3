/// <summary>Names of the licence options a server reports as bytes.</summary>
internal static class ProductMataExtension
{
	/// <summary>
	/// Names of the options set in byte <paramref name="index"/> of the option field, one per set
	/// bit; null when the byte holds no option this monitor knows by name.
	/// </summary>
	public static string[] GetOptionNames(int index, byte value)
	{
		if (value == 0)
			return null;
		string[] names = new string[8];
		int count = 0;
		for (int bit = 0; bit < 8; bit++)
		{
			if ((value & (1 << bit)) != 0)
				names[count++] = "Option " + (index * 8 + bit + 1);
		}
		System.Array.Resize(ref names, count);
		return names;
	}
}
