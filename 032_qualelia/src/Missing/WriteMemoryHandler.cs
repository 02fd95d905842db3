// WriteMemoryHandler is the readable name of the hex view's write handler iomae (address, bytes).
global using WriteMemoryHandler = iomae;
