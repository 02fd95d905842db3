using System.Linq;

namespace qualelia.Utility
{
    public static class StringHelper
    {
        /// <summary>The text without any white space.</summary>
        public static string RemoveAllBlanks(this string text)
        {
            return new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        /// <summary>The text with each doubled backslash made single (as resource paths write a backslash).</summary>
        public static string StringConvertDoubleSlash(string text)
        {
            return text?.Replace(@"\\", @"\");
        }
    }
}
