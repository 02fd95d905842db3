/*
 * Holds one state's image with a fallback default. Assigning a new image disposes the previous one
 * unless it is the default or the same object, so loaded images are freed when they are replaced
 * or reset.
 */
using System;
using System.Drawing;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton.Switch
{
    class SwitchImage : IDisposable
    {
        private readonly Image defaultImage;
        private Image image;

        public SwitchImage(Image defaultImage)
        {
            this.defaultImage = defaultImage;
            Image = defaultImage;
        }

        public Image Image
        {
            get { return image; }
            set
            {
                if (image != null && image != defaultImage && image != value)
                    image.Dispose();
                image = value;
            }
        }

        /// <summary>
        /// Goes through the setter, so a loaded image is disposed when the default comes back.
        /// </summary>
        public void ResetImage()
        {
            Image = defaultImage;
        }

        public void Dispose()
        {
            defaultImage.Dispose();
            image?.Dispose();
        }
    }
}
