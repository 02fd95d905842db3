/*
 * Adds a Properties item to the Chromium context menu unless the view is locked, and when that
 * item is chosen it opens the view's properties dialog through the view's main control. The
 * remaining callbacks return false or do nothing.
 */
namespace qualelia.Views.WebBrowser
{
    using System.Windows.Forms;
    using CefSharp;

    internal class ContextMenuHandler : CefSharp.IContextMenuHandler
    {
        #region Data Members
        private delegate void ShowPropertiesDelegate(IWin32Window parent);

        private BrowserView view;

        #endregion Data Members

        #region Constructors

        public ContextMenuHandler(BrowserView view)
        {
            this.view = view;
        }

        #endregion Constructors

        #region Public Methods

        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            // When the view is locked, the menu is left as it is and the Properties entry is not
            // offered.
            if (this.view.Locked)
            {
                return;
            }

            //add our own menu item
            model.AddSeparator();
            // CustomFirst is the command id that OnContextMenuCommand matches, so both places must
            // use the same value.
            model.AddItem(CefSharp.CefMenuCommand.CustomFirst, qualelia.Views.WebBrowser.Properties.Resources.Properties);

        }

        public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            // The dialog is given the form that contains the view's main control as its owner.
            if (commandId == CefSharp.CefMenuCommand.CustomFirst)
            {
                //properties dialog has to be invoked in UI thread
                this.view.MainControl.BeginInvoke(new ShowPropertiesDelegate(this.view.ShowProperties), this.view.MainControl.FindForm());
            }
            return false;
        }

        public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {

            // Returning false lets CefSharp run its default menu, which includes the item added
            // above.
            return false;
        }

        public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {

        }

        #endregion Public Methods
    }
}
