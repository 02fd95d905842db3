// Stand-in for Belikov.GenuineChannels' IncorrectData: the received data did not pass the security session's checks.
using System;
using System.Runtime.Serialization;

namespace Belikov.GenuineChannels.GenuineExceptions
{
    [Serializable]
    public class IncorrectData : OperationException
    {
        public IncorrectData()
            : base("IncorrectData", "The received data is damaged or was sent in another security context.", null)
        {
        }

        protected IncorrectData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
