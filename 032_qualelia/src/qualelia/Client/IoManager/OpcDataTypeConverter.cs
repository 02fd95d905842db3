using System.Runtime.InteropServices;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The data type a signal of an OPC item gets from the item's canonical (variant) type; an
    /// array item's elements take the element type. Types without a signal type of their own
    /// (dates, currency, variants) are read as floats.
    /// </summary>
    internal static class OpcDataTypeConverter
    {
        public static DataType ToDataType(VarEnum type)
        {
            switch (type & ~VarEnum.VT_ARRAY)
            {
                case VarEnum.VT_BOOL: return DataType.dtBool;
                case VarEnum.VT_I1: return DataType.dtSInt8;
                case VarEnum.VT_UI1: return DataType.dtByte;
                case VarEnum.VT_I2: return DataType.dtInt16;
                case VarEnum.VT_UI2: return DataType.dtUInt16;
                case VarEnum.VT_I4:
                case VarEnum.VT_INT: return DataType.dtInt32;
                case VarEnum.VT_UI4:
                case VarEnum.VT_UINT: return DataType.dtUInt32;
                case VarEnum.VT_I8: return DataType.dtInt64;
                case VarEnum.VT_R8: return DataType.dtDouble;
                case VarEnum.VT_BSTR:
                case VarEnum.VT_LPSTR: return DataType.dtString;
                case VarEnum.VT_LPWSTR: return DataType.dtWString;
                default: return DataType.dtFloat;
            }
        }
    }
}
