// Readable names of the OPC module page (OPCModuleControl) that are classes declared elsewhere.
// OPCItemBase: an OPC item of a module, the OPC item signal iocamk (analog OPCAnalogItem, binary OPCBinaryItem).
global using OPCItemBase = iocamk;
// OPCDataHandler: reads a module's OPC items from a server connection (advises them, passes each data change on): OPCItemAdvise.
global using OPCDataHandler = qualelia.OPCItemAdvise;
// IoManagerLocalization: the I/O manager's text and image lookup iomf.
global using IoManagerLocalization = iomf;
// GridContextMenuEventArgs: the menu a right click on a signal grid shows (z.iomj).
global using GridContextMenuEventArgs = qualelia.Controls.GridContextMenuEventArgs;
// OPCUserAccountForm: the account dialog of qualelia.Controls.
global using OPCUserAccountForm = qualelia.Controls.OPCUserAccountForm;
