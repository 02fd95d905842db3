// Names the time sync panel (cytaRio/TimeSyncControl.cs) gives to what the tree holds: the qualelia
// clock module is a module (iocalv) of kind ModuleType.QualeliaClock; the FOB-D card's connection
// points (iocarf, iocarg.Interfaces) are the Ethernet devices the clock's link can be mapped to, and
// the tree groups the panel scrolls to; a page that asks for and shows diagnose answers to check the
// configured clock is a diagnose receiver (iomih).
global using ClockModule = iocalv;
global using EthernetDevice = iocarf;
global using IoGroup = iocarf;
global using IConfigCheck = iomih;
