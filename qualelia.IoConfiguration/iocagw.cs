// Answer of the I/O manager's question whether to take over listed items (the command box's buttons, Yes first).
public enum iocagw
{
    Yes = 0,
    No = 1,
    Cancel = 2,
}
