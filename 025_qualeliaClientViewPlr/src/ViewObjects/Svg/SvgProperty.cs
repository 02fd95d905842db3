/*
 * Four property keys numbered 0 to 3; ScaleX, as 0, is the default value.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
  public enum SvgProperty
  {
    ScaleX,
    ScaleY,
    Rotate,
    Fill
  }
}
