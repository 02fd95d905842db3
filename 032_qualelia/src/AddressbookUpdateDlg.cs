// The download dialog of the B&R address books (TextCreator/PviAdressbookServer.cs) is the I/O manager's server file download iomb.
global using AddressbookUpdateDlg = iomb;
