// The log the data base connection panels (qualelia/Client/IOManagerConnections.cs) write a warning to when a
// port text is not a number: the client's log (qualeliaLogger).
namespace qualelia.Logging
{
    /// <summary>The kind of a logged message.</summary>
    public enum EventType
    {
        Warning
    }

    /// <summary>Shared helpers of the panels: Logging writes to the client's log.</summary>
    public static class Utility_Shared
    {
        public static class Logging
        {
            /// <summary>Writes the message to the client's log at the level of its kind.</summary>
            public static void WriteMessage(string message, EventType type)
            {
                qualeliaLogger.Log(Level.Warning, message);
            }
        }
    }
}
