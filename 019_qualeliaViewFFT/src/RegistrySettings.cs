/*
 * RegistrySettings stores only a view mode, and MainRegistrySettings adds a Profiler. That
 * Profiler is looked up from the mode on every read, not stored.
 */
using qualelia.View.Utility;
using Microsoft.Win32;

namespace qualelia.View.FFT
{
    public class RegistrySettings
    {
        public FFTView.ViewMode Mode;
        public RegistrySettings(FFTView.ViewMode mode)
        {
            Mode = mode;
        }
    }

    public class MainRegistrySettings : RegistrySettings
    {
        public MainRegistrySettings(FFTView.ViewMode mode)
            : base(mode)
        {
        }
        public Profiler Profiler { get { return ViewPlugin.GetMainProfile(Mode); } }
    }
}
