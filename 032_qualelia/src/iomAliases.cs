// Classes the obfuscated node handlers name without the namespace they are in (as in iomNamespaceAliases.Iec61850AndIoma.cs).
global using iomit = qualelia.Client.iomit;
