namespace qualelia.CaptureCAM
{
    /// <summary>An analog camera on a UX H.264 encoder board: the common source settings only.</summary>
    public class UxH264SourceConfig : CameraSourceConfig, IAnalogSource
    {
    }

    /// <summary>A CNB network camera: the common source settings only.</summary>
    public class CNBNetCamSourceConfig : CameraSourceConfig
    {
    }

    /// <summary>An item (button, edit box) of the camera view's ribbon.</summary>
    public interface ICamViewRibbonItem
    {
    }

    /// <summary>Builds a duplex client for the id DuplexClientFactory gives it.</summary>
    public delegate qualeliaDuplexClient DuplexClientCreator(System.Guid clientId);
}
