/*
 * The public Configure converts each static-or-signal input into its bracketed string form and
 * passes the new map to the subclass's Configure; CreateValues builds the parameter values for
 * position x.
 */
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
	public abstract class RepetitiveParameters
	{
		public Validation Configure(ProfileBase profile, Dictionary<string, StaticOrSignalValue> namesToValues, ISignalSearcher rawDataList)
		{
			Dictionary<string, StaticOrStringValue> nametovaluesWithBrackets = new Dictionary<string, StaticOrStringValue>();
			// Keys come from a dictionary, so Add meets no duplicates.
			foreach (KeyValuePair<string, StaticOrSignalValue> p in namesToValues)
			{
				nametovaluesWithBrackets.Add(p.Key, p.Value.ConvertToStaticOrStringValueWithBrackets());
			}
			return Configure(profile, nametovaluesWithBrackets, rawDataList);
		}

		public abstract Validation Configure(ProfileBase profile, Dictionary<string, StaticOrStringValue> namesToValues, ISignalSearcher rawDataList);

		public abstract RepetitiveParameterValues CreateValues(long x);
	}

    public abstract class RepetitiveParameterValues
    {
    }
}
