// Signal panel of a TCP/IP module with Dgm512 signals (cached as "TcpIpDig512ModuleControl"): the plain
// TCP/IP panel whose digital grid is replaced by the Dig512 grid, SMRsiModuleControl.
global using iomln = qualelia.Client.IoManager.SMRsiModuleControl;
