// The module classes the address book pages look for, under the names the configuration gives them:
// the OPC UA client module and the module of a Bachmann M1 controller.
global using CModuleOpcUaClient = iocanq;
global using CModuleBachmannDevice = iocli;
