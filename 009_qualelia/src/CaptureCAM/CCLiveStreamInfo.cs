/*
 * Describes the outcome of a live-stream request in a form that data-contract serialization can
 * carry. All constructors chain into the three-argument one, so the parameterless one gives a null
 * message, code 0 and no mainstream denial.
 */
using System;
using System.Runtime.Serialization;


namespace qualelia.CaptureCAM {
  [DataContract]
  public class CCLiveStreamInfo {
    [DataMember]
    public Int32 SessionId;
    [DataMember]
    public CameraStatus Status;
    [DataMember]
    public string ErrorMessage;
    [DataMember]
    public Int32 ErrorCode;       // use this immediately, and clear after use

    [DataMember]
    public bool MainstreamAccessDenied; //denied rights

    /// <summary>
    /// Has no DataMember attribute, so it is not serialized and a deserialized copy holds 0.
    /// </summary>
    public int Priority;

    public CCLiveStreamInfo()
      : this(null) {
    }

    public CCLiveStreamInfo(string error)
      : this(error, 0) {
    }

    public CCLiveStreamInfo(string error, Int32 errorCode)
      : this(error, errorCode, false) {
    }

    public CCLiveStreamInfo(string error, Int32 errorCode, bool mainstreamAccessDenied) {
      ErrorMessage = error;
      ErrorCode = errorCode;
      MainstreamAccessDenied = mainstreamAccessDenied;
    }
  }
}
