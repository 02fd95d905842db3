using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using qualelia.CaptureCAM;
using Xunit;

namespace qualelia.Capture.Tests
{
    public class CameraConfigTests
    {
        [Fact]
        public void AxisCameraConfigRoundTripsThroughXmlAndDataContract()
        {
            var cam = new CameraConfig(CameraType.Axis, true) { Id = "3", Name = " Gate 3 " };
            var axis = (AxisSourceConfig)cam.Source;
            axis.Address = "cam-gate3";
            axis.PortNr = 8080;
            axis.UserName = "viewer";
            axis.Password = "s3cret";
            axis.FramesPerSec = 10;
            axis.Resolution = "1280x720"; // sets Width and Height
            cam.Storage.Directory = "/var/video/gate3";
            cam.Storage.SetVolume(20, StorageDataUnit.GB);
            cam.DisplaySettings.Rotation = 90;
            cam.Stream.LiveStreamPortNr = 25953; // the default -25950 is renumbered by the camera id on loading

            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                cam.SaveToXml(w);
            string xml = sb.ToString();
            Assert.DoesNotContain("s3cret", xml); // the password is stored encoded

            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var loaded = new CameraConfig((CameraType)int.Parse(doc.DocumentElement.GetAttribute("Type")), true);
            loaded.LoadFromXml(doc.DocumentElement, false);

            Assert.False(loaded.ReadOnly);
            Assert.Equal("Gate 3", loaded.Name);
            var axis2 = (AxisSourceConfig)loaded.Source;
            Assert.Equal("cam-gate3:8080", axis2.FullAddress);
            Assert.Equal("s3cret", axis2.Password);
            Assert.Equal(1000000L, axis2.FrameDuration);
            StorageDataUnit unit;
            Assert.Equal(20.0, loaded.Storage.GetVolume(out unit));
            Assert.Equal(StorageDataUnit.GB, unit);
            Assert.Equal(1280, axis2.Width);
            Assert.True(cam.IsSame(loaded), "camera");

            var dcs = new DataContractSerializer(typeof(CameraDisplayConfig));
            var ms = new MemoryStream();
            dcs.WriteObject(ms, cam.DisplaySettings);
            ms.Position = 0;
            var display = (CameraDisplayConfig)dcs.ReadObject(ms);
            Assert.True(cam.DisplaySettings.IsSame(display), "display contract");
        }
    }
}
