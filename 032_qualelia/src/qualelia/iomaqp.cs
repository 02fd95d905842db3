/*
 * Builds a diagnose request for a device's linked module and maps each response onto the first
 * link's signal lists iocag and iocah. iomar runs first: it records the linked module's type in
 * linkedModuleType and queues one request, or queues nothing when no iocij device with a linked
 * module is present. iomac then reads that stored type, so a response is interpreted against the
 * module type seen at the last request. A recognised response fills the signal slots by fixed
 * index, and any other non-empty response sets every slot to NaN. A LinkedModule property edit
 * triggers ioml before the base handling.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using qualelia;
using qualelia.IoConfiguration;


namespace qualelia
{	
	internal class iomaqp : iomalk
	{	
		/// <summary>
		/// Stays 0 until iomar finds a linked module type; iomac compares it against three module
		/// types to decide whether slots 16 to 24 are written.
		/// </summary>
		protected ModuleType linkedModuleType = 0;
		
		#region Overrides

		/// <summary>
		/// Create a new instance of iomaqp
		/// </summary>
		public iomaqp()
		{
		}
		
		protected override void iomae(object sender, PropertyValueChangedEventArgs eventArgs)
		{
			// Only a LinkedModule edit runs ioml; every edit, including that one, then goes
			// through the base handler.
			if(eventArgs.ChangedItem.PropertyDescriptor.Name == "LinkedModule")
				ioml();
			base.iomae(sender, eventArgs);
		}

		/// <summary>
		/// Send diagnose requests when this device is online.
		/// </summary>
		protected override void iomar(IDiagnoseProvider diagnoseProvider, List<qualelia.DiagnoseRequest> diagnoseRequests, ref int position)
		{
			iocij dev = iomcz as iocij;
			// A device of another type, or a LinkedModuleNr of -1, adds no request, so no response
			// arrives and the signals keep their old values.
			if(dev == null || dev.LinkedModuleNr == -1)
				return;
			
			// When iocc or the module lookup yields null, the type falls back to 0, which matches
			// none of the three types checked in iomac.
			linkedModuleType = dev.iocc?.ioca(dev.LinkedModuleNr)?.iojn ?? 0;

			DiagnoseRequest dr = new DiagnoseRequest();
			dr.RequestType = DiagnoseRequestType.eLinkedModuleDataRequest;
			dr.Size = 1;
			dr.Id = (int)iocbbk.ioca(PcInterfaceType.iNet, 0);
			// The request reads a size of 1 at the linked module's number, using the id that
			// iocbbk.ioca returns for iNet interface index 0.
			dr.Offset = dev.LinkedModuleNr;
			diagnoseRequests.Add(dr);
		}
		/// <summary>
		/// Implementation of IDiagnose2
		/// </summary>
		/// <param name="request">Request id. Same as the id passed to the appropriate diagnoseRequests wrapper</param>
		///<param name="response">Size of response. Needed to recognize resulting value.</param>
		///<param name="value">The object resulting from the pda</param>
		public override void iomac(string request, int response,  object[] value)
		{
			// A null or empty response returns before iomaj, so nothing is refreshed.
			if (value == null || value.Length == 0) return;

			if (value[0] is qualelia.IoConfiguration.qualeliaNetE.QualeliaNetE_DeviceDiag diag)
			{
				// Slot indices are fixed, with input and output values alternating through slot
				// 10, so reordering the signal list means changing these indices; a missing
				// connection writes 0 rather than NaN.
				iomcz.Links[0].iocag[0].CurrentValue = (double) (ulong) (diag.InputConnection?.MsgCounter ?? 0);
				iomcz.Links[0].iocag[1].CurrentValue = (double) (ulong) (diag.OutputConnection?.MsgCounter ?? 0);
				iomcz.Links[0].iocag[2].CurrentValue = (double) (ulong) (diag.InputConnection?.MsgCounterSinceConn ?? 0);
				iomcz.Links[0].iocag[3].CurrentValue = (double) (ulong) (diag.OutputConnection?.MsgCounterSinceConn ?? 0);
				iomcz.Links[0].iocag[4].CurrentValue = (double) (uint) (diag.InputConnection?.ConnectionTries ?? 0);
				iomcz.Links[0].iocag[5].CurrentValue = (double) (uint) (diag.OutputConnection?.ConnectionTries ?? 0);
				iomcz.Links[0].iocag[6].CurrentValue = (double) (uint) (diag.InputConnection?.ConnectionOk ?? 0);
				iomcz.Links[0].iocag[7].CurrentValue = (double) (uint) (diag.OutputConnection?.ConnectionOk ?? 0);
				iomcz.Links[0].iocag[8].CurrentValue = (double) (uint) (diag.InputConnection?.Disconnects ?? 0);
				iomcz.Links[0].iocag[9].CurrentValue = (double) (uint) (diag.OutputConnection?.Disconnects ?? 0);
				iomcz.Links[0].iocag[10].CurrentValue = (double) (uint) (diag.InputConnection?.Retransmissions ?? 0);
				iomcz.Links[0].iocag[11].CurrentValue = (double) (uint) (diag.InputConnection?.Phase ?? 0);
				iomcz.Links[0].iocag[12].CurrentValue = (double) (uint) (diag.OutputConnection?.Phase ?? 0);
				iomcz.Links[0].iocag[13].CurrentValue = diag.InputConnection?.ReactionTimeAct ?? 0;
				iomcz.Links[0].iocag[14].CurrentValue = diag.InputConnection?.TimeOffsetAct ?? 0;
				iomcz.Links[0].iocag[15].CurrentValue = (double) (uint) (diag.InputConnection?.LostImages ?? 0);
				// For other module types, slots 16 to 24 are not written here and keep whatever
				// they held before, such as NaN from an earlier unrecognised response.
				if (linkedModuleType == ModuleType.iNetEModuleOut || linkedModuleType == ModuleType.iNetELan9252IoModule || linkedModuleType == ModuleType.iNetEModuleOut2)
				{
					iomcz.Links[0].iocag[16].CurrentValue = (double) (uint) (diag.InputConnection?.AsyncRecDuplicateImg ?? 0);
					iomcz.Links[0].iocag[17].CurrentValue = (double) (uint) (diag.InputConnection?.AsyncRecSkipImg ?? 0);
					iomcz.Links[0].iocag[18].CurrentValue = (double) (diag.InputConnection?.DriftCalc.ClockDriftPPB ?? 0);
					iomcz.Links[0].iocag[19].CurrentValue = (double) (diag.InputConnection?.DriftCalc.DeviationAvg ?? 0);
					iomcz.Links[0].iocag[20].CurrentValue = (double) (diag.InputConnection?.DriftCalc.PIOutput ?? 0);
					iomcz.Links[0].iocag[21].CurrentValue = (double) (uint) (diag.InputConnection?.DriftCalc.PILimitCounter ?? 0);
					iomcz.Links[0].iocag[22].CurrentValue = diag.InputConnection?.DriftTimeDiffSender ?? 0;
					iomcz.Links[0].iocag[23].CurrentValue = diag.InputConnection?.DriftTimeDiffCalc ?? 0;
					iomcz.Links[0].iocag[24].CurrentValue = (double) (uint) (diag.InputConnection?.LastImg.MaskedFrameCounter ?? 0);
				}
				// Flags become 1 or 0, and a missing connection counts as 0.
				iomcz.Links[0].iocah[0].CurrentValue = (diag.InputConnection?.Synchronizing ?? false) ? 1 : 0;
				iomcz.Links[0].iocah[1].CurrentValue = (diag.InputConnection?.Connected ?? false) ? 1 : 0;
				iomcz.Links[0].iocah[2].CurrentValue = (diag.OutputConnection?.Connected ?? false) ? 1 : 0;
			} else {
				// Any other response type marks every slot of both lists NaN, including slots 16
				// to 24.
				foreach (var signal in iomcz.Links[0].iocag) signal.CurrentValue = double.NaN;
				foreach (var signal in iomcz.Links[0].iocah) signal.CurrentValue = double.NaN;
			}

			// Every non-empty response reaches iomaj unless the control is already being disposed.
			if (!Disposing) iomaj();
		}
		#endregion	 
	}
}
