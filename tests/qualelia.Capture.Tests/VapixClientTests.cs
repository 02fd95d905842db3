/*
 * Tests that VapixClient reports a login as failed when the camera answers with 401. A local
 * HttpListener stands in for the camera, and a background thread answers every request until the
 * listener is closed.
 */
using System.Net;
using System.Threading;
using qualelia.CaptureCAM;
using Xunit;

namespace qualelia.Capture.Tests
{
    public class VapixClientTests
    {
        [Fact]
        public void WrongPasswordIsReportedAsFailedLogin()
        {
            // a camera that refuses the credentials of every request
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:9342/");
            listener.Start();
            var camera = new Thread(() =>
            {
                try
                {
                    // Loops until Close makes GetContext throw. The two catch blocks then end the
                    // thread quietly.
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        context.Response.StatusCode = 401;
                        context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"AXIS\"");
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (System.ObjectDisposedException) { }
            }) { IsBackground = true };
            camera.Start();
            try
            {
                bool loginFailed;
                // CheckLogin gets host and port as one string. It must return false and set
                // loginFailed.
                Assert.False(new VapixClient().CheckLogin("localhost:9342", "viewer", "wrong", out loginFailed));
                Assert.True(loginFailed);
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
