using System;
using qualelia.IoConfiguration.Sinumerik;

namespace qualelia.Client.IoManager.Sinumerik
{
    /// <summary>The area of an NC variable from its name in the variable definitions; a name that is no area gives Unknown.</summary>
    internal static class MapAreaType
    {
        internal static NckArea DecodeAreaName(string name)
        {
            NckArea area;
            return Enum.TryParse(name, out area) && Enum.IsDefined(typeof(NckArea), area) ? area : NckArea.Unknown;
        }
    }
}
