/*
 * Holds one address placeholder, a number paired with a signal id, and supports copying,
 * field-by-field comparison and an XML round-trip as a Placeholder element with Nr and SignalId
 * children.
 */
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.Views.WebBrowser
{
    public class AddressPlaceholder
    {
        public int nr;
        public string signalId;

        /// <summary>
        /// A new placeholder has Nr -1 and an empty SignalId. LoadFromXml falls back to the same
        /// values when an element is missing.
        /// </summary>
        public AddressPlaceholder()
        {
            this.nr = -1;
            this.signalId = string.Empty;
        }

        public int Nr
        {
            get { return nr; }
            set { nr = value; }
        }

        public string SignalId
        {
            get { return signalId; }
            set { signalId = value; }
        }

        public AddressPlaceholder Clone()
        {
            return new AddressPlaceholder
            {
                Nr = Nr,
                SignalId = SignalId
            };
        }

        /// <summary>
        /// Compares values without overriding Equals. The other placeholder must not be null,
        /// because its members are read directly.
        /// </summary>
        public bool EqualsNotOverride(AddressPlaceholder other)
        {
            if (other.Nr != this.Nr)
                return false;
            if (other.SignalId != this.SignalId)
                return false;

            return true;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Placeholder");
            {
                XmlHelper.AddElement(xmlOut, "Nr", nr);
                XmlHelper.AddElement(xmlOut, "SignalId", signalId);
            } 
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Reads the Nr and SignalId children of n, which is the element that SaveToXml writes.
        /// </summary>
        public static AddressPlaceholder LoadFromXml(XmlNode n)
        {
            return new AddressPlaceholder
            {
                Nr = XmlHelper.LoadElementInt(n, "Nr", -1),
                SignalId = XmlHelper.LoadElementString(n, "SignalId", string.Empty)
            };
        }
    }
}
