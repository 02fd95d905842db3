using System;
using System.Drawing;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// What the I/O manager's module editors share: the main window, the hooks of the open UCO editor
    /// (it registers its encoder-file commands in Client) and the images embedded in the assembly.
    /// </summary>
    internal static class Shared
    {
        public static iomjp Main => iomjp.Instance;

        /// <summary>Image embedded under a name ending in <paramref name="fileName"/>, or null.</summary>
        public static Bitmap LoadEmbeddedImage(string fileName) => iomf.iomb(fileName);

        internal static class Client
        {
            // Each returns the local encoder folder or the name of the encoder loaded, null when
            // nothing was loaded.
            public static Func<string> TryRestoreEncoderFilepath;
            public static Func<string> TryLoadEncoderFile;
            public static Func<string, string> TryEditEncoderFile;
            public static Func<string> TryCreateEncoderFile;
        }
    }
}
