/*
 * Declares six enum constants, numbered 0 to 5 by declaration order, so reordering changes their
 * values.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription
{
  public enum ComputedValueName
  {
    FillGrade,
    LineWidth,
    LineColor,
    FillColorBlend,
    BlinkEnabled,
    Rotation
  }
}
