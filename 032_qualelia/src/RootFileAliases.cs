// Names the files directly under src/ use for classes the tree holds under another name or namespace.
global using iomjm = qualeliaLogic.iomjm;

// The hex viewer's write form names the viewer it belongs to HexView.
global using HexView = HexViewer;

// The image list box draws the image combo entries (text, image index) its callers add.
global using ImageListBoxItem = iomai;

// Files that name the configuration types as IoConfiguration.X without being inside namespace qualelia.
global using IoConfiguration = qualelia.IoConfiguration;
