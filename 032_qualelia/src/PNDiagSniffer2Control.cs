// The PROFINET master's diagnostics page (qualelia/Client/PNDiagMasterControl.cs) shows its TAP (the sniffer slot) on
// the PROFINET sniffer panel under this name: the built panel PNDiagSnifferControl, which the TAP node X42 shows too.
global using PNDiagSniffer2Control = qualelia.Client.PNDiagSnifferControl;
