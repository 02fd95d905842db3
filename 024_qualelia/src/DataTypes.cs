/*
 * Extension methods on DataType classify types as text, digital, analog or string-like, give their
 * byte size, switch byte order, and convert between types and display strings; a small Feature
 * class pairs a tag with a description. Fixed-length strings, wide strings and char arrays are
 * encoded as offsets from dtString0, dtWString0 and dtCharArray0, so a length is recovered by
 * subtraction and a type is created by addition. ConvertFromString reads back names in the forms
 * ConvertToString writes, through the typeStrings table, the bracketed length forms and, last, the
 * enum's own names. Features exposes a fixed set of named Feature instances.
 */
using System;

namespace qualelia
{
	// defines data types for inbuilt and connected modules
	public static class DataTypeExt
	{
        /// <summary>
        /// Sizes indexed by the integer value of a DataType. GetSize uses this table only for
        /// values below its 32 entries and computes any larger value from the string ranges.
        /// </summary>
        private static int[] Incr = new int[]
		{
			4,2,4,4,
			1,2,4,4,
			2,2,4,4,
			4,4,8,8,
			2,4,8,8,
			4,3,4,4,
			8,2,4,1,
			4,4,2,8
		};

        /// <summary>
        /// Keys are upper-case because ConvertFromString trims and upper-cases its input before the
        /// lookup.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, DataType> typeStrings = new System.Collections.Generic.Dictionary<string,DataType>()
        {
            {"BOOL", DataType.dtBool},
            {"BYTE", DataType.dtByte},
            {"SINT", DataType.dtSInt8},
            {"INT", DataType.dtInt16},
            {"INT (DUAL)", DataType.dtInt16Dual},
            {"WORD", DataType.dtUInt16},
            {"INT24", DataType.dtInt24},
            {"DINT", DataType.dtInt32},
            {"DWORD", DataType.dtUInt32},
            {"FLOAT", DataType.dtFloat},
            {"DOUBLE", DataType.dtDouble},
            {"INT_B", DataType.dtInt16Big},
            {"WORD_B", DataType.dtUInt16Big},
            {"DINT_B", DataType.dtInt32Big},
            {"DWORD_B", DataType.dtUInt32Big},
            {"FLOAT_B", DataType.dtFloatBig},
            {"FP_REAL", DataType.dtFpReal},
            {"S5 FLOAT", DataType.dtRawS5Real},
            {"S5 FLOAT_B", DataType.dtRawS5RealBig},
            {"WGS 84", DataType.dtWGS84},
            {"STRING", DataType.dtString},
            {"WSTRING", DataType.dtWString}
        };

        public static bool IsText(this DataType type)
		{
			// Besides the two unbounded string types, any type whose value has a bit set inside
			// the 0x700000 mask counts as text.
			return type == DataType.dtString || type == DataType.dtWString || (type & ((DataType)0x700000)) != 0;
		}

		public static bool IsDigital(this DataType type)
		{
			return type == DataType.dtBool;
		}
		
        /// <summary>
        /// Returns true only for the listed 32-bit, 64-bit, double and WGS84 types; every other
        /// type, including float and the 16-bit types, gives false.
        /// </summary>
        public static bool RequiresDouble(this DataType type)
        {
            switch (type)
            {
                case DataType.dtUInt32:
                case DataType.dtInt32:
                case DataType.dtInt32Big:
                case DataType.dtUInt32Big:
                case DataType.dtDouble:
                case DataType.dtInt64:
                case DataType.dtWGS84:
                    return true;
                default:
                    return false;
            }
        }

		public static bool IsAnalog(this DataType type)
		{
			// Defined by exclusion: every type that is not dtDummy and not text counts as analog.
			return type != DataType.dtDummy && !IsText(type);
		}

        public static bool IsString(this DataType type)
        {
            // Covers the unbounded dtString and every fixed-length variant; IsStringWithLength
            // below excludes the unbounded one.
            return (type == DataType.dtString || (type >= DataType.dtString0 && type <= DataType.dtString65535));
        }

        public static bool IsWString(this DataType type)
        {
            return (type == DataType.dtWString || (type >= DataType.dtWString0 && type <= DataType.dtWString65535));
        }

        public static bool IsCharArray(this DataType type)
        {
            return (type >= DataType.dtCharArray0 && type <= DataType.dtCharArray65535);
        }

        public static bool IsStringWithLength(this DataType type)
        {
            return (type >= DataType.dtString0 && type <= DataType.dtString65535);
        }

        public static bool IsWStringWithLength(this DataType type)
        {
            return (type >= DataType.dtWString0 && type <= DataType.dtWString65535);
        }

        /// <summary>
        /// Returns the encoded maximum length, for example 80 for dtString0 + 80. Unbounded strings
        /// and all non-string types give -1.
        /// </summary>
        public static int GetStringLength(this DataType type)
        {
            if (type >= DataType.dtString0 && type <= DataType.dtString65535)
                return (int)type - (int)DataType.dtString0;
            if (type >= DataType.dtWString0 && type <= DataType.dtWString65535)
                return (int)type - (int)DataType.dtWString0;
            if (type >= DataType.dtCharArray0 && type <= DataType.dtCharArray65535)
                return (int)type - (int)DataType.dtCharArray0;
            return -1;
        }

        /// <summary>
        /// Lengths above 0xFFFF throw, and any negative length selects the unbounded type. Example:
        /// bUnicode true and maxLength 80 give dtWString0 + 80, which GetStringLength turns back
        /// into 80.
        /// </summary>
        public static DataType CreateStringType(bool bUnicode, int maxLength)
        {
            if (maxLength > 0xFFFF)
                throw new ArgumentOutOfRangeException("maxLength");
            if (bUnicode)
            { 
                if (maxLength >= 0)
                    return (DataType)(DataType.dtWString0 + maxLength);
                else
                    return DataType.dtWString;
            }
            else
            {
                if (maxLength >= 0)
                    return (DataType)(DataType.dtString0 + maxLength);
                else
                    return DataType.dtString;
            }
        }

        /// <summary>
        /// The table is checked first. Beyond the table, a wide string takes two bytes per
        /// character, so WSTRING[80] is 160 bytes while STRING[80] and CHAR[80] are 80. Values that
        /// match no range give 0.
        /// </summary>
        public static int GetSize(this DataType type)
		{
			int index = (int)type;
			
			if (index < Incr.Length)
				return Incr[index];
			else
            {
                if (type >= DataType.dtString0 && type <= DataType.dtString65535)
                    return index - (int)DataType.dtString0;
                if (type >= DataType.dtWString0 && type <= DataType.dtWString65535)
                    return (index - (int)DataType.dtWString0)*2;
                if (type >= DataType.dtCharArray0 && type <= DataType.dtCharArray65535)
                    return index - (int)DataType.dtCharArray0;
				return 0;
            }
		}
        
        /// <summary>
        /// True for exactly the six types that ConvertToBigEndian produces.
        /// </summary>
        public static bool IsBigEndian(this DataType type)
        {
            switch (type)
            {
                case DataType.dtInt16Big:
                case DataType.dtUInt16Big:
                case DataType.dtInt32Big:
                case DataType.dtUInt32Big:
                case DataType.dtFloatBig:
                case DataType.dtRawS5RealBig:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps each of the six big-endian types to its little-endian counterpart and returns every
        /// other type unchanged, so it undoes ConvertToBigEndian on those pairs.
        /// </summary>
        public static DataType ConvertToLittleEndian(this DataType type)
        {
            switch (type)
            {
                case DataType.dtInt16Big:
                    return DataType.dtInt16;
                case DataType.dtUInt16Big:
                    return DataType.dtUInt16;
                case DataType.dtInt32Big:
                    return DataType.dtInt32;
                case DataType.dtUInt32Big:
                    return DataType.dtUInt32;
                case DataType.dtFloatBig:
                    return DataType.dtFloat;
                case DataType.dtRawS5RealBig:
                    return DataType.dtRawS5Real;
                default:
                    return type;
            }
        }

        public static DataType ConvertToBigEndian(this DataType type)
        {
            switch (type)
            {
                case DataType.dtInt16:
                    return DataType.dtInt16Big;
                case DataType.dtUInt16:
                    return DataType.dtUInt16Big;
                case DataType.dtInt32:
                    return DataType.dtInt32Big;
                case DataType.dtUInt32:
                    return DataType.dtUInt32Big;
                case DataType.dtFloat:
                    return DataType.dtFloatBig;
                case DataType.dtRawS5Real:
                    return DataType.dtRawS5RealBig;
                default:
                    return type;
            }
        }

        /// <summary>
        /// dtMeasurex shares the FLOAT label, so converting that label back yields dtFloat.
        /// dtInt16Dual is written as INT (dual) and still matches the table, because lookups
        /// upper-case the input.
        /// </summary>
        public static string ConvertToString(this DataType type)
        {
            switch (type)
            {
                case DataType.dtBool:
                    return "BOOL";
                case DataType.dtByte:
                    return "BYTE";
                case DataType.dtSInt8:
                    return "SINT";
                case DataType.dtInt16:
                    return "INT";
                case DataType.dtInt16Dual:
                    return "INT (dual)";
                case DataType.dtUInt16:
                    return "WORD";
                case DataType.dtInt24:
                    return "INT24";
                case DataType.dtInt32:
                    return "DINT";
                case DataType.dtUInt32:
                    return "DWORD";
                case DataType.dtFloat:
                case DataType.dtMeasurex:
                    return "FLOAT";
                case DataType.dtDouble:
                    return "DOUBLE";
                case DataType.dtInt16Big:
                    return "INT_B";
                case DataType.dtUInt16Big:
                    return "WORD_B";
                case DataType.dtInt32Big:
                    return "DINT_B";
                case DataType.dtUInt32Big:
                    return "DWORD_B";
                case DataType.dtFloatBig:
                    return "FLOAT_B";
                case DataType.dtFpReal:
                    return "FP_REAL";
                case DataType.dtRawS5Real:
                    return "S5 FLOAT";
                case DataType.dtRawS5RealBig:
                    return "S5 FLOAT_B";
                case DataType.dtWGS84:
                    return "WGS 84";
                case DataType.dtString:
                    return "STRING";
                case DataType.dtWString:
                    return "WSTRING";
                default:
                    // Length forms are built from the offset, so dtString0 + 12 becomes
                    // STRING[12]; anything else falls back to the enum member name.
                    if (IsStringWithLength(type))
                    {
                        int len = (int)type - (int)DataType.dtString0;
                        return "STRING[" + len.ToString() + "]";
                    }
                    if (IsWStringWithLength(type))
                    {
                        int len = (int)type - (int)DataType.dtWString0;
                        return "WSTRING[" + len.ToString() + "]";
                    }
                    if (IsCharArray(type))
                    {
                        int len = (int)type - (int)DataType.dtCharArray0;
                        return "CHAR[" + len.ToString() + "]";
                    }
                    return type.ToString();
            }
        }

        /// <summary>
        /// typeStr must not be null because it is trimmed first. Only the table lookup trims and
        /// upper-cases; the bracket checks and Enum.TryParse work on the raw string and are
        /// case-sensitive.
        /// </summary>
        public static DataType ConvertFromString(string typeStr, out bool bOk)
        {
            bOk = true;
            DataType type;
            if (typeStrings.TryGetValue(typeStr.Trim().ToUpper(), out type))
                return type;
            else if (typeStr.EndsWith("]"))
            {
                if (typeStr.StartsWith("STRING["))
                {
                    uint length;
                    // The substring drops the prefix and the closing bracket, so STRING[12] parses
                    // to 12 and becomes dtString0 + 12.
                    if (uint.TryParse(typeStr.Substring(7, typeStr.Length - 8), out length))
                        return (DataType)(int)((uint)DataType.dtString0 + length);
                }
                else if (typeStr.StartsWith("WSTRING["))
                {
                    uint length;
                    if (uint.TryParse(typeStr.Substring(8, typeStr.Length - 9), out length))
                        return (DataType)(int)((uint)DataType.dtWString0 + length);
                }
                else if (typeStr.StartsWith("CHAR["))
                {
                    uint length;
                    if (uint.TryParse(typeStr.Substring(5, typeStr.Length - 6), out length))
                        return (DataType)(int)((uint)DataType.dtCharArray0 + length);
                }
            }
            // Accepts enum member names, such as those ConvertToString falls back to;
            // Enum.TryParse also accepts numeric strings.
            if (Enum.TryParse<DataType>(typeStr, out type))
                return type;
            // On failure bOk is set to false and dtFloat is returned as the default type, so
            // callers must check bOk rather than the result.
            bOk = false;
            return DataType.dtFloat;
        }
	}

    public class Feature
    {
        public readonly string Tag;
        public string Description;

        public Feature(string tag, string descr)
        {
            Tag = tag;
            Description = descr;
        }

        /// <summary>
        /// Only the tag is written. Deserialize rebuilds a Feature with an empty description, so
        /// descriptions do not survive a round trip.
        /// </summary>
        public string Serialize()
        {
            return Tag;
        }

        public static Feature Deserialize(string src)
        {
            return new Feature(src, "");
        }
    }

    public class Features
    {
        /// <summary>
        /// Shared Feature instances; their tags are what Serialize writes.
        /// </summary>
        public static Feature Test = new Feature("test", "Just a dummy feature to test the principle");
        public static Feature StopAcqPrevention = new Feature("StopAcqPrevention", "The ability to prevent stops of the acquisition.");
        public static Feature ADUsers = new Feature("ADUsers", "Active Directory support for user management.");
        public static Feature SecureMainConnection = new Feature("SecureMainConnection", "Encrypted connections are allowed.");
        public static Feature SecureDataConnection = new Feature("SecureDataConnection", "Encrypted data connections are allowed.");
    }
}
