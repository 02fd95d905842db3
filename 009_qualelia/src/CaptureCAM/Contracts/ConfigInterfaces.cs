using System.Xml;

namespace qualelia.CaptureCAM
{
    /// <summary>A part of the camera server settings that saves itself as XML elements and loads them back.</summary>
    public interface ICCConfiguration
    {
        void SaveToXml(XmlWriter writer);
        void LoadFromXml(XmlNode root, bool bIsReadOnly);
    }

    /// <summary>Unit of a storage limit: percent of the volume, megabytes or gigabytes (the values index the unit texts).</summary>
    public enum StorageDataUnit
    {
        Pct = 0,
        MB = 1,
        GB = 2
    }

    /// <summary>The recording storage settings of one camera (CameraStorageConfig, or V4 with byte limits).</summary>
    public interface ICameraStorageConfig : ICCConfiguration
    {
        bool ReadOnly { get; }
        string Directory { get; set; }
        int FileSize { get; set; }
        string LegacyProtectedDatabase { get; set; }
        void EnableEditing();
        bool IsSame(ICameraStorageConfig other);
        double GetVolume(out StorageDataUnit unit);
        double GetProtected(out StorageDataUnit unit);
        void SetVolume(double amount, StorageDataUnit unit);
        void SetProtected(double amount, StorageDataUnit unit);
    }

    /// <summary>A source config that can also describe an alternative live stream of its camera.</summary>
    public interface IAlternativeLiveSourceConfig : ICCConfiguration
    {
        void SetAlternativeFlag();
        void RemoveAlternativeFlag();
        void EnableEditing();
        bool IsSame(CameraSourceConfig newConfig);
    }

    /// <summary>A camera reached over the network by address, port and account.</summary>
    public interface INetworkCameraConfig
    {
        string Address { get; set; }
        int PortNr { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
    }

    /// <summary>A camera on an analog frame grabber.</summary>
    public interface IAnalogSource
    {
    }
}
