/*
 * Holds a model file's bytes, its short file name and a hash of the bytes, and moves them between
 * disk and XML. Read loads a file, takes the name from the path and computes the hash, while Write
 * saves the bytes back out. SaveToXml and LoadFromXml store and restore all three values as child
 * elements, and loading does not recompute the hash.
 */
using qualelia.Utility;
using System;
using System.IO;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
    public class AIModel
    {
        public string OriginalShortFilename { get; private set; }

        public string Hash { get; private set; }

        public byte[] ModelBytes { get; private set; }

        public AIModel()
        {
            Reset();
        }

        public static string CalculateHash(byte[] bytes)
        {
            return CSimpleByteHasher.Instance.HashToString(bytes, 20).ToUpper();
        }

        /// <summary>
        /// An empty model gets an empty hash rather than a hash computed over zero bytes.
        /// </summary>
        public void CalculateHash()
        {
            if (ModelBytes.Length == 0)
            {
                Hash = string.Empty;
                return;
            }
            Hash = CalculateHash(ModelBytes);
        }

        public bool Write(string fullFileName_OnnxFile)
        {
            // Having nothing to write or no target name gives false without touching the file
            // system, and any write exception is also turned into false.
            if (ModelBytes == null || ModelBytes.Length == 0) return false;
            if (string.IsNullOrEmpty(fullFileName_OnnxFile)) return false;
            try { File.WriteAllBytes(fullFileName_OnnxFile, ModelBytes); }
            catch (Exception) { return false; }
            return true;
        }

        /// <summary>
        /// Returns null if the file cannot be read.
        /// </summary>
        public static AIModel Read(string fullFileName_OnnxFile)
        {
            var ret = new AIModel();
            try
            {
                FileInfo fileInfo = new FileInfo(fullFileName_OnnxFile);
                ret.OriginalShortFilename = fileInfo.Name;
                ret.ModelBytes = File.ReadAllBytes(fullFileName_OnnxFile);
                if (ret.ModelBytes == null) ret.ModelBytes = new byte[0];
                ret.CalculateHash();
                return ret;
            }
            catch (Exception) { }
            // Any exception from FileInfo or ReadAllBytes, such as a bad path or a missing file,
            // ends up here.
            return null;
        }

        public void Reset()
        {
            OriginalShortFilename = "";
            Hash = "";
            ModelBytes = new byte[0];
        }

        public void SaveToXml(XmlNode modelNode)
        {
            XmlHelper.AddElement(modelNode, "Hash", Hash);
            XmlHelper.AddElement(modelNode, "ModelBytes", ModelBytes);
            XmlHelper.AddElement(modelNode, "ShortFilename", OriginalShortFilename);
        }

        /// <summary>
        /// The stored hash is taken as it is, so call CalculateHash afterwards if it must match the
        /// loaded bytes.
        /// </summary>
        public void LoadFromXml(XmlNode modelNode)
        {
            Hash = XmlHelper.LoadElementString(modelNode, "Hash");
            ModelBytes = XmlHelper.LoadElementByteArray(modelNode, "ModelBytes", new byte[0]);
            OriginalShortFilename = XmlHelper.LoadElementString(modelNode, "ShortFilename");
        }
    }
}
