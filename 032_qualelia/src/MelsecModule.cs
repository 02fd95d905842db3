global using MelsecModule = iocakb;
global using StatusTextBox = iomaq;
