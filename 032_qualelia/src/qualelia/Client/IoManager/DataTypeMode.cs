namespace qualelia.Client.IoManager
{
	/// <summary>
	/// The numeric values may be stored or compared, so existing members must keep their numbers.
	/// </summary>
	internal enum DataTypeMode
	{
		// Mono prints a value with several names by the one its binary search over the sorted names meets: the places of
		// Standard, Both, Auto, Float, Int, Ana and Dig keep Auto, Analog and Digital printed as before (None, Analog, Digital).
		/// <summary>The PlusControl symbol browser's name for Auto: symbols of every type are offered.</summary>
		Standard = Auto,
		/// <summary>The HPCi symbol browser's name for Auto: signals of every type; its Symbol cell editor asks for Quality
		/// symbols in an analog grid (Analog), for Value symbols in a digital one (Digital). Placed where Mono still prints
		/// Auto, Analog and Digital as before.</summary>
		Both = Auto,
		Analog = 1,
		Auto = 0,
		Quality = Analog,
		/// <summary>The PlusControl symbol grids' names: the analog grid asks for Float symbols, the digital grid for Int ones.</summary>
		Float = Analog,
		Digital = 2,
		Dig512 = 3,
		Technostring = 4,
		Time = 5,
		/// <summary>The X-Pact symbol form's name for Auto: no type is asked for, every variable is taken.</summary>
		None = Auto,
		Int = Digital,
		Value = Digital,
		/// <summary>The Codesys symbol browser's name for Auto: every variable is listed.</summary>
		All = Auto,
		/// <summary>The OPC UA symbol column editor's modes (iomano): the tags of a loggers module, the monitored
		/// items for an analog grid, the symbols for a digital grid; the OPC UA browser filters none of them by type.</summary>
		Tags = 6,
		Monitored = 7,
		Symbols = 8,
		/// <summary>The Sigmatek Symbol cell editor's modes: an analog address keeps the picked variable's data type (UseAt),
		/// a digital one is given by the variable's name (UseName).</summary>
		UseAt = 9,
		UseName = 10,
		/// <summary>The Simadyn request symbol dialog opened from a Symbol cell: word symbols for an analog grid, bit symbols for a digital one.</summary>
		OnlyWord = 11,
		OnlyBit = 12,
		/// <summary>The S7 TCP/IP variable tree's operand and symbol dialogs: word operands for an analog grid, bit operands for a digital one.</summary>
		Ana = Analog,
		Dig = Digital,
		/// <summary>The S7 module pages' operand and symbol windows for a grid whose signals have data types.</summary>
		WithDataType = 13,
	}
}
