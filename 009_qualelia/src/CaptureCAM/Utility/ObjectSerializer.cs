using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace qualelia.CaptureCAM.Utility
{
    /// <summary>Packs a serializable object into bytes for a data contract field and back; null stays null.</summary>
    public static class ObjectSerializer
    {
        public static byte[] ObjectToByteArray(object obj)
        {
            if (obj == null)
                return null;
            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        public static object ByteArrayToObject(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            using (var ms = new MemoryStream(data))
                return new BinaryFormatter().Deserialize(ms);
        }
    }
}
