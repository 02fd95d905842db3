/*
 * Pairs a placeholder name with a value that may be fixed text or come from a channel, and stores
 * both in XML. Mode is derived on each read from whether the value has a channel id. LoadFromXml
 * and SaveToXml handle the name first and then let the value object read or write its own elements
 * from the same node.
 */
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    internal class PlaceholderItem
    {
        private DynValueTextSettings customValue;

        public string Placeholder { get; set; }

        public DynValueTextSettings Value
        {
            get => this.customValue;
            set => this.customValue = value;
        }

        public PlaceholderMode Mode
        {
            // Computed on every read, so it follows later changes to the value's channel id; empty
            // or null means Static.
            get => !string.IsNullOrEmpty(this.customValue.ChannelId) ? PlaceholderMode.Dynamic : PlaceholderMode.Static;
        }

        public PlaceholderItem()
            : this(string.Empty, (DynValueTextSettings) null)
        {
        }

        public PlaceholderItem(string placeholder)
            : this(placeholder, (DynValueTextSettings) null)
        {
        }

        public PlaceholderItem(string placeholder, DynValueTextSettings customValue)
        {
            this.Placeholder = placeholder;
            // A null value becomes an empty-text settings object, so Value and Mode never see null
            // from the constructors.
            this.Value = customValue ?? new DynValueTextSettings(string.Empty);
        }

        public PlaceholderItem(PlaceholderItem placeholderItem)
        {
            this.Placeholder = placeholderItem.Placeholder;
            // The copy shares the same value object with the source item.
            this.Value = placeholderItem.Value;
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            // The current name is the fallback when the XML has no Placeholder element.
            this.Placeholder = XmlHelper.LoadElementString(xmlIn, nameof (Placeholder), this.Placeholder);
            this.Value.LoadFromXml(xmlIn);
        }

        public void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, nameof (Placeholder), this.Placeholder);
            this.Value.SaveToXml(xmlOut);
        }
    }
}
