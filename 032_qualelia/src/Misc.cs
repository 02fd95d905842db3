using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Translations of the PQU property names (set as iocaue.ioca while a PQU panel loads): the I/O
/// manager's own string resources, where a property name is the key.
/// </summary>
public class PquPropertyNameTranslations : ResourceManager
{
    public PquPropertyNameTranslations() : base("qualelia.Client.IOManagerResources", typeof(PquPropertyNameTranslations).Assembly)
    {
    }

    public override string GetString(string name, CultureInfo culture)
    {
        try { return base.GetString(name, culture); }
        catch (MissingManifestResourceException) { return null; }
    }
}

/// <summary>
/// Editor of a PQU limit profile name (CPQULimitProfileNameEditor.Editor): a drop-down that offers
/// the names entered so far and takes a new one.
/// </summary>
public class PquLimitProfileNameComboBox : ComboBox
{
    public PquLimitProfileNameComboBox()
    {
        this.DropDownStyle = ComboBoxStyle.DropDown;
        this.Sorted = true;
    }

    protected override void OnValidated(System.EventArgs e)
    {
        base.OnValidated(e);
        string name = this.Text.Trim();
        if (name.Length > 0 && !this.Items.Contains(name))
            this.Items.Add(name);
    }
}

/// <summary>
/// Marker the I/O manager sets as iocaoz.ioctm while its main window is open (and clears on close),
/// so FLEX device modules can tell that the window is there.
/// </summary>
public class iomhw
{
}

/// <summary>
/// Channels of one Simadyn link as the detail list of the link grid: a binding list over the
/// configuration's own list, so rows added here are added to the configuration.
/// </summary>
public class SimadynLinkChannelList : BindingList<CSDChannel>
{
    public SimadynLinkChannelList(List<CSDChannel> channels) : base(channels)
    {
    }
}

/// <summary>Tree view base of the custom drawn tree (dorraDor.CustomDrawTreeView), which draws its nodes itself.</summary>
public class iombc : TreeView
{
    public iombc()
    {
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }
}

/// <summary>
/// Signal grid of an S7 request module (what iomald's ionf builds); iomb marks the grid of a module
/// whose signals are addressed by symbol (iomale/iomalf set it).
/// </summary>
public class RequestSignalGridControl : z
{
    public bool iomb { get; set; }
}
