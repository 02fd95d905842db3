namespace qualelia.iomanager
{
    /// <summary>
    /// The variable types of an MMC controller, by the type number its address books give (a
    /// symbol's VarTypeId): 0 is a type the acquisition can't read, 7 a string, which can't be
    /// acquired either.
    /// </summary>
    internal static class MmcVarTypes
    {
        public class VarType
        {
            public VarType(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }

        public static readonly VarType[] Types =
        {
            new VarType("UNKNOWN"),
            new VarType("BOOL"),
            new VarType("SINT"),
            new VarType("INT"),
            new VarType("DINT"),
            new VarType("REAL"),
            new VarType("LREAL"),
            new VarType("STRING"),
            new VarType("USINT"),
            new VarType("UINT"),
            new VarType("UDINT"),
        };

        /// <summary>The type number of a type name; 0 for a name that isn't listed.</summary>
        public static int IdOf(string name)
        {
            for (int i = 1; i < Types.Length; i++)
                if (string.Equals(Types[i].Name, name?.Trim(), System.StringComparison.OrdinalIgnoreCase))
                    return i;
            return 0;
        }
    }
}
