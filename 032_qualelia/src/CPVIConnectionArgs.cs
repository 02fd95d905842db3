using System;
using qualelia.IoConfiguration;

/// <summary>Arguments of a diagnose command on a PVI connection (test, update symbols): its settings, the module's name and the callback the server reports to.</summary>
[Serializable]
public class CPVIConnectionArgs
{
    public CPVIConnectionArgs(CPVIConfig config, string name, qualelia.IQualeliaCallback callback)
    {
        Config = config;
        Name = name;
        Callback = callback;
    }

    public CPVIConfig Config { get; }
    public string Name { get; }
    public qualelia.IQualeliaCallback Callback { get; }
}
