// The PROFINET bus page (src/PNBusControl.cs) reads its texts as IocaExpertResources: the I/O manager's text lookup.
global using IocaExpertResources = ResourceHelper;
