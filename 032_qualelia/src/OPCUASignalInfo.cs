// A signal of an OPC UA client module (its node id, display name, data type): iocanh, under the name the
// MQTT module page's grids look their rows up by.
global using OPCUASignalInfo = iocanh;
