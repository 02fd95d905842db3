using DevExpress.XtraEditors.Drawing;

/// <summary>
/// Painter of the "StaticOrSignalEdit" editor (iomaqb/iomaqd) while it is closed: the text of the
/// fixed value or of the picked signal with the drop-down button, drawn like a button edit.
/// </summary>
public class iomaqe : ButtonEditPainter
{
}
