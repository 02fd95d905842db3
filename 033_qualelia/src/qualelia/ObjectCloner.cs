using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace qualelia
{
    /// <summary>
    /// This clones an object
    /// </summary>
    internal class ObjectCloner
    {
        /// <summary>
        /// One shared stream and formatter, so calls must not overlap across threads; the stream
        /// never shrinks.
        /// </summary>
        static MemoryStream ms = new MemoryStream();
        static BinaryFormatter bf = new BinaryFormatter();

        // copies object through serialization
        public static object Clone(object obj)
        {
            // serialize object
            ms.Seek(0, SeekOrigin.Begin);
            bf.Serialize(ms, obj);

            // deserialize again
            ms.Seek(0, SeekOrigin.Begin);
            return bf.Deserialize(ms);
        }
    }

}
