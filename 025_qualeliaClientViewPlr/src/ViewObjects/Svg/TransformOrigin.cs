/*
 * Six origin choices numbered 0 to 5; LeftTop, as 0, is the default value.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
  public enum TransformOrigin
  {
    LeftTop,
    LeftBottom,
    RightBottom,
    RightTop,
    Center,
    Custom,
  }
}
