/*
 * Declares native Win32 entry points with the enums, constants and structs they marshal, so
 * managed code can send tree view messages, move, enable and bring forward windows, enumerate
 * top-level windows, paint layered windows and draw image list icons. The structs use sequential
 * layout so they match the native ones field for field. That lets a TVITEM be passed by reference
 * to SendMessage and lets custom-draw notification data be read directly from a pointer. Device
 * contexts from GetDC and CreateCompatibleDC must be given back with ReleaseDC and DeleteDC.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace qualelia.Utility.Win32
{
    /// <summary>Calls into user32, gdi32, comctl32 and shlwapi used by the client, the I/O manager and the status monitor.</summary>
    public static class WindowsAPI
    {
        /// <summary>
        /// EnumWindows calls this once for each top-level window, and returning false stops the
        /// enumeration. The delegate instance must stay referenced until EnumWindows returns.
        /// </summary>
        public delegate bool EnumWindowCallBack(IntPtr hwnd, int lParam);

        /// <summary>
        /// Values are combined with | and passed to SetWindowPos through its int uFlags parameter
        /// after a cast.
        /// </summary>
        [Flags]
        public enum SetWindowPosFlags
        {
            SWP_NOSIZE = 0x0001,
            SWP_NOMOVE = 0x0002,
            SWP_NOZORDER = 0x0004,
            SWP_NOACTIVATE = 0x0010,
            SWP_FRAMECHANGED = 0x0020,
        }

        public enum BlendModes : byte { AC_SRC_OVER = 0 }
        /// <summary>
        /// AC_SRC_ALPHA is the value for BLENDFUNCTION.AlphaFormat when the source bitmap carries
        /// per-pixel alpha. The native BlendFlags field must stay zero.
        /// </summary>
        public enum BlendFlags : byte { AC_SRC_ALPHA = 1 }

        public const uint ILD_NORMAL = 0;

        // Tree view and image list state bits: the state image index sits in bits 12-15, the overlay index in bits 8-11.
        public static int INDEXTOSTATEIMAGEMASK(int i) => i << 12;
        /// <summary>
        /// Example: a state of 0x3000 gives index 3, and INDEXTOSTATEIMAGEMASK(3) gives 0x3000
        /// back. Bits outside 12-15 are masked off first.
        /// </summary>
        public static int STATEIMAGEMASKTOINDEX(int state) => (state & 0xF000) >> 12;
        /// <summary>
        /// Example: overlay index 2 gives 0x0200.
        /// </summary>
        public static int INDEXTOOVERLAYMASK(int i) => i << 8;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        /// <summary>
        /// The control fills or applies the TVITEM in place. Its mask selects which fields are read
        /// or written, and hItem names the item.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, TreeViewMessages msg, int wParam, ref TVITEM lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int uFlags);

        /// <summary>
        /// A nonzero bEnable enables the window. The result is nonzero when the window was disabled
        /// before the call.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int EnableWindow(IntPtr hWnd, int bEnable);

        [DllImport("user32.dll")]
        public static extern int EnumWindows(EnumWindowCallBack callback, int lParam);

        /// <summary>
        /// The StringBuilder needs a capacity of at least maxCount. The result is the number of
        /// characters copied, or 0 for no text or failure.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc,
            ref POINT pptSrc, int crKey, ref BLENDFUNCTION pblend, UpdateLayeredWindowFlags dwFlags);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Returns the object previously selected into the DC; that object is to be selected back
        /// before the DC is deleted.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("comctl32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ImageList_Draw(IntPtr himl, int i, IntPtr hdcDst, int x, int y, int fStyle);

        /// <summary>Lets a text box complete file system paths while the user types.</summary>
        [DllImport("shlwapi.dll")]
        public static extern int SHAutoComplete(IntPtr hwndEdit, SHAutoCompleteFlags dwFlags);
    }

    public static class Kernel32
    {
        /// <summary>
        /// Maps to RtlMoveMemory, which copies length bytes and also handles overlapping source and
        /// destination ranges.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern void CopyMemory(IntPtr destination, IntPtr source, int length);
    }

    [Flags]
    public enum SHAutoCompleteFlags
    {
        SHACF_FILESYSTEM = 0x0001,
        SHACF_FILESYS_ONLY = 0x0010,
        SHACF_FILESYS_DIRS = 0x0020,
    }

    public enum TreeViewMessages
    {
        GETITEM = 0x110C, // TVM_GETITEMA
        SETITEM = 0x110D, // TVM_SETITEMA
        /// <summary>
        /// These aliases have the same values, so either spelling sends the same message.
        /// </summary>
        GetItem = GETITEM,
        SetItem = SETITEM,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TVITEM
    {
        public int mask;
        public IntPtr hItem;
        public int state;
        public int stateMask;
        public IntPtr pszText;
        public int cchTextMax;
        public int iImage;
        public int iSelectedImage;
        public int cChildren;
        public IntPtr lParam;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int x, y;
        public POINT(int x, int y) { this.x = x; this.y = y; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SIZE
    {
        public int cx, cy;
        public SIZE(int cx, int cy) { this.cx = cx; this.cy = cy; }
    }

    /// <summary>
    /// Pack = 1 keeps the four byte fields at offsets 0 to 3, as in the native struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BLENDFUNCTION
    {
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    }

    /// <summary>
    /// ULW_ALPHA makes UpdateLayeredWindow apply the BLENDFUNCTION, and ULW_COLORKEY makes it treat
    /// crKey as the transparent colour.
    /// </summary>
    public enum UpdateLayeredWindowFlags { ULW_COLORKEY = 1, ULW_ALPHA = 2, ULW_OPAQUE = 4 }

    [StructLayout(LayoutKind.Sequential)]
    public struct NMHDR
    {
        public IntPtr hwndFrom;
        public IntPtr idFrom;
        public int code;
    }

    /// <summary>
    /// CDDS_ITEMPREPAINT is CDDS_PREPAINT with the item bit 0x10000 set. A handler that returns
    /// CDRF_NOTIFYITEMDRAW at the prepaint stage then gets one item-prepaint notification per item.
    /// </summary>
    public enum CustomDrawDrawStage { CDDS_PREPAINT = 0x0001, CDDS_ITEMPREPAINT = 0x10001 }
    public enum CustomDrawItemState { CDIS_SELECTED = 0x0001 }
    public enum CustomDrawReturnFlags { CDRF_DODEFAULT = 0x0000, CDRF_NOTIFYITEMDRAW = 0x0020 }

    [StructLayout(LayoutKind.Sequential)]
    public struct NMCUSTOMDRAW
    {
        public NMHDR hdr;
        public CustomDrawDrawStage dwDrawStage;
        public IntPtr hdc;
        public int left, top, right, bottom;
        public IntPtr dwItemSpec;
        public int uItemState;
        public IntPtr lItemlParam;
    }

    /// <summary>
    /// Starts with NMCUSTOMDRAW, so the same pointer can be read as either struct. clrText and
    /// clrTextBk are COLORREF values in 0x00BBGGRR order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NMTVCUSTOMDRAW
    {
        public NMCUSTOMDRAW nmcd;
        public int clrText;
        public int clrTextBk;
        public int iLevel;
    }
}
