/// <summary>
/// The message state the I/O manager's pages share around a connection test: whether the configuration may be
/// validated (not while a test runs) and the error marks a passed test clears on the tested connection point.
/// </summary>
internal sealed class QualeliaMessageFormsCollection
{
    public static QualeliaMessageFormsCollection Instance { get; } = new QualeliaMessageFormsCollection();

    /// <summary>The configuration may be validated now.</summary>
    public bool ValidateTextBoxEnabled { get; private set; } = true;

    public void EnableValidateTextBox(bool enable)
    {
        ValidateTextBoxEnabled = enable;
    }

    /// <summary>The point's link works: its error mark from the last check is cleared.</summary>
    public void ClearError(iocarf point)
    {
        if (point != null)
            point.ClearError();
    }
}
