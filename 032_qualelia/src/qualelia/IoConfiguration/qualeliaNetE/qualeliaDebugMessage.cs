using System;

namespace qualelia.IoConfiguration.qualeliaNetE
{
    /// <summary>A debug message of the qualeliaNetE stack: the debug channel it came from (its colour on the page) and its text.</summary>
    [Serializable]
    public class qualeliaDebugMessage
    {
        public int Channel { get; set; }

        public string Text { get; set; }
    }
}
