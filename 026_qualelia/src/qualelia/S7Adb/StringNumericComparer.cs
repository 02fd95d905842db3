using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace qualelia.S7Adb
{
	/// <summary>
	/// Class for comparing Strings inside a List<string>
	/// 
	/// Sample Usage
	/// StringNumericComparer stringNumericComparer = new StringNumericComparer();
	/// aList.Sort(stringNumericComparer);
	/// </summary>
    internal partial class StringNumericComparer : System.Collections.IComparer
	{
		#region IComparer Members

		public StringNumericComparer()
		{
		}

		/// <summary>
		/// Any argument that is not a string gives -1, so the ordering is not consistent for mixed
		/// lists.
		/// </summary>
		public virtual int Compare(object x, object y)
		{
			// Get the strings to compare
			string string1 = x as string;
			string string2 = y as string;
			if (string1 != null && string2 != null)
				return Compare(string1, string2);

			//something wrong, default to invalid comparison
			return -1;
		}

       /// <summary>
       /// Returns in end the index after the digit run beginning at start, and in nzStart the first
       /// index that is not a leading zero. For example, "007a" from 0 gives end 3 and nzStart 2.
       /// If start is not a digit, both equal start.
       /// </summary>
       unsafe static void ScanNumEnd(string s, int start, [Out] int *end, [Out] int *nzStart)
		{
			*nzStart = start;
			*end = start;
			bool inLeadingZeroes = true;
            if (char.IsDigit(s, start))
            {
                do
                {
                    // In an all-zero run, nzStart reaches end, which stands for the value zero.
                    if (inLeadingZeroes && s[*end] == '0')
                        ++(*nzStart);
                    else
                        inLeadingZeroes = false;

                    ++(*end);

                } while (*end < s.Length && char.IsDigit(s, *end));
            }
		}

		#endregion
	}
}
