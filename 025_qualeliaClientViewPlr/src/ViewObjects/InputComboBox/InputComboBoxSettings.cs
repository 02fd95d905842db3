using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects.InputComboBox
{
    /// <summary>Settings of the input combo box: the signal written to, the font and the items.</summary>
    public class InputComboBoxSettings : Settings
    {
        private string destinationSignal = string.Empty;
        private Font displayFont = new Font("Microsoft Sans Serif", 8.25f);
        private List<InputComboBoxItem> items = new List<InputComboBoxItem>();

        public string DestinationSignal
        {
            get { return destinationSignal; }
            set { destinationSignal = value ?? string.Empty; }
        }

        public Font DisplayFont
        {
            get { return displayFont; }
            set { displayFont = value; }
        }

        public List<InputComboBoxItem> Items
        {
            get { return items; }
            set { items = value ?? new List<InputComboBoxItem>(); }
        }

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit("DestinationSignal", ref destinationSignal);
            visitor.Visit("DisplayFont", ref displayFont);
            items = visitor.VisitList("Items", "Item", items);
        }
    }

    /// <summary>
    /// One entry of the list: the text shown (a user string) and the value written to the signal.
    /// DisplayText is the resolved text, set by the view when the list is filled.
    /// </summary>
    public class InputComboBoxItem : Settings
    {
        private UserString text = UserString.FromString(string.Empty);
        private string value = string.Empty;

        public UserString Text
        {
            get { return text; }
            set { text = value ?? UserString.FromString(string.Empty); }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value ?? string.Empty; }
        }

        /// <summary>The value as a number (invariant culture), NaN when it is not numeric.</summary>
        public float ValueAsFloat
        {
            get
            {
                float f;
                return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : float.NaN;
            }
        }

        public string DisplayText { get; set; }

        public override string ToString()
        {
            return DisplayText ?? text.Content;
        }

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit("Text", ref text);
            visitor.Visit("Value", ref value);
        }
    }
}
