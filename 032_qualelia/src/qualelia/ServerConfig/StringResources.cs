using System.Drawing;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// The I/O manager's texts and images (ResourceHelper) as the device pages of this namespace read them, and their icons:
    /// GetIcon makes the icon of an embedded image (null when there is none).
    /// </summary>
    internal class StringResources : ResourceHelper
    {
        private StringResources()
        {
        }

        public static Icon GetIcon(string fileName)
        {
            Bitmap image = GetImage(fileName);
            return image == null ? null : Icon.FromHandle(image.GetHicon());
        }
    }
}
