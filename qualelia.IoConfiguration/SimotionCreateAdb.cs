using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Arguments of the server's address book creation from a SIMOTION STI file (uploaded to %serverpath%SIMOTION first).</summary>
    [Serializable]
    public class CSimotionCreateAdbArgs
    {
        public CSimotionCreateAdbArgs(string stiFile, string adbName)
        {
            StiFile = stiFile;
            AdbName = adbName;
        }

        /// <summary>The STI file (its path on the client; the server reads its copy by the file name).</summary>
        public string StiFile { get; set; }
        /// <summary>Name of the address book to write.</summary>
        public string AdbName { get; set; }
    }

    [Serializable]
    public class CSimotionCreateAdbResult : CCreateAdbResult { }
}
