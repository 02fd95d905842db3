// The EtherCAT telegram page (EthercatTelegramControl) names the telegram view and its detail-panel interface
// by readable names: the view is iomaix, the interface of its detail panels is iomaiv.
global using EthercatSystemPageControl = qualelia.Client.iomaix;
global using ITelegramControl = iomaiv;
