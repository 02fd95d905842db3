/*
 * Encodes string column types inside DBDataType values: a sized string is 0x100000 plus its
 * maximum length and a sized wide string is 0x200000 plus it, with lengths 0 to 65535. The plain
 * dbString and dbWString members report a default length of 256, and GetStringLength reverses
 * CreateStringType.
 */
using System;

namespace qualelia.DBCloud
{
    public static class DBDataTypeExt
    {
        private const int StringTypeBase = 0x100000;
        private const int WStringTypeBase = 0x200000;
        private const int TextTypeMask = StringTypeBase | WStringTypeBase;
        private const int DefaultStringLength = 256;

        public static bool IsDigital(this DBDataType type)
        {
            return type == DBDataType.dbBool;
        }

        public static bool IsAnalog(this DBDataType type)
        {
            // Zero counts as no type, and every other non-text value counts as analog, dbBool
            // included.
            if (type == 0)
                return false;
            if (type.IsText())
                return false;
            return true;
        }

        public static bool IsText(this DBDataType type)
        {
            // The mask test accepts any value with either base bit set, so a sized value such as
            // 0x200000 + 40 is text without being a named member.
            return type == DBDataType.dbString || type == DBDataType.dbWString || ((int)type & TextTypeMask) != 0;
        }

        public static bool IsWString(this DBDataType type)
        {
            return type == DBDataType.dbWString || (((int)type >= WStringTypeBase) && ((int)type <= WStringTypeBase + UInt16.MaxValue));
        }

        public static int GetStringLength(this DBDataType type)
        {
            if ((int)type >= StringTypeBase && (int)type <= StringTypeBase + UInt16.MaxValue)
                return ((int)type) - StringTypeBase;
            // Example: CreateStringType(true, 50) gives 0x200032, which falls in the wide range
            // and yields 50.
            if ((int)type >= WStringTypeBase && (int)type <= WStringTypeBase + UInt16.MaxValue)
                return ((int)type) - WStringTypeBase;
            if (type == DBDataType.dbString || type == DBDataType.dbWString)
                return DefaultStringLength;
            return -1;
        }

        public static DBDataType CreateStringType(bool bUnicode, int maxLength)
        {
            if (maxLength < 0 || maxLength > UInt16.MaxValue)
                throw new ArgumentOutOfRangeException("maxLength");
            if (bUnicode)
                return (DBDataType) (WStringTypeBase + maxLength);
            return (DBDataType) (StringTypeBase + maxLength);
        }
    }
}
