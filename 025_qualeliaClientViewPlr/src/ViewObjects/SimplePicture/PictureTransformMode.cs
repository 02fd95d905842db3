namespace qualelia.Client.View.Plr.ViewObjects.SimplePicture
{
  /// <summary>
  /// files is to control picture transformation mode for showing rotated pictures
  /// </summary>
  internal enum PictureTransformMode
  {
    /// <summary>
    /// None is explicitly zero, so a default-initialised value means no rotation or flip.
    /// </summary>
    None = 0,
    Rotate90,
    Rotate180,
    Rotate270,
    FlipHorz,
    FlipVert
  }
}
