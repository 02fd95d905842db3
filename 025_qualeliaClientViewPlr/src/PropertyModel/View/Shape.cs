/*
 * Translates a shape view's settings into thirteen editable properties covering outline, fill,
 * blinking, rotation and fill grade, and applies edited values back. Load and Save both obtain the
 * settings from BaseView.GetSettings cast to ShapeSettings. Save reads each value from a
 * PropertyCollection by the descriptor Load used, choosing the getter that matches the setting's
 * type.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
  using System.Collections.Generic;
  using qualelia.Client.View.Plr.ViewObjects.Shape;

  using qualelia.Client.View.Plr.PropertyModel.Core;
  using qualelia.Client.View.Plr.PropertyModel.Persisters;
  using qualelia.Client.View.Plr.ViewObjects.Shared;

  internal class Shape : IPropertyPersister
  {
    private readonly IView view;

    public Shape(IView view)
    {
      this.view = view;
    }
    public IList<Property> Load()
    {
      var settings = (ShapeSettings)((BaseView)view).GetSettings();

      return new List<Property>
      {
        Properties.LineWidth.Instantiate(settings.LineWidth),
        Properties.LineColor.Instantiate(settings.LineColor),
        Properties.BackColor.Instantiate(settings.BackColor),
        Properties.ShapeType.Instantiate(settings.ShapeType),
        Properties.CornerRadius.Instantiate(settings.CornerRadius),
        Properties.FillColor.Instantiate(settings.FillColor),
        Properties.BlinkColor.Instantiate(settings.BlinkColor),
        Properties.BlinkEnabled.Instantiate(settings.BlinkEnabled),
        Properties.BlinkMode.Instantiate(settings.BlinkMode),
        Properties.BlinkPeriod.Instantiate(settings.BlinkPeriod),
        Properties.Rotation.Instantiate(settings.Rotation),
        Properties.FillGrade.Instantiate(settings.FillGrade),
        Properties.FillGradeDirection.Instantiate(settings.FillGradeDirection)
      };
    }

    public void Save(IList<Property> values)
    {
      var settings = (ShapeSettings)((BaseView)view).GetSettings();

      var props = new PropertyCollection(values);

      settings.LineWidth = props.GetInt(Properties.LineWidth);
      settings.LineColor = props.GetColor(Properties.LineColor);
      settings.BackColor = props.GetColor(Properties.BackColor);
      // Enum-valued properties (ShapeType, BlinkMode, FillGradeDirection) come back untyped from
      // GetEnum and are cast to their concrete enum types.
      settings.ShapeType = (ShapeType)props.GetEnum(Properties.ShapeType);
      settings.CornerRadius = props.GetInt(Properties.CornerRadius);
      // Fill and blink colors are read with GetFillColor, while line and back colors use GetColor.
      settings.FillColor = props.GetFillColor(Properties.FillColor);
      settings.BlinkColor = props.GetFillColor(Properties.BlinkColor);
      settings.BlinkEnabled = props.GetBool(Properties.BlinkEnabled);
      settings.BlinkMode = (BlinkMode)props.GetEnum(Properties.BlinkMode);
      settings.BlinkPeriod = props.GetInt(Properties.BlinkPeriod);
      settings.Rotation = props.GetFloat(Properties.Rotation);
      // FillGrade is read through GetPercentage and Rotation through GetFloat, while widths,
      // radius and period use GetInt.
      settings.FillGrade = props.GetPercentage(Properties.FillGrade);
      settings.FillGradeDirection = (FillGradeDirection)props.GetEnum(Properties.FillGradeDirection);
    }
  }
}
