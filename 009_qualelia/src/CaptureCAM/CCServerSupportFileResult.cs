/*
 * Carries the result of a server support-file request: a status, a file string and an error
 * message. It starts as Error with empty strings until a caller fills it in.
 */
using System;

namespace qualelia.CaptureCAM
{
    [Serializable()]
    [System.Reflection.Obfuscation]
    public class CCServerSupportFileResult
    {
        public CCServerSupportFileResult()
        {
            Status = CCServerSupportFileStatus.Error;
            File = string.Empty;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// The status is kept in the public int field status, so serializers see a plain integer.
        /// The cast accepts any int, even one with no named status.
        /// </summary>
        public CCServerSupportFileStatus Status
        {
            get { return (CCServerSupportFileStatus)status; }
            set { status = (int)value; }
        }
        public int status;
        public string File;
        public string ErrorMessage;
    }
}
