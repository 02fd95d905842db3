/*
 * Orders camera Id strings with String.Compare, which is culture-sensitive and case-sensitive and
 * sorts null before any string.
 */
using System;
using System.Collections.Generic;

namespace qualelia.View.qualeliaLiveCam
{
    public class CameraIdComparer : IComparer<string>
    {
        public CameraIdComparer()
        {
        }

        #region IComparer<string> Members

        public int Compare(string x, string y)
        {
            return String.Compare(x, y);
        }

        #endregion
    }
}
