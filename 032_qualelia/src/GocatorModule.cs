// The Gocator module page's (GocatorModuleControl) name for the Gocator module of the configuration: iocaaq (its
// sensors, X resolution, sensor lock and profile; ModuleType.Gocator).
global using GocatorModule = iocaaq;
