using System;
using System.Collections.Generic;

namespace qualelia.Utility
{
	/// <summary>
	/// Orders strings so that runs of digits compare by their value: "Var2" comes before "Var10".
	/// Other characters compare ignoring case; equal strings in that sense fall back to ordinal order.
	/// </summary>
	public class StringNumericComparer : IComparer<string>, System.Collections.IComparer
	{
		int IComparer<string>.Compare(string x, string y)
		{
			return Compare(x, y);
		}

		int System.Collections.IComparer.Compare(object x, object y)
		{
			return Compare(x as string, y as string);
		}

		public static int Compare(string s1, string s2)
		{
			if (s1 == null || s2 == null)
				return s1 == null ? (s2 == null ? 0 : -1) : 1;

			int i = 0, j = 0;
			while (i < s1.Length && j < s2.Length)
			{
				if (char.IsDigit(s1, i) && char.IsDigit(s2, j))
				{
					int end1 = DigitsEnd(s1, i), end2 = DigitsEnd(s2, j);
					int nz1 = SignificantStart(s1, i, end1), nz2 = SignificantStart(s2, j, end2);
					// more significant digits means the larger number; same count compares digit by digit
					int c = (end1 - nz1).CompareTo(end2 - nz2);
					if (c == 0)
						c = string.CompareOrdinal(s1, nz1, s2, nz2, end1 - nz1);
					if (c != 0)
						return c;
					i = end1;
					j = end2;
				}
				else
				{
					int c = char.ToUpperInvariant(s1[i]).CompareTo(char.ToUpperInvariant(s2[j]));
					if (c != 0)
						return c;
					i++;
					j++;
				}
			}
			if (i < s1.Length || j < s2.Length)
				return i < s1.Length ? 1 : -1;
			return string.CompareOrdinal(s1, s2);
		}

		static int DigitsEnd(string s, int start)
		{
			while (start < s.Length && char.IsDigit(s, start))
				start++;
			return start;
		}

		static int SignificantStart(string s, int start, int end)
		{
			while (start < end && s[start] == '0')
				start++;
			return start;
		}
	}
}
