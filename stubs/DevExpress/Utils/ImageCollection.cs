// Stand-in for the DevExpress image collection component (a keyed list of images for editors); own code written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;

namespace DevExpress.Utils
{
    /// <summary>The serialized image list a designer stores; holds the images it was made from.</summary>
    [Serializable]
    public class ImageCollectionStreamer : ISerializable
    {
        public ImageCollectionStreamer(IEnumerable<Image> images) { Images.AddRange(images); }
        protected ImageCollectionStreamer(SerializationInfo info, StreamingContext context)
        {
            int n = info.GetInt32("Count");
            for (int i = 0; i < n; i++) Images.Add((Image)info.GetValue("Image" + i, typeof(Bitmap)));
        }
        public List<Image> Images { get; } = new List<Image>();
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Count", Images.Count);
            for (int i = 0; i < Images.Count; i++) info.AddValue("Image" + i, new Bitmap(Images[i]));
        }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }

        /// <summary>The images, each with an optional key.</summary>
        public class ImageItems : List<Image>
        {
            readonly List<string> keys = new List<string>();
            public void SetKeyName(int index, string key)
            {
                while (keys.Count <= index) keys.Add(null);
                keys[index] = key;
            }
            public Image this[string key] { get { int i = keys.IndexOf(key); return i >= 0 && i < Count ? this[i] : null; } }
            internal void InsertKeyed(int index, Image image, string key)
            {
                index = Math.Max(0, Math.Min(index, Count));
                Insert(index, image);
                while (keys.Count < index) keys.Add(null);
                keys.Insert(index, key);
            }
        }

        public ImageItems Images { get; } = new ImageItems();

        public ImageCollectionStreamer ImageStream
        {
            get => new ImageCollectionStreamer(Images);
            set
            {
                Images.Clear();
                if (value != null) Images.AddRange(value.Images);
            }
        }

        /// <summary>Inserts an image taken from the resources of <paramref name="resourceType"/>.</summary>
        public void InsertImage(Image image, string key, Type resourceType, int index)
            => Images.InsertKeyed(index, image, key);

        public void BeginInit() { }
        public void EndInit() { }
    }
}
