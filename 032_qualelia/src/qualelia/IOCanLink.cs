using System.Collections.Generic;

namespace qualelia
{
    /// <summary>A link of a CAN unit: the module it feeds and the variables it receives (CanVariables) and sends (CanOutputVariables).</summary>
    public class IOCanLink
    {
        public IOModule Module { get; set; }
        public List<IOCanVariable> CanVariables { get; } = new List<IOCanVariable>();
        public List<IOCanVariable> CanOutputVariables { get; } = new List<IOCanVariable>();
    }
}
