using System.ComponentModel;

namespace cytaRio.Shared.PQU
{
    /// <summary>
    /// TrueFalseTranslate class
    /// </summary>
    public static class TrueFalseTranslater
    {
        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <param name="val">if set to <c>true</c> [val].</param>
        /// <returns></returns>
        public static string GetString(bool val)
        {
            // The bool type converter gives the framework text for true and false instead of a
            // hand-written literal.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(bool));
            return (string) converter.ConvertTo(val, typeof (string));
        }
    }
}
