// Stand-in for CefSharp's WinForms ChromiumWebBrowser. It is NOT a browser: no engine runs and
// it renders nothing (a blank window-coloured area). It keeps the address and the navigation
// history, raises AddressChanged / LoadingStateChanged / LoadError after each Load as the engine
// would (a missing local file gives FileNotFound), and shows the context menu that MenuHandler builds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    /// <summary>
    /// Everything here runs on the control's own thread: each Load, Back or Forward raises
    /// LoadingStateChanged at once and queues the rest with BeginInvoke, or raises it synchronously
    /// while no handle exists, whereas CefSharp raises these events on its own engine threads.
    /// AddressChanged comes only when a load finishes, and any address other than a missing local
    /// file loads without error.
    /// </summary>
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly List<string> history = new List<string>();
        private int historyIndex = -1;
        private string pendingAddress;

        public ChromiumWebBrowser(string address)
        {
            BackColor = System.Drawing.SystemColors.Window;
            Address = address;
            pendingAddress = address;
        }

        public event EventHandler<AddressChangedEventArgs> AddressChanged;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<LoadErrorEventArgs> LoadError;

        public string Address { get; private set; }
        public bool IsLoading { get; private set; }
        public bool CanGoBack { get { return historyIndex > 0; } }
        public bool CanGoForward { get { return historyIndex < history.Count - 1; } }

        public IContextMenuHandler MenuHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }

        public void Load(string url)
        {
            if (url == null) url = string.Empty;
            history.RemoveRange(historyIndex + 1, history.Count - historyIndex - 1);
            history.Add(url);
            historyIndex = history.Count - 1;
            Navigate(url);
        }

        public void Back()
        {
            if (!CanGoBack) return;
            historyIndex--;
            Navigate(history[historyIndex]);
        }

        public void Forward()
        {
            if (!CanGoForward) return;
            historyIndex++;
            Navigate(history[historyIndex]);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // the address given to the constructor is loaded once the control exists
            if (pendingAddress != null)
            {
                string address = pendingAddress;
                pendingAddress = null;
                Load(address);
            }
        }

        private void Navigate(string url)
        {
            pendingAddress = null;
            Address = url;
            IsLoading = true;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(this, true));
            // like the engine, the outcome arrives after Load has returned
            if (IsHandleCreated) BeginInvoke(new Action<string>(FinishLoad), url);
            else FinishLoad(url);
        }

        private void FinishLoad(string url)
        {
            if (IsDisposed || url != Address) return;
            AddressChanged?.Invoke(this, new AddressChangedEventArgs(this, url));
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.IsFile
                && !File.Exists(uri.LocalPath) && !Directory.Exists(uri.LocalPath))
            {
                LoadError?.Invoke(this, new LoadErrorEventArgs(this, CefErrorCode.FileNotFound, "ERR_FILE_NOT_FOUND", url));
            }
            IsLoading = false;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(this, false));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right) ShowContextMenu(e.Location);
        }

        private void ShowContextMenu(System.Drawing.Point location)
        {
            IContextMenuHandler handler = MenuHandler;
            var model = new MenuModel();
            // The model starts empty, while CefSharp fills in its default entries before
            // OnBeforeContextMenu. RunContextMenu gets a null callback here; CefSharp passes one.
            handler?.OnBeforeContextMenu(this, null, null, null, model);
            if (handler != null && handler.RunContextMenu(this, null, null, null, model, null)) return;
            if (model.Items.Count == 0) return;

            var menu = new ContextMenuStrip();
            foreach (KeyValuePair<CefMenuCommand, string> item in model.Items)
            {
                if (item.Value == null)
                {
                    // the stand-in has no default entries, so a leading separator is dropped
                    if (menu.Items.Count > 0) menu.Items.Add(new ToolStripSeparator());
                    continue;
                }
                CefMenuCommand command = item.Key;
                menu.Items.Add(item.Value, null, (s, a) => handler?.OnContextMenuCommand(this, null, null, null, command, CefEventFlags.None));
            }
            menu.Closed += (s, a) =>
            {
                handler?.OnContextMenuDismissed(this, null, null);
                BeginInvoke(new Action(menu.Dispose));
            };
            menu.Show(this, location);
        }

        /// <summary>Menu items in order; a separator is an entry with no label.</summary>
        private class MenuModel : IMenuModel
        {
            public readonly List<KeyValuePair<CefMenuCommand, string>> Items = new List<KeyValuePair<CefMenuCommand, string>>();

            public bool AddSeparator()
            {
                Items.Add(new KeyValuePair<CefMenuCommand, string>(CefMenuCommand.NotFound, null));
                return true;
            }

            public bool AddItem(CefMenuCommand commandId, string label)
            {
                Items.Add(new KeyValuePair<CefMenuCommand, string>(commandId, label ?? string.Empty));
                return true;
            }
        }
    }
}
