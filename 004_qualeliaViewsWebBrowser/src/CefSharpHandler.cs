/*
 * Starts the shared CefSharp runtime once and shuts it down when the first attached parent form
 * begins closing. The static Attached flag makes every later AttachParentForm call do nothing.
 */
using System.Windows.Forms;
using qualelia.Logging;

using CefSharp;
using CefSharp.WinForms;

namespace qualelia.Views.WebBrowser
{
    class CefSharpHandler
    {
        static bool Attached = false;
        internal static void AttachParentForm(Form parentForm)
        {
            if (Attached) return;

            parentForm.FormClosing += ParentForm_FormClosing;
            Attached = true;
        }

        /// <summary>
        /// Returns early when Cef is already initialized; otherwise initializes it with default
        /// CefSettings.
        /// </summary>
        internal static void Initialize()
        {
            if (Cef.IsInitialized)
                return;

            CefSettings settings = new CefSettings();

            Cef.Initialize(settings);
        }

        private static void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Cef.Shutdown();
        }
    }
}
