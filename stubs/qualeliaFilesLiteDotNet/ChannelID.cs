// Stand-in for the channel id and x-base types of the maker's file library qualeliaFilesLiteDotNet;
// the id text is this stand-in's own (see Parse), the real .dat format is not read.
using System;
using System.Globalization;
using System.Text;

namespace qualelia.qualeliaFilesLiteDotNet
{
    /// <summary>What a channel's samples are spaced by.</summary>
    public enum XBaseType
    {
        XbaseTime = 0,
        XbaseLength = 1,
        /// <summary>No fixed spacing: the x positions come from the data (e.g. a length channel), GetXBase gives 0.</summary>
        FromX = 2
    }

    /// <summary>
    /// Channel id text: "[m:n]" analog and "[m.n]" digital channel n of module m; "[m:n.s]" sub-channel s
    /// (first separator: kind of the parent, second: own kind); "[E:n]" / "[E.n]" expression n; an
    /// optional "#tag" before the closing bracket names a tag channel.
    /// </summary>
    public class ChannelID
    {
        public bool Valid { get; private set; }
        public bool IsExpression { get; private set; }
        public bool IsSubChannel { get; private set; }
        public int ModuleNumber { get; private set; }
        public int NumberInModule { get; private set; }
        public int SubChannelNumber { get; private set; }
        public int ExpressionNumber { get; private set; }
        public bool Digital { get; private set; }
        /// <summary>Kind of the channel the id sorts under: the parent's for a sub-channel.</summary>
        public bool DigitalSort { get; private set; }
        public string Tag { get; private set; }

        /// <summary>Returns an id whose Valid is false when the text does not follow the form above.</summary>
        public static ChannelID Parse(string text)
        {
            ChannelID id = new ChannelID();
            id.Tag = "";
            if (string.IsNullOrEmpty(text) || text.Length < 3 || text[0] != '[' || text[text.Length - 1] != ']')
                return id;
            string body = text.Substring(1, text.Length - 2);
            int hash = body.IndexOf('#');
            if (hash >= 0)
            {
                id.Tag = body.Substring(hash + 1);
                body = body.Substring(0, hash);
            }
            bool expression = body.StartsWith("E");
            if (expression)
                body = "0" + body.Substring(1);

            int[] numbers = new int[3];
            bool[] digital = new bool[3];
            int count = 0;
            int start = 0;
            for (int i = 0; i <= body.Length; i++)
            {
                if (i < body.Length && body[i] != ':' && body[i] != '.')
                    continue;
                if (count == 3 || !int.TryParse(body.Substring(start, i - start), NumberStyles.None, CultureInfo.InvariantCulture, out numbers[count]))
                    return id;
                if (i < body.Length)
                    digital[count] = body[i] == '.';
                count++;
                start = i + 1;
            }
            if (count < 2 || (expression && count != 2))
                return id;

            id.IsExpression = expression;
            id.IsSubChannel = count == 3;
            id.ModuleNumber = numbers[0];
            id.NumberInModule = numbers[1];
            id.ExpressionNumber = expression ? numbers[1] : 0;
            id.SubChannelNumber = id.IsSubChannel ? numbers[2] : 0;
            id.DigitalSort = digital[0];
            id.Digital = id.IsSubChannel ? digital[1] : digital[0];
            id.Valid = true;
            return id;
        }

        public static bool TryParse(string text, ref ChannelID id)
        {
            ChannelID parsed = Parse(text);
            if (!parsed.Valid)
                return false;
            id = parsed;
            return true;
        }

        public override string ToString()
        {
            if (!Valid)
                return "[]";
            StringBuilder sb = new StringBuilder("[");
            if (IsExpression)
                sb.Append('E').Append(Digital ? '.' : ':').Append(ExpressionNumber);
            else
            {
                sb.Append(ModuleNumber).Append(DigitalSort ? '.' : ':').Append(NumberInModule);
                if (IsSubChannel)
                    sb.Append(Digital ? '.' : ':').Append(SubChannelNumber);
            }
            if (!string.IsNullOrEmpty(Tag))
                sb.Append('#').Append(Tag);
            return sb.Append(']').ToString();
        }

        public override bool Equals(object obj)
        {
            ChannelID other = obj as ChannelID;
            return other != null && other.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
