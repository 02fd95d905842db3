// The DP/L2B S7 request slave panel (DPL2BS7ReqDiagControl) names the DP request module (ModuleType.DeviceRequest,
// made as ioctb: BusNr, SlaveNr, its DP device IoEd) by this name.
global using DPL2BS7ReqCTB = ioctb;
