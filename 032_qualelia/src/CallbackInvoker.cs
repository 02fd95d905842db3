// The callback that hands the server's reports to a connection page on its own thread (iomaej), under the
// name the S7-200 PC/CP page (S7Ana200ConfigControl) uses (the S5 page calls it SyncHelper).
global using CallbackInvoker = iomaej;
