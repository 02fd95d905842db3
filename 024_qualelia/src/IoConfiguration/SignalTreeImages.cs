/*
 * Provides one shared ImageList of 16x16 icons in 32-bit color for signal tree views, loaded once
 * from a PNG strip embedded in the assembly, and SignalTreeImages holds named integer constants
 * for the icons. The static constructor cuts the strip into images, then registers six of them as
 * overlay images through a native comctl32 call. Each registration pairs an image index from the
 * strip with an overlay number from 1 to 6.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace qualelia.IoConfiguration
{
  public class SignalTreeImages
  {
    public const int Analog = 0;
    public const int Digital = 1;
    public const int Group = 2;
    public const int Error = 23;
    public const int TechnoString = 46;
    public const int TechnoSection = 48;
    public const int Connector = 50;
    public const int ErrorMsg = 52;
    public const int WarningMsg = 53;
    public const int InfoMsg = 54;
    public const int DebugMsg = 55;
    public const int Running = 59;
    public const int Stopped = 60;
    public const int Module = 62;
    public const int Vector = 112;
    public const int Camera = 118;
    public const int File = 163;
    public const int InfoField = 164;
    public const int Inspectra = 166;
    public const int PQU = 209;
    public const int InvalidAnalog = 227;
    public const int InvalidDigital = 228;
    public const int InvalidCamera = 229;
    /// <summary>
    /// Text shares TechnoString's value.
    /// </summary>
    public const int Text = SignalTreeImages.TechnoString;
    public const int Certificates = 250;
    public const int InvalidText = 260;
    public const int Unknown = 266;
    public const int Oracle = 286;
    public const int SqlServer = 287;
    public const int MySql = 288;
    public const int PostgreSQL = 289;
    public const int SapHana = 290;
    public const int SqlInterface = 291;
    public const int LookupTable = 297;
    public const int FileBuffer = 299;
  }

  public class SignalTreeImageList
  {
    #region imported functions
    /// <summary>
    /// The native function is bound on its first call, so if it cannot be found the error comes up
    /// inside SetOverlayImages, where the static constructor can catch it.
    /// </summary>
    [DllImport("comctl32.dll")]
    private static extern int ImageList_SetOverlayImage(IntPtr handle, int iImage, int iOverlay);
    #endregion

    //indices for the overlay images
    public static readonly int OverlayInvalid = 1;
    public static readonly int OverlayDisabled = 2;
    public static readonly int OverlayNew = 3;
    public static readonly int OverlayProcessorError = 4;
    public static readonly int OverlayLocked = 5;
    public static readonly int OverlayLockedGreen = 6;
    /// <summary>
    /// These are the image indices in the strip that SetOverlayImages registers for the overlay
    /// numbers above, pair by pair; for example, image 24 becomes overlay 1.
    /// </summary>
    public static readonly int OverlayInvalidIndex = 24;
    public static readonly int OverlayDisabledIndex = 25;
    public static readonly int OverlayNewIndex = 61;
    public static readonly int OverlayProcessorErrorIndex = 70;
    public static readonly int OverlayLockedIndex = 84;
    public static readonly int OverlayLockedGreenIndex = 182;
    /// <summary>
    /// Created once by the static constructor; List hands the same instance to every caller.
    /// </summary>
    private static ImageList list = null;

    public static ImageList List
    {
      get
      {
        return list;
      }
    }

    static SignalTreeImageList()
    {
      list = new ImageList();
      list.ColorDepth = ColorDepth.Depth32Bit;
      list.ImageSize = new Size(16, 16);
      // The name must match the manifest name of the embedded PNG, or the stream is null, the
      // Bitmap constructor throws, and every later use of this type fails with a
      // TypeInitializationException.
      Stream stream = Assembly.GetAssembly(typeof(SignalTreeImageList)).GetManifestResourceStream("qualelia.SignalTreeImageList.png");
      Bitmap bitmap = new Bitmap(stream);
      // AddStrip cuts the bitmap into 16-pixel-wide images, so the strip's width sets how many
      // indices exist; index 299 needs a strip at least 4800 pixels wide.
      list.Images.AddStrip(bitmap);

      //overlays
      // comctl32's overlay images do not exist under Mono: there the list has no overlays.
      try
      {
        // Only the two binding errors are caught; the images added above stay usable either way.
        SetOverlayImages();
      }
      catch (DllNotFoundException) { }
      catch (EntryPointNotFoundException) { }
    }

    /// <summary>
    /// Reading list.Handle gives the native image list. Each call makes one strip image usable as
    /// the overlay with the given number.
    /// </summary>
    private static void SetOverlayImages()
    {
      ImageList_SetOverlayImage(list.Handle, OverlayInvalidIndex, OverlayInvalid);
      ImageList_SetOverlayImage(list.Handle, OverlayDisabledIndex, OverlayDisabled);
      ImageList_SetOverlayImage(list.Handle, OverlayNewIndex, OverlayNew);
      ImageList_SetOverlayImage(list.Handle, OverlayProcessorErrorIndex, OverlayProcessorError);
      ImageList_SetOverlayImage(list.Handle, OverlayLockedIndex, OverlayLocked);
      ImageList_SetOverlayImage(list.Handle, OverlayLockedGreenIndex, OverlayLockedGreen);
    }
  }
}
