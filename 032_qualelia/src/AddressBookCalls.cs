using System;
using System.Windows.Forms;
using qualelia;
using qualelia.View.Utility.TaskDialog;

/// <summary>
/// Methods callers invoke under the name of the one-instance property of the same class (iomaaa.ioma, iomads.ioma): as extension methods a call finds them while a read finds the property.
/// </summary>
internal static class AddressBookCalls
{
    /// <summary>The next use reads the PlusControl address books again.</summary>
    public static void ioma(this iomaaa books)
    {
        books.books.Clear();
    }

    /// <summary>The next use reads the S7 symbols again.</summary>
    public static void ioma(this iomads books)
    {
        books.iocc();
    }

    /// <summary>Generates the S7 address books of one CPU again (S7AdbClientBase.UpdateAddressbook22).</summary>
    public static bool ioma(this iomads books, S7Cpu cpu)
    {
        return books.UpdateAddressbook22(cpu);
    }

    /// <summary>
    /// Has the server make the address book of a PlusControl device (its interface number) again; an answer text is
    /// the server's error, shown, and gives false. Then the local copies are brought up to date.
    /// </summary>
    public static bool ioma(this iomaaa books, int device)
    {
        string error;
        try
        {
            IDiagnoseProvider3 provider = iomjp.ape.iomhb(true) as IDiagnoseProvider3;
            error = provider?.DoCommandEx(DiagCommandType.PlusControlCreateAddressbook, device) as string;
        }
        catch (Exception ex)
        {
            error = ex.Message;
        }
        if (!string.IsNullOrEmpty(error))
        {
            MessageBox.Show(iomjp.ape, iomf.ioma("AdbCreateFailed", error), iomf.ioma("AdbCreating"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        ioczj.ioca?.iojq(true);
        return true;
    }

    /// <summary>
    /// The controller's proposed modules changed: the user chooses to update its modules with them (0), to replace
    /// them (1) or to leave them (2, false).
    /// </summary>
    public static bool ioma(this iomaaa books, ioczc controller)
    {
        string commands = (iomf.ioma("PreferredModulesTaskUpdate") + "|" + iomf.ioma("PreferredModulesTaskReplace") + "|" + iomf.ioma("PreferredModulesTaskDoNotChange")).Replace("\\n", "\n");
        int choice = cTaskDialog.ShowCommandBox(iomjp.ape, iomf.ioma("PreferredModulesTaskTitle"), iomf.ioma("PreferredModulesTaskMain"), "", "", "", "", commands, false, eSysIcons.Question, eSysIcons.Question);
        if (choice == 2)
            return false;
        controller.ioca(choice == 1);
        iomjp.ape.iomcj(controller, true);
        return true;
    }
}
