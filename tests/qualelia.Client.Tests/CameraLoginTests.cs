using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Windows.Forms;
using qualelia.CaptureCAM;
using qualelia.Server.Archiver;
using qualelia;
using qualelia.Utility;
using Xunit;

public class CameraLoginTests
{
    // The camera server, a device: its login check, hosted by the test on localhost.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    class CameraServer : ICCDiagnostics
    {
        /// <summary>
        /// Each login attempt is recorded as "user/password" in call order, and the last assertion
        /// compares against that order.
        /// </summary>
        public readonly List<string> Checked = new List<string>();
        public bool CheckUserPassword(string username, string password)
        {
            Checked.Add(username + "/" + password);
            // Only operator with pw1 passes, so the pw0 attempt is refused and the pw1 attempt
            // accepted.
            return username == "operator" && password == "pw1";
        }
        /// <summary>
        /// The rest of the interface answers false or null.
        /// </summary>
        public bool CheckUserPasswordV4(LoginData loginData) { return false; }
        public CCStatus GetStatus() { return null; }
        public CameraStatus GetCameraStatus(string cameraName) { return null; }
        public qualelia.CaptureCAM.LicenseInfo GetLicenseInfo() { return null; }
        public List<ClientConnectionInfo> GetClientsInfo() { return null; }
    }

    // The image trigger page names the recorder after its camera module.
    class Page : garreNixSettings
    {
        public PdaServerConnection ServerConnection { get { return null; } }
        public bool UsesADCredentials { get { return false; } }
        public string GetTriggerRecorderName(ImageTriggerServerConfig config) { return @"qualelia\localhost"; }
    }

    // The camera server login of an image server (data store, image triggers): the login dialog takes the
    // user and password, the client asks the camera server of the recorder (its "qualelia\" prefix dropped)
    // and says whether it accepted them; a wrong password is refused.
    [Fact]
    public void CameraServerChecksTheLogin()
    {
        var server = new CameraServer();
        var texts = new List<string>();
        using (var host = new ServiceHost(server, new Uri("net.tcp://localhost:14809/")))
        using (var ctrl = new ImageServerCtrl(new Page()))
        using (var closer = new Timer { Interval = 200 })
        {
            host.AddServiceEndpoint(typeof(ICCDiagnostics), new NetTcpBinding(SecurityMode.None, false), "CCDiagnostics");
            host.Open();
            var config = new ImageTriggerServerConfig();
            ctrl.LoadData(config, false);
            closer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is LoginForm)
                        ((Button)form.AcceptButton).PerformClick();
                    else
                    {
                        // Takes the private msgbox_text field when the form's type has one, so a
                        // message box records its message rather than its caption; other forms
                        // record their title.
                        texts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) ?? form.Text);
                        form.Close();
                    }
                }
            };
            closer.Start();
            // The handler is invoked with a null sender and empty event args.
            MethodInfo login = typeof(ImageServerCtrl).GetMethod("onCamLogin", BindingFlags.Instance | BindingFlags.NonPublic);
            ctrl.Controls.Find("tbCamUser", true).Single().Text = "operator";
            ctrl.Controls.Find("tbCamPassword", true).Single().Text = "pw0";
            login.Invoke(ctrl, new object[] { null, EventArgs.Empty });
            ctrl.Controls.Find("tbCamPassword", true).Single().Text = "pw1";
            login.Invoke(ctrl, new object[] { null, EventArgs.Empty });
            host.Close();
        }
        // Texts arrive in attempt order: refusal for pw0, then acceptance for pw1.
        Assert.Equal(new[] { "The camera server refused the user or password.", "The camera server accepted the user and password." }, texts.ToArray());
        Assert.Equal(new[] { "operator/pw0", "operator/pw1" }, server.Checked.ToArray());
    }
}
