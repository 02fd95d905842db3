using System;

/// <summary>A property of a module changed (PropertyName: its name, e.g. "Active").</summary>
internal class ModulePropertyChangedEventArgs : EventArgs
{
    public ModulePropertyChangedEventArgs(string propertyName)
    {
        PropertyName = propertyName;
    }

    public string PropertyName { get; }
}
