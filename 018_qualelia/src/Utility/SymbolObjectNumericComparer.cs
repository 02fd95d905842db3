using System;
using qualelia.IoConfiguration;

namespace qualelia.Utility
{
	#region Comparison functions

	/// <summary>
	/// Points the right way when calling the generic list.Sort(IComparer) function
	/// </summary>
	public class SymbolObjectNumericComparer: System.Collections.Generic.IComparer<CXPAdvBlock>, System.Collections.Generic.IComparer<CXPAdvVar>
	{
		#region Constructor

		/// <summary>
		/// One instance can sort both block and variable lists by Name.
		/// </summary>
		public SymbolObjectNumericComparer()
		{ }

		#endregion

		#region IComparer<CXPAdvBlock> Member

		/// <summary>
		/// Compares the symbol object names with <see cref="StringNumericComparer"/>.
		/// </summary>
		/// <param name="x">first object</param>
		/// <param name="y">second object</param>
		/// <returns>value indicating the order relationship of the objects</returns>
		public int Compare(CXPAdvBlock x, CXPAdvBlock y)
		{
			// Null arguments are not handled, because reading x.Name throws on null.
			return StringNumericComparer.Compare(x.Name, y.Name);
		}

		#endregion

		#region IComparer<CXPAdvVar> Member

		/// <summary>
		/// Compares the symbol object names with <see cref="StringNumericComparer"/>.
		/// </summary>
		/// <param name="x">first object</param>
		/// <param name="y">second object</param>
		/// <returns>value indicating the order relationship of the objects</returns>
		public int Compare(CXPAdvVar x, CXPAdvVar y)
		{
			return StringNumericComparer.Compare(x.Name, y.Name);
		}

		#endregion
	}

	#endregion
}
