/*
 * Groups an id, data and advance ids and a spectrum profile.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    public class SpectrumProfileAndInputs
    {
		public Guid Id;

		public string DataId;
		public string AdvanceId;

		public InspectraSpectrumProfile Profile;
    }
}
