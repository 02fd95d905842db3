using System;
using System.Runtime.Serialization;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Thrown by the acquisition server when it is asked to stop while stop prevention is on; the
    /// message says why. Crosses the remoting boundary.
    /// </summary>
    [Serializable]
    public class StopPreventionException : Exception
    {
        public StopPreventionException(string message) : base(message) { }

        protected StopPreventionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
