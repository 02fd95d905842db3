/*
 * Driver exception that carries a numeric error code. Each public constructor adds
 * GetErrorMessage(code) to the inherited ioca text and stores the result in the static
 * IoDriver.LastErrorText, so the most recently built exception wins. IsRetryable classifies the
 * code by its bits.
 */
using System;
using System.Runtime.InteropServices;
using qualelia.Utility;

namespace qualelia.Driver
{
    [Serializable]
    public partial class CDriverException :
        CQualeliaHWException
    {

        public CDriverException(string message, UInt32 code, Object arg1, Object arg2) :
            base(message, arg1, arg2)
        {
            errorCode = (Int32)code;

            // Joins the current ioca text and the code's message in the form "ioca : message".
            String text = String.Format("{0} : {1}", ioca, GetErrorMessage(code));
            ioca = text;
            IoDriver.LastErrorText = text;
        }
        public CDriverException(String message, UInt32 code, Object arg1) :
            base(message, arg1)
        {
            errorCode = (Int32) code;
            String text = String.Format("{0} : {1}", ioca, GetErrorMessage(code));
            ioca = text;
            IoDriver.LastErrorText = text;
        }
        public CDriverException(String message, UInt32 code) : base(message)
        {
            errorCode = (Int32)code;
            String text = String.Format("{0} : {1}", ioca, GetErrorMessage(code));
            ioca = text;
            IoDriver.LastErrorText = text;
        }
        public CDriverException(UInt32 code) : base()
        {
            this.errorCode = (Int32) code;
            // With no message, the stored text is the code's message alone.
            String text = GetErrorMessage(code);
            ioca = text;
            IoDriver.LastErrorText = text;
        }

        public int ErrorCode
        {
            get { return this.errorCode; }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsRetryable()
        {
            int code = this.errorCode;

            // Retryable only when the code shares a bit with this mask and its low byte is 2, 11
            // or 21; every other code returns false.
            if ((code & -536543232) != 0)
            {
                int num = code & 255;
                if (num == 2)
                    return true;
                if (num == 11)
                    return true;
                if (num == 21)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Leaves errorCode at 0 and does not touch LastErrorText.
        /// </summary>
        private CDriverException() : base()
        {
        }

        private Int32 errorCode;
    }
}
