/*
 * Shows one of three states through the text box's back colour. Setting State or any of the three
 * colours stores the value and calls ShowState, which recomputes BackColor, so every change shows
 * at once.
 */
using System.Drawing;
using System.Windows.Forms;

namespace qualelia
{
    /// <summary>A read-only text box of the PcLink page that shows a state by its back colour: online, faulty (KO) or unknown.</summary>
    public class StatusTextBox : TextBox
    {
        public enum E_STATE
        {
            UKNOWN,
            ONLINE,
            KO,
        }

        /// <summary>
        /// Starts as UKNOWN, but BackColor stays the TextBox default until State or a colour is
        /// first set.
        /// </summary>
        private E_STATE state;
        private Color onlineColor = Color.LimeGreen;
        private Color koColor = Color.Red;
        private Color unknownColor = SystemColors.Control;

        public E_STATE State
        {
            get { return state; }
            set { state = value; ShowState(); }
        }

        public Color OnlineColor
        {
            get { return onlineColor; }
            set { onlineColor = value; ShowState(); }
        }

        public Color KoColor
        {
            get { return koColor; }
            set { koColor = value; ShowState(); }
        }

        public Color UnknownColor
        {
            get { return unknownColor; }
            set { unknownColor = value; ShowState(); }
        }

        private void ShowState()
        {
            // Any value other than ONLINE or KO, including UKNOWN or a cast integer, gets
            // unknownColor; for example, KO with the default colours gives Red.
            BackColor = state == E_STATE.ONLINE ? onlineColor : state == E_STATE.KO ? koColor : unknownColor;
        }
    }
}
