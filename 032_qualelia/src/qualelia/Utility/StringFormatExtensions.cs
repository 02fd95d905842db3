namespace qualelia.Utility
{
    public static class StringFormatExtensions
    {
        /// <summary>The text as a format with its arguments filled in (string.Format).</summary>
        public static string qualeliaFormat(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
