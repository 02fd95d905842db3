using System.Windows.Forms;

/// <summary>
/// The shared entries of the module tree's right-click menus: each entry is made once and added to every menu that offers
/// it, so state set on an entry (Checked) stays on it until the next menu sets it again. What an entry does when clicked
/// belongs to the window that shows the module tree, which no built code makes: the entries carry no action here.
/// </summary>
public class AppContextMenuStrips
{
    public static AppContextMenuStrips Instance { get; } = new AppContextMenuStrips();

    /// <summary>Reads the information of the interface group's devices.</summary>
    public ToolStripMenuItem InterfaceGroupReadInfoMenu { get; } = new ToolStripMenuItem("Read info");

    /// <summary>Acquires the I/O structure of the interface group.</summary>
    public ToolStripMenuItem InterfaceGroupAcquireIOStructure { get; } = new ToolStripMenuItem("Acquire I/O structure");

    /// <summary>Unmaps the interface.</summary>
    public ToolStripMenuItem UnmapInterfaceMenu { get; } = new ToolStripMenuItem("Unmap interface");

    /// <summary>Makes the example configuration of the I/O server device.</summary>
    public ToolStripMenuItem IOServerDevice_ExampleConfigurationMenu { get; } = new ToolStripMenuItem("Example configuration");

    /// <summary>Creates an example configuration for the interface (checked: it is created).</summary>
    public ToolStripMenuItem CreateExampleConfigInterfaceMenu { get; } = new ToolStripMenuItem("Create example configuration");

    /// <summary>Adds a trigger to the interface.</summary>
    public ToolStripMenuItem AddTriggerInterfaceMenu { get; } = new ToolStripMenuItem("Add trigger");
}
