using System.ServiceModel;
using System.Collections.Generic;

namespace qualelia.DAQS
{
    /// <summary>
    /// Every operation on this contract runs inside a session, so the binding must support
    /// sessions; the local named-pipe endpoint does.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IibaDAQSWCFService
    {

        /// <summary>
        /// Ping opens the session, and no operation here closes it, so a session lasts until the
        /// channel itself is closed.
        /// </summary>
        [OperationContract(IsInitiating = true, IsTerminating = false)]
        void Ping();

        [OperationContract]
        DAQSErrorCode Shutdown(bool bReboot, int delayS);

        /// <summary>
        /// Set a flag at the daqs to let him know that firmware updates can be uploaded
        /// after shutdown and before reboot. This is used to update the DAQ firmware.
        /// Note: The PDA will clear the flag after it has been set in order to prevent
        /// a malicious effort to update the firmware of the device.
        /// </summary>
        /// <param name="bEnable">true = updates allowed - false = updates forbidden</param>
        [OperationContract]
        void SetPostFWUpdate(bool bEnable);

        [OperationContract]
        DAQSStatus GetStatus();

        [OperationContract]
        DAQSErrorCode ApplySettings(DAQSSettings settings, int delayS);
    }

    /// <summary>
    /// This is the common base for the DAQ and DAQC contracts, so the Ping, Shutdown and
    /// firmware-flag operations are declared once and shared by both.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IibaDAQDeviceWCFService
    {
        [OperationContract(IsInitiating = true, IsTerminating = false)]
        void Ping();

        [OperationContract]
        DAQSErrorCode Shutdown(bool bReboot, int delayS);

        /// <summary>
        /// Set a flag at the daqs to let him know that firmware updates can be uploaded
        /// after shutdown and before reboot. This is used to update the DAQc firmware.
        /// Note: The PDA will clear the flag after it has been set in order to prevent
        /// a malicious effort to update the firmware of the device.
        /// </summary>
        /// <param name="bEnable">true = updates allowed - false = updates forbidden</param>
        [OperationContract]
        void SetPostFWUpdate(bool bEnable);
    }

    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IibaDAQWCFService : IibaDAQDeviceWCFService
    {
        [OperationContract]
        DAQStatus GetStatus();

        [OperationContract]
        DAQSErrorCode ApplyDAQSettings(DAQSettings settings, int delayS);
    }

    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IibaDAQCWCFService : IibaDAQDeviceWCFService
    {
        [OperationContract]
        DAQCStatus GetDAQCStatus();

        /// <summary>
        /// This takes the same DAQSettings type as the DAQ contract, so both device kinds exchange
        /// one settings shape.
        /// </summary>
        [OperationContract]
        DAQSErrorCode ApplyDAQCSettings(DAQSettings settings, int delayS);

        [OperationContract]
        void SetDAQCUserLEDs(DAQSLedColor[] colors);

        [OperationContract]
        DAQCDiag GetDAQCDiag();

        [OperationContract]
        bool WriteFWVersion(string fwVersion);
    }

    /// <summary>
    /// This is used only as the callback side of IDAQSLogContract. Both calls are one-way, so the
    /// service does not wait for the client to handle them.
    /// </summary>
    public interface IDAQSLogCallback
    {
        [OperationContract(IsOneWay = true)]
        void Disconnect();

        [OperationContract(IsOneWay = true)]
        void UpdateLog();
    }

    /// <summary>
    /// A callback contract needs a duplex, sessionful channel. The client must supply an
    /// IDAQSLogCallback instance when it connects.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IDAQSLogCallback))]
    public interface IDAQSLogContract
    {
        /// <summary>
        /// Connect is expected as the first call. It is two-way, so the client knows the session is
        /// set up before log updates arrive.
        /// </summary>
        [OperationContract(IsOneWay = false, IsInitiating = true, IsTerminating = false)]
        void Connect();

        [OperationContract(IsOneWay = false)]
        void Ping();

        /// <summary>
        /// Disconnect ends the session. No further operation can be called on that channel
        /// afterwards; reconnect with a new channel.
        /// </summary>
        [OperationContract(IsOneWay = false, IsInitiating = false, IsTerminating = true)]
        void Disconnect();

        [OperationContract]
        List<DAQSLogEntry> GetLogEntries(uint counter);

        [OperationContract]
        string GetCurrentLogPath();
    }
}
