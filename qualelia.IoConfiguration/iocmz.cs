// How a signal's name or comment is made from an S7 address book entry.
public enum iocmz
{
    Clear = 0,
    DBComment = 1,
    DoNotChange = 2,
    S7Comment = 3,
    S7Operand = 4,
    S7Symbol = 5,
}
