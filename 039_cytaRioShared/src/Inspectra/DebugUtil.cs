/*
 * Formats a double array as text, one value per line, using invariant culture so the decimal
 * separator is the same on every locale.
 */
using System.Linq;
using System.Text;
using System.Globalization;

namespace cytaRio.Shared.Inspectra
{
    public class DebugUtil
    {
        public static string ArrayToStr(double[] array)
        {
            StringBuilder sb = new StringBuilder();
            foreach (double val in array)
            {
                sb.Append(val.ToString(CultureInfo.InvariantCulture) + "\n");
            }
            return sb.ToString();
        }
    }
}
