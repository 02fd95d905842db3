/*
 * Four shape kinds numbered 0 to 3; Rectangle, as 0, is the default value.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
  public enum ShapeType
  {
    Rectangle,
    Line,
    Ellipse,
    Polygon
  }
}
