// MicroSigmaVariable is the readable name of a MicroSigma address book variable, ioceh of qualelia.IoConfiguration.
global using MicroSigmaVariable = ioceh;
