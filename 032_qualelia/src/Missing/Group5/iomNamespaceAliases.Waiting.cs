// Aliases (see iomNamespaceAliases.cs) of classes that don't compile yet: each line comes in with its class.
global using iomwp = qualelia.MMC.iomwp;
global using iomwr = qualelia.Client.iomwr;
