// These classes are in the tree under the very names their callers use, but inside a namespace
// that the calling files do not import (the obfuscated callers name them without it). An alias for
// the whole project points those callers at them; no class is written twice. The aliases of
// classes that don't compile yet wait in iomNamespaceAliases.Waiting.cs and come in with their class.
global using iomagd = qualelia.IO.CC.SharedGui.Iec61850.iomagd;
global using iomanq = Ioma.iomanq;
