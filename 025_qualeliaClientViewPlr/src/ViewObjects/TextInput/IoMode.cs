namespace qualelia.Client.View.Plr.ViewObjects.TextInput
{
  /// <summary>
  /// Enumerates the possible modes of IO display switching state.
  /// </summary>
  internal enum IoMode
  {
    /// <summary>
    /// Only I desired value is shown.
    /// </summary>
    I,

    /// <summary>
    /// I and IO values are shown and they are equal.
    /// </summary>
    IO_Equal,

    /// <summary>
    /// I and IO values are shown and they are different.
    /// </summary>
    IO_Different
  };
}
