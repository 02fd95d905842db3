// The device node's panel of the EtherNet/IP diagnose tree (its sniffer's state and version) is the built
// ENIPDeviceDiagnoseControl (qualelia/Controls/DiagnoseControl.cs) under the name ENIPDiag.cs gives it.
global using ENIPDiagDeviceControl = qualelia.Controls.ENIPDeviceDiagnoseControl;
