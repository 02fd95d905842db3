using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// The message box with a "do not ask me again" box under its readable name: it is iomh (the answer
    /// is kept under the given registry key of the current user).
    /// </summary>
    internal static class IgnorableMessageBox
    {
        public static DialogResult Show(string keyPath, string valueName, DialogResult defaultAnswer, string checkText,
            IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, bool force)
        {
            return iomh.ioma(keyPath, valueName, defaultAnswer, checkText, owner, text, caption, buttons, icon, defaultButton, force);
        }
    }
}
