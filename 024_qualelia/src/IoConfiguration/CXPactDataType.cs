using System;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
	/// <summary>An X-Pact (IEC 61131-3) data type and its size in bytes.</summary>
	public class CXPactDataType
	{
		private static readonly Dictionary<string, CXPactDataType> elementary = new Dictionary<string, CXPactDataType>(StringComparer.OrdinalIgnoreCase);

		static CXPactDataType()
		{
			foreach (string name in new[] { "BOOL", "SINT", "USINT", "BYTE" })
				Add(name, 1);
			foreach (string name in new[] { "INT", "UINT", "WORD" })
				Add(name, 2);
			foreach (string name in new[] { "DINT", "UDINT", "DWORD", "REAL", "TIME" })
				Add(name, 4);
			foreach (string name in new[] { "LINT", "ULINT", "LWORD", "LREAL" })
				Add(name, 8);
		}

		static void Add(string name, int size)
		{
			elementary.Add(name, new CXPactDataType(name, size));
		}

		/// <summary>The elementary type of that name, or null for any other type.</summary>
		public static CXPactDataType GetDatatype(string name)
		{
			CXPactDataType type;
			if (name != null && elementary.TryGetValue(name.Trim(), out type))
				return type;
			return null;
		}

		public CXPactDataType(string name, int size)
		{
			Name = name;
			Size = size;
		}

		public string Name { get; private set; }

		public int Size { get; private set; }

		/// <summary>A signal can take the type: it is one of the elementary types (not a type only the project defines).</summary>
		public bool Supported { get { return elementary.ContainsKey(Name ?? ""); } }
	}
}
