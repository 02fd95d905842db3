using qualelia.Utility;

/// <summary>
/// The comment settings of the X-Pact module page, kept in the profile: ioca, the signals' comments
/// are updated from the variables; iocb, the variable's comment is taken as the signal's name (the
/// page's drop reads the same profile value).
/// </summary>
internal class XPAdvCommentSettings
{
    public bool ioca
    {
        get { return Profiler.ReadProfileBool("XPAdvConfig", "UpdateComments", false); }
        set { Profiler.WriteProfileBool("XPAdvConfig", "UpdateComments", value); }
    }

    public bool iocb
    {
        get { return Profiler.ReadProfileBool("XPAdvConfig", "UseComment", false); }
        set { Profiler.WriteProfileBool("XPAdvConfig", "UseComment", value); }
    }
}
