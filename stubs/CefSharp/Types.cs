// Stand-in for CefSharp's handler interfaces, enums, event arguments and download items.
// The stand-in has no engine: it hands no IBrowser/IFrame objects to handlers (null).
using System;

namespace CefSharp
{
    /// <summary>
    /// Only the members that callers reach are declared. CefSharp's IWebBrowser and its browser,
    /// frame and menu interfaces carry many more, and each enum here holds a few of CefSharp's
    /// values with the same numbers.
    /// </summary>
    public interface IWebBrowser
    {
        string Address { get; }
        bool IsLoading { get; }
    }

    public interface IBrowser { }
    public interface IFrame { }
    public interface IContextMenuParams { }
    public interface IRunContextMenuCallback : IDisposable { }

    public interface IMenuModel
    {
        bool AddSeparator();
        bool AddItem(CefMenuCommand commandId, string label);
    }

    public enum CefMenuCommand
    {
        NotFound = -1,
        CustomFirst = 26500,
    }

    [Flags]
    public enum CefEventFlags
    {
        None = 0,
    }

    /// <summary>Network error codes (negative, as the browser reports them).</summary>
    public enum CefErrorCode
    {
        None = 0,
        Aborted = -3,
        FileNotFound = -6,
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);
    }

    public interface IAuthCallback : IDisposable
    {
        void Continue(string username, string password);
    }

    public interface IRequestHandler
    {
        bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback);
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Cancel();
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    /// <summary>State of one download as the handlers see it.</summary>
    public class DownloadItem
    {
        public int Id { get; set; }
        public bool IsValid { get; set; }
        public bool IsComplete { get; set; }
        public bool IsCancelled { get; set; }
        public string Url { get; set; }
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public long TotalBytes { get; set; }
        public long ReceivedBytes { get; set; }
        public long CurrentSpeed { get; set; }

        /// <summary>0..100, or -1 while the total size is unknown.</summary>
        public int PercentComplete
        {
            // Computed here from the byte counts; 50 of 200 bytes gives 25. In CefSharp the engine
            // supplies this value.
            get { return TotalBytes > 0 ? (int)(ReceivedBytes * 100 / TotalBytes) : -1; }
        }
    }

    public class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(IWebBrowser browser, string address)
        {
            Browser = browser;
            Address = address;
        }

        public IWebBrowser Browser { get; private set; }
        public string Address { get; private set; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(IWebBrowser browser, bool isLoading)
        {
            Browser = browser;
            IsLoading = isLoading;
        }

        public IWebBrowser Browser { get; private set; }
        public bool IsLoading { get; private set; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(IWebBrowser browser, CefErrorCode errorCode, string errorText, string failedUrl)
        {
            Browser = browser;
            ErrorCode = errorCode;
            ErrorText = errorText;
            FailedUrl = failedUrl;
        }

        public IWebBrowser Browser { get; private set; }
        public CefErrorCode ErrorCode { get; private set; }
        public string ErrorText { get; private set; }
        public string FailedUrl { get; private set; }
    }
}

namespace CefSharp.Handler
{
    /// <summary>Base request handler: every request goes on as it is, no credentials are given.</summary>
    public class RequestHandler : IRequestHandler
    {
        bool IRequestHandler.GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            return GetAuthCredentials(chromiumWebBrowser, browser, originUrl, isProxy, host, port, realm, scheme, callback);
        }

        protected virtual bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            return false;
        }
    }
}
