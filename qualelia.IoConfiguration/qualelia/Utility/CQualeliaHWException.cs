using System;
using System.Runtime.Serialization;

namespace qualelia.Utility
{
    /// <summary>
    /// Hardware error. The message is given as a text key of the I/O configuration's text table
    /// (iocah) with its arguments; ioca holds the resulting text and derived exceptions may extend it.
    /// </summary>
    [Serializable]
    public class CQualeliaHWException : Exception
    {
        protected string ioca;

        public CQualeliaHWException()
        {
            ioca = "";
        }

        public CQualeliaHWException(string message, params object[] args)
        {
            ioca = global::iocah.ioca(message, args);
        }

        protected CQualeliaHWException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ioca = info.GetString("ioca");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ioca", ioca);
        }

        public override string Message { get { return ioca; } }
    }
}
