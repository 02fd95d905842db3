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
            // The monitor's credentials go only to the host of the address in the settings, never to
            // a proxy or another site; otherwise the browser does its default.
            Uri address;
            if (isProxy || !Uri.TryCreate(view.Settings.MonitorSettings.AddressBase, UriKind.Absolute, out address)
                || !String.Equals(address.Host, host, StringComparison.OrdinalIgnoreCase))
                return false;

            callback.Continue(view.Settings.MonitorSettings.UserName, view.Settings.MonitorSettings.Password);

            callback.Dispose();

            return true;
        }
    }
}
