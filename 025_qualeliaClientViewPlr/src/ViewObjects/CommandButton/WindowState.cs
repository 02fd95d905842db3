/*
 * Reports whether a window handle is minimized through user32's IsIconic. A zero handle counts as
 * not minimized without calling Windows.
 */
using System;
using System.Runtime.InteropServices;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
    /// <summary>State of another program's top-level window.</summary>
    internal static class WindowState
    {
        [DllImport("user32")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsIconic(IntPtr hWnd);

        public static bool IsWindowMinimized(IntPtr hWnd)
        {
            return hWnd != IntPtr.Zero && IsIconic(hWnd);
        }
    }
}
