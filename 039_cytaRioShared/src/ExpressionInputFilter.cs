/*
 * Set of flags telling which kinds of input an expression may use. All flags start off except
 * SignalsSupported, which starts on.
 */
namespace cytaRio.Shared
{
  public class ExpressionInputFilter
  {
    public ExpressionInputFilter() {}

    public bool PlaceholdersSupported = false;

    public bool TechnoStringsSupported = false;

    public bool SpecialPlaceholdersSupported = false;

    public bool CenterDeltaPlaceholdersSupported = false;

    public bool ResultPlaceholdersSupported = false;

    /// <summary>
    /// Write-only. It sets the four placeholder flags and leaves TechnoStrings and signals
    /// unchanged.
    /// </summary>
    public bool AllPlaceholders
    {
      set
      {
        this.PlaceholdersSupported = value;
        this.SpecialPlaceholdersSupported = value;
        this.CenterDeltaPlaceholdersSupported = value;
        this.ResultPlaceholdersSupported = value;
      }
    }

    /// <summary>
    /// Turns every placeholder kind on and turns both signals and TechnoStrings off.
    /// </summary>
    public void ConfigureOnlyPlaceholders()
    {
      this.AllPlaceholders = true;
      this.SignalsSupported = false;
      this.TechnoStringsSupported = false;
    }

    public bool SignalsSupported = true;
  }
}
