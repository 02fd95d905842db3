using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace qualelia.ViewUtilities.Controls
{
    /// <summary>
    /// The cell editor of a signal grid's address column (DpmsDeviceControl): shows a whole number in hex (upper case when
    /// UpperCase) while Hexadecimal, else as it is.
    /// </summary>
    internal class HexEditRepositoryItem : RepositoryItemTextEdit
    {
        public bool Hexadecimal { get; set; }

        public bool UpperCase { get; set; }

        protected override string FormatValue(FormatInfo format, object editValue)
        {
            if (Hexadecimal && editValue is int value)
                return value.ToString(UpperCase ? "X" : "x");
            return base.FormatValue(format, editValue);
        }
    }
}
