using System.Collections.Generic;
using System.Text;

namespace qualelia.Utility
{
    /// <summary>
    /// Joins a list of strings into one string and splits it again. Items are separated by ';';
    /// a ';' or '\' inside an item is escaped with a '\'.
    /// </summary>
    public static class Escaper
    {
        public static string Merge(IEnumerable<string> items)
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            if (items != null)
            {
                foreach (string item in items)
                {
                    if (!first)
                        sb.Append(';');
                    first = false;
                    foreach (char c in item ?? string.Empty)
                    {
                        if (c == ';' || c == '\\')
                            sb.Append('\\');
                        sb.Append(c);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>An empty string gives an empty list.</summary>
        public static List<string> Unmerge(string merged)
        {
            List<string> items = new List<string>();
            if (string.IsNullOrEmpty(merged))
                return items;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < merged.Length; i++)
            {
                char c = merged[i];
                if (c == '\\' && i + 1 < merged.Length)
                    sb.Append(merged[++i]);
                else if (c == ';')
                {
                    items.Add(sb.ToString());
                    sb.Length = 0;
                }
                else
                    sb.Append(c);
            }
            items.Add(sb.ToString());
            return items;
        }
    }
}
