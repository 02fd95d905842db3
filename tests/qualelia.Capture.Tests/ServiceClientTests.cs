/*
 * Runs the camera server's user management and PTZ clients against an in-process WCF host on
 * localhost port 14809. FakeCameraServer implements both service contracts with fixed answers: it
 * accepts one user and password, remembers the logged-in user and the last absolute position, and
 * raises a fault for unknown camera ids. Each test opens a ServiceHost around one server instance
 * and adds endpoints under the service paths the clients address. It then calls through the real
 * clients and closes the host in a finally block, so the fixed port is released for the next test.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using qualelia.CaptureCAM;
using Xunit;

namespace qualelia.Capture.Tests
{
    /// <summary>A camera server's user management and PTZ services, hosted by the test on localhost.</summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    class FakeCameraServer : ICCUserManagement3, ICCPTZ
    {
        /// <summary>
        /// Set by a successful login and cleared by Logout, so the test can see the client's calls
        /// arrive on the server.
        /// </summary>
        public string LoggedIn;
        /// <summary>
        /// Holds the position of the last absolute move. GetStatus returns it, so a move can be
        /// read back.
        /// </summary>
        public PanTiltZoomVector LastPosition;

        public void Ping() { }
        public bool IsUserManagementOn() { return true; }
        /// <summary>
        /// Only "operator" with "pw1" succeeds. A failure returns error code 1 and leaves LoggedIn
        /// unchanged.
        /// </summary>
        public CUserOperationResult Login(string username, string password)
        {
            bool ok = username == "operator" && password == "pw1";
            if (ok) LoggedIn = username;
            return new CUserOperationResult { Successful = ok, User = username, ErrorCode = ok ? 0 : 1 };
        }
        /// <summary>
        /// The V4 login unpacks LoginData and runs the same check.
        /// </summary>
        public CUserOperationResult LoginV4(LoginData loginData) { return Login(loginData.UserName, loginData.Pwd); }
        public void Logout() { LoggedIn = null; }
        public string GetListOfUsers() { return "<Users><User>operator</User></Users>"; }
        public CUserOperationResult ApplyUsers(string listOfUsers, Guid sessionId) { return new CUserOperationResult { Successful = true }; }
        public CUserOperationResult SetPassword(string username, string password, Guid sessionId) { return new CUserOperationResult { Successful = true }; }
        public List<MappedAdGroup> GetMappedAdGroups() { return new List<MappedAdGroup> { new MappedAdGroup { Name = "Operators", Domain = "PLANT", SID = "S-1-5-21-1-2-3-1001" } }; }
        public void SendLoginLogging(List<CCUserManagementLog> loggings) { }
        public CUserOperationResult ChangePassword(LoginData logindata) { return new CUserOperationResult { Successful = false }; }

        public void AbsoluteMove(string cameraId, PanTiltZoomVector position, PanTiltZoomVector speed, string username, string password) { LastPosition = position; }
        public void ContinuousMove(string cameraId, PanTiltZoomVector velocity, string username, string password) { }
        public void RelativeMove(string cameraId, PanTiltZoomVector translation, PanTiltZoomVector speed, string username, string password) { }
        public void Goto(string cameraId, string presetToken, PanTiltZoomVector speed, string username, string password) { }
        public void GotoPreset(string cameraId, int preset_index, PanTiltZoomVector speed, string username, string password) { }
        public void Stop(string cameraId, string username, string password) { }
        /// <summary>
        /// Returns the given token, or "p1" when the token is null.
        /// </summary>
        public string SetPreset(string cameraId, string presetName, string presetToken, string username, string password) { return presetToken ?? "p1"; }
        public void RemovePreset(string cameraId, string presetToken, string username, string password) { }
        public void SetAutoFocus(string cameraId, bool on, string username, string password) { }
        public string SetHomePreset(string cameraId, string presetName, string presetToken, string username, string password) { return "home"; }
        /// <summary>
        /// The V4 move stores the position in the same way as the older overload.
        /// </summary>
        public void AbsoluteMoveV4(string cameraId, PanTiltZoomVector position, PanTiltZoomVector speed, LoginData logindata) { LastPosition = position; }
        public void ContinuousMoveV4(string cameraId, PanTiltZoomVector velocity, LoginData logindata) { }
        public void RelativeMoveV4(string cameraId, PanTiltZoomVector translation, PanTiltZoomVector speed, LoginData logindata) { }
        public void GotoV4(string cameraId, string presetToken, PanTiltZoomVector speed, LoginData logindata) { }
        public void GotoPresetV4(string cameraId, int preset_index, PanTiltZoomVector speed, LoginData logindata) { }
        public void StopV4(string cameraId, LoginData logindata) { }
        public string SetPresetV4(string cameraId, string presetName, string presetToken, LoginData logindata) { return presetToken; }
        public void RemovePresetV4(string cameraId, string presetToken, LoginData logindata) { }
        public void SetAutoFocusV4(string cameraId, bool on, LoginData logindata) { }
        public string SetHomePresetV4(string cameraId, string presetName, string presetToken, LoginData logindata) { return "home"; }
        public PTZCapabilities GetCapabilities(string cameraId)
        {
            // Only camera "1" is known. Other ids raise a FaultException, which WCF sends back to
            // the caller as a fault reply.
            if (cameraId != "1") throw new FaultException("Unknown camera " + cameraId);
            return new PTZCapabilities { HomeSupported = true };
        }
        public PTZPreset GetHomePreset(string cameraId) { return new PTZPreset { Number = 0, token = "home", Name = "Home" }; }
        /// <summary>
        /// The status echoes LastPosition together with the current UTC time.
        /// </summary>
        public PTZStatus GetStatus(string cameraId) { return new PTZStatus { position = LastPosition, move_status = new PTZMoveStatus(), utc_time = DateTime.UtcNow }; }
        public PTZPreset[] GetPresets(string cameraId)
        {
            return new[] { new PTZPreset { Number = 1, token = "p1", Name = "Door" }, new PTZPreset { Number = 2, token = "p2", Name = "Belt" } };
        }
    }

    public class ServiceClientTests
    {
        [Fact]
        public void UserManagementAndPtzClientsCallTheHostedServer()
        {
            var server = new FakeCameraServer();
            // Transport security is turned off for the host binding.
            var binding = new NetTcpBinding(SecurityMode.None, false);
            // Hosting a ready-made instance works because the service is marked
            // InstanceContextMode.Single. It also lets the test read LoggedIn and LastPosition
            // from the same object.
            using (var host = new ServiceHost(server, new Uri("net.tcp://localhost:14809/")))
            {
                host.AddServiceEndpoint(typeof(ICCUserManagement3), binding, "CCUserManagement");
                host.AddServiceEndpoint(typeof(ICCPTZ), binding, "CCPTZ");
                host.Open();
                try
                {
                    var users = new CCUserManagementClient("localhost");
                    Assert.True(users.IsUserManagementOn());
                    // A wrong password must fail first. The V4 login with the right one then
                    // succeeds and sets LoggedIn.
                    Assert.False(users.Login("operator", "wrong").Successful);
                    Assert.True(users.LoginV4(new LoginData("operator", "pw1")).Successful);
                    Assert.Equal("operator", server.LoggedIn);
                    Assert.Equal("Operators", users.GetMappedAdGroups()[0].Name);
                    users.SafeClose(); // logs out
                    Assert.Null(server.LoggedIn);

                    var ptz = new CCPTZClient("localhost");
                    PTZPreset[] presets = ptz.GetPresets("1");
                    Assert.Equal(new[] { "Door", "Belt" }, Array.ConvertAll(presets, p => p.Name));
                    // The move carries x 0.5 and y -0.25, and GetStatus returns them through
                    // LastPosition.
                    ptz.AbsoluteMoveV4("1", new PanTiltZoomVector { x = 0.5f, y = -0.25f, z = 0.1f }, new PanTiltZoomVector(), new LoginData("operator", "pw1"));
                    PTZStatus status = ptz.GetStatus("1");
                    Assert.Equal(0.5f, status.position.x);
                    Assert.Equal(-0.25f, status.position.y);
                    Assert.Equal("home", ptz.GetHomePreset("1").token);
                    ptz.SafeClose();
                }
                finally
                {
                    // Closed explicitly so the port is released even when an assertion fails. The
                    // using block then disposes the closed host.
                    host.Close();
                }
            }
        }

        [Fact]
        public void SharedClientAnswersAgainAfterAFaultReply()
        {
            var binding = new NetTcpBinding(SecurityMode.None, false);
            using (var host = new ServiceHost(new FakeCameraServer(), new Uri("net.tcp://localhost:14809/")))
            {
                host.AddServiceEndpoint(typeof(ICCPTZ), binding, "CCPTZ");
                host.Open();
                try
                {
                    var ptz = new CCPTZClient("localhost");
                    // GetCapabilities("9") causes a fault reply, and ExecuteWcfOnChannel is
                    // expected to give null for it. The next call on the same client must still
                    // return the capabilities of camera 1.
                    Assert.Null(ptz.ExecuteWcfOnChannel(c => c.GetCapabilities("9"), null, ptz));
                    PTZCapabilities caps = ptz.ExecuteWcfOnChannel(c => c.GetCapabilities("1"), null, ptz);
                    Assert.True(caps != null && caps.HomeSupported);
                    ptz.SafeClose();
                }
                finally
                {
                    host.Close();
                }
            }
        }
    }
}
