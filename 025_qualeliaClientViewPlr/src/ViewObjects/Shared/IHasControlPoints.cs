/*
 * Contract for objects with a settable control point array and a change event.
 */
using System;

namespace qualelia.Client.View.Plr.ViewObjects.Shared {
  public interface IHasControlPoints {
    ControlPoint[] ControlPoints { get; set; }
    event EventHandler ControlPointsChanged;
  }
}
