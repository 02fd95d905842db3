using CefSharp;
using CefSharp.Handler;
using System;

namespace qualelia.Views.WebBrowser
{
    class RequestHandler : CefSharp.Handler.RequestHandler
    {
        BrowserView view;
        public RequestHandler(BrowserView view)
        {
            this.view = view;
        }
        protected override bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser, String originUrl, bool isProxy, String host, int port, String realm, String scheme, IAuthCallback callback)
        {
            callback.Continue(view.Settings.MonitorSettings.UserName, view.Settings.MonitorSettings.Password);

            callback.Dispose();

            return true;
        }
    }
}
