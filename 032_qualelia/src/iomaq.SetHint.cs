// The status box (HistoryBox) as the redundant S7 connection page sets its hints: the text shown for a
// message kind (ioma(kind, message)).
public partial class iomaq
{
    public void SetHint(int kind, string message) => ioma(kind, message);
}
