// Stand-in for DevExpress.XtraPrinting's CSV export settings; own code written from the callers.
using System.Text;

namespace DevExpress.XtraPrinting
{
    public class CsvExportOptions
    {
        public CsvExportOptions() : this(",", Encoding.UTF8) { }
        public CsvExportOptions(string separator, Encoding encoding) { Separator = separator; Encoding = encoding; }
        public string Separator { get; set; }
        public Encoding Encoding { get; set; }
        public bool QuoteStringsWithSeparators { get; set; } = true;

        /// <summary>A field as written: quoted when it holds the separator, a quote or a line break.</summary>
        public string Quote(string value)
        {
            value = value ?? "";
            if (!QuoteStringsWithSeparators || (value.IndexOf(Separator, System.StringComparison.Ordinal) < 0 && value.IndexOfAny(new[] { '"', '\r', '\n' }) < 0))
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
