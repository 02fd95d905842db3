/*
 * Pairs a placeholder name with text settings for its value and reports the mode as Dynamic when
 * those settings carry a channel id, otherwise Static. The constructors replace a null settings
 * argument with new settings built from an empty string, and the copy constructor clones the
 * source's settings. XML loading and saving both handle the Placeholder element first and then
 * hand the same node or writer to the settings.
 */
using System;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton {
  internal class PlaceholderItem {
    public String Placeholder { get; set; }

    private DynValueTextSettings customValue;
    public DynValueTextSettings Value { 
      get { return customValue; } 
      set { customValue = value; } 
    }

    public PlaceholderMode Mode { 
      get {
        // Reads customValue directly, so this throws if Value has since been set to null.
        if (!String.IsNullOrEmpty(this.customValue.ChannelId))
          return PlaceholderMode.Dynamic;
        else
          return PlaceholderMode.Static;
      }
    }



    #region Construction
    public PlaceholderItem() : this(String.Empty, null) { }
    public PlaceholderItem(String placeholder) : this(placeholder, null) { }
    public PlaceholderItem(String placeholder, DynValueTextSettings customValue) {
      Placeholder = placeholder;
      Value = customValue ?? new DynValueTextSettings(String.Empty);
    }
    /// <summary>
    /// Takes a copy of the source's Value, so later edits or LoadFromXml on either item leave the
    /// other as it is.
    /// </summary>
    public PlaceholderItem(PlaceholderItem placeholderItem) {
      Placeholder = placeholderItem.Placeholder;
      Value = placeholderItem.Value.Clone();
    }
    #endregion Construction



    #region Methods
    public void LoadFromXml(XmlNode xmlIn) {
      Placeholder = XmlHelper.LoadElementString(xmlIn, "Placeholder", Placeholder);
      // The settings read from the same node as the Placeholder element, not from a child, so both
      // sit at one level.
      Value.LoadFromXml(xmlIn);
    }

    public void SaveToXml(XmlWriter xmlOut) {
      XmlHelper.AddElement(xmlOut, "Placeholder", Placeholder);
      // Writes in the same order and at the same level that LoadFromXml reads.
      Value.SaveToXml(xmlOut);
    }
    #endregion Methods
  }
}
