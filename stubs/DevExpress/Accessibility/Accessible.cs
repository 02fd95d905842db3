// Stand-in for DevExpress.Accessibility: the accessible objects editors register with; own code written from the callers.
using System.Windows.Forms;

namespace DevExpress.Accessibility
{
    public class TextEditAccessible : Control.ControlAccessibleObject
    {
        public TextEditAccessible(Control edit) : base(edit) { }
        public override AccessibleRole Role => AccessibleRole.Text;
        public override string Value { get => Owner.Text; set => Owner.Text = value; }
    }
    public class ButtonEditAccessible : TextEditAccessible
    {
        public ButtonEditAccessible(Control edit) : base(edit) { }
        public override AccessibleRole Role => AccessibleRole.ComboBox;
    }
    public class PopupEditAccessible : ButtonEditAccessible
    {
        public PopupEditAccessible(Control edit) : base(edit) { }
        public override AccessibleRole Role => AccessibleRole.DropList;
    }
}
