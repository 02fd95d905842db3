/*
 * Makes PNDiagControl hand out a PNDiagSniffer2Control when an empty sniffer diagnostic is
 * requested, and leaves every other request to the base implementation.
 */
using System.Resources;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Client
{
	class PNDiagMasterControl : PNDiagControl
	{
		public PNDiagMasterControl() 
		{
		}

		protected override IDiagnoseControl CreateEmptyDiag(bool sniffer)
		{
			if (sniffer)
				return new PNDiagSniffer2Control();
			else
				return base.CreateEmptyDiag(sniffer);
		}
	}
}
