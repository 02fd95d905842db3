namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton.Switch
{
  /// <summary>
  /// Possible states of the switch in the ToggleButton ViewObject.
  /// </summary>
  internal enum SwitchState
  {
    /// <summary>
    /// Handle is to the left and the control is enabled.
    /// </summary>
    On, 
    
    /// <summary>
    /// Handle is to the right and the control is enabled.
    /// </summary>
    Off,

    /// <summary>
    /// Handle is to the left and the control is disabled.
    /// </summary>
    DisabledOn,

    /// <summary>
    /// Handle is to the right and the control is disabled.
    /// </summary>
    DisabledOff
  };
}
