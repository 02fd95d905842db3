using System;

/// <summary>The end of a page's diagnose command: ReportCompleted tells the listeners (Completed) whether it succeeded.</summary>
internal class DiagnosticHelper
{
    public static DiagnosticHelper Instance { get; } = new DiagnosticHelper();

    public event EventHandler<bool> Completed;

    public void ReportCompleted(bool success)
    {
        Completed?.Invoke(this, success);
    }
}
