using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace qualelia.Utility
{
    /// <summary>
    /// Keeps a window's place between sessions: position, size and window state as one text
    /// "x;y;width;height;state". The dialogs store it per name under the client's registry key;
    /// the main window and the full screen form keep the text in their own settings.
    /// </summary>
    public static class FormStateSerializer
    {
        private const string RegistryPath = "Software\\qualelia\\cytaRio\\Client\\FormStates";

        public static void LoadSettings(Form form, string name)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
                    LoadSettingsFromString(form, key?.GetValue(name) as string);
            }
            catch (Exception)
            {
                // A missing or unreadable key leaves the form where its designer put it.
            }
        }

        public static void SaveSettings(Form form, string name)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
                    key?.SetValue(name, SaveSettingsToString(form));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The normal (restored) bounds are stored, so a maximized window comes back maximized over
        /// the place it had before.
        /// </summary>
        public static string SaveSettingsToString(Form form)
        {
            Rectangle r = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            FormWindowState state = form.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : form.WindowState;
            return string.Join(";", new[] { r.X, r.Y, r.Width, r.Height, (int)state }.Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Text that does not parse, or bounds that lie on no screen any more, are ignored. A fixed
        /// size dialog keeps its size and only takes the position.
        /// </summary>
        public static void LoadSettingsFromString(Form form, string settings)
        {
            if (form == null || string.IsNullOrEmpty(settings))
                return;
            string[] parts = settings.Split(';');
            int[] v = new int[5];
            if (parts.Length < 5)
                return;
            for (int i = 0; i < 5; i++)
                if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out v[i]))
                    return;
            Rectangle r = new Rectangle(v[0], v[1], v[2], v[3]);
            if (r.Width <= 0 || r.Height <= 0 || !Array.Exists(Screen.AllScreens, s => s.WorkingArea.IntersectsWith(r)))
                return;
            bool sizable = form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = r.Location;
            if (sizable)
                form.Size = r.Size;
            if (v[4] == (int)FormWindowState.Maximized)
                form.WindowState = FormWindowState.Maximized;
        }
    }
}
