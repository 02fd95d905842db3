using System;
using System.Runtime.InteropServices;

// The gdi32 block transfer the hot-tracking list box copies its buffered item with.
public partial class ImageListBox
{
    [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
    private static extern bool TransparentBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height,
        IntPtr hdcSrc, int xSrc, int ySrc, RasterOperation rop);
}
