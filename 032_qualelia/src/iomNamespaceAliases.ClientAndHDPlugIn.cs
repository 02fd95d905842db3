// These classes are in the tree under the very names their callers use, but inside a namespace
// that the calling files do not import (the obfuscated callers name them without it). An alias for
// the whole project points those callers at them; no class is written twice.
global using iomaka = qualelia.Client.iomaka;
global using iomapy = qualelia.Client.iomapy;
global using iomapz = qualelia.Client.iomapz;
global using iomaqa = qualelia.Client.iomaqa;
global using iomvm = qualelia.HD.PlugIn.iomvm;
global using iomvl = qualelia.HD.PlugIn.iomvl;
global using iomvp = qualelia.Client.iomvp;
