// The PC/CP setup page of an S7 device (S7Ana200ConfigControl) is a connection page of an S7 request device
// (iomaeh: load the device's connection, store it, read only, the address book name), as S5Connection is.
global using IPCSetupControl = iomaeh;
