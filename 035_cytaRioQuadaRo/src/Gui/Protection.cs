using System.Collections.Generic;
using System.Windows.Forms;

namespace cytaRio.Shared
{
    /// <summary>
    /// Asks for the password of a protection scheme before protected elements are imported
    /// (the import counterpart of <see cref="IConfirmExportWithoutProtection"/>).
    /// </summary>
    public interface IConfirmImportWithoutProtection
    {
        DialogResult GetPasswordConfirmation(CProtectionScheme scheme, List<IProtectableElement> elements, IWin32Window owner);
    }
}
