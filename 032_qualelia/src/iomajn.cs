using qualelia.Utility;

/// <summary>
/// The DTBox brand's create-address-book dialog (DTBoxBrand.CreateAddressbook) is the DTBox solution
/// import dialog: Name is the address book's name, Solution the solution file, Libraries the library files.
/// </summary>
public class iomajn : qualelia.Client.DTBoxImportSolutionForm
{
    public new string Name
    {
        get { return AnalogDisplayName; }
        set { AnalogDisplayName = value; }
    }

    public NetworkFile Solution
    {
        get { return SolutionPathAndCredentials; }
        set { SolutionPathAndCredentials = value; }
    }

    public NetworkFile[] Libraries
    {
        get { return LibFiles; }
        set { LibFiles = value; }
    }
}
