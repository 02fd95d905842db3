// These classes are in the tree under the very names their callers use, but inside a namespace
// that the calling files do not import (the obfuscated callers name them without it). An alias for
// the whole project points those callers at them; no class is written twice. The classes
// named here don't compile yet; their aliases come in with them.
global using iomagd = qualelia.IO.CC.SharedGui.Iec61850.iomagd;
global using iomit = qualelia.Client.iomit;
global using iomvp = qualelia.Client.iomvp;
global using iomwp = qualelia.MMC.iomwp;
global using iomwr = qualelia.Client.iomwr;
global using iomanq = Ioma.iomanq;
