/*
 * Lets a generator report named, sized phases and progress within each.
 */
namespace qualelia.Client.XPactAdb
{
	internal interface IXPAdvProgressReporter
	{
		void StartPhase(string phase, int phaseSize);
		void UpdateProgress(int progress);
	}
}
