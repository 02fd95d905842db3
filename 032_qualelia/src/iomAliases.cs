// Classes the obfuscated node handlers name without the namespace they are in (as in Group5/iomNamespaceAliases.cs).
global using iomit = qualelia.Client.iomit;
