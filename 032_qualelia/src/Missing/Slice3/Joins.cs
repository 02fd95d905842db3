// Names the files directly under src/ use for classes the tree holds under another name or namespace.
global using iomjm = qualeliaLogic.iomjm;
