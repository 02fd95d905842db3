/*
 * Connects CefSharp download events to the BrowserView. Before a download starts, it asks the view
 * for a target path. On each update it passes the item to the view and cancels when the view
 * returns false or the save dialog was declined earlier.
 */
using CefSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.Views.WebBrowser
{
    class DownloadHandler : IDownloadHandler
    {
        BrowserView view;
        /// <summary>
        /// Holds the ids whose save dialog was declined. Each one is cancelled on its next update
        /// and then removed.
        /// </summary>
        HashSet<int> downloadsToCancel;

        public DownloadHandler(BrowserView view)
        {
            this.view = view;
            downloadsToCancel = new HashSet<int>();
        }

        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            if (callback.IsDisposed) return;

            using (callback)
            {
                String path = downloadItem.SuggestedFileName;
                if (view.ShowFileSaveDialog(ref path))
                {
                    // Continues with the chosen path and false, so CefSharp shows no dialog of its
                    // own.
                    callback.Continue(path, false);
                    return;
                }

                downloadsToCancel.Add(downloadItem.Id);
            }
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            if (callback.IsDisposed) return;

            using (callback)
            {
                if (!downloadItem.IsValid) return;

                if (downloadsToCancel.Contains(downloadItem.Id))
                {
                    downloadsToCancel.Remove(downloadItem.Id);
                    callback.Cancel();
                }

                if (!view.OnDownloadUpdate(downloadItem))
                {
                    callback.Cancel();
                }
            }
        }
    }
}
