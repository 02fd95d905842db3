/*
 * Parameter plumbing for cycle calculations. Configure ignores its inputs and returns a new
 * Validation, and CreateValues ignores x and returns a new empty CCycleParameterValues.
 */
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    public class CycleParameters : RepetitiveParameters
    {
        public override Validation Configure(ProfileBase profile, Dictionary<string, StaticOrStringValue> namesToValues, ISignalSearcher rawDataList)
        {
            return new Validation();
        }

        public override RepetitiveParameterValues CreateValues(long x)
        {
            return new CCycleParameterValues();
        }
    }

    public class CCycleParameterValues : RepetitiveParameterValues
    {
    }
}
