/*
 * Three notation choices numbered 0 to 2; Auto, as 0, is the default value.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Slider
{
  public enum Notation
  {
    Auto,
    Standard,
    Scientific
  }
}
