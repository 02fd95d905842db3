/*
 * Stores whether the marker mode is on and which tick index the marker sits at, with cloning and
 * an XML round trip under a Marker element.
 */
namespace FlexibleDiagram
{
  // settings of the marker

  class MarkerSettings
  {
    bool bEnabled; // user has enabled this mode
    
    int markerTickIndex;

    #region properties

    public bool Enabled
    {
      set { bEnabled = value; }
      get { return bEnabled; }
    }

    public int MarkerTickIndex
    {
      set { markerTickIndex = value; }
      get { return markerTickIndex; }
    }

    /// <summary>
    /// Mirrors Enabled: the grid is shown exactly when the mode is on.
    /// </summary>
    public bool ShowMarkerGrid
    {
      get { return bEnabled; }
    }

    #endregion

    public MarkerSettings()
    {
      // Starts disabled at tick 0; LoadFromRegistry has an empty body, so these defaults stand.
      bEnabled = false;
      markerTickIndex = 0;
      LoadFromRegistry();
    }

    public MarkerSettings Clone()
    {
      MarkerSettings c = new MarkerSettings();
      c.Enabled = this.Enabled;
      c.MarkerTickIndex = this.MarkerTickIndex;
      return c;
    }

    public void SaveToRegistry()
    {
    }

    private void LoadFromRegistry()
    {
    }

    /// <summary>
    /// Takes the parent node and reads its Marker child; if that child or one of its elements is
    /// missing, the constructor's default is kept for that value.
    /// </summary>
    public static MarkerSettings LoadFromXml(System.Xml.XmlNode node)
    {
      MarkerSettings s = new MarkerSettings();

      node = node["Marker"];

      if (node != null)
      {
        s.Enabled = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "Enabled", s.Enabled);
        s.MarkerTickIndex = qualelia.View.Utility.XmlHelper.LoadElementInt(node, "MarkerTickIndex", s.MarkerTickIndex);
      }

      return s;
    }

    /// <summary>
    /// Writes the same element names LoadFromXml reads, so saved settings load back unchanged.
    /// </summary>
    public void SaveToXml(System.Xml.XmlTextWriter xmlOut)
    {
      xmlOut.WriteStartElement("Marker");
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "Enabled", this.Enabled);
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "MarkerTickIndex", this.MarkerTickIndex);
      xmlOut.WriteEndElement();
    }
  }
}
