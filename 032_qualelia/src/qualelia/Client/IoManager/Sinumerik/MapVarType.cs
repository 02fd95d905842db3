using System;
using qualelia.IoConfiguration.Sinumerik;

namespace qualelia.Client.IoManager.Sinumerik
{
    /// <summary>The data type of an NC variable from its name in the variable definitions; a name that is no type gives Error.</summary>
    internal static class MapVarType
    {
        internal static NckDataType DecodeVarType(string name)
        {
            NckDataType type;
            return Enum.TryParse(name, out type) && Enum.IsDefined(typeof(NckDataType), type) ? type : NckDataType.Error;
        }
    }
}
