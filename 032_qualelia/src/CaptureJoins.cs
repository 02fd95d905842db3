// The capture module's settings as the capture properties panel names them: the module (iocach) with
// its server address, and what it records (iocaci).
global using PluginCaptureGeneral = iocach;
global using CaptureParameters = iocaci;
