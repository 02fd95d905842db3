/*
 * Holds one shared whitelist of function and operator names and answers whether a given name is on
 * it. The static constructor builds the single Instance and fills its list once, before first use.
 * IsAllowed then scans that list. CInspectraCombination.Compile hands Instance to the expression
 * compiler as its filter while a combination formula is compiled, so this list decides what
 * IsAllowed reports during that compilation.
 */
using System.Collections.Generic;
using qualelia.Expressions;

namespace cytaRio.Shared.Inspectra
{
  public class CCombinationFunctions : IFilterFunctions
  {
    protected List<string> AllowedFunctionNames;
    public static CCombinationFunctions Instance;

    /// <summary>
    /// Runs once per application domain before Instance is first read, so every caller sees the
    /// same filled list; this class never reassigns the list afterwards.
    /// </summary>
    static CCombinationFunctions()
    {
      Instance = new CCombinationFunctions();
      Instance.AllowedFunctionNames = new List<string>();

      Instance.AllowedFunctionNames.Add("Min");
      Instance.AllowedFunctionNames.Add("Max");
      Instance.AllowedFunctionNames.Add("+");
      Instance.AllowedFunctionNames.Add("-");
      Instance.AllowedFunctionNames.Add("/");
      Instance.AllowedFunctionNames.Add("*");
      Instance.AllowedFunctionNames.Add(">=");
      Instance.AllowedFunctionNames.Add("<=");
      Instance.AllowedFunctionNames.Add("<>");
      Instance.AllowedFunctionNames.Add("<");
      Instance.AllowedFunctionNames.Add(">");
      Instance.AllowedFunctionNames.Add("=");
      Instance.AllowedFunctionNames.Add("AND");
      Instance.AllowedFunctionNames.Add("OR");
      Instance.AllowedFunctionNames.Add("NOT");
      Instance.AllowedFunctionNames.Add("Min2");
      Instance.AllowedFunctionNames.Add("Max2");
      Instance.AllowedFunctionNames.Add("Min");
      Instance.AllowedFunctionNames.Add("Max");
      Instance.AllowedFunctionNames.Add("Pow");
      Instance.AllowedFunctionNames.Add("Abs");
      Instance.AllowedFunctionNames.Add("Sqrt");
      Instance.AllowedFunctionNames.Add("True");
      Instance.AllowedFunctionNames.Add("False");
      Instance.AllowedFunctionNames.Add("If");

      Instance.AllowedFunctionNames.Add("MaxInTime");
      Instance.AllowedFunctionNames.Add("MMax");
      Instance.AllowedFunctionNames.Add("MinInTime");
      Instance.AllowedFunctionNames.Add("MMin");
      Instance.AllowedFunctionNames.Add("AvgInTime");
      Instance.AllowedFunctionNames.Add("StdDevInTime");
      Instance.AllowedFunctionNames.Add("MAvg");
      Instance.AllowedFunctionNames.Add("Avg");
      Instance.AllowedFunctionNames.Add("Round");
      Instance.AllowedFunctionNames.Add("Ceiling");
      Instance.AllowedFunctionNames.Add("Floor");
      Instance.AllowedFunctionNames.Add("Sign");
      Instance.AllowedFunctionNames.Add("Pi");
    }
    #region IFilterFunctions Member

    /// <summary>
    /// Linear scan with ordinal, case-sensitive string equality: "AND" matches but "and" returns
    /// false, and a null or unlisted name also returns false because no entry equals it.
    /// </summary>
    public virtual bool IsAllowed(string functionName)
    {
      foreach (string s in AllowedFunctionNames)
      {
        if (s == functionName)
        {
          return true;
        }
      }
      return false;
    }

    #endregion
  }
}
