/*
 * Gives four device kinds the fixed numbers 0 to 3.
 */
namespace qualelia.Client.IoManager.Dpms
{
	internal enum DpDiagDeviceType
	{
		DP = 0,
		PN = 1,
		eCAT = 2,
		ENIP = 3,
	}
}
