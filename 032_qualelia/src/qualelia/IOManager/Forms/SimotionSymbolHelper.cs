using System;
using System.Collections.Generic;

namespace qualelia.IoManager.Forms
{
    /// <summary>The data types of the Simotion address books (iocbcx) by name, and which of them are read as digital signals.</summary>
    public static class SimotionSymbolHelper
    {
        static readonly HashSet<string> types = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Takes the type names of the Simotion address books (once).</summary>
        public static void Initialize()
        {
            if (types.Count > 0)
                return;
            foreach (iocbcx.TypeInfo type in iocbcx.ioca)
                types.Add(type.ioce);
        }

        public static bool IsDigitalType(string type) => string.Equals(type, "BOOL", StringComparison.OrdinalIgnoreCase);

        /// <summary>A data point of a known type that is no structure or array can be read by a signal.</summary>
        public static bool IsReadable(string type) => types.Contains(type ?? "") && !string.Equals(type, "STRUCT", StringComparison.OrdinalIgnoreCase) && !string.Equals(type, "ARRAY", StringComparison.OrdinalIgnoreCase);
    }
}
