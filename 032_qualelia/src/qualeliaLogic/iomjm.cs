/*
 * Toggles a NumericUpDown's read-only state; an Increment of 0 also stops the arrow buttons
 * changing the value.
 */
namespace qualeliaLogic
{
    public static class iomjm
    {
        public static void ioma(this System.Windows.Forms.NumericUpDown upDown,bool readOnly,int step=1)
        {
            upDown.Increment = readOnly ? 0:1;
            upDown.ReadOnly = readOnly;
        }
    }
}
