using System;
using System.Collections;
using System.Windows.Forms;

namespace qualelia.HD.Common
{
    /// <summary>
    /// Sorts signal tree nodes the way the client's signal tree does: by text, ignoring case, with
    /// runs of digits compared as numbers, so "[0:2]" comes before "[0:10]" and "Module 9" before
    /// "Module 10". Nodes are compared by their text; other objects by ToString().
    /// </summary>
    public class PdaSignalComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return CompareText(TextOf(x), TextOf(y));
        }

        static string TextOf(object o)
        {
            TreeNode node = o as TreeNode;
            if (node != null) return node.Text ?? "";
            return o == null ? "" : o.ToString() ?? "";
        }

        public static int CompareText(string a, string b)
        {
            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int si = i, sj = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    string na = a.Substring(si, i - si).TrimStart('0'), nb = b.Substring(sj, j - sj).TrimStart('0');
                    if (na.Length != nb.Length) return na.Length < nb.Length ? -1 : 1;
                    int c = string.CompareOrdinal(na, nb);
                    if (c != 0) return c;
                }
                else
                {
                    int c = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
                    if (c != 0) return c;
                    i++;
                    j++;
                }
            }
            int rest = (a.Length - i).CompareTo(b.Length - j);
            return rest != 0 ? rest : string.Compare(a, b, StringComparison.Ordinal);
        }
    }
}
