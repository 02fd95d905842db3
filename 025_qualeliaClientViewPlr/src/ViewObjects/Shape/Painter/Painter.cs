using System.Drawing;
using qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Painter
{
  /// <summary>
  /// Contract for drawing a shape; the region from GetRegion is used for hit testing, so it should
  /// match what Paint draws in the same rectangle.
  /// </summary>
  public interface Painter
  {
    /// <summary>
    /// Zeichnet die shape in das <paramref name="graphics"/> innerhalb des
    /// <paramref name="rectangle"/>s.
    /// </summary>
    void Paint(Graphics graphics, ShapeDescription.ShapeDescription shape, Rectangle rectangle);


    /// <summary>
    /// Gibt die Region der shape zurück (für Collision).
    /// </summary>
    Region GetRegion(ShapeDescription.ShapeDescription shape, Rectangle rectangle);
  }
}
