using System.Runtime.Serialization;

namespace qualelia.Capture.MachineVision
{
    /// <summary>The virtual camera of a machine vision program: the common source settings only.</summary>
    public class MachineVisionSourceConfig : qualelia.CaptureCAM.CameraSourceConfig
    {
    }

    // Replies of the machine vision services. No caller reads their fields yet.
    [DataContract] public class MVInfo { }
    [DataContract] public class MVProgramInfo { }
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
