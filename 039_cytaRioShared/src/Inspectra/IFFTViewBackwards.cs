/*
 * Lets a caller read the list of profile-and-input sets, with the main one handed back through an
 * out parameter, and then write an updated list back.
 */
using System.Collections.Generic;
using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
    public interface IFFTViewBackwards
    {
        List<SpectrumProfileAndInputs> GetProfileAndInputs(out SpectrumProfileAndInputs mainProfileAndInputs);
        void UpdateProfileAndInputs(List<SpectrumProfileAndInputs> profileAndInputs);
    }
}
