using System.Runtime.Serialization;

namespace qualelia.Capture.MachineVision
{
    /// <summary>The virtual camera of a machine vision program: the common source settings only.</summary>
    public class MachineVisionSourceConfig : qualelia.CaptureCAM.CameraSourceConfig
    {
    }

    /// <summary>
    /// An exchange module of a machine vision program: its name and id, the number of values it exchanges and
    /// whether they are texts (MVisionPDAMessageType.Text) rather than numbers.
    /// </summary>
    [System.Serializable, DataContract]
    public class CMVModuleInfo
    {
        public CMVModuleInfo(string name, ushort id, int valueCount, bool text)
        {
            Name = name;
            Id = id;
            ValueCount = valueCount;
            Text = text;
        }

        [DataMember] public string Name { get; set; }
        [DataMember] public ushort Id { get; set; }
        [DataMember] public int ValueCount { get; set; }
        [DataMember] public bool Text { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A program of a machine vision server (reply of MVGetProgramInfo): its id, name and exchange modules.</summary>
    [System.Serializable, DataContract]
    public class MVProgramInfo
    {
        [DataMember] public uint Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public CMVModuleInfo[] InputModules { get; set; } = new CMVModuleInfo[0];
        [DataMember] public CMVModuleInfo[] OutputModules { get; set; } = new CMVModuleInfo[0];
    }

    // Replies of the machine vision services. No caller reads their fields yet.
    [DataContract] public class MVInfo { }
    [DataContract] public class GeneralStats { }
    [DataContract] public class ProcedureStats { }
    [DataContract] public class VideoInputStats { }
    [DataContract] public class PDAInputStats { }
    [DataContract] public class VideoOutputStats { }
    [DataContract] public class PDAOutputStats { }
    [DataContract] public class DATOutputStats { }
}

namespace qualelia.Capture.GigE
{
    // Replies of the GigE camera services. No caller reads their fields yet.
    [DataContract] public class GigEValidationReply { }
    [DataContract] public class MILLoadReply { }
    [DataContract] public class FlirAx5MeasurementData { }
    [DataContract] public class GigEStats { }
    [DataContract] public class GigECamera { }
}
