using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows.Forms;

namespace qualelia
{
    /// <summary>
    /// Creates a new shortcut on a dektop or any other supported location
    /// </summary>
    public class ShellShortcut : IDisposable
    {
        /// <summary>
        /// Buffer size in characters for arguments and description; longer values come back
        /// truncated.
        /// </summary>
        private const int InfoTipSize = 0x400;
        /// <summary>
        /// 260 characters, the classic path limit, used for path buffers.
        /// </summary>
        private const int MaxPath = 0x104;

        private const int SwShowNormal = 0x1;
        private const int SwShowMinimized = 0x2;
        private const int SwShowMaximized = 0x3;

        private const int SwShowMinNoActive = 0x7;


        private IShellLinkW link;
        private string shortcutPath;


        public ShellShortcut(string Path)
        {
            shortcutPath = Path;
            // Without an existing file the object starts empty, and nothing reaches disk until
            // Save is called.
            link = (IShellLinkW)new ShellLink();

            // if it's an existing shortcut, load it; otherwise do nothing and wait
            // for the client to set the properties and call Save
            if (File.Exists(Path))
            {
                IPersistFile persistFile = (IPersistFile)link;
                // Mode 0 is passed as the open flag.
                persistFile.Load(Path, 0);
            }
        }


        /// <summary>
        /// Releases resources held by the shortcut
        /// </summary>
        public void Dispose()
        {
            // Releases the COM reference only once. Any property used after this call dereferences
            // null.
            if (link != null)
            {
                Marshal.ReleaseComObject(link);
                link = null;
            }
        }

        /// <summary>
        /// Gets or sets the command-line arguments passed to the target application 
        /// when the shortcut is run
        /// </summary>
        public string Arguments
        {
            get
            {
                StringBuilder buffer = new StringBuilder(InfoTipSize);
                link.GetArguments(buffer, buffer.Capacity);
                return buffer.ToString();
            }
            set
            {
                link.SetArguments(value);
            }
        }


        /// <summary>
        /// Gets or sets the description of the shortcut
        /// </summary>
        public string Description
        {
            get
            {
                StringBuilder buffer = new StringBuilder(InfoTipSize);
                link.GetDescription(buffer, buffer.Capacity);
                return buffer.ToString();
            }
            set
            {
                link.SetDescription(value);
            }
        }


        /// <summary>
        /// Gets or sets the working directory to use when the target of the shortcut
        /// is run
        /// </summary>
        public string WorkingDirectory
        {
            get
            {
                StringBuilder buffer = new StringBuilder(MaxPath);
                link.GetWorkingDirectory(buffer, buffer.Capacity);
                return buffer.ToString();
            }
            set
            {
                link.SetWorkingDirectory(value);
            }
        }


        /// <summary>
        /// Gets or sets the target path of the shortcut
        /// </summary>
        public string Target
        {
            get
            {
                WIN32_FIND_DATAW findData = new WIN32_FIND_DATAW();
                StringBuilder buffer = new StringBuilder(MaxPath);
                // The found-data struct is filled by the call but not used.
                link.GetPath(buffer, buffer.Capacity, out findData, SLGP_FLAGS.SLGP_UNCPRIORITY);
                return buffer.ToString();
            }
            set
            {
                link.SetPath(value);
            }
        }


        /// <summary>
        /// Gets or sets the icon location of the shortcut
        /// </summary>
        public string IconPath
        {
            get
            {
                StringBuilder buffer = new StringBuilder(MaxPath);
                int iconIndex;
                link.GetIconLocation(buffer, buffer.Capacity, out iconIndex);
                return buffer.ToString();
            }
            set
            {
                // Reads the current index first, so setting the path keeps the existing icon
                // index.
                link.SetIconLocation(value, IconIndex);
            }
        }


        /// <summary>
        /// Gets or sets the index of the shortcut icon within the IconLocation location.
        /// </summary>
        public int IconIndex
        {
            get
            {
                StringBuilder buffer = new StringBuilder(MaxPath);
                int iconIndex;
                link.GetIconLocation(buffer, buffer.Capacity, out iconIndex);
                return iconIndex;
            }
            set
            {
                // Reads the current path first, so setting the index keeps the existing icon path.
                link.SetIconLocation(IconPath, value);
            }
        }


        /// <summary>
        /// Gets the icon of the shortcut
        /// </summary>
        public Icon ShortcutIcon
        {
            get
            {
                StringBuilder iconPath = new StringBuilder(MaxPath);
                int iconIndex;
                link.GetIconLocation(iconPath, iconPath.Capacity, out iconIndex);

                IntPtr iconHandle;
                // Passing the module instance to ExtractIcon is required by that API. A zero
                // result means no icon at that path and index.
                IntPtr instance = Marshal.GetHINSTANCE(GetType().Module);

                iconHandle = NativeMethods.ExtractIcon(instance, iconPath.ToString(), iconIndex);
                if (iconHandle == IntPtr.Zero)
                {
                    return null;
                }

                // Icon.FromHandle does not own the handle, so the icon is cloned, the wrapper
                // disposed and the native handle destroyed, leaving the caller a self-contained
                // Icon.
                Icon handleIcon = Icon.FromHandle(iconHandle);
                Icon result = (Icon)handleIcon.Clone();
                handleIcon.Dispose();
                NativeMethods.DestroyIcon(iconHandle);
                return result;
            }
        }


        /// <summary>
        /// Gets or sets the window style for the application launched by the shortcut
        /// </summary>
        public ProcessWindowStyle WindowStyle
        {
            get
            {
                int showCommand;
                link.GetShowCmd(out showCommand);
                // Any unrecognized show command reads back as Normal.
                switch (showCommand)
                {
                    default:
                    case SwShowNormal:
                        return ProcessWindowStyle.Normal;

                    case SwShowMinimized:
                    case SwShowMinNoActive:
                        return ProcessWindowStyle.Minimized;

                    case SwShowMaximized:
                        return ProcessWindowStyle.Maximized;
                }
            }

            set
            {
                int showCommand;
                switch (value)
                {
                    case ProcessWindowStyle.Normal:
                        showCommand = SwShowNormal;
                        break;

                    case ProcessWindowStyle.Minimized:
                        // Minimized is written as the no-activate variant; both minimized commands
                        // read back as Minimized.
                        showCommand = SwShowMinNoActive;
                        break;

                    case ProcessWindowStyle.Maximized:
                        showCommand = SwShowMaximized;
                        break;

                    default:
                        throw new ArgumentException("Unsupported ProcessWindowStyle value.");

                }
                link.SetShowCmd(showCommand);
            }
        }


        /// <summary>
        /// Gets or sets the hotkey of the shortcut
        /// </summary>
        public Keys HotKey
        {
            get
            {
                short hotKey;
                link.GetHotkey(out hotKey);
                // The shortcut hotkey keeps modifiers in the high byte (Shift 1, Control 2, Alt 4)
                // and the key code in the low byte. Shifting the high byte left by 8 turns them
                // into Keys modifier bits; for example, 0x0274 becomes 0x20074, which is
                // Control+F5.
                int keys = ((hotKey & 0xFF00) << 8)
                     | ((hotKey & 0xFF));
                return (Keys)keys;
            }
            set
            {
                // A hotkey without Shift, Control or Alt is rejected before anything is written.
                if ((value & Keys.Modifiers) == 0)
                {
                    throw new ArgumentException("Hotkey must include a modifier key.");
                }
                // Reverse mapping: modifier bits move right by 8 into the high byte. For example,
                // Control+F5 (0x20074) becomes 0x0274.
                short hotKey = (short)((((int)value & 0xFFFF0000) >> 8)
                    | ((int)value & 0xFFFF));
                link.SetHotkey(hotKey);
            }
        }


        /// <summary>
        /// Saves the shortcut to the location specified in the Path property
        /// </summary>
        public void Save()
        {
            IPersistFile persistFile = (IPersistFile)link;
            // Writes to the path given to the constructor; true makes that path the object's
            // current file.
            persistFile.Save(shortcutPath, true);
        }


        /// <summary>
        /// Exposes the underlying shell object
        /// </summary>
        public object ShellLink
        {
            get { return link; }
        }

        private class NativeMethods
        {
            [DllImport("Shell32.dll", EntryPoint = "ExtractIcon", CharSet = CharSet.Auto)]
            public static extern IntPtr ExtractIcon(IntPtr hInstance, string fileName, int iconIndex);

            [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
            public static extern bool DestroyIcon(IntPtr iconHandle);
        }
    }
}
