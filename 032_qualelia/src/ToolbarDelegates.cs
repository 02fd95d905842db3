using System.Windows.Forms;
using qualelia.IoConfiguration;

// Handlers of the events of the shared toolbar/menu items (iomkz) .

/// <summary>A module type was chosen to be added.</summary>
public delegate void iomko(ModuleType moduleType);

/// <summary>A module type was chosen to replace the selected module.</summary>
public delegate void iomkp(ModuleType moduleType);

/// <summary>A PC interface item was clicked; several items share a type, so the item comes too.</summary>
public delegate void iomkq(PcInterfaceType type, ToolStripMenuItem item);

/// <summary>An equipment factory entry was chosen to be added.</summary>
public delegate void iomkr(iocbgn equipment);

/// <summary>An equipment factory entry was chosen to replace the selected one.</summary>
public delegate void iomks(iocbgn equipment);

/// <summary>Remove link, recursively (all) or only the selected one.</summary>
public delegate void iomku(bool recursive);

/// <summary>The selected folder of the folder tree changed.</summary>
