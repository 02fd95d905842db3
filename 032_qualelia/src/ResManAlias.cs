// The name the archiver level tree and the EtherCAT telegram page call the I/O manager's text and image lookup by.
global using ResMan = ResourceHelper;
