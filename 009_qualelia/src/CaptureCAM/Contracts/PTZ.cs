/*
 * Describes PTZ control of a camera server's cameras over WCF: the data contracts for positions,
 * ranges, capabilities, presets and status, and the ICCPTZ service. Movement and preset operations
 * come in pairs, one taking user name and password as strings and a V4 variant taking a LoginData,
 * while the four query operations take only the camera id. PTZCapabilities groups four PTZSpace
 * values, each holding one PTZRange per axis, which tell a client which values the camera accepts
 * for each kind of movement. Members are public fields marked DataMember without explicit names,
 * so a field's name is its name on the wire and renaming one breaks older peers.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace qualelia.CaptureCAM
{
    /// <summary>Pan (x), tilt (y) and zoom (z), normalised to the camera's ranges.</summary>
    [DataContract]
    public class PanTiltZoomVector
    {
        /// <summary>
        /// x is pan, y tilt and z zoom; the same vector type carries positions, velocities,
        /// translations and speeds depending on the operation.
        /// </summary>
        [DataMember] public float x;
        [DataMember] public float y;
        [DataMember] public float z;
    }

    [DataContract]
    public class PTZRange
    {
        /// <summary>
        /// Lower and upper bound of one axis in one PTZSpace.
        /// </summary>
        [DataMember] public float min;
        [DataMember] public float max;
    }

    /// <summary>The ranges of one kind of PTZ movement.</summary>
    [DataContract]
    public class PTZSpace
    {
        /// <summary>
        /// These initialisers run only when the object is built locally; DataContractSerializer
        /// does not run them, so a received PTZSpace missing a range has null there.
        /// </summary>
        [DataMember] public PTZRange xRange = new PTZRange();
        [DataMember] public PTZRange yRange = new PTZRange();
        [DataMember] public PTZRange zRange = new PTZRange();
    }

    [DataContract]
    public class PTZCapabilities
    {
        /// <summary>
        /// One space per movement kind: absolute positions, continuous velocities, relative
        /// translations and speeds.
        /// </summary>
        [DataMember] public PTZSpace AbsolutePTZPositionSpace = new PTZSpace();
        [DataMember] public PTZSpace ContinuousPTZVelocitySpace = new PTZSpace();
        [DataMember] public PTZSpace RelativePTZTranslationSpace = new PTZSpace();
        [DataMember] public PTZSpace PTZSpeedSpace = new PTZSpace();
        /// <summary>
        /// AutoFocusSupported says whether SetAutoFocus can be used; AutoFocusOn is the camera's
        /// current state.
        /// </summary>
        [DataMember] public bool AutoFocusSupported;
        [DataMember] public bool AutoFocusOn;
        [DataMember] public bool HomeSupported;
    }

    /// <summary>A stored camera position; token identifies it at the camera.</summary>
    [DataContract]
    public class PTZPreset
    {
        /// <summary>
        /// Number is the index that GotoPreset takes; token is what Goto and RemovePreset take.
        /// </summary>
        [DataMember] public int Number;
        [DataMember] public string token;
        [DataMember] public string Name;
        [DataMember] public PanTiltZoomVector position = new PanTiltZoomVector();
    }

    /// <summary>Movement state of the camera (not reported by the cameras so far).</summary>
    [DataContract]
    public class PTZMoveStatus
    {
    }

    [DataContract]
    public class PTZStatus
    {
        /// <summary>
        /// Unlike PTZPreset.position this is not initialised, so it can be null.
        /// </summary>
        [DataMember] public PanTiltZoomVector position;
        [DataMember] public PTZMoveStatus move_status;
        [DataMember] public DateTime utc_time;
    }

    /// <summary>PTZ control of the cameras of a camera server, endpoint net.tcp://host:14809/CCPTZ.</summary>
    [ServiceContract]
    public interface ICCPTZ
    {
        [OperationContract] void AbsoluteMove(string cameraId, PanTiltZoomVector position, PanTiltZoomVector speed, string username, string password);
        [OperationContract] void ContinuousMove(string cameraId, PanTiltZoomVector velocity, string username, string password);
        [OperationContract] void RelativeMove(string cameraId, PanTiltZoomVector translation, PanTiltZoomVector speed, string username, string password);
        /// <summary>
        /// Goto selects a preset by its token, GotoPreset by its index.
        /// </summary>
        [OperationContract] void Goto(string cameraId, string presetToken, PanTiltZoomVector speed, string username, string password);
        [OperationContract] void GotoPreset(string cameraId, int preset_index, PanTiltZoomVector speed, string username, string password);
        [OperationContract] void Stop(string cameraId, string username, string password);
        [OperationContract] string SetPreset(string cameraId, string presetName, string presetToken, string username, string password);
        [OperationContract] void RemovePreset(string cameraId, string presetToken, string username, string password);
        [OperationContract] void SetAutoFocus(string cameraId, bool on, string username, string password);
        [OperationContract] string SetHomePreset(string cameraId, string presetName, string presetToken, string username, string password);
        /// <summary>
        /// The V4 operations mirror the ones above, carrying the credentials as one LoginData
        /// instead of two strings.
        /// </summary>
        [OperationContract] void AbsoluteMoveV4(string cameraId, PanTiltZoomVector position, PanTiltZoomVector speed, LoginData logindata);
        [OperationContract] void ContinuousMoveV4(string cameraId, PanTiltZoomVector velocity, LoginData logindata);
        [OperationContract] void RelativeMoveV4(string cameraId, PanTiltZoomVector translation, PanTiltZoomVector speed, LoginData logindata);
        [OperationContract] void GotoV4(string cameraId, string presetToken, PanTiltZoomVector speed, LoginData logindata);
        [OperationContract] void GotoPresetV4(string cameraId, int preset_index, PanTiltZoomVector speed, LoginData logindata);
        [OperationContract] void StopV4(string cameraId, LoginData logindata);
        [OperationContract] string SetPresetV4(string cameraId, string presetName, string presetToken, LoginData logindata);
        [OperationContract] void RemovePresetV4(string cameraId, string presetToken, LoginData logindata);
        [OperationContract] void SetAutoFocusV4(string cameraId, bool on, LoginData logindata);
        [OperationContract] string SetHomePresetV4(string cameraId, string presetName, string presetToken, LoginData logindata);
        /// <summary>
        /// The queries carry no credentials.
        /// </summary>
        [OperationContract] PTZCapabilities GetCapabilities(string cameraId);
        [OperationContract] PTZPreset GetHomePreset(string cameraId);
        [OperationContract] PTZStatus GetStatus(string cameraId);
        [OperationContract] PTZPreset[] GetPresets(string cameraId);
    }
}
