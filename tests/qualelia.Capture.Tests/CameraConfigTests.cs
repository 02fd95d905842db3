/*
 * Tests that camera configurations survive XML saving and loading, cloning and DataContract
 * serialization. Each test fills an Axis camera config, writes or clones it, and then compares the
 * result with IsSame and through single properties. Loading needs a config already built with the
 * saved camera type, which the first test reads from the root element's Type attribute.
 */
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
            // The name has spaces on both sides, so the load can be seen to trim them.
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
            // The loader is built from the saved Type attribute, parsed as the integer value of
            // CameraType, before its fields are read.
            var loaded = new CameraConfig((CameraType)int.Parse(doc.DocumentElement.GetAttribute("Type")), true);
            loaded.LoadFromXml(doc.DocumentElement, false);

            // The test expects ReadOnly to be false after a load with false as its second
            // argument.
            Assert.False(loaded.ReadOnly);
            Assert.Equal("Gate 3", loaded.Name);
            var axis2 = (AxisSourceConfig)loaded.Source;
            Assert.Equal("cam-gate3:8080", axis2.FullAddress);
            Assert.Equal("s3cret", axis2.Password);
            // Ten frames per second is expected as a frame duration of 1000000, which is 10000000
            // divided by 10.
            Assert.Equal(1000000L, axis2.FrameDuration);
            StorageDataUnit unit;
            // The volume set as 20 GB comes back as 20 with the unit GB, not as a number converted
            // to another unit.
            Assert.Equal(20.0, loaded.Storage.GetVolume(out unit));
            Assert.Equal(StorageDataUnit.GB, unit);
            Assert.Equal(1280, axis2.Width);
            Assert.True(cam.IsSame(loaded), "camera");

            var dcs = new DataContractSerializer(typeof(CameraDisplayConfig));
            var ms = new MemoryStream();
            dcs.WriteObject(ms, cam.DisplaySettings);
            // WriteObject leaves the stream at its end, so it is rewound before ReadObject.
            ms.Position = 0;
            var display = (CameraDisplayConfig)dcs.ReadObject(ms);
            Assert.True(cam.DisplaySettings.IsSame(display), "display contract");
        }

        [Fact]
        public void EditableCameraConfigClones()
        {
            var cam = new CameraConfig(CameraType.Axis, false) { Id = "4", Name = "Gate 4" };
            var axis = (AxisSourceConfig)cam.Source;
            axis.Address = "cam-gate4";
            axis.Resolution = "1280x720";
            cam.Storage.Directory = "/var/video/gate4";
            cam.Stream.LiveStreamPortNr = 25954;

            CameraConfig clone;
            // Clone reports success through its return value and hands out the copy. The copy must
            // stay editable and equal to the source.
            Assert.True(cam.Clone(out clone));
            Assert.False(clone.ReadOnly);
            Assert.Equal("cam-gate4", ((AxisSourceConfig)clone.Source).Address);
            Assert.True(cam.IsSame(clone));
        }

        [Fact]
        public void DisabledStorageKeepsItsDirectoryThroughXml()
        {
            var cam = new CameraConfig(CameraType.Axis, false) { Id = "5", Name = "Gate 5" };
            var storage = (CameraStorageConfig)cam.Storage;
            storage.Directory = "/var/video/gate5";
            storage.Enabled = false;
            cam.Stream.LiveStreamPortNr = 25955;

            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                cam.SaveToXml(w);
            var doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            var loaded = new CameraConfig(CameraType.Axis, false);
            loaded.LoadFromXml(doc.DocumentElement, false);
            var loadedStorage = (CameraStorageConfig)loaded.Storage;

            // Enabled is checked while still false. The directory is asserted only after storage
            // is enabled again.
            Assert.False(loadedStorage.Enabled);
            loadedStorage.Enabled = true; // re-enabled, the directory comes back
            Assert.Equal("/var/video/gate5", loadedStorage.Directory);
        }
    }
}
