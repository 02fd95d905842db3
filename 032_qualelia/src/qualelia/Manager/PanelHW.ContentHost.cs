using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace qualelia.Manager
{
    // The hardware view's panel is the content host (iomig) of the main window, and the window's
    // active view (iomid): storing the view's edits (iomay) stores those of the page it shows.
    internal partial class PanelHW : iomig, iomid
    {
        Control iomig.ioof() => ActivePanelControl();

        void iomid.iomax(object data, object context) => SetObject(data, context);

        void iomid.iomay()
        {
            TakeTypedNumbers(ActivePanelControl());
            ApplyChangesToObject();
        }

        static readonly MethodInfo validateEditText = typeof(UpDownBase).GetMethod("ValidateEditText", BindingFlags.Instance | BindingFlags.NonPublic);

        // Under Mono a number box whose text was last set to the text it already showed keeps its Value through the
        // next typed edit; each box of the page whose text is not the one it shows for its Value takes that text (its own
        // ValidateEditText) before the page is written back.
        static void TakeTypedNumbers(Control parent)
        {
            if (parent == null)
                return;
            foreach (Control control in parent.Controls)
            {
                if (control is NumericUpDown box && (box.Hexadecimal ? ((long)box.Value).ToString("X", CultureInfo.CurrentCulture)
                        : box.Value.ToString((box.ThousandsSeparator ? "N" : "F") + box.DecimalPlaces, CultureInfo.CurrentCulture)) != box.Text)
                    validateEditText.Invoke(box, null);
                TakeTypedNumbers(control);
            }
        }
    }
}
