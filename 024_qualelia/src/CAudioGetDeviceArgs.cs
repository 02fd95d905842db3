using System;

namespace qualelia
{
    /// <summary>
    /// Argument of the AUDIO_GETDEVICES diagnose command (the audio module page's Connection tab): whether the
    /// list is asked for again by the user (Refresh; false when the page loads its module) and the callback the
    /// server reports its end to. It travels to the server, so it is serializable.
    /// </summary>
    [Serializable]
    public class CAudioGetDeviceArgs
    {
        public CAudioGetDeviceArgs(bool refresh, IQualeliaCallback callback)
        {
            Refresh = refresh;
            Callback = callback;
        }

        public bool Refresh { get; }

        public IQualeliaCallback Callback { get; }
    }
}
