// These classes are in the tree under the very names their callers use, but inside a namespace
// that the calling files do not import (the obfuscated callers name them without it). An alias for
// the whole project points those callers at them; no class is written twice.
global using iomagd = qualelia.IO.CC.SharedGui.Iec61850.iomagd;
global using iomanq = Ioma.iomanq;
