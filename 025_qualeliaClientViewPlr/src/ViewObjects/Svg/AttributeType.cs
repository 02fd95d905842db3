namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
  /// <summary>
  /// Type of an animatable vector-graphic attribute: a floating-point parameter or a color.
  /// </summary>
  public enum AttributeType
  {
    /// <summary>
    /// Gleitkomma-Parameter
    /// </summary>
    Float,

    /// <summary>
    /// Farbe
    /// </summary>
    Color
  }
}
