/// <summary>
/// A link of a board that carries a programming button (PGB): while the board page builds its diagnose
/// requests, DiagIsRequesting is set.
/// </summary>
public class Button_PGB : iocals
{
    public bool DiagIsRequesting { get; set; }
}
