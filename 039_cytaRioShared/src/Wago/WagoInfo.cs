/*
 * Describes one module by number and name. For each of three phase power inputs, records which
 * signal number carries each power value, so that signal ids of the form module:signal can be
 * built.
 */
using System;
using cytaRio.Shared.PQU;

namespace cytaRio.Shared.Wago
{
	[Serializable]
    public class WagoInfo
    {
		public int ModuleNr;
        public string Name;
		public WagoFunctionInfo WagoFunctionInfo;

		/// <summary>
		/// Module number -1 marks an unset module; ids built before it is set read like [-1:10].
		/// </summary>
		public WagoInfo()
        {
			this.ModuleNr = -1;
            this.Name = string.Empty;
			this.WagoFunctionInfo = new WagoFunctionInfo(this);
        }
	}

	[Serializable]
	public class WagoFunctionInfo
	{
		private static int NrValues = 3;

        WagoInfo wagoInfo;

		/// <summary>
		/// Holds one PowerSignalNrs per phase input, indexed 0 to 2 by GetIndex.
		/// </summary>
		PowerSignalNrs[] SignalNrs = new PowerSignalNrs[NrValues];

		public WagoFunctionInfo(WagoInfo wagoInfo)
        {
            this.wagoInfo = wagoInfo;

            for (int powerInput = 0; powerInput < NrValues; powerInput++)
				SignalNrs[powerInput] = new PowerSignalNrs();
		}

		
		/// <summary>
		/// PhasePower1 to PhasePower3 map to 0, 1 and 2; every other input maps to -1, which the
		/// callers treat as not available.
		/// </summary>
		private int GetIndex(PQUInput input)
		{
			if (input == PQUInput.PhasePower1)
				return 0;
			if (input == PQUInput.PhasePower2)
				return 1;
			if (input == PQUInput.PhasePower3)
				return 2;
			return -1;
		}

		public bool IsAvailable(PowerValue powerValue, PQUInput input)
		{
			int powerInput = GetIndex(input);
			if (powerInput < 0)
				return false;

			// A negative signal number means the value has no signal.
			return (SignalNrs[powerInput].GetSignalNr(powerValue) >= 0);
		}

		public int GetSignalNr(PowerValue powerValue, PQUInput input)
		{
			int powerInput = GetIndex(input);
			if (powerInput < 0)
				return -1;

			return SignalNrs[powerInput].GetSignalNr(powerValue);
		}

		///<summary>
		/// Return the id of a value as it is stored in the signal manager, ex "[21:10]",
		/// where 21=this.wagoInfo.ModuleNr and 10 is the signal number of the given power value.
		/// If the value is not available, returns string.empty.
		///</summary>
		public string GetId(PowerValue powerValue, PQUInput input)
		{
			int signalNr = GetSignalNr(powerValue, input);
			if (signalNr < 0)
				return String.Empty;

			// The module number is read at call time, so later changes to it change the ids
			// returned.
			int moduleNr = this.wagoInfo.ModuleNr;

			return "[" + moduleNr + ":" + signalNr + "]";
		}

        /// <summary>
        /// Inputs other than the three phases are ignored without error.
        /// </summary>
        public void SetInput(PQUInput pquInput, PowerValue powerValue, int signalNr)
        {
			int inputNr = GetIndex(pquInput);
			if (inputNr < 0 || inputNr >= NrValues)
				return;

            SignalNrs[inputNr].SetSignalNr(powerValue, signalNr);
		}
	}
}
