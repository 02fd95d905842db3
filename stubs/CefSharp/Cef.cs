// Stand-in for CefSharp's global Cef state: no Chromium engine is started, Initialize and
// Shutdown only keep the state the callers test.
namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSharp.WinForms.CefSettings settings)
        {
            if (IsInitialized) return false;
            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }
}

namespace CefSharp.WinForms
{
    /// <summary>Settings passed to Cef.Initialize; the stand-in engine has none to read.</summary>
    public class CefSettings
    {
    }
}
