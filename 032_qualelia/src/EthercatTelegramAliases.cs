// The EtherCAT telegram page (EthercatTelegramControl) names the telegram view by a readable name: the view is iomaix.
global using EthercatSystemPageControl = qualelia.Client.iomaix;
