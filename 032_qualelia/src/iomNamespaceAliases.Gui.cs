// The Crownwood FOB link pages and the Logix diagnose tab page are in the tree under the names their
// callers use, inside namespaces the callers do not import: an alias for the whole project points the
// callers at them.
global using iomaff = qualelia.LogixXplorer.IO.iomaff;
global using iomaig = qualelia.Gui.iomaig;
global using iomaih = qualelia.Gui.iomaih;
