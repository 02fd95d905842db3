using System;
using qualelia.Logging;

namespace qualelia.CaptureCAM.Utility
{
    /// <summary>Exceptions that are handled where they occur: logged, never shown or rethrown.</summary>
    public static class Logging
    {
        public static void HandleSilent(Exception e, string format, params object[] args)
        {
            string msg = args == null || args.Length == 0 ? format : string.Format(format, args);
            qualeliaLogger.Log(e, msg);
        }
    }
}
