// The OPC UA client interface page (iomanl) names its connection rows OpcUA.OpcUAClientConnectionInfo from the
// global namespace, where the namespace qualelia.Client.IoManager.OpcUA is not visible by that short name.
global using OpcUA = qualelia.Client.IoManager.OpcUA;
