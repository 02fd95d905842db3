using System.Collections.Generic;
using qualelia.Expressions;

namespace cytaRio.Shared.Inspectra
{
  /// <summary>
  /// Whitelist of function and operator names that band and marker frequency expressions (center,
  /// delta) may use: arithmetic over constants and placeholders, no time functions, since a
  /// frequency is fixed for a whole spectrum.
  /// </summary>
  public class CBandsAndMarkersFunctions : IFilterFunctions
  {
    public static readonly CBandsAndMarkersFunctions Instance = new CBandsAndMarkersFunctions();

    private readonly HashSet<string> allowedFunctionNames = new HashSet<string>
    {
      "+", "-", "*", "/", "Min", "Max", "Min2", "Max2", "Pow", "Abs", "Sqrt",
      "Round", "Ceiling", "Floor", "Pi", "If", ">=", "<=", "<>", "<", ">", "=", "AND", "OR", "NOT", "True", "False"
    };

    /// <summary>Exact, case-sensitive match, as CCombinationFunctions does.</summary>
    public virtual bool IsAllowed(string functionName)
    {
      return functionName != null && allowedFunctionNames.Contains(functionName);
    }
  }
}
