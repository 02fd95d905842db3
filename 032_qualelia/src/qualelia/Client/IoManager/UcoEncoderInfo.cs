using System.IO;
using System.Xml;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// An encoder description file of a UCO module, as the encoder profile editor saves it (a Device
    /// element with its DeviceInfo): its encoder is named after the file (the UCO page finds it
    /// again as name + ".xml" in the UCO folder).
    /// </summary>
    public class UcoEncoderInfo
    {
        UcoEncoderInfo(string encoderName)
        {
            EncoderName = encoderName;
        }

        public string EncoderName { get; }

        /// <summary>Reads an encoder file; a file that is no encoder description throws.</summary>
        public static UcoEncoderInfo FromFile(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            if (document.SelectSingleNode("//Device/DeviceInfo") == null)
                throw new InvalidDataException(iomf.ioma("Uco_NoEncoderFile", Path.GetFileName(fileName)));
            return new UcoEncoderInfo(Path.GetFileNameWithoutExtension(fileName));
        }
    }
}
