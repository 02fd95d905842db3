using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SetupApiWrapper
{
    /// <summary>
    /// A driver setup (INF) file read the way SetupAPI reads it: sections are found by name
    /// ignoring case, a line is "key = field1, field2, ..." (field 0 is the key), quotes are removed,
    /// ';' starts a comment, a trailing '\' joins the next line and %token% is replaced from the
    /// [Strings] section. Methods return 0 on success, otherwise a Win32 error code.
    /// </summary>
    public class InfFile : IDisposable
    {
        public const uint ERROR_FILE_NOT_FOUND = 2;
        public const uint ERROR_INVALID_PARAMETER = 87;
        public const uint ERROR_LINE_NOT_FOUND = 0xE0000102;

        private readonly string path;
        private Dictionary<string, List<string[]>> sections;

        public InfFile(string path)
        {
            this.path = path;
        }

        public string LastMessage { get; private set; }

        public uint Open()
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(path);
            }
            catch (Exception ex)
            {
                LastMessage = ex.Message;
                return ERROR_FILE_NOT_FOUND;
            }

            var raw = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
            List<string[]> current = null;
            string pending = "";
            foreach (string text in lines)
            {
                string line = pending + StripComment(text).Trim();
                if (line.EndsWith("\\"))
                {
                    pending = line.Substring(0, line.Length - 1);
                    continue;
                }
                pending = "";
                if (line.Length == 0)
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!raw.TryGetValue(name, out current))
                        raw[name] = current = new List<string[]>();
                }
                else if (current != null)
                {
                    current.Add(SplitLine(line));
                }
            }

            // %token% substitution uses the [Strings] entries as they stand in the file.
            var strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string[]> stringLines;
            if (raw.TryGetValue("Strings", out stringLines))
            {
                foreach (string[] fields in stringLines)
                {
                    if (fields[0] != null && fields.Length > 1)
                        strings[fields[0]] = fields[1];
                }
            }
            foreach (List<string[]> section in raw.Values)
            {
                foreach (string[] fields in section)
                {
                    for (int i = 0; i < fields.Length; i++)
                        fields[i] = Substitute(fields[i], strings);
                }
            }
            sections = raw;
            LastMessage = null;
            return 0;
        }

        /// <summary>
        /// First line of a section, or null when the section is missing or empty (or the file is not
        /// open).
        /// </summary>
        public InfLine FindFirstLine(string section)
        {
            List<string[]> lines;
            if (sections == null || !sections.TryGetValue(section, out lines) || lines.Count == 0)
                return null;
            return new InfLine(lines, 0);
        }

        public void Dispose()
        {
            sections = null;
        }

        private static string StripComment(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                    quoted = !quoted;
                else if (line[i] == ';' && !quoted)
                    return line.Substring(0, i);
            }
            return line;
        }

        /// <summary>
        /// Field 0 is the key (null for a line without '='), the values follow from index 1.
        /// </summary>
        private static string[] SplitLine(string line)
        {
            var fields = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, hasKey = false;
            foreach (char c in line)
            {
                if (c == '"')
                    quoted = !quoted;
                else if (!quoted && c == '=' && !hasKey && fields.Count == 0)
                {
                    fields.Add(sb.ToString().Trim());
                    sb.Clear();
                    hasKey = true;
                }
                else if (!quoted && c == ',')
                {
                    if (!hasKey && fields.Count == 0)
                        fields.Add(null);
                    fields.Add(sb.ToString().Trim());
                    sb.Clear();
                }
                else
                    sb.Append(c);
            }
            if (!hasKey && fields.Count == 0)
                fields.Add(null);
            fields.Add(sb.ToString().Trim());
            return fields.ToArray();
        }

        private static string Substitute(string value, Dictionary<string, string> strings)
        {
            if (value == null || value.IndexOf('%') < 0)
                return value;
            var sb = new StringBuilder();
            int pos = 0;
            while (pos < value.Length)
            {
                int start = value.IndexOf('%', pos);
                int end = start < 0 ? -1 : value.IndexOf('%', start + 1);
                if (end < 0)
                {
                    sb.Append(value, pos, value.Length - pos);
                    break;
                }
                sb.Append(value, pos, start - pos);
                string token = value.Substring(start + 1, end - start - 1);
                string text;
                if (token.Length == 0)
                    sb.Append('%');
                else if (strings.TryGetValue(token, out text))
                    sb.Append(text);
                else
                    sb.Append(value, start, end - start + 1);
                pos = end + 1;
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// A position in one section of an InfFile; the Find methods move it.
    /// </summary>
    public class InfLine
    {
        private readonly List<string[]> lines;
        private int index;

        internal InfLine(List<string[]> lines, int index)
        {
            this.lines = lines;
            this.index = index;
        }

        public uint FindNextLine()
        {
            if (index + 1 >= lines.Count)
                return InfFile.ERROR_LINE_NOT_FOUND;
            index++;
            return 0;
        }

        /// <summary>
        /// Moves to the next line after this one whose key matches, ignoring case.
        /// </summary>
        public uint FindNextMatchLine(string key)
        {
            for (int i = index + 1; i < lines.Count; i++)
            {
                if (string.Equals(lines[i][0], key, StringComparison.OrdinalIgnoreCase))
                {
                    index = i;
                    return 0;
                }
            }
            return InfFile.ERROR_LINE_NOT_FOUND;
        }

        public uint GetString(int field, out string value)
        {
            value = GetString(field);
            return value == null ? InfFile.ERROR_INVALID_PARAMETER : 0;
        }

        /// <summary>
        /// The field's text, null when the line has no such field.
        /// </summary>
        public string GetString(int field)
        {
            string[] fields = lines[index];
            return field >= 0 && field < fields.Length ? fields[field] : null;
        }
    }
}
