/// <summary>Handles a change of a signal's property in a signal grid (z.PropertyValueChanged).</summary>
public delegate void GridPropertyValueChangedEventHandler(object sender, GridPropertyValueChangedEventArgs e);
