/// <summary>
/// Service commands of the tray menu and of the relaunch switches. Values of 10 and above stop
/// the service on the way and are confirmed by the user first.
/// </summary>
internal enum staar
{
	staa = 0,   // start
	stab = 1,   // change port
	stac = 2,   // change language
	stad = 10,  // stop
	stae = 11,  // restart
	staf = 3,   // automatic start
	stag = 4,   // manual start
	stah = 12,  // stop, change port, start
	stai = 13   // stop, change language, start
}
