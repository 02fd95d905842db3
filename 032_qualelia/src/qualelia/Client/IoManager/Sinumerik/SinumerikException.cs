/*
 * Declares a serializable Exception subclass with the usual four constructors, the protected one
 * rebuilding an instance during deserialization.
 */
namespace qualelia.Client.IoManager.Sinumerik
{
    [System.Serializable]
    internal class SinumerikException : System.Exception
    {
        public SinumerikException() { }
        public SinumerikException(string message) : base(message) { }
        public SinumerikException(string message, System.Exception inner) : base(message, inner) { }
        protected SinumerikException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
